/*
 * Runs one-time app setup on the first Awake only, guarded by a static flag so that copies in
 * later scenes destroy themselves. The setup sets the frame rate, creates and initializes the
 * platform API, spawns persistent prefab instances, then reads the image and video save paths.
 */
using UnityEngine;

public class DontDestroyLoader : MonoBehaviour
{
    private static bool isLoaded;

    public GameObject[] prefabs;

    void Awake()
    {
        if(isLoaded)
        {
            Destroy(gameObject);
        }
        else
        {
            isLoaded = true;
            Application.targetFrameRate = 60;
            Reg.PlatformAPI = new AndroidAPI();
            Reg.PlatformAPI.Initialize();
            foreach (GameObject go in prefabs)
            {
                GameObject obj = Instantiate(go);
                obj.name = go.name;
                DontDestroyOnLoad(obj);
            }

            Reg.imgSavedPath = Reg.PlatformAPI.GetImageSavePath();
            Reg.videoSavedPath = Reg.PlatformAPI.GetVideoSavePath();
        }
    }
}
