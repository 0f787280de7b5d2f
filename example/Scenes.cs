// The host's part, Unity's: builds the two scenes as their files would and plays them from typed commands.
using System;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>
    /// Builds the menu scene, then runs one typed command per input line until the input ends or
    /// Application.Quit has been called.
    /// </summary>
    public static void Main()
    {
        Load();
        SceneManager.LoadScene(0);
        for (string line; !Application.hasQuit && (line = Console.ReadLine()) != null;)
        {
            Do(line);
        }
    }

    /// <summary>
    /// Applies the command's input and then runs frames for it: one 0.02 s frame for most commands,
    /// or round(seconds / 0.02) frames for wait, so "wait 0.5" runs 25 frames. Input set here lasts
    /// only the first of those frames, because RunFrame clears the button and key after each frame.
    /// </summary>
    public static void Do(string command)
    {
        var words = command.Split(' ');
        // Every command, including look and start, still advances one frame unless it is a wait.
        float seconds = Time.deltaTime;
        switch (words[0])
        {
            case "start":
                UnityEngine.Object.FindObjectOfType<ScreenManager>()?.OnClickStartGame();
                break;
            case "move":
                // The camera sits 20 above the origin and maps one pixel to one ground unit, so
                // "move 3 4" points at (3, 0, 4).
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                Input.buttonDown = 1;
                break;
            case "attack":
                Input.buttonDown = 0;
                break;
            case "escape":
                Input.keyDown = KeyCode.Escape;
                break;
            case "wait":
                seconds = Number(words[1]);
                break;
            case "look":
                // Prints each object's name, world position and Euler angles, then its renderer's
                // color, or nothing where it has no Renderer.
                PlayerLoop.objects.ForEach(o => Console.WriteLine($"{o.name} at {o.transform.position} turned {o.transform.rotation.eulerAngles} {o.GetComponent<Renderer>()?.material.color}"));
                break;
            default:
                Console.WriteLine("Unknown command: " + command);
                break;
        }
        // Rounding keeps a wait such as 0.1 at its full 5 frames even if the float quotient lands
        // just under a whole number.
        for (int frame = (int)MathF.Round(seconds / Time.deltaTime); frame > 0; frame--)
        {
            PlayerLoop.RunFrame();
        }
    }

    /// <summary>
    /// Index 0 is the menu, a lone ScreenManager; index 1 is Game. LoadScene clears the loop before
    /// calling either, so each load rebuilds the scene from nothing.
    /// </summary>
    public static void Load()
    {
        SceneManager.scenes = new Action[] { () => new GameObject("Menu").AddComponent<ScreenManager>(), Game };
    }

    /// <summary>
    /// Objects made with the prefab flag (true) stay out of the loop, with their children, until
    /// Instantiate copies them in. Everything else joins the scene as it is made.
    /// </summary>
    private static void Game()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 20, 0);
        var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        // The manager's text fields are private, so they are written by reflection.
        Set(gameManager, "scoreText", new GameObject("Score").AddComponent<TextMeshProUGUI>());
        Set(gameManager, "healthText", new GameObject("Health").AddComponent<TextMeshProUGUI>());

        var player = Body(new GameObject("Player") { tag = "Player" }, "Footstep");
        player.AddComponent<PlayerController>().clips = new[] { Clip("Collect", 1) };
        var weapon = Child(player, "Weapon");
        var sword = Child(weapon, "Sword");
        // The swing: once round the player at 1.2 from its middle in 0.4 s, from where it rests and back.
        Vector3 Round(float turns) => new Vector3(MathF.Sin(turns * 2 * MathF.PI), 0, MathF.Cos(turns * 2 * MathF.PI)) * 1.2f;
        sword.transform.localPosition = Round(0);
        // Only the Attack state poses. At t = 0.1 the sword is a quarter turn round, at (1.2, 0,
        // 0); from 0.4 s on it is clamped at one full turn, back at (0, 0, 1.2).
        Child(player, "Model").AddComponent<Animator>().clips["Attack"] = t => sword.transform.localPosition = Round(MathF.Min(t / 0.4f, 1));
        weapon.AddComponent<AudioSource>().clip = Clip("Swing", 0.5f);
        sword.AddComponent<SwordController>().weapon = weapon.AddComponent<WeaponController>();
        // The trigger flag makes overlaps send OnTrigger messages rather than OnCollision ones.
        sword.AddComponent<Collider>().isTrigger = true;

        var loot = Pickup("Loot", "Collectable");
        loot.AddComponent<Rigidbody>();
        loot.AddComponent<DecayController>();
        var enemy = Body(new GameObject("Enemy", true) { tag = "Enemy" }, "Hit");
        // Stopping 1.2 away, inside the attack distance of 1.5, leaves a stalking enemy within
        // reach.
        enemy.GetComponent<NavMeshAgent>().stoppingDistance = 1.2f;
        var enemyController = enemy.AddComponent<EnemyController>();
        Set(enemyController, "attackDistance", 1.5f);
        Set(enemyController, "attackDelay", 1f);
        // With 20 health, one sword hit of 10 leaves 10, and a TakeDamage(20) kills.
        Set(enemyController, "Health", 20);
        enemy.AddComponent<LootController>().lootDrops = new[] { loot };
        Child(enemy, "Model", true).AddComponent<Animator>();
        var enemySpawner = new GameObject("EnemySpawner");
        enemySpawner.transform.position = new Vector3(8, 0, 8);
        Set(enemySpawner.AddComponent<EnemySpawner>(), "enemy", enemy);

        var gem = Pickup("Gem", "Collectable");
        gem.AddComponent<GemCollider>();
        // The order matters: tests index this array, with the gem at 0 and the potion at 1.
        Set(new GameObject("ItemSpawner").AddComponent<ItemSpawner>(), "items", new[] { gem, Pickup("Potion", "Health") });

        var pad = new GameObject("Pad");
        pad.transform.position = new Vector3(-4, 0, 0);
        pad.AddComponent<Collider>().isTrigger = true;
        pad.AddComponent<Renderer>();
        pad.AddComponent<TriggerTest>();
    }

    /// <summary>
    /// Only private or other non-public instance fields are found; for a public or misspelt name
    /// GetField gives null and SetValue throws a NullReferenceException.
    /// </summary>
    private static void Set(object target, string field, object value) => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Shared by the player and the enemy prefab; the body's sound is its clip for
    /// AudioSource.Play.
    /// </summary>
    private static GameObject Body(GameObject body, string sound)
    {
        body.AddComponent<NavMeshAgent>();
        body.AddComponent<Rigidbody>();
        body.AddComponent<Collider>();
        body.AddComponent<AudioSource>().clip = Clip(sound, 0.5f);
        return body;
    }

    /// <summary>
    /// A child of a prefab must be a prefab too, or it would join the loop on its own before the
    /// parent is instantiated.
    /// </summary>
    private static GameObject Child(GameObject parent, string name, bool prefab = false)
    {
        var child = new GameObject(name, prefab);
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static GameObject Pickup(string name, string tag)
    {
        var pickup = new GameObject(name, true) { tag = tag };
        pickup.AddComponent<Collider>().isTrigger = true;
        pickup.AddComponent<Rotator>();
        return pickup;
    }

    /// <summary>
    /// The length sets how long AudioSource.isPlaying stays true after Play.
    /// </summary>
    private static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
}
