// Stand-in for Unity's UnityEngine.Application: scene loading by the host's registered builders, quitting, the data folder.
namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";

        public static RuntimePlatform platform
        {
            get
            {
                if (System.OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                return System.OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        public static string persistentDataPath { get { return Engine.PersistentDataPath; } }

        /// <summary>The load happens at the end of the frame; an unknown index logs Unity's error and nothing happens.</summary>
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Engine.SceneCount)
            {
                Debug.LogError("Level '' (" + index + ") couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.RequestLoad(Engine.SceneName(index));
        }

        public static void LoadLevel(string name)
        {
            if (Engine.SceneIndex(name) < 0)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.RequestLoad(name);
        }

        /// <summary>At the end of the frame: OnApplicationQuit to every behaviour, then Engine.QuitRequested.</summary>
        public static void Quit()
        {
            Engine.RequestQuit();
        }

        /// <summary>There is no browser: the URL is logged.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }
}
