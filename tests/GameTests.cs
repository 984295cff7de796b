/*
 * Drives the game's scenes end to end: each test loads a scene through the Play base, steps frames
 * while holding chosen keys, then checks positions, component states, UI text and GameManager
 * state. Tests also touch global state such as PlayerPrefs, Application.quitRequested,
 * QualitySettings, Time.timeScale and AudioListener.volume. Within a test the order of steps
 * matters, because each assertion reads the state left by the frames run before it.
 */
using System.Linq;
using _garmelix.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace _garmelix.Tests
{
    /// <summary>
    /// Inherits Load, Run, Place, Find, Player, Game, Bullets, Engine and FrameTime from Play;
    /// every test loads its own scene first.
    /// </summary>
    public class GameTests : Play
    {
        [Fact]
        public void MainMenuScrollsItsBackgroundAndItsButtonsStartTheLevelOrQuit()
        {
            Load(Scenes.MainMenu);
            Transform background = Find("MenuBackground").transform;
            Run(100);
            // The background is near x 2 after 100 frames and near x 1 after 300, so it moves back
            // one unit over the later 200 frames; the second check keeps one decimal place.
            Assert.Equal(2f, background.position.x, 2);
            Run(200);
            Assert.Equal(1f, background.position.x, 1);
            MenuManager menu = Find("MenuManager").GetComponent<MenuManager>();
            menu.OnExitToDekstopButtonPressed();
            Assert.True(Application.quitRequested);
            // The quit flag is set back to false so the state it leaves does not carry over into
            // the next steps or tests.
            Application.quitRequested = false;
            menu.OnLevel1ButtonPressed();
            // A frame is stepped before the active scene name is read, so the check sees the scene
            // that the Level1 button requested.
            Run(1);
            Assert.Equal(Scenes.Level, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void WalkingMovesAndTurnsThePlayer()
        {
            Load(Scenes.Level);
            Animator animator = Player.GetComponent<Animator>();
            Run(10, KeyCode.D);
            // Ten frames of D move exactly one unit, so walking covers 0.1 units per frame; the
            // later distance checks in this class use that rate.
            Assert.Equal(1f, Player.position.x, 3);
            Assert.True(animator.GetBool("isWalking"));
            Run(10, KeyCode.LeftArrow);
            Assert.Equal(0f, Player.position.x, 3);
            // Ten frames of LeftArrow bring the player back to 0, so the arrow keys walk at the
            // same speed as the letter keys, and facing left sets localScale.x to -1.
            Assert.Equal(-1f, Player.localScale.x);
            Run(1);
            Assert.False(animator.GetBool("isWalking"));
        }

        [Fact]
        public void SpaceJumpsOnlyOnTheGround()
        {
            Load(Scenes.Level);
            Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
            Run(1, KeyCode.Space);
            Assert.Equal(6f, body.velocity.y);
            Assert.Equal("Jump", Player.GetComponent<AudioSource>().played.Last().name);
            // Velocity is cleared and the player is lifted to y 3; the empty frame comes before
            // Space, so the player is already airborne when the key is pressed, and the exact 0
            // shows that no jump was added.
            body.velocity = Vector2.zero;
            Place(0f, 3f);
            Run(1);
            Run(1, KeyCode.Space);
            Assert.Equal(0f, body.velocity.y);
        }

        [Fact]
        public void RPutsThePlayerBackAtTheSpawn()
        {
            Load(Scenes.Level);
            Run(10, KeyCode.D);
            Run(1, KeyCode.R);
            Assert.Equal(Vector3.zero, Player.position);
        }

        [Fact]
        public void TResetsTheStoredHighScore()
        {
            // The stored score is seeded with 500 before the load, so a read of 0 can only come
            // from pressing T.
            PlayerPrefs.SetInt("keyHighScore193443", 500);
            Load(Scenes.Level);
            Run(1, KeyCode.T);
            Assert.Equal(0, PlayerPrefs.GetInt("keyHighScore193443"));
        }

        [Fact]
        public void EShootsTheWayThePlayerFacesOncePerCooldown()
        {
            Load(Scenes.Level);
            Run(1, KeyCode.E);
            Bullet first = Assert.Single(Bullets());
            Assert.True(first.speed > 0f);
            Run(5, KeyCode.E);
            // Holding E for five more frames adds no bullet, so the shot cooldown lasts longer
            // than five frames.
            Assert.Single(Bullets());
            Run(1, KeyCode.A);
            // One A frame turns the player left, and 20 idle frames let the cooldown end before
            // the second shot.
            Run(20);
            Run(1, KeyCode.E);
            Bullet second = Bullets().Last();
            Assert.True(second.speed < 0f && second.GetComponent<SpriteRenderer>().flipX);
            Assert.True(second.transform.position.x < Player.position.x);
            Run(50);
            // After 50 more frames the first bullet is no longer in Bullets().
            Assert.DoesNotContain(first, Bullets());
        }

        [Fact]
        public void GunPickupsChangeTheNextShot()
        {
            Load(Scenes.Level);
            // At 0.1 units per frame, 105 frames of D carry the player 10.5 units to the first
            // pickup, and each later 20-frame walk covers 2 units to the next one.
            Run(105, KeyCode.D);
            int before = Bullets().Count;
            Run(15, KeyCode.E);
            Assert.Equal(before + 2, Bullets().Count);
            Run(20, KeyCode.D);
            Run(1, KeyCode.E);
            // These checks are, in turn: a bullet speed of 15, a bullet scale of 2, and three
            // bullets from a single press.
            Assert.Equal(15f, Bullets().Last().speed);
            Run(20, KeyCode.D);
            Run(1, KeyCode.E);
            Assert.Equal(2f, Bullets().Last().transform.localScale.x);
            Run(20, KeyCode.D);
            before = Bullets().Count;
            Run(1, KeyCode.E);
            Assert.Equal(before + 3, Bullets().Count);
        }

        [Fact]
        public void TheCoinAddsAPoint()
        {
            Load(Scenes.Level);
            Run(25, KeyCode.D);
            // The score text is padded to three digits, so one point reads "001".
            Assert.Equal("001", Game.scoreText.text);
            Assert.Null(Find("Coin"));
        }

        [Fact]
        public void TheGoalCompletesTheLevelOnlyWithAllKeys()
        {
            PlayerPrefs.SetInt("keyHighScore193443", 0);
            Load(Scenes.Level);
            // From x 37, five frames of D still leave the game running; R then returns the player
            // to the spawn, and a 400-frame walk ends in level completion.
            Place(37f);
            Run(5, KeyCode.D);
            Assert.Equal(GameState.GS_GAME, Game.currentGameState);
            Run(1, KeyCode.R);
            Run(400, KeyCode.D);
            Assert.Equal(GameState.GS_LEVELCOMPLETED, Game.currentGameState);
            Assert.Equal(new Color(1f, 0.8f, 0f), Game.keysTab[0].color);
            Assert.Equal(new Color(0f, 0.6f, 1f), Game.keysTab[1].color);
            Assert.Equal("Score: 301", Game.ResScoreText.text);
            // The high score was set to 0 first, so the best score shown equals this run's 301.
            Assert.Equal("The best score: 301", Game.ResHighScoreText.text);
        }

        [Fact]
        public void TheExtraLifeIsTakenOnlyAfterADeath()
        {
            Load(Scenes.Level);
            // Seventy frames of D leave the extra life in place while all three lives remain.
            Run(70, KeyCode.D);
            Assert.NotNull(Find("ExtraLife"));
            Run(1, KeyCode.R);
            Run(60, KeyCode.A);
            // Sixty frames of A from the spawn cost a life; the 90 frames of D that follow pick up
            // the extra life, which brings the count back to 3 and turns heart index 2 on again.
            Assert.Equal(2, Game.GetLives());
            Run(90, KeyCode.D);
            Assert.Equal(3, Game.GetLives());
            Assert.True(Game.heartsTab[2].enabled);
            Assert.Null(Find("ExtraLife"));
        }

        [Fact]
        public void APickupBobsAndOnceTouchedHidesActsAndGoes()
        {
            Load(Scenes.Level);
            GameObject pickup = Find("SinusBullets");
            Run(12);
            // With no input, the pickup is near y 0.2 after 12 frames.
            Assert.Equal(0.2f, pickup.transform.position.y, 2);
            Run(85, KeyCode.D);
            Assert.False(pickup.GetComponent<SpriteRenderer>().enabled);
            // Once touched, the pickup's sprite is hidden and its collider is removed, but the
            // object stays in Engine.Objects until the later check.
            Assert.Null(pickup.GetComponent<CircleCollider2D>());
            Run(1, KeyCode.E);
            Assert.True(Bullets().Last().sinusBullets);
            Run(250);
            Assert.DoesNotContain(pickup, Engine.Objects);
        }

        [Fact]
        public void SpikesAndFallingCostALifeAndTheLastOneReloadsTheLevel()
        {
            Load(Scenes.Level);
            // Walking into the spikes from x -16 takes the lives from 3 to 2 and turns off heart
            // index 2.
            Place(-16f);
            Run(10, KeyCode.A);
            Assert.Equal(2, Game.GetLives());
            Assert.False(Game.heartsTab[2].enabled);
            Place(-22.5f);
            Run(10, KeyCode.A);
            Assert.Equal(1, Game.GetLives());
            // Falling from x -22.5 costs a second life and puts the player back near the spawn.
            Assert.True(Player.position.x > -1f);
            GameManager first = Game;
            Place(-16f);
            Run(10, KeyCode.A);
            // Losing the last life replaces the GameManager instance, and the new one starts again
            // at 3 lives.
            Assert.NotSame(first, Game);
            Assert.Equal(3, Game.GetLives());
        }

        [Fact]
        public void TouchingTheEnemyKillsUnlessThePlayerIsAbove()
        {
            Load(Scenes.Level);
            // The player is dropped onto the enemy from y 1 and keeps all lives; walking into it
            // from the side, after R, costs one.
            Place(Find("Enemy").transform.position.x, 1f);
            Run(2);
            Assert.Equal(3, Game.GetLives());
            Run(1, KeyCode.R);
            Run(60, KeyCode.A);
            Assert.Equal(2, Game.GetLives());
        }

        [Fact]
        public void ShootingTheEnemyRemovesItAndCountsIt()
        {
            Load(Scenes.Level);
            // One A frame turns the player toward the enemy, so the bullet fired next flies at it.
            Run(1, KeyCode.A);
            Run(1, KeyCode.E);
            Run(40);
            Assert.Null(Find("Enemy"));
            Assert.Equal("001", Game.enemiesText.text);
        }

        [Fact]
        public void TheDogChasesJumpsAndKillsAndThreeBulletsKillIt()
        {
            Load(Scenes.Level);
            Transform dog = Find("Dog").transform;
            Place(-9.5f);
            Run(1);
            Assert.True(dog.GetComponent<Animator>().GetBool("isWalking"));
            Run(80);
            Assert.True(dog.GetComponent<Rigidbody2D>().velocity.y > 0f);
            // Eighty frames after the player moves near, the dog is moving upward and the player
            // has lost a life.
            Assert.Equal(2, Game.GetLives());

            Load(Scenes.Level);
            dog = Find("Dog").transform;
            Place(-8.5f);
            Run(1, KeyCode.A);
            Run(1, KeyCode.E);
            Run(15);
            // A single hit lowers the green channel to 2/3, which fits the three hits named in the
            // test.
            Assert.Equal(2f / 3f, dog.GetComponent<SpriteRenderer>().color.g, 3);
            Run(60, KeyCode.E);
            Run(20);
            Assert.Null(Find("Dog"));
            Assert.Equal("001", Game.enemiesText.text);
        }

        [Fact]
        public void BulletsFadeTheCrateUntilItBreaks()
        {
            Load(Scenes.Level);
            GameObject crate = Find("Crate");
            Place(18f);
            Run(1, KeyCode.E);
            Run(10);
            // One bullet lowers the crate's alpha to 2/3.
            Assert.Equal(2f / 3f, crate.GetComponent<SpriteRenderer>().color.a, 3);
            Run(60, KeyCode.E);
            Assert.Null(crate.GetComponent<Collider2D>());
            // The collider is gone while the object remains; it leaves Engine.Objects only after
            // 40 more frames.
            Assert.Contains(crate, Engine.Objects);
            Run(40);
            Assert.DoesNotContain(crate, Engine.Objects);
        }

        [Fact]
        public void TheLeverSwitchesOnEachTouchByThePlayerOrABullet()
        {
            Load(Scenes.Level);
            SpriteRenderer lever = Find("Lever").GetComponent<SpriteRenderer>();
            MovingPlatformController platform = Find("MovingPlatform").GetComponent<MovingPlatformController>();
            Place(22.5f);
            Run(10, KeyCode.D);
            // Walking into the lever sets it down and enables the platform controller.
            Assert.Equal("LeverDown", lever.sprite.name);
            Assert.True(platform.enabled);
            Run(10, KeyCode.A);
            // One D frame turns the player back toward the lever, so the bullet flips it up again
            // and disables the platform.
            Run(1, KeyCode.D);
            Run(1, KeyCode.E);
            Run(5);
            Assert.Equal("LeverUp", lever.sprite.name);
            Assert.False(platform.enabled);
        }

        [Fact]
        public void TheMovingPlatformFollowsItsPathAndCarriesThePlayer()
        {
            Load(Scenes.Level);
            Transform platform = Find("MovingPlatform").transform;
            Place(22.5f);
            Run(10, KeyCode.D);
            Run(100);
            // After switching on, the platform is near x 31 after 100 frames.
            Assert.Equal(31f, platform.position.x, 1);
            Place(platform.position.x);
            Run(1);
            // One frame on the platform makes it the player's parent; the last check then shows
            // the player moved by the same delta as the platform.
            Assert.Same(platform, Player.parent);
            float player = Player.position.x, start = platform.position.x;
            Run(25);
            Assert.True(platform.position.x < start - 0.1f);
            Assert.Equal(platform.position.x - start, Player.position.x - player, 3);
        }

        [Fact]
        public void TheEnemyGoesToTheLastWaypointAndBack()
        {
            Load(Scenes.Level);
            Transform enemy = Find("Enemy").transform;
            Run(140);
            // The enemy is at -6.8 after 140 frames and back within -6 to -5.6 after 60 more.
            Assert.Equal(-6.8f, enemy.position.x, 2);
            Run(60);
            Assert.InRange(enemy.position.x, -6f, -5.6f);
        }

        [Fact]
        public void TheBackgroundFollowsThePlayerByItsMultiplier()
        {
            // The player starts away from the origin: only its steps move the background.
            SceneManager.LoadScene(Scenes.Level);
            Engine.Step(FrameTime);
            Place(4f);
            Run(20, KeyCode.D);
            // Twenty frames of D move the player 2 units, and the background moves 1, so its
            // multiplier is 1/2 = 0.5.
            Assert.Equal(1f, Find("Background").transform.position.x, 3);
        }

        [Fact]
        public void TheTimerPauseOptionsAndMenuButtonsWork()
        {
            Load(Scenes.Level);
            Run(60);
            // Sixty frames show "00:01", so the timer displays whole seconds.
            Assert.Equal("00:01", Game.timerText.text);
            Run(1, KeyCode.Escape);
            Assert.True(Game.pauseMenuCanvas.enabled && !Game.inGameCanvas.enabled);
            float enemy = Find("Enemy").transform.position.x;
            Run(100);
            Assert.Equal("00:01", Game.timerText.text);
            // While paused, 100 frames change neither the timer nor the enemy's position.
            Assert.Equal(enemy, Find("Enemy").transform.position.x);
            Run(1);
            // An empty frame separates the two Escape presses; the second press resumes the game
            // and sets timeScale back to 1.
            Run(1, KeyCode.Escape);
            Assert.Equal(GameState.GS_GAME, Game.currentGameState);
            Assert.Equal(1f, Time.timeScale);
            Game.Options();
            Assert.True(Game.optionsCanvas.enabled);
            int quality = QualitySettings.GetQualityLevel();
            Game.IncQuality();
            Assert.Equal(quality + 1, QualitySettings.GetQualityLevel());
            Game.DecQuality();
            Assert.Equal(quality, QualitySettings.GetQualityLevel());
            Game.SetVolume(0.3f);
            Assert.Equal(0.3f, AudioListener.volume);
            GameManager first = Game;
            Game.OnRestartButtonClicked();
            // After a restart, two frames produce a new GameManager whose timer starts again at
            // "00:00".
            Run(2);
            Assert.NotSame(first, Game);
            Assert.Equal("00:00", Game.timerText.text);
            Game.OnReturnToMainMenuButtonClicked();
            Run(1);
            Assert.Equal(Scenes.MainMenu, SceneManager.GetActiveScene().name);
        }
    }
}
