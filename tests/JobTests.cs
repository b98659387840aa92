/*
 * Plays the game's jobs end to end by feeding text commands ("click", "wait n", "drag x y",
 * "back") to Program.Command after Program.Start loads a scene by index. The tests then check
 * scene names, singleton state (GameControl.Control, GemCollection.Instance, SpawnManager.Manager,
 * ItemInCart.Instance, GyroCam.Instance) and objects found with FindObjectsOfType. Helpers turn
 * the view, cap enemy spawns and wait in small time steps until a condition holds, so each
 * assertion reads state at a known game time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job played through the scenes that the console host builds.</summary>
public class JobTests
{
    /// <summary>
    /// Commands run strictly in order, so a "wait" placed after a "drag" or "click" gives that
    /// input game time to take effect.
    /// </summary>
    static void Play(params string[] commands)
    {
        foreach (string command in commands)
            Program.Command(command);
    }

    /// <summary>
    /// Everything the commands print is captured, and the finally block puts the real console back
    /// even when a command throws.
    /// </summary>
    static string Output(params string[] commands)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Play(commands); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    static string Scene { get { return SceneManager.GetActiveScene().name; } }
    static T Find<T>() where T : Component { return Object.FindObjectsOfType<T>().FirstOrDefault(); }
    static Enemy[] Enemies { get { return Object.FindObjectsOfType<Enemy>(); } }
    /// <summary>
    /// The main camera's position stands in for the player's position in every range check below.
    /// </summary>
    static Vector3 View { get { return Camera.main.transform.position; } }

    /// <summary>Eases the view to yaw degrees right of the start view and pitch degrees down.</summary>
    static void Face(float yaw, float pitch)
    {
        // The 180 in the yaw makes yaw relative to the starting view, so Face(40, 0) requests
        // Euler(0, 220, 0); the two-second wait gives the easing time to arrive before the next
        // command.
        GyroCam.Instance.HardSetRotation(Quaternion.Euler(pitch, 180 + yaw, 0));
        Play("wait 2");
    }

    /// <summary>The Mine with only plain enemies, at most alive at once.</summary>
    static void Mine(int alive)
    {
        // Scene index 2 is the Mine, as the Scene checks in the other tests show; clearing
        // BigEnemy on every spawn point leaves only plain enemies.
        Program.Start(2);
        foreach (SpawnPoint point in Object.FindObjectsOfType<SpawnPoint>())
            point.BigEnemy = null;
        SpawnManager.Manager.MaxAmountAlive = alive;
    }

    static void WaitForEnemiesInRange(int count)
    {
        // This gives up after 1200 steps of 0.05 s, which is 60 s of game time, without failing;
        // the caller's later assertions then report the miss.
        for (int i = 0; i < 1200 && Enemies.Count(e => Vector3.Distance(e.transform.position, View) <= e.AttackRange) < count; i++)
            Play("wait 0.05");
    }

    static void AssertNear(Vector3 expected, Vector3 actual, float within = 0.01f)
    {
        // The check is a strict less-than on distance, and the message shows both vectors.
        Assert.True(Vector3.Distance(expected, actual) < within, expected + " != " + actual);
    }

    [Fact]
    public void PlayShowsTheLoadingScreenAndLoadsTheShop()
    {
        Program.Start();
        LoadingScreen loading = Find<LoadingScreen>();
        // The click is made at the starting view; the loading text and background must still be
        // active after the Shop has loaded.
        Play("click", "wait 1");
        Assert.Equal("Shop", Scene);
        Assert.True(loading.LoadingScreenText.activeSelf && loading.LoadingBackground.activeSelf);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Program.Start();
        Face(40, 0);
        Assert.Contains("Exit Game", Output("click", "wait 1"));
        // Engine.Quitting records the quit request, while the active scene stays the Menu.
        Assert.True(Engine.Quitting);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void BuyingSpendsTheCostAndUnlocksTheWeapon_NotWithTooFewGems()
    {
        Program.Start(1);
        GameControl.Control.Money = 15;
        GemCollection.Instance.AddCurrency(15);
        // With 15 money the purchase is refused: currency stays 15 and the weapon index stays 4.
        // Raising the balance to 25 lets the next click buy, and both balances drop to 5, so this
        // item costs 20.
        Play("drag 6000 0", "wait 2", "click");
        Assert.Equal(15, GemCollection.Instance.CurrentCurrency);
        Assert.Equal(4, GameControl.Control.CurrentWeapon);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Gun"));

        GameControl.Control.Money = 25;
        GemCollection.Instance.AddCurrency(10);
        Play("click");
        Assert.Equal(5, GemCollection.Instance.CurrentCurrency);
        Assert.Equal(5, GameControl.Control.Money);
        Assert.True(ItemInCart.Instance.Gun.activeSelf);
        Assert.Equal(0, GameControl.Control.CurrentWeapon);
        // Buying equips the weapon: the Thrower now throws Weapons[0], weapon 0 is marked unlocked
        // and selected, and the Gun-tagged object is gone.
        Assert.Same(ItemInCart.Instance.Weapons[0], Find<Thrower>().ThrowObject);
        Assert.True(GameControl.Control.IsWeaponUnlockedList[0]);
        Assert.Null(GameObject.FindGameObjectWithTag("Gun"));
    }

    [Fact]
    public void AThrowIntoTheContinueTriggerLoadsTheMine()
    {
        Program.Start(1);
        // Dragging the other way faces the continue trigger; the click throws into it, and the
        // last wait covers the throw's flight plus the load.
        string output = Output("drag -9000 0", "wait 2", "click", "wait 2");
        Assert.Contains("enter Trigger", output);
        Assert.Contains("Loading...", output);
        Assert.Equal("Mine", Scene);
    }

    [Fact]
    public void TheCartRidesSpeedsUpAndDownPausesAndFinishes()
    {
        Mine(0);
        // At wave 4 the cart's MaxSpeed is expected to be 15.5.
        GameControl.Control.WaveNumber = 4;
        CartMovement cart = GameObject.FindGameObjectWithTag("Player").GetComponent<CartMovement>();
        AudioSource ride = cart.GetComponent<AudioSource>();
        float slowest = float.MaxValue, fastest = 0;
        // The loop runs for up to 600 frames of 0.01 s until the cart pauses. The speed ranges
        // below require it both to drop below 10.5 and to rise above it during the ride.
        for (int i = 0; i < 600 && !cart.GetCartIsPaused(); i++)
        {
            Play("wait 0.01");
            Assert.True(ride.isPlaying || cart.GetCartIsPaused());
            slowest = Math.Min(slowest, cart.CartSpeed);
            fastest = Math.Max(fastest, cart.CartSpeed);
        }
        Assert.Equal(15.5f, cart.MaxSpeed, 3);
        Assert.InRange(slowest, 7.5f, 10.49f);
        Assert.InRange(fastest, 10.51f, 15.6f);

        // While paused, the cart must hold still to within 0.001 and its ride sound must stop.
        Vector3 waiting = cart.transform.position;
        Play("wait 1");
        Assert.False(ride.isPlaying);
        AssertNear(waiting, cart.transform.position, 0.001f);
        cart.SkipCart();
        for (int i = 0; i < 600 && !cart.CartFinished(); i++)
            Play("wait 0.01");
        Assert.True(cart.CartFinished());
        // The cart counts as finished near CartPath[3] but keeps moving, reaching CartPath[4] two
        // seconds later.
        AssertNear(cart.CartPath[3].transform.position, cart.transform.position, 0.3f);
        Play("wait 2");
        AssertNear(cart.CartPath[4].transform.position, cart.transform.position, 0.3f);
    }

    [Fact]
    public void AWaveSpawnsEnemiesUpToTheGoalThenReturnsToTheShop()
    {
        // At most two enemies are alive at once. Each frame, every enemy within attack range takes
        // 100 damage, until the scene changes or 3600 frames (36 s) pass.
        Mine(2);
        var seen = new HashSet<Enemy>();
        int frames = 0;
        while (Scene == "Mine" && frames < 3600)
        {
            Play("wait 0.01");
            frames++;
            if (seen.Count == 0 && Enemies.Length > 0)
                Assert.InRange(frames, SpawnManager.Manager.MinSpawningTime, SpawnManager.Manager.MaxSpawningTime);
            Assert.InRange(Enemies.Length, 0, 2);
            seen.UnionWith(Enemies);
            foreach (Enemy enemy in Enemies.Where(e => Vector3.Distance(e.transform.position, View) <= e.AttackRange))
                enemy.TakeDamage(100);
        }
        Assert.Equal("Shop", Scene);
        // The wave ends after three distinct enemies and sends the player back to the Shop with
        // WaveNumber reset to 1.
        Assert.Equal(3, seen.Count);
        Assert.Equal(1, GameControl.Control.WaveNumber);
    }

    [Fact]
    public void AnEnemyWalksUpAttacksEachIntervalAndDiesOnce()
    {
        Mine(1);
        PlayerInfo player = Camera.main.GetComponent<PlayerInfo>();
        while (Enemies.Length == 0)
            Play("wait 0.01");
        // One extra frame passes after the spawn before the enemy is read and its distance
        // measured.
        Play("wait 0.01");
        Enemy enemy = Enemies[0];
        float distance = Vector3.Distance(enemy.transform.position, View);
        // While approaching, the enemy deals no damage and gets strictly closer every frame.
        while (distance > enemy.AttackRange)
        {
            Assert.Equal(150, player.CurrentHealth);
            Play("wait 0.01");
            Assert.True(Vector3.Distance(enemy.transform.position, View) < distance);
            distance = Vector3.Distance(enemy.transform.position, View);
        }
        // Reaching range lands a 12-point hit at once (150 to 138), and exactly one more lands in
        // the next 1.05 s (126) while the enemy stays put.
        Assert.Equal(138, player.CurrentHealth);
        Vector3 standing = enemy.transform.position;
        Play("wait 1.05");
        Assert.Equal(126, player.CurrentHealth);
        AssertNear(standing, enemy.transform.position);

        enemy.TakeDamage(enemy.MaxHealth);
        Play("wait 0.5");
        // Unity's Object equality reports a destroyed object as null, so this checks that the
        // enemy was destroyed; the kill count of 1 shows the death was counted once.
        Assert.True(enemy == null);
        Assert.Equal(1, SpawnManager.Manager.KillCount);
    }

    [Fact]
    public void TheGunHitsWhatIsInViewAndLeavesTheCameraWhereItWas()
    {
        Mine(0);
        // Weapon 0 is unlocked, and after 3 s the cart shows the Gun. Clearing ThrowObject means
        // that clicks throw nothing.
        GameControl.Control.IsWeaponUnlockedList[0] = true;
        Play("wait 3");
        Assert.True(ItemInCart.Instance.Gun.activeSelf);
        Find<Thrower>().ThrowObject = null;
        Vector3 view = View;

        Face(0, 4);
        // A shot straight ahead and 4 degrees down leaves no Ruby-tagged object and one rigidbody
        // in the scene.
        Play("click");
        Assert.Null(GameObject.FindGameObjectWithTag("Ruby"));
        Assert.Single(Object.FindObjectsOfType<Rigidbody>());
        Face(15, 4);
        Play("back");
        Face(-15, 4);
        // After the shot at 15 degrees left, both balances reach 30. The single rigidbody is gone
        // a second later, and the camera must end exactly where it started.
        Play("click");
        Assert.Equal(30, GemCollection.Instance.CurrentCurrency);
        Assert.Equal(30, GameControl.Control.Money);
        Assert.Single(Object.FindObjectsOfType<Rigidbody>());
        Play("wait 1");
        Assert.Empty(Object.FindObjectsOfType<Rigidbody>());
        AssertNear(view, View, 0.001f);

        SpawnManager.Manager.MaxAmountAlive = 1;
        Face(0, 0);
        WaitForEnemiesInRange(1);
        // With one enemy in range, three shots leave it alive and a fourth kills it within 0.1 s.
        Play("click", "click", "click");
        Assert.Equal(0, SpawnManager.Manager.KillCount);
        Play("click", "wait 0.1");
        Assert.Equal(1, SpawnManager.Manager.KillCount);
    }

    [Fact]
    public void ThrowsCollectGemsAndHurtEnemies_NothingWithoutAThrowObject()
    {
        Mine(0);
        // The clicks are interleaved with waits and a drag, and afterwards both balances read 15
        // and one flying object is left, which clears within 2 s.
        Play("wait 3", "click", "wait 1", "drag 4500 0", "wait 2", "click", "wait 1");
        Assert.Equal(15, GameControl.Control.Money);
        Assert.Equal(15, GemCollection.Instance.CurrentCurrency);
        Assert.Single(Object.FindObjectsOfType<FlyingObject>());
        Play("wait 2");
        Assert.Empty(Object.FindObjectsOfType<FlyingObject>());

        SpawnManager.Manager.MaxAmountAlive = 1;
        Face(0, 0);
        WaitForEnemiesInRange(1);
        // With one enemy in range, the first throw does not kill it and the second does, each
        // given 0.5 s to fly.
        Play("click", "wait 0.5");
        Assert.Equal(0, SpawnManager.Manager.KillCount);
        Play("click", "wait 0.5");
        Assert.Equal(1, SpawnManager.Manager.KillCount);

        Find<Thrower>().ThrowObject = null;
        // With ThrowObject cleared, a click creates no flying object.
        Play("wait 3", "click");
        Assert.Empty(Object.FindObjectsOfType<FlyingObject>());
    }

    [Fact]
    public void DynamiteExplodesAfterThreeSecondsOnEveryEnemyNearby()
    {
        Mine(2);
        // Weapon 2 is unlocked and selected before two enemies come into range.
        GameControl.Control.IsWeaponUnlockedList[2] = true;
        GameControl.Control.CurrentWeapon = 2;
        WaitForEnemiesInRange(2);
        // The waits of 2.9 s and then 0.2 s bracket a three-second fuse: nothing has died or
        // exploded at 2.9 s, both enemies are dead by 3.1 s, and the particle system is gone 5 s
        // later.
        Play("click", "wait 2.9");
        Assert.Equal(0, SpawnManager.Manager.KillCount);
        Assert.Empty(Object.FindObjectsOfType<ParticleSystem>());
        Play("wait 0.2");
        Assert.Equal(2, SpawnManager.Manager.KillCount);
        Assert.True(Find<ParticleSystem>().isPlaying);
        Play("wait 5");
        Assert.Empty(Object.FindObjectsOfType<ParticleSystem>());
    }

    [Fact]
    public void TheBoughtWeaponIsCarriedIntoTheMine()
    {
        Program.Start(1);
        GameControl.Control.Money = 20;
        GemCollection.Instance.AddCurrency(20);
        // The sequence buys the item for 20, turns 15000 pixels back to the continue trigger, and
        // throws into it to enter the Mine.
        Play("drag 6000 0", "wait 2", "click", "drag -15000 0", "wait 2", "click", "wait 2");
        Assert.Equal("Mine", Scene);
        Assert.Same(ItemInCart.Instance.Weapons[0], Find<Thrower>().ThrowObject);
        Assert.True(ItemInCart.Instance.Gun.activeSelf);
        // Only the bought Gun shows in the cart; the PickAxe and Dynamite stay hidden.
        Assert.False(ItemInCart.Instance.PickAxe.activeSelf || ItemInCart.Instance.Dynamite.activeSelf);
    }

    [Fact]
    public void TheHudShowsMoneyHealthAndWave()
    {
        Program.Start(2);
        // The first wait lets the HUD appear. The second lets it redraw after the changes: 150
        // health minus 20 shows as 130, and the wave is still 1.
        Play("wait 0.1");
        GameControl.Control.Money = 7;
        Camera.main.GetComponent<PlayerInfo>().TakeDamage(20);
        Play("wait 0.1");
        Assert.Equal("Money: 7\nHP: 130\nWaveNumber: 1", Find<HudInfo>().GetComponent<Text>().text);
    }

    [Fact]
    public void DeathLoadsTheMenu()
    {
        Program.Start(2);
        Play("wait 0.1");
        // Damage of 150 empties a full 150 health, and the next frame loads the Menu.
        Camera.main.GetComponent<PlayerInfo>().TakeDamage(150);
        Play("wait 0.1");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void SaveAndLoadTheHighScore()
    {
        // A fresh temporary folder keeps this run from reading a save file left by an earlier one.
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        Program.Start();
        GameControl control = GameControl.Control;
        control.WaveNumber = 7;
        control.Save();
        control.Load();
        // Save then Load turns WaveNumber 7 into a PreviousHighScore of 7.
        Assert.Equal(7, control.PreviousHighScore);
        File.Delete(Path.Combine(Application.persistentDataPath, "playerInfo.dat"));
        control.PreviousHighScore = 3;
        // After the save file is deleted, Load leaves the value at 3 and raises nothing.
        control.Load();
        Assert.Equal(3, control.PreviousHighScore);
    }

    [Fact]
    public void TheViewTurnsByDragOrFollowsTheGyro()
    {
        Program.Start(1);
        Assert.True(GyroCam.Instance.ManualInput);
        Assert.False(GyroCam.Instance.GyroButtonGO.activeSelf);
        // Without a gyroscope, 3000 pixels right gives yaw 190, which is 10 degrees past the
        // starting 180, and 1500 down gives pitch 5; that is 300 pixels per degree on both axes.
        Play("drag 3000 -1500", "wait 3");
        Assert.Equal(190, Camera.main.transform.rotation.eulerAngles.y, 1);
        Assert.Equal(5, Camera.main.transform.rotation.eulerAngles.x, 1);
        // A 200-degree downward drag stops at a pitch of 90.
        Play("drag 0 -60000", "wait 3");
        Assert.Equal(90, Camera.main.transform.rotation.eulerAngles.x, 1);

        Quaternion attitude = Quaternion.Euler(-70, 20, 30);
        // The expected forward comes from the attitude with its z and w negated, turned 90 degrees
        // about x and then 180 degrees about y, and applied to Vector3.forward.
        Vector3 gyroView = Quaternion.Euler(0, 180, 0) * Quaternion.Euler(90, 0, 0) * new Quaternion(attitude.x, attitude.y, -attitude.z, -attitude.w) * Vector3.forward;
        // The next Start sees a gyroscope; the finally block turns it off again so later tests
        // start in manual mode.
        SystemInfo.supportsGyroscope = true;
        Input.gyro.attitude = attitude;
        try
        {
            Program.Start(1);
            Play("wait 0.1");
            Assert.False(GyroCam.Instance.ManualInput);
            AssertNear(gyroView, Camera.main.transform.forward);
            GyroCam.Instance.SetManualInput();
            Play("wait 1");
            // Switching to manual keeps the gyro's view to within 0.05, and a 9000-pixel drag then
            // moves it more than 0.3 away.
            AssertNear(gyroView, Camera.main.transform.forward, 0.05f);
            Play("drag 9000 0", "wait 3");
            Assert.True(Vector3.Distance(gyroView, Camera.main.transform.forward) > 0.3f);
            GyroCam.Instance.SetGyroInput();
            Play("wait 1.1");
            Assert.False(GyroCam.Instance.ManualInput);
            AssertNear(gyroView, Camera.main.transform.forward);

            // HardSetRotation still turns the view to face +x while the gyro is in use, and
            // FollowGyro brings it back to the gyro's view.
            GyroCam.Instance.HardSetRotation(Quaternion.Euler(0, 90, 0));
            Play("wait 2");
            AssertNear(new Vector3(1, 0, 0), Camera.main.transform.forward);
            GyroCam.Instance.FollowGyro = true;
            Play("wait 2");
            AssertNear(gyroView, Camera.main.transform.forward);
        }
        finally
        {
            SystemInfo.supportsGyroscope = false;
        }
    }

    [Fact]
    public void TheTrackChainsSixtyPiecesWithoutRepeatedTurns()
    {
        Program.Start(2);
        Play("wait 0.1");
        TrackTransforms[] pieces = Object.FindObjectsOfType<TrackTransforms>();
        // The loop treats the array order as the order of the chain: each piece starts where the
        // previous piece's first point lies, faces the same way, and only Either may repeat a
        // direction.
        Assert.Equal(60, pieces.Length);
        AssertNear(Find<TrackGeneration>().StartPosition.position, pieces[0].transform.position);
        for (int i = 1; i < pieces.Length; i++)
        {
            Transform end = pieces[i - 1].Points[0];
            Assert.Same(pieces[i - 1].transform, end.parent);
            AssertNear(end.position, pieces[i].transform.position);
            AssertNear(end.forward, pieces[i].transform.forward);
            Assert.True(pieces[i].Direction != pieces[i - 1].Direction || pieces[i].Direction == TrackDirection.Either);
        }
    }

    [Fact]
    public void ATapInEitherLoadingSceneLoadsTheOther()
    {
        // Two scenes are built from Common plus a TestSaveLoad, so each tap switches from one
        // loading scene to the other.
        Engine.BuildList = new List<KeyValuePair<string, Action>>
        {
            new KeyValuePair<string, Action>("1LoadingScene", () => { Scenes.Common(Vector3.zero).AddComponent<TestSaveLoad>(); }),
            new KeyValuePair<string, Action>("2LoadingScene", () => { Scenes.Common(Vector3.zero).AddComponent<TestSaveLoad>(); }),
        };
        Engine.Start(0);
        Play("click");
        Assert.Equal("2LoadingScene", Scene);
        Play("click");
        Assert.Equal("1LoadingScene", Scene);
    }
}
