/*
 * Register must run before any scene is loaded, because Engine builds a scene by finding its name
 * in the list filled here. Each build method makes objects with Make, attaches scripts with Add,
 * which writes their fields by reflection, and passes objects to one another through those fields,
 * so an object has to exist before it is handed on. Find sees only active objects, so Program
 * cannot reach an inactive one by name.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

namespace _garmelix.Example
{
    /// <summary>
    /// Builds the two scenes out of the project's scripts, setting each inspector field as a scene
    /// would, and registers them with the engine stand-in in build order.
    /// </summary>
    public static class Scenes
    {
        public const string MainMenu = "193443MainMenu";
        public const string Level = "garmelix";
        /// <summary>
        /// Used both as the Ground object's layer and, as the bit 1 &lt;&lt; 8 = 256, in the mask
        /// given to the player and the dog, so this one constant keeps the two in step.
        /// </summary>
        public const int GroundLayer = 8;

        public static void Register()
        {
            Engine.AddScene(MainMenu, BuildMainMenu);
            Engine.AddScene(Level, BuildLevel);
        }

        /// <summary>The active object of that name in the scene.</summary>
        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        static void BuildMainMenu()
        {
            new GameObject("MenuManager").AddComponent<MenuManager>();
            GameObject background = Make("MenuBackground", 0f, 0f);
            Add<MenuBg>(background, "velocityX", 1f, "maxX", 5f);
        }

        static void BuildLevel()
        {
            // Made before the manager so it can go into the volumeSlider field; Program later
            // finds it by this name.
            Slider slider = new GameObject("VolumeSlider").AddComponent<Slider>();
            slider.value = 1f;
            // Only these two fields go through Add; the rest are public and assigned directly
            // below.
            GameManager manager = Add<GameManager>(new GameObject("GameManager"), "keyStartColor", Color.gray, "volumeSlider", slider);
            manager.inGameCanvas = Ui<Canvas>("InGameCanvas");
            manager.pauseMenuCanvas = Ui<Canvas>("PauseMenuCanvas");
            manager.leaveCompletedCanvas = Ui<Canvas>("LevelCompletedCanvas");
            manager.optionsCanvas = Ui<Canvas>("OptionsCanvas");
            manager.ResScoreText = Ui<TMP_Text>("ResScoreText");
            manager.ResHighScoreText = Ui<TMP_Text>("ResHighScoreText");
            manager.scoreText = Ui<TMP_Text>("ScoreText");
            manager.timerText = Ui<TMP_Text>("TimerText");
            manager.timerText.text = "00:00";
            manager.enemiesText = Ui<TMP_Text>("EnemiesText");
            manager.enemiesText.text = "000";
            manager.keysTab = new[] { Ui<Image>("KeySlot1"), Ui<Image>("KeySlot2") };
            manager.heartsTab = new[] { Ui<Image>("Heart1"), Ui<Image>("Heart2"), Ui<Image>("Heart3") };
            LayerMask ground = 1 << GroundLayer;

            GameObject player = Make("Player", 0f, 0f, "Player", 0.8f, 1.8f, false);
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<Animator>();
            player.AddComponent<AudioSource>();
            Add<PlayerController>(player, "moveSpeed", 5f, "jumpForce", 6f, "groundLayer", ground,
                "bSound", Clip("Coin"), "cSound", Clip("Bonus"), "jumpSound", Clip("Jump"));
            // Make sets localPosition after parenting, so the gun sits 0.5 right of the player and
            // the muzzle 0.5 right of the gun, at world (1, 0) while the player is at the origin.
            GameObject gun = Make("Gun", 0.5f, 0f, parent: player.transform);
            gun.AddComponent<AudioSource>().clip = Clip("Shot");
            GameObject muzzle = Make("MuzzleFire", 0.5f, 0f, parent: gun.transform);
            Make("MuzzleLight", 0f, 0f, parent: muzzle.transform, sprite: false).AddComponent<Light2D>();
            GameObject bullet = Make("Bullet", 0f, 0f, "Bullet", 0.2f, 0.1f, true);
            // Taken out of the scene so this template bullet never updates or touches anything;
            // Gun receives it through its bullet field.
            Engine.Prefab(bullet);
            Add<Bullet>(bullet, "speed", 10f, "ySpeed", 0.5f, "damage", 1f, "range", 10f);
            // Kept in gunScript because the upgrade pickups below call its methods through
            // closures.
            Gun gunScript = Add<Gun>(gun, "bullet", bullet, "offset", new Vector2(0.5f, 0f), "rotation", Quaternion.identity,
                "coolDown", 0.4f, "range", 10f, "muzzleFire", muzzle.GetComponent<SpriteRenderer>());

            // Centred at x = 10 and 64 wide, the ground runs from -22 to 42, so the fall zone at
            // -25 lies beyond its left end.
            Make("Ground", 10f, -1.5f, w: 64f, h: 1f, trigger: false).layer = GroundLayer;
            Add<BackgroundController>(Make("Background", 0f, 0f), "player", player.transform, "mltp", 0.5f);

            // To the right of the spawn, in walking order.
            Make("Coin", 3f, 0f, "Bonus", 0.6f, 0.6f);
            Make("Key1", 5f, 0f, "Key", 0.5f, 0.5f).GetComponent<SpriteRenderer>().color = new Color(1f, 0.8f, 0f);
            // The extra life carries an empty event; its tag is what sets it apart from the
            // Untagged upgrades.
            Pickup("ExtraLife", 7f, "ExtraLife", new UnityEvent());
            (string name, UnityAction upgrade)[] upgrades =
            {
                ("SinusBullets", () => gunScript.SinusBullets(true)), ("FastReload", () => gunScript.FastReload(true)),
                ("FastBullets", () => gunScript.FastBullets(true)), ("BigBullets", () => gunScript.BigBullets(true)),
                ("TripleShot", () => gunScript.TripleShot(true)),
            };
            // Upgrades sit two units apart from x = 9: at 9, 11, 13, 15 and 17, ending before the
            // crate at 21.
            for (int i = 0; i < upgrades.Length; i++)
            {
                // A fresh event for each pickup, so each fires only its own upgrade.
                UnityEvent action = new UnityEvent();
                action.AddListener(upgrades[i].upgrade);
                Pickup(upgrades[i].name, 9f + 2f * i, "Untagged", action);
            }
            GameObject crate = Make("Crate", 21f, 0f, "Crate", 1f, 1f, false);
            Add<Crate>(crate, "maxHp", 3f);
            crate.AddComponent<ParticleSystem>();
            crate.AddComponent<AudioSource>().clip = Clip("CrateHit");
            GameObject platform = Make("MovingPlatform", 27f, -0.8f, "MovingPlatform", 2f, 0.4f);
            // The phase of -pi/2 starts the path at the placed position.
            MovingPlatformController motion = Add<MovingPlatformController>(platform, "ax", 2f, "T", 4f, "xfi", -Mathf.PI / 2f);
            // While disabled, the platform gets neither Start nor Update from Engine, until the
            // lever enables it.
            motion.enabled = false;
            UnityEvent lever = new UnityEvent();
            // Every lever event flips enabled, so a second pull disables the platform again.
            lever.AddListener(() => motion.enabled = !motion.enabled);
            Sprite up = new Sprite { name = "LeverUp" };
            // The lever starts out showing the very Sprite held in its up field.
            Add<Crank>(Make("Lever", 24f, 0f, "Crank", 0.5f, 1f), "Event", lever, "down", new Sprite { name = "LeverDown" }, "up", up)
                .GetComponent<SpriteRenderer>().sprite = up;
            Make("Key2", 35f, 0f, "Key", 0.5f, 0.5f).GetComponent<SpriteRenderer>().color = new Color(0f, 0.6f, 1f);
            Make("Meta", 38f, 0f, "Meta", 1f, 2f);

            // To the left of the spawn: an enemy patrolling between two waypoints, the dog, spikes,
            // and past the end of the ground a fall zone.
            GameObject enemy = Make("Enemy", -4f, 0f, "Enemy", 0.8f, 0.8f);
            enemy.AddComponent<EnemyController>();
            // Waypoint1 sits on the enemy's spawn and Waypoint2 three units further left; neither
            // has a sprite or collider.
            Add<WaypointFollower>(enemy, "waypoints", new[] { Make("Waypoint1", -4f, 0f, sprite: false), Make("Waypoint2", -7f, 0f, sprite: false) }, "speed", 1f);
            GameObject dog = Make("Dog", -13f, -0.25f, w: 1f, h: 1.2f, trigger: false);
            dog.AddComponent<Rigidbody2D>();
            dog.AddComponent<Animator>();
            dog.AddComponent<ParticleSystem>();
            Add<Dog>(dog, "dist", 4f, "maxHp", 3, "moveSpeed", 2f, "jumpForce", 5f, "groundLayer", ground, "color", Color.red);
            // The dog faces left at a positive scale, so its detector stands to its left.
            Add<DogDetector>(Make("DogDetector", -1.2f, 0f, parent: dog.transform, w: 1f, h: 1f, sprite: false), "dog", dog.GetComponent<Dog>());
            Make("Spikes", -18f, -0.8f, "Spikes", 2f, 0.5f);
            Make("FallLevel", -25f, 0f, "FallLevel", 4f, 4f, sprite: false);
        }

        /// <summary>An object at (x, y), with a blank sprite and a box collider of w by h where w is given.</summary>
        static GameObject Make(string name, float x, float y, string tag = "Untagged", float w = 0f, float h = 0f, bool trigger = true,
            Transform parent = null, bool sprite = true)
        {
            GameObject go = new GameObject(name) { tag = tag };
            // Parenting comes first so that x and y below are local to the parent; SetParent keeps
            // the world position, which localPosition then overrides.
            go.transform.SetParent(parent);
            go.transform.localPosition = new Vector3(x, y, 0f);
            if (sprite)
                go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
            // With the default w of 0 no collider is added, and h is read only when w is positive.
            if (w > 0f)
            {
                BoxCollider2D box = go.AddComponent<BoxCollider2D>();
                box.size = new Vector2(w, h);
                box.isTrigger = trigger;
            }
            return go;
        }

        static void Pickup(string name, float x, string tag, UnityEvent action)
        {
            GameObject go = Make(name, x, 0f, tag);
            // Pickups get a trigger circle of radius 0.3 instead of a box, since Make is called
            // without a size.
            CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
            circle.isTrigger = true;
            circle.radius = 0.3f;
            Add<ItemCarrier>(go, "action", action, "A", 0.2f, "f", 1f);
        }

        static T Ui<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

        static AudioClip Clip(string name) => new AudioClip { name = name };

        /// <summary>Adds the script and sets its fields by name, as the scene's deserializer would.</summary>
        static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
        {
            T script = go.AddComponent<T>();
            // The arguments alternate name and value, and each field is looked up on T itself,
            // public or not.
            for (int i = 0; i < fields.Length; i += 2)
                typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, fields[i + 1]);
            return script;
        }
    }
}
