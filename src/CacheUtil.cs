/*
 * Stores and restores any value as a binary file under Application.persistentDataPath, with
 * BinaryFormatter doing the serialization. Load and Save take a file name relative to that folder,
 * and both log and absorb failures instead of throwing. So callers get default(T) back from Load
 * or false back from Save.
 */
using UnityEngine;

using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class CacheUtil
{
    //加载缓存 
    public static T Load<T>(string fileName)
    {
        // Stays default(T) when the file is missing or when reading, deserializing or casting to T
        // fails, so a null or zero result can mean either "no cache" or "bad cache".
        T returnVal = default(T);
        string path = GetPath(fileName);
        FileInfo fileInfo = new FileInfo(path);

        if (fileInfo.Exists)
        {
            try
            {
                using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read))
                {
                    BinaryFormatter binary = new BinaryFormatter();
                    returnVal = (T)binary.Deserialize(fs);
                }
            }
            catch (Exception)
            {
                Debug.LogError(string.Format("Load cache file failed => {0}", fileName));
            }
        }

        return returnVal;
    }

    //保存缓存
    public static bool Save<T>(T value, string fileName)
    {
        // Becomes true only after Serialize returns inside the open stream; any exception leaves
        // it false.
        bool saveResult = false;
        try
        {
            string path = GetPath(fileName);
            string directory = System.IO.Path.GetDirectoryName(path);
            // The file name may contain subfolders, so the parent folder is created before the
            // file is opened.
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // FileMode.Create overwrites an existing cache file from the start.
            using (FileStream fs = File.Open(path, FileMode.Create, FileAccess.Write))
            {
                BinaryFormatter binary = new BinaryFormatter();
                binary.Serialize(fs, value);

                saveResult = true;
            }
        }
        catch (Exception)
        {
            Debug.LogError(string.Format("Save cache file failed => {0}", fileName));
        }

        return saveResult;
    }

    private static string GetPath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }
}
