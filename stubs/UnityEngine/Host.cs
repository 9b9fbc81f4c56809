// Stand-in for Unity's engine: Host is the stand-in's own control of the engine's part, for the
// example and the tests only (run frames, press a key, click a button, build a scene object).
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static void RunFrames(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.RunFrame();
            }
        }

        /// <summary>
        /// Runs as many frames as the simulated seconds take.
        /// </summary>
        public static void RunSeconds(float seconds)
        {
            RunFrames((int)System.Math.Ceiling(seconds / Time.FrameStep - 1e-3));
        }

        /// <summary>
        /// The key reads as pressed during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        /// <summary>
        /// Clicks only an interactable button that is active in the hierarchy, as the event system
        /// would; returns whether the click went through.
        /// </summary>
        public static bool Click(Button button)
        {
            if (button == null || !button.interactable || !button.gameObject.activeInHierarchy)
            {
                return false;
            }
            button.onClick.Invoke();
            return true;
        }

        /// <summary>
        /// Builds a live object from prefab-format JSON, as a scene would hold it.
        /// </summary>
        public static GameObject Build(string prefabJson, string name = "SceneObject")
        {
            GameObject asset = PrefabReader.Read(prefabJson, name);
            GameObject live = Object.Instantiate(asset);
            live.name = name;
            return live;
        }

        /// <summary>
        /// Drops every object, coroutine and cached preference, and restarts time.
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
            PlayerPrefs.Reset();
        }
    }
}
