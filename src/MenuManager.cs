using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



namespace _garmelix
{
    public class MenuManager :  MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            // Resets time scale, which the game leaves at 0 after game over or slowed after
            // finishing the level.
            Time.timeScale = 1f;
        }
        // Update is called once per frame
        void Update()
        {
        }
        public void OnLevel1ButtonPressed()
        {
            // Scene name must match an entry in the build settings.
            SceneManager.LoadScene("garmelix");
        }

        public void OnExitToDekstopButtonPressed()
        {
            Application.Quit();
        }

    }

}
