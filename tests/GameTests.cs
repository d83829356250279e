/*
 * Drives the Game, Start and End scenes through the engine's frame loop and checks what the game's
 * scripts do with the state they leave behind. Load is the entry point for every scenario: it
 * registers the scenes and runs frames until the new scene's scripts have started. FirstEnemy,
 * ShootFirstEnemy and Scenes.Drag then drive mouse input and time. The tests read results from the
 * live objects, the Text fields and PlayerPrefs. PlayerPrefs, Time and the live object list are
 * static and carry over from one test to the next, so a test sets any stored value it reads before
 * it reads it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.Object;

// The stand-in's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/DESIGN.md, then the branches they rest on, through the example's scenes.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Frame applies a pending load only at the end of a frame, so two frames are needed. The first
    /// frame swaps in the scene and wakes its objects, and the second runs their Start and a first
    /// Update. It returns null for scenes without a GameController, such as Start and End.
    /// </summary>
    static GameController Load(string scene)
    {
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
        return FindObjectOfType<GameController>();
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static ProjectileController[] Shots() => FindObjectsOfType<ProjectileController>();

    static EnemyController FirstEnemy()
    {
        // 0.2 seconds is 10 frames of Engine.Step; Single fails if anything other than exactly one
        // enemy exists by then.
        Engine.Run(0.2f);
        return FindObjectsOfType<EnemyController>().Single();
    }

    /// <summary>
    /// Clicks just under the first enemy with the gun in its colour, or in the next one.
    /// </summary>
    static (EnemyController enemy, ProjectileController shot) ShootFirstEnemy(bool matching)
    {
        GameController game = Load("Game");
        EnemyController enemy = FirstEnemy();
        Color color = enemy.GetComponent<MeshRenderer>().material.color;
        // Any colour other than red or green counts as state 3, blue.
        int state = color == Color.red ? 1 : color == Color.green ? 2 : 3;
        // The other colour steps one state onward: 1 becomes 2, 2 becomes 3 and 3 wraps to 1.
        game.colorState = matching ? state : state % 3 + 1;
        Vector3 at = enemy.transform.position;
        // The camera maps exactly 100 pixels per world unit from the origin. For pixel 350, x is
        // 3.5 + (350 - 350) × 0.01 = 3.5. So at.x × 100 is the enemy's screen x, and at.y - 1 aims
        // one unit below it.
        Scenes.Drag(at.x * 100, at.x * 100, (at.y - 1) * 100, 0);
        ProjectileController shot = Shots().Single();
        // The shot then has 25 frames to rise into the enemy.
        Engine.Run(0.5f);
        return (enemy, shot);
    }

    [Fact]
    public void EnemySpawnsWithTheLevelsFactor()
    {
        Load("Game");
        EnemyController enemy = FirstEnemy();
        Assert.Equal(1f, enemy.nextLevel);
        Assert.InRange(enemy.transform.localScale.x, 10f, 20f);
        // These bounds follow the enemy's spawn; the camera sees x 0 to 7.
        Assert.InRange(enemy.transform.position.x, 0.6f, 5.74f);
    }

    [Fact]
    public void LevelRisesAfter20SecondsAndLaterEnemiesCarryIt()
    {
        Load("Game");
        // 20.1 seconds is 1005 frames, just past the 20-second mark.
        Engine.Run(20.1f);
        Assert.Equal("Level 2", Text("LevelText"));
        Engine.Run(2.1f);
        // A tolerance is used because 1.1 has no exact float form.
        Assert.Contains(FindObjectsOfType<EnemyController>(), enemy => Math.Abs(enemy.nextLevel - 1.1f) < 0.001f);
    }

    [Fact]
    public void RightSwipeFromState2GivesState3AndMovesTheArrow()
    {
        GameController game = Load("Game");
        // The press and release are a frame apart and 300 pixels to the right, which counts as a
        // swipe.
        Scenes.Drag(100, 400, 500, 0);
        Assert.Equal(3, game.colorState);
        // The arrow moves 0.25 units right, from 5.434 to 5.684.
        Assert.Equal(new Vector3(5.684f, -0.26f, 0), GameObject.Find("Arrow 1").transform.position);
        Assert.Empty(Shots());
        // A one-frame click: no drag.
        game.gameObject.SendMessage("OnMouseDown");
        game.gameObject.SendMessage("OnMouseUp");
        Assert.Equal(3, game.colorState);
        Assert.Single(Shots());
    }

    [Fact]
    public void ClickShootsInTheGunsColourAtTheMousesWorldPoint()
    {
        Load("Game");
        // Pixel (650, 200) is world (6.5, 2), as the next asserts check; the gun starts in state
        // 2, green.
        Scenes.Drag(650, 650, 200, 0);
        ProjectileController shot = Shots().Single();
        Assert.Equal(6.5f, shot.transform.position.x, 3);
        Assert.Equal(2f, shot.transform.position.y, 3);
        Assert.Equal(Color.green, shot.GetComponent<MeshRenderer>().sharedMaterial.color);
        Scenes.Drag(100, 400, 500, 0);
        Scenes.Drag(650, 650, 200, 0);
        // After the swipe to blue, the first shot keeps green, so the two shots' colours are
        // separate.
        Assert.Equal(Color.green, shot.GetComponent<MeshRenderer>().sharedMaterial.color);
        Assert.Equal(Color.blue, Shots().Last().GetComponent<MeshRenderer>().sharedMaterial.color);
    }

    [Fact]
    public void MissedEnemyAddsFiveHealthAndHealth100LoadsEnd()
    {
        Load("Game");
        EnemyController enemy = FirstEnemy();
        Assert.Contains(enemy.GetComponent<MeshRenderer>().material.color, new[] { Color.red, Color.green, Color.blue });
        Assert.True(enemy.transform.position.y < 10);
        var health = FindObjectOfType<Slider>();
        // Health starts at 90 so that two misses of 5 reach 100.
        health.value = 90;
        enemy.transform.position = new Vector3(enemy.transform.position.x, 0, 0);
        // Two physics steps in one frame.
        enemy.gameObject.SendMessage("FixedUpdate");
        Engine.Frame();
        Assert.Equal(95, health.value);
        Assert.Empty(FindObjectsOfType<EnemyController>());
        Engine.Run(2);
        enemy = FindObjectsOfType<EnemyController>().First();
        enemy.transform.position = new Vector3(enemy.transform.position.x, 0, 0);
        Engine.Frame();
        Assert.Equal(100, health.value);
        // The load must be requested within that one frame, since Frame applies it at its end.
        Assert.Equal("End", Engine.Scene);
    }

    [Fact]
    public void ShotFliesUpAndIsGoneAfter5Seconds()
    {
        Load("Game");
        // Pixel y 0 is world y 0, the bottom of the view.
        Scenes.Drag(650, 650, 0, 0);
        ProjectileController shot = Shots().Single();
        Engine.Run(4.9f);
        Assert.Contains(shot, Shots());
        Assert.True(shot.transform.position.y > 20);
        // The run reaches 5.1 seconds in total, past the shot's five-second life.
        Engine.Run(0.2f);
        Assert.Empty(Shots());
    }

    [Fact]
    public void MatchingHitScores100PlaysSoundAndRemovesBoth()
    {
        (EnemyController enemy, _) = ShootFirstEnemy(true);
        Assert.Equal("100", Text("Score"));
        Assert.True(GameObject.Find("Sound").GetComponent<AudioSource>().isPlaying);
        Assert.DoesNotContain(enemy, FindObjectsOfType<EnemyController>());
        Assert.Empty(Shots());
    }

    [Fact]
    public void ScoreIsTotalledShownAndSaved()
    {
        Load("Game");
        // Resetting the high score is needed because PlayerPrefs keeps values left by earlier
        // tests.
        PlayerPrefs.SetInt("Highscore", 0);
        var keeper = GameObject.Find("Score").GetComponent<ScoreKeeper>();
        keeper.Score(100);
        keeper.Score(100);
        Assert.Equal("200", Text("Score"));
        Assert.Equal(200, PlayerPrefs.GetInt("Myscore"));
        Assert.Equal(200, PlayerPrefs.GetInt("Highscore"));
        PlayerPrefs.SetInt("Highscore", 500);
        keeper.Score(100);
        Assert.Equal(300, PlayerPrefs.GetInt("Myscore"));
        // The stored high score of 500 stays, since 300 is lower.
        Assert.Equal(500, PlayerPrefs.GetInt("Highscore"));
    }

    [Fact]
    public void EndScreenShowsBothScores()
    {
        // These are stored before Load so that the End scene's scripts find them when they start.
        PlayerPrefs.SetInt("Myscore", 300);
        PlayerPrefs.SetInt("Highscore", 800);
        Load("End");
        Assert.Equal("Current score : 300", Text("Current score"));
        Assert.Equal("High score : 800", Text("High score"));
    }

    [Fact]
    public void DestroyerRemovesWhatEntersIt()
    {
        Load("Game");
        // The shot starts at world y 11. It meets the Destroyer at y 32 once their distance drops
        // below 4 + 0.15, at y above 27.85. That is well within 4 seconds, before the shot would
        // expire by itself.
        Scenes.Drag(650, 650, 1100, 0);
        Engine.Run(4);
        Assert.Empty(Shots());
    }

    [Fact]
    public void ButtonsLoadTheSceneAndQuit()
    {
        Load("Start");
        var levels = FindObjectOfType<LevelManager>();
        levels.LoadLevel("End");
        Engine.Frame();
        Assert.Equal("End", Engine.Scene);
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        levels.QuitRequest();
        // Unsubscribing keeps this handler from outliving the test on the static event.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void OneMusicObjectOutlivesAReloadOfStart()
    {
        Load("Start");
        MusicPlayer music = FindObjectsOfType<MusicPlayer>().Single();
        Load("Start");
        Assert.Same(music, FindObjectsOfType<MusicPlayer>().Single());
    }

    [Fact]
    public void SlowOrShortDragIsNoSwipeAndShoots()
    {
        GameController game = Load("Game");
        // A one-second hold counts as slow, and a 50-pixel move counts as short, so neither drag
        // swipes and each fires a shot.
        Scenes.Drag(100, 400, 500, 1);
        Scenes.Drag(100, 150, 500, 0);
        Assert.Equal(2, game.colorState);
        Assert.Equal(2, Shots().Length);
    }

    [Fact]
    public void LeftSwipesFromState2GiveState1ThenWrapTo3()
    {
        GameController game = Load("Game");
        Scenes.Drag(400, 100, 500, 0);
        Assert.Equal(1, game.colorState);
        // A second left swipe from state 1 wraps to 3.
        Scenes.Drag(400, 100, 500, 0);
        Assert.Equal(3, game.colorState);
        Assert.Equal(new Vector3(5.684f, -0.26f, 0), GameObject.Find("Arrow 1").transform.position);
    }

    [Fact]
    public void OtherColourScoresNothingTurnsBothSolidAndSlowsTheShot()
    {
        (EnemyController enemy, ProjectileController shot) = ShootFirstEnemy(false);
        Assert.Equal("0", Text("Score"));
        Assert.False(enemy.GetComponent<Collider>().isTrigger);
        Assert.False(shot.GetComponent<Collider>().isTrigger);
        // The hit also drops the shot's speed from 250 to 100.
        Assert.Equal(100, shot.speed);
    }
}
