// The start: does the engine's part for the game's start class and no more. It loads the first
// scene, holds the loader prefab in it as the scene would, runs frames and prints what booted.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        SceneManager.LoadScene("Home");
        Object.Instantiate(Resources.Load<GameObject>("Prefabs/DontDestroyLoader"));
        Host.RunFrames(60);

        Console.WriteLine(string.Format("Booted scene {0} with {1}, {2} and {3} kept across scenes; images in {4}, videos in {5}",
            SceneManager.GetActiveScene().name,
            Object.FindObjectOfType<AndroidAdBridge>().name,
            Object.FindObjectOfType<AudioManager>().name,
            Object.FindObjectOfType<PaymentController>().name,
            Reg.imgSavedPath,
            Reg.videoSavedPath));
    }
}
