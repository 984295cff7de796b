using System.Collections.Generic;
using System.Linq;
using _garmelix.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace _garmelix.Tests
{
    /// <summary>Loads the example's scenes and runs frames as the example does.</summary>
    public abstract class Play
    {
        protected const float FrameTime = 0.02f;

        static Play()
        {
            Scenes.Register();
        }

        /// <summary>Loads the scene and runs its first frame (Awake, Start, Update) in no time.</summary>
        protected static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            Engine.Step(FrameTime);
            Engine.Step(0f);
        }

        protected static void Run(int frames, params KeyCode[] keys)
        {
            for (int i = 0; i < frames; i++)
                Engine.Step(FrameTime, keys);
        }

        protected static GameObject Find(string name) => Scenes.Find(name);
        protected static Transform Player => Find("Player").transform;
        protected static GameManager Game => GameManager.instance;

        protected static void Place(float x, float y = 0f)
        {
            Player.position = new Vector3(x, y, 0f);
        }

        protected static List<Bullet> Bullets() => Engine.Objects.Select(o => o.GetComponent<Bullet>()).Where(b => b).ToList();
    }
}
