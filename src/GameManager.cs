/*
 * Acts as the per-scene singleton for game state, HUD counters and menus. Other scripts reach it
 * through the static instance to add points, keys, lives and kills. Each change updates the
 * matching UI element. SetGameState decides which canvas is visible, and Escape moves between
 * play, pause and options. On level completion it saves and shows the high score in PlayerPrefs,
 * and it also handles scene changes, quality levels and master volume.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace _garmelix
{
    public class GameManager : MonoBehaviour
    {
        [HideInInspector]
        public GameState currentGameState;
        /// <summary>
        /// Set in Awake, so callers must not use it before this object's Awake has run.
        /// </summary>
        static public GameManager instance;
        int score = 0;
        int keysFound = 0;
        int lives = 3;
        int killedEnemies = 0;

        float timer = 0f;

        [Header("GUI")]

        public Canvas inGameCanvas;
        public Canvas pauseMenuCanvas;
        public Canvas leaveCompletedCanvas;
        public Canvas optionsCanvas;

        public TMP_Text ResScoreText;
        public TMP_Text ResHighScoreText;

        public TMP_Text scoreText;
        public TMP_Text timerText;
        public TMP_Text enemiesText;
        public Image[] keysTab;
        public Image[] heartsTab;
        [SerializeField]
        private Color keyStartColor;
        [SerializeField]
        private Slider volumeSlider;

        void Awake()
        {
            // timeScale is global and carries over scene loads, so a restart from the paused menu
            // would otherwise stay frozen.
            Time.timeScale = 1f;
            instance = this;
            // Adds nothing, only draws the starting score as "000".
            AddPoints(0);
            foreach (Image x in keysTab)
                x.color = keyStartColor;
            InGame();
            if (!PlayerPrefs.HasKey("keyHighScore193443"))
            {
                PlayerPrefs.SetInt("keyHighScore193443", 0);
            }
            // Called without an argument, so the volume is taken from the slider.
            SetVolume();
        }

        private void Update()
        {
            // Escape is ignored in the level-completed and game-over states.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (currentGameState == GameState.GS_PAUSEMENU)
                {
                    InGame();
                }
                else if (currentGameState == GameState.GS_GAME)
                {
                    PauseMenu();
                }
                else if(currentGameState == GameState.GS_OPTIONS)
                    InGame();
            }
            if(currentGameState == GameState.GS_GAME)
            {
                timer += Time.deltaTime;
                // Shows minutes and seconds, for example 125.7 seconds gives "02:05".
                timerText.text = string.Format("{0:00}:{1:00}", (int)(timer / 60) , (int)(timer % 60));
            }
        }

        void SetGameState(GameState newGameState)
        {

            currentGameState = newGameState;
            // Each canvas is shown only in its own state, so exactly one or none is visible.
            pauseMenuCanvas.enabled = (currentGameState == GameState.GS_PAUSEMENU);
            leaveCompletedCanvas.enabled = (currentGameState == GameState.GS_LEVELCOMPLETED);
            optionsCanvas.enabled = (currentGameState == GameState.GS_OPTIONS);
            if (newGameState == GameState.GS_GAME)
            {
                inGameCanvas.enabled = true;
            }
            else
            {
                inGameCanvas.enabled = false;
            }

            if (newGameState == GameState.GS_LEVELCOMPLETED)   
            {
                // The high score is saved and displayed only for the scene named "garmelix".
                if (SceneManager.GetActiveScene().name == "garmelix")
                {
                    int highScore = PlayerPrefs.GetInt("keyHighScore193443");
                    // Only a strictly higher score replaces the stored one.
                    if (highScore < score)
                    {
                        highScore = score;
                        PlayerPrefs.SetInt("keyHighScore193443", highScore);
                    }
                    ResScoreText.text = "Score: " + score.ToString();
                    ResHighScoreText.text = "The best score: " + highScore.ToString();

                }
            }
        }

        public void PauseMenu()
        {
            // Stops the frame time, so everything that moves by it waits behind the menu.
            Time.timeScale = 0f;
            SetGameState(GameState.GS_PAUSEMENU);
        }

        public void InGame()
        {
            Time.timeScale = 1f;
            SetGameState(GameState.GS_GAME);
        }

        public void LevelCompleted()
        {
            SetGameState(GameState.GS_LEVELCOMPLETED);
        }

        public void GameOver()
        {
            SetGameState(GameState.GS_GAME_OVER);
            // Reloads the scene at once, so the game-over state is never seen for long.
            OnRestartButtonClicked();

        }
        public void AddPoints(int points)
        {
            score += points;
            // Pads to at least three digits, for example 7 gives "007" and 1234 stays "1234".
            scoreText.text = score.ToString("D3");
        }
        public void AddKeys(Color color)
        {
            // keysFound is the next free slot, so this must be called no more times than keysTab
            // has images.
            keysTab[keysFound].color = color;
            keysFound++;
        }
        public bool AreAllKeysFound()
        {
            if (keysFound == keysTab.Length)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// count may be negative. lives must stay between 0 and the number of hearts, since
        /// heartsTab is indexed up to lives and up to 3.
        /// </summary>
        public void AddLives(int count)
        {
            lives += count;
            // For example lives 3 and AddLives(-1) gives 2, which shows hearts 0 and 1 and hides
            // heart 2.
            for (int i = 0; i < lives; i++)
                heartsTab[i].enabled = true;
            for (int i = lives; i < 3; i++)
                heartsTab[i].enabled = false;
        }
        public void AddEnemies(int count)
        {
            killedEnemies += count;
            enemiesText.text = killedEnemies.ToString("D3");
        }
        public int GetLives()
        {
            return lives;
        }
        public void OnResumeButtonClicked()
        {
            InGame();
        }

        public void OnRestartButtonClicked()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        public void OnReturnToMainMenuButtonClicked()
        {
            // Returns -1 when the path is not in the build settings, which leads to loading by
            // scene name instead.
            int mainMenuSceneID = SceneUtility.GetBuildIndexByScenePath("Scenes/Main Menu");
            if(mainMenuSceneID >= 0)
            {
                SceneManager.LoadSceneAsync(mainMenuSceneID);
            }
            else
            {
                Debug.Log("Nie znaleziono");
                SceneManager.LoadScene("193443MainMenu");
            }
        }
        public void Options()
        {
            if (currentGameState != GameState.GS_OPTIONS)
            {
                SetGameState(GameState.GS_OPTIONS);
            }
        }
        public void IncQuality()
        {
            QualitySettings.IncreaseLevel();
            // Logs the name of the level now in use after the step.
            Debug.Log(QualitySettings.names[QualitySettings.GetQualityLevel()]);
        }

        public void DecQuality()
        {
            QualitySettings.DecreaseLevel();
            Debug.Log(QualitySettings.names[QualitySettings.GetQualityLevel()]);
        }

        public void SetVolume(float vol = -1f)
        {
            // -1 is the marker for "read the slider". Any other value, such as one passed by a
            // slider callback, sets the global listener volume directly.
            if (vol == -1f)
                AudioListener.volume = volumeSlider.value;
            else
                AudioListener.volume = vol;
        }
    }

}
