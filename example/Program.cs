/*
 * Drives the game from standard input one line at a time: the line's words are applied in order,
 * then its frames run. A leading number sets the count of 0.02-second frames, one otherwise.
 * KeyCode names are held through all of them, "show" then lists the active objects, "SetVolume=x"
 * sets the level's slider and volume, and any other word is tried as a button. Main steps one
 * zero-length frame after loading the menu so its scripts get Awake and Start before the first
 * command.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace _garmelix.Example
{
    /// <summary>
    /// Does the host's part: runs the frames, holds the keys and clicks the buttons named on each
    /// line of standard input, and prints what the screen would show.
    /// </summary>
    public static class Program
    {
        const float FrameTime = 0.02f;

        public static void Main()
        {
            Scenes.Register();
            SceneManager.LoadScene(Scenes.MainMenu);
            Engine.Step(0f);
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                int n = 0;
                // For "30 D Space" this runs 30 frames holding D and Space; a line with no number
                // runs one frame, and an empty line just steps once.
                bool counted = words.Length > 0 && int.TryParse(words[0], out n);
                int frames = counted ? n : 1;
                bool show = false;
                var keys = new System.Collections.Generic.List<KeyCode>();
                foreach (string word in words.Skip(counted ? 1 : 0))
                {
                    // Key names are checked first, so a word naming both a KeyCode and a method is
                    // always held as a key.
                    if (Enum.GetNames(typeof(KeyCode)).Contains(word))
                        keys.Add(Enum.Parse<KeyCode>(word));
                    else if (word == "show")
                        show = true;
                    else if (word.StartsWith("SetVolume=") && GameManager.instance)
                    {
                        Slider slider = Scenes.Find("VolumeSlider").GetComponent<Slider>();
                        // Substring(10) drops the ten characters of "SetVolume="; the invariant
                        // culture makes "0.5" parse the same under any locale.
                        slider.value = float.Parse(word.Substring(10), CultureInfo.InvariantCulture);
                        GameManager.instance.SetVolume(slider.value);
                    }
                    else if (!Click(word))
                        Console.WriteLine("unknown: " + word);
                }
                // Stops partway through the count once a script has asked to quit.
                for (int i = 0; i < frames && !Application.quitRequested; i++)
                    Engine.Step(FrameTime, keys.ToArray());
                if (show)
                    foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
                        Console.WriteLine("  {0} {1} {2}", o.name, (Vector2)o.transform.position, o.GetComponent<SpriteRenderer>()?.color);
                Console.WriteLine(State());
            }
        }

        /// <summary>Calls a script's public method of that name that takes nothing, as a button would.</summary>
        static bool Click(string method)
        {
            // Searches from root objects down through active ones only, and the first script
            // declaring a public parameterless method of that name wins; because of DeclaredOnly,
            // inherited methods never match.
            foreach (MonoBehaviour script in Engine.Objects.Where(o => o.transform.parent == null).SelectMany(o => o.transform.GetComponentsInChildren<MonoBehaviour>()))
            {
                MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m != null)
                {
                    m.Invoke(script, null);
                    return true;
                }
            }
            return false;
        }

        static string State()
        {
            string scene = SceneManager.GetActiveScene().name;
            GameManager gm = GameManager.instance;
            // Outside the level, or while no live GameManager exists, only the scene name is
            // printed.
            if (scene != Scenes.Level || !gm)
                return "[" + scene + "]";
            GameObject player = Scenes.Find("Player");
            string state = string.Format("[{0}] {1} score {2} time {3} enemies {4} hearts {5} keys {6}",
                scene, gm.currentGameState, gm.scoreText.text, gm.timerText.text, gm.enemiesText.text,
                gm.heartsTab.Count(h => h.enabled), string.Join(" ", gm.keysTab.Select(k => k.color)));
            if (gm.leaveCompletedCanvas.enabled)
                state += " | " + gm.ResScoreText.text + " | " + gm.ResHighScoreText.text;
            if (player)
                state += string.Format(" player {0} v {1}", (Vector2)player.transform.position, player.GetComponent<Rigidbody2D>().velocity);
            return state;
        }
    }
}
