/*
 * Provides static file helpers that read and write whole files as UTF-8 text or raw bytes. The
 * load methods return false and give a null out value when the file is missing or cannot be read.
 * The save methods create the parent folder first and report success as a bool. Both log failures
 * through Debug.LogError instead of throwing. The delete and move wrappers do not catch errors, so
 * their exceptions reach the caller.
 */
using UnityEngine;

using System;
using System.IO;
using System.Text;

namespace Utils
{
    public class FileUtil
    {
        public static void DeleteFile(string path)
        {
            File.Delete(path);
        }

        public static void MoveFile(string sourcePath, string destPath)
        {
            // File.Move throws if the destination already exists or the source is missing; nothing
            // here catches it.
            File.Move(sourcePath, destPath);
        }

        #region file

        public static bool LoadString(string path, out string data)
        {
            bool loadResult = false;
            // Set to null first so callers see null whenever the result is false.
            data = null;

            FileInfo file = new FileInfo(path);
            // A missing file returns false without logging; only a read failure is logged.
            if (file.Exists)
            {
                try
                {
                    using (FileStream fs = File.Open(path, FileMode.Open, FileAccess.Read))
                    {
                        // Reads the text as UTF-8; StreamReader can still switch encoding when the
                        // file starts with a byte order mark.
                        using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                        {
                            data = sr.ReadToEnd();
                            loadResult = true;
                        }
                    }
                }
                catch (Exception)
                {
                    Debug.LogError(string.Format("Load file '{0}' failed!", path));
                    loadResult = false;
                }
            }

            return loadResult;
        }

        public static bool SaveString(string path, string data)
        {
            bool saveResult = false;
            try
            {
                string directory = System.IO.Path.GetDirectoryName(path);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // FileMode.Create truncates an existing file, so the new text replaces the old
                // content.
                using (FileStream fs = File.Open(path, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                    {
                        // A null data throws here, and the catch below turns that into a logged
                        // false result.
                        sw.Write(data.ToCharArray());
                        saveResult = true;
                    }
                }
            }
            catch (Exception)
            {
                Debug.LogError(string.Format("Save file '{0}' failed!", path));
                saveResult = false;
            }

            return saveResult;
        }

        public static bool LoadBin(string path, out byte[] bytes)
        {
            bool loadResult = false;
            // Stays null on every false return, whether the file was missing or the read threw.
            bytes = null;

            FileInfo file = new FileInfo(path);
            if (file.Exists)
            {
                try
                {
                    bytes = File.ReadAllBytes(path);
                    loadResult = true;
                }
                catch (Exception)
                {
                    Debug.LogError(string.Format("Load file '{0}' failed!", path));
                    loadResult = false;
                }
            }

            return loadResult;
        }

        public static bool SaveBin(string path, byte[] bytes)
        {
            bool saveResult = false;
            try
            {
                string directory = System.IO.Path.GetDirectoryName(path);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // WriteAllBytes creates or overwrites the file and writes the whole array at once.
                File.WriteAllBytes(path, bytes);
                saveResult = true;
            }
            catch (Exception)
            {
                Debug.LogError(string.Format("Save file '{0}' failed!", path));
                saveResult = false;
            }

            return saveResult;
        }

        #endregion

    }
}
