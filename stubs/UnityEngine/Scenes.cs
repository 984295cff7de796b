// Stand-in for the Unity engine: scene loading, and the events that a scene wires in the inspector.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>A load takes effect at the end of the frame: the old scene's objects go, the new scene's builder runs.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.pendingScene = Engine.scenes[sceneBuildIndex].name;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }

    public static class SceneUtility
    {
        /// <summary>A registered scene's path is its name; -1 when none has that path.</summary>
        public static int GetBuildIndexByScenePath(string scenePath) => Engine.scenes.FindIndex(s => s.name == scenePath);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}
