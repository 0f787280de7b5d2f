/*
 * Drives the game scene with the same commands a player types, then checks the results through the
 * printed lines and private fields. Because xunit builds a fresh instance for each test, the
 * constructor gives every test its own console buffer, a freshly loaded scene 1 and the player.
 * Times count in 0.02 s frames, and checks bracket a moment: for example, 7.98 s present and then
 * 8.08 s gone. Get reads private fields by reflection, as Scenes' Set writes them.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;
using static Scenes;
using static UnityEngine.Object;
using static UnityEngine.PlayerLoop;

// One class, whose tests xunit runs one at a time: the stand-in has one scene.
public class JobTests
{
    private readonly StringWriter output = new StringWriter();
    private readonly GameObject player;

    public JobTests()
    {
        Console.SetOut(output);
        Load();
        SceneManager.LoadScene(1);
        player = GameObject.FindWithTag("Player");
    }

    [Fact]
    public void StartLoadsTheGame()
    {
        SceneManager.LoadScene(0);
        Do("start");
        // Text prints only when it changes, so a second build of the game would show a second
        // line.
        Assert.Equal(1, Count("Health: 100"));
    }

    [Fact]
    public void RightClickWalksThePlayerThere()
    {
        Do("move 3 4");
        Do("wait 0.5");
        // The Walk flag lives on the model's Animator, found among the player's children.
        Assert.Equal(true, player.GetComponentInChildren<Animator>().parameters["Walk"]);
        Do("wait 1.5");
        // (3, 0, 4) is 5 units from the player's start at the origin; three Footstep sounds play
        // in those 2 s.
        Assert.InRange(Vector3.Distance(new Vector3(3, 0, 4), player.transform.position), 0, 0.01f);
        Assert.Equal(3, Count("Sound: Footstep"));
    }

    [Fact]
    public void LeftClickSwingsOnceAndHurtsTheEnemiesItReachesOnly()
    {
        // Gives the enemies time to walk from (8, 0, 8), about 11.3 units, into reach at the
        // agent's default speed.
        Do("wait 3.5");
        Do("attack");
        Do("wait 0.2");
        // The second click comes 0.2 s into the 0.4 s swing, so it must add neither a swing sound
        // nor a second hit of 10.
        Do("attack");
        Do("wait 0.4");
        Assert.All(All<EnemyController>(), enemy => Assert.Equal(10, Get<int>(enemy, "Health")));
        Assert.Equal(All<EnemyController>().Count, Count("Sound: Hit"));
        Assert.Equal(1, Count("Sound: Swing"));
        Assert.True(player.GetComponent<NavMeshAgent>().isStopped);
    }

    [Fact]
    public void EnemiesStalkAndHitEachSecondWithinReach()
    {
        FindObjectOfType<ItemSpawner>().enabled = false;
        Do("wait 1");
        int n = All<EnemyController>().Count;
        // Polls frame by frame, up to 200 frames, until a second health line shows the first hits.
        for (int frame = 0; frame < 200 && Count("Health: ") == 1; frame++)
        {
            Do("wait 0.02");
        }
        Assert.Equal(1, Count("Health: " + (100 - n)));
        // After 0.96 s more there is no new hit, and after 1.02 s each enemy has hit again, one
        // second apart.
        Do("wait 0.96");
        Assert.Equal(2, Count("Health: "));
        Do("wait 0.06");
        Assert.Equal(1, Count("Health: " + (100 - 2 * n)));
    }

    [Fact]
    public void DeadEnemyNeitherStalksNorHitsAndIsGoneAfterDecayDelay()
    {
        FindObjectOfType<ItemSpawner>().enabled = false;
        Do("wait 3.5");
        var enemies = All<EnemyController>();
        enemies.ForEach(enemy => enemy.TakeDamage(20));
        // Damaging an enemy that is already dead must not print a second death line.
        enemies.ForEach(enemy => enemy.TakeDamage(10));
        var place = enemies[0].transform.position;
        Do("move -1 0");
        int shown = Count("Health: ");
        Do("wait 1");
        Assert.Equal(shown, Count("Health: "));
        Assert.Equal(place, enemies[0].transform.position);
        Assert.Equal(enemies.Count, Count("Enemy is dead."));
        // The kill came 4.92 s before this check and 5.12 s before the last one, bracketing the
        // decay delay.
        Do("wait 3.9");
        Assert.Contains(enemies[0].gameObject, objects);
        Do("wait 0.2");
        Assert.DoesNotContain(enemies[0].gameObject, objects);
    }

    [Fact]
    public void KilledEnemyDropsLootOnASixThrownUp()
    {
        Do("wait 0.02");
        GameObject loot = null;
        for (int i = 0; i < 200 && loot == null; i++)
        {
            // Each try copies an enemy to the origin and kills it; loot appears only on a roll of
            // 6, so the loop stops at the first such roll.
            Instantiate(FindObjectOfType<EnemyController>().gameObject, default, default).GetComponent<EnemyController>().TakeDamage(20);
            loot = FindObjectOfType<DecayController>()?.gameObject;
        }
        Assert.Equal(1, Count("Loot Roll: 6"));
        // The drop is thrown 6 up, and nothing in the stub moves it by that velocity.
        Assert.Equal(new Vector3(0, 6, 0), loot.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void DeadPlayerEndsTheGameAndIgnoresClicks()
    {
        player.GetComponent<PlayerController>().TakeDamage(100);
        Do("move 3 4");
        Do("wait 1");
        Do("attack");
        Assert.True(Get<bool>(FindObjectOfType<GameManager>(), "gameOver"));
        Assert.Equal(default, player.transform.position);
        Assert.Equal(0, Count("Sound: Swing"));
    }

    [Fact]
    public void TouchingPickupsScoresOrHeals()
    {
        // Both pickups land on the player at the origin, so both are taken in the next frames.
        Instantiate(Items()[0], default, default);
        Instantiate(Items()[1], default, default);
        Do("wait 0.04");
        Assert.Equal(1, Count("Score: 10"));
        Assert.Equal(1, Count("Health: 120"));
        Assert.Empty(All<Rotator>());
    }

    [Fact]
    public void EnemySpawnerSpawnsOneToThreeEachDelay()
    {
        Do("wait 0.02");
        var first = All<EnemyController>();
        Assert.InRange(first.Count, 1, 3);
        Assert.All(first, enemy => Assert.Equal(new Vector3(8, 0, 8), enemy.transform.position));
        // 4.98 s in, no new wave; 5.08 s in, one has come.
        Do("wait 4.96");
        Assert.Equal(first.Count, All<EnemyController>().Count);
        Do("wait 0.1");
        Assert.InRange(All<EnemyController>().Count - first.Count, 1, 3);
    }

    [Fact]
    public void ItemSpawnerSpawnsItemsNearTheMiddleEachDelay()
    {
        // The player is moved away so that it cannot pick up the spawned items.
        player.transform.position = new Vector3(50, 0, 50);
        Do("wait 0.96");
        Assert.Empty(All<Rotator>());
        Do("wait 0.1");
        var first = All<Rotator>();
        Assert.InRange(first.Count, 1, 5);
        Assert.All(first, item => Assert.True(Math.Abs(item.transform.position.x) <= 5 && Math.Abs(item.transform.position.z) <= 5));
        Do("wait 15");
        Assert.InRange(All<Rotator>().Count - first.Count, 1, 5);
    }

    [Fact]
    public void LootDecaysAfterEightSeconds()
    {
        Do("wait 0.02");
        var loot = Instantiate(FindObjectOfType<LootController>().lootDrops[0], new Vector3(20, 0, 20), default);
        Do("wait 7.96");
        Assert.Contains(loot, objects);
        Do("wait 0.1");
        Assert.DoesNotContain(loot, objects);
    }

    [Fact]
    public void RotatorTurnsAboutTheUpAxis()
    {
        // Placed far from everyone, so nothing touches it; 100 degrees after 50 frames is 2
        // degrees a frame.
        Instantiate(Items()[0], new Vector3(20, 0, 20), default);
        Do("wait 1");
        Do("look");
        Assert.Contains("Gem at (20, 0, 20) turned (0, 100, 0)", output.ToString());
    }

    [Fact]
    public void GemRemovesItselfWhenTouched()
    {
        // Placed where enemies appear on the first frame, so it is touched at once.
        Instantiate(Items()[0], new Vector3(8, 0, 8), default);
        Do("wait 0.02");
        Assert.Empty(All<GemCollider>());
    }

    [Fact]
    public void PadIsGreenWhileThePlayerIsOnIt()
    {
        Do("move -4 0");
        Do("wait 1.5");
        Do("look");
        Do("move 0 0");
        Do("wait 1");
        Do("look");
        // The pad shows green once while the player stands on it, and white once after the player
        // leaves.
        Assert.Equal(1, Count("Pad at (-4, 0, 0) turned (0, 0, 0) RGBA(0, 1, 0, 1)"));
        Assert.Equal(1, Count("Pad at (-4, 0, 0) turned (0, 0, 0) RGBA(1, 1, 1, 1)"));
    }

    [Fact]
    public void EscapeQuits()
    {
        Do("escape");
        Assert.True(Application.hasQuit);
    }

    private static T Get<T>(object target, string field) => (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    /// <summary>
    /// Counts occurrences by splitting the whole output, so "Health: " counts every health line
    /// printed.
    /// </summary>
    private int Count(string text) => output.ToString().Split(text).Length - 1;

    private static GameObject[] Items() => Get<GameObject[]>(FindObjectOfType<ItemSpawner>(), "items");
}
