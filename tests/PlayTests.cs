/*
 * Drives the game through text commands, from the title menu into play, and checks movement,
 * combat, enemy chasing, health and XP displays, levelling, pausing and canvas facing. Play
 * selects the first profile slot, applies title commands, then enters play and returns the screen
 * text. Assertions find scene objects by name and read the persisted profile through Saved.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    readonly Game game;

    public PlayTests()
    {
        // Assigned in the constructor body rather than as a field initializer, because derived
        // initializers run before GameTest's constructor switches the working directory.
        game = new Game();
    }

    // Selects a new Warrior profile, makes the title commands given, then plays. Enemy 1 starts
    // 10 units ahead of the player and Enemy 2 40 units ahead.
    string Play(params string[] commands)
    {
        // On a fresh save file, slot 0 reads Add Profile, so this creates, saves and selects a new
        // profile.
        game.Command("profile 0");
        Array.ForEach(commands, command => game.Command(command));
        return game.Command("play");
    }

    /// <summary>
    /// Read through the GameManager singleton, which outlives the scene change into play, so
    /// profile edits made between commands reach the running game.
    /// </summary>
    static Profile Current => GameManager.gmInstance.myContainer.players[0];

    static Transform Find(string name) => GameObject.Find(name)?.transform;

    static Health HealthOf(string name) => Find(name).GetComponent<Health>();

    // Enemy 1 reaches the player and hits in frame 155, then the player attacks until it dies.
    void KillEnemy1()
    {
        game.Command("wait 160");
        game.Command("fire 330");
        Assert.Null(Find("Enemy 1"));
    }

    [Fact]
    public void TheSpawnerShowsTheProfilesClassModelNameAndStats()
    {
        string screen = Play("class 1", "name Vex", "dex +");
        // Class 1 is Rogue; in play the model is a spawned clone, hence the (Clone) suffix.
        Assert.Contains("Class: Rogue\nCharacter Name: Vex\nCon: 0\nStr: 0\nDex: 1\nShown: Rogue(Clone)", screen);
    }

    [Fact]
    public void TheAxesMoveAndTurnThePlayerFasterWithDex()
    {
        Play("dex +", "dex +", "dex +", "dex +", "dex +");
        game.Command("w 60");
        // Five Dex points give 6 units in 60 frames, or 0.1 per frame.
        Assert.Equal(6.0f, Find("Player").position.z, 0.01f);
        game.Command("d 45");
        game.Command("w 30");
        // 45 frames of turning leave the player facing +x, a quarter turn from +z, and 30 frames
        // forward then cover 3 units at the same 0.1 per frame.
        Assert.Equal(1.0f, Find("Player").forward.x, 0.01f);
        Assert.Equal(3.0f, Find("Player").position.x, 0.01f);
    }

    [Fact]
    public void FireHitsEachEnemyInReachWithStrengthAtMostEveryHalfSecond()
    {
        Play("str +", "str +", "str +", "str +", "str +");
        // Reach lies between 1.9 and 2.1, so only Enemy 1 starts inside it.
        Find("Enemy 1").position = new Vector3(0, 0, 1.9f);
        Find("Enemy 2").position = new Vector3(0, 0, 2.1f);
        game.Command("fire 1");
        // One hit at Str 5 takes 15 health.
        Assert.Equal((85f, 100f), (HealthOf("Enemy 1").currentHealth, HealthOf("Enemy 2").currentHealth));
        Assert.True(Find("Player").GetComponent<AudioSource>().isPlaying);
        game.Command("fire 20");
        Assert.Equal((85f, 100f), (HealthOf("Enemy 1").currentHealth, HealthOf("Enemy 2").currentHealth));
        game.Command("fire 15");
        // The second hit comes after 35 frames but not after 20, the half-second limit; by then
        // Enemy 2 is in reach too and also loses 15.
        Assert.Equal((70f, 85f), (HealthOf("Enemy 1").currentHealth, HealthOf("Enemy 2").currentHealth));
    }

    [Fact]
    public void EnemiesChaseWhenNearOrHurtAndHitOnContactEveryTwoSeconds()
    {
        Play();
        game.Command("wait 60");
        Assert.True(Find("Enemy 1").position.z < 9);
        // Enemy 2, 40 units off and unhurt, has not moved.
        Assert.Equal(40, Find("Enemy 2").position.z);

        game.Command("wait 110");
        Assert.Equal(93, HealthOf("Player").currentHealth);
        Assert.Equal(93, Saved().players[0].GetHealth());
        game.Command("wait 100");
        Assert.Equal(93, HealthOf("Player").currentHealth);
        game.Command("wait 20");
        // The second hit lands between frames 270 and 290, about two seconds after the first at
        // 155.
        Assert.Equal(86, HealthOf("Player").currentHealth);

        HealthOf("Enemy 2").ApplyDamage(1);
        game.Command("wait 10");
        Assert.True(Find("Enemy 2").position.z < 40);
    }

    [Fact]
    public void HealthComesFromTheProfileAndBarsAndLabelsFollow()
    {
        game.Command("profile 0");
        // Health set on the profile before play is what the player spawns with.
        Current.SetHealth(60);
        string screen = Play("con +", "con +");
        // Two Con points raise the maximum to 120, so 60 fills half the bar.
        Assert.Contains("Player Health Bar: 0.50\nPlayer Health: 60\nPlayer Max Health: /120", screen);

        HealthOf("Enemy 2").ApplyDamage(30);
        // Labels update by the next frame: 70 of 100 gives 0.70.
        Assert.Contains("Enemy 2 Health Bar: 0.70\nEnemy 2 Health: 70\nEnemy 2 Max Health: /100", game.Command("wait 1"));
    }

    [Fact]
    public void AKillGivesItsXPOnce()
    {
        Play();
        KillEnemy1();
        Assert.Equal(500, Current.GetXP());
        Assert.Equal(500, Saved().players[0].GetXP());
        // 500 of the level's 2000 XP fills a quarter of the bar.
        Assert.Contains("XP Bar: 0.25\nXP: 500\nMax XP: /2000\nLevel: 1", game.Command("wait 1"));
    }

    [Fact]
    public void ReachingMaxXPLevelsUpWithTheClassGainsCappedAndAFullHeal()
    {
        game.Command("profile 0");
        Current.SetXP(1800);
        Play("str +", "str +", "str +", "str +", "str +", "str +", "str +", "str +", "str +", "str +");
        // Set directly after Play, so the level-up starts from Str 14.
        Current.SetStr(14);
        KillEnemy1();
        Profile saved = Saved().players[0];
        // 1800 plus 500 passes 2000, giving level 2, XP back to 0 rather than 300 carried over,
        // and a new maximum of 2400.
        Assert.Equal((2f, 0f, 2400f), (saved.GetLevel(), saved.GetXP(), saved.GetMaxXP()));
        Assert.Equal((15, 1, 1), (saved.GetStr(), saved.GetDex(), saved.GetCon()));
        // Con 1 makes the maximum 110, and the level-up heals the player to it.
        Assert.Equal((110f, 110f), (saved.GetHealth(), saved.GetMaxHealth()));
        Assert.Contains("Max XP: /2400\nLevel: 2", game.Command("wait 1"));
    }

    [Fact]
    public void NoXPPastLevelFive()
    {
        game.Command("profile 0");
        Current.SetLevel(5);
        Play();
        KillEnemy1();
        // At level 5 the kill adds no XP.
        Assert.Equal((5f, 0f), (Saved().players[0].GetLevel(), Saved().players[0].GetXP()));
    }

    [Fact]
    public void PauseFreezesTheSceneAndTitleKeepsTheSameGameManager()
    {
        Play();
        GameManager manager = GameManager.gmInstance;
        Assert.StartsWith("Resume can't be clicked", game.Command("resume"));
        Assert.Contains("Shown: Pause Menu", game.Command("esc"));
        Vector3 enemy = Find("Enemy 1").position;
        game.Command("w 60");
        // While paused, 60 frames of w move neither the player nor Enemy 1.
        Assert.Equal((0f, enemy.z), (Find("Player").position.z, Find("Enemy 1").position.z));
        game.Command("esc");
        game.Command("w 30");
        Assert.True(Find("Player").position.z > 1);

        game.Command("wait 200");
        game.Command("esc");
        game.Command("resume");
        Assert.Equal(1, Time.timeScale);
        game.Command("esc");
        Assert.StartsWith("-- Title menu --", game.Command("title"));
        Assert.Equal(1, Time.timeScale);
        // Returning to the title keeps the one GameManager instead of creating a second.
        Assert.Same(manager, GameManager.gmInstance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameManager>());
        // Starting again restores the 93 health left by the hit taken during the earlier unpaused
        // frames.
        Assert.Contains("Player Health: 93", Play());

        game.Command("esc");
        Assert.Equal("The game has quit.", game.Command("exit"));
    }

    [Fact]
    public void HealthCanvasesTurnToFaceTheMainCamera()
    {
        Play();
        game.Command("wait 30");
        Transform canvas = Find("Enemy 1 Canvas");
        Vector3 away = canvas.position - Find("Main Camera").position;
        Vector3 forward = canvas.forward;
        // The canvas's forward should match the unit vector from the camera to the canvas, to
        // three decimal places.
        Assert.Equal(0, Vector3.Distance(forward, away * (1 / away.magnitude)), 3);
    }
}
