using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the three scenes that Unity would load from its scene files: 0 Menu, 1 Shop,
/// 2 Mine. Positions are chosen so that each job can be played from the console: the camera
/// looks along -Z and a drag of 300 pixels across turns it about one degree.
/// </summary>
public static class Scenes
{
    public static List<KeyValuePair<string, Action>> BuildList()
    {
        return new List<KeyValuePair<string, Action>>
        {
            new KeyValuePair<string, Action>("Menu", Menu),
            new KeyValuePair<string, Action>("Shop", Shop),
            new KeyValuePair<string, Action>("Mine", Mine),
        };
    }

    /// <summary>Play straight ahead; Quit 40 degrees to the right (drag 12000 0).</summary>
    static void Menu()
    {
        GameObject cam = Common(Vector3.zero);
        cam.AddComponent<GunScript>().BulletObject = Bullet();
        Make("PlayButton", "Untagged", Ahead(0, 5, 0), 2).AddComponent<PlayButton>();
        Make("QuitButton", "Untagged", Ahead(40, 5, 0), 2).AddComponent<QuitButton>();
    }

    /// <summary>
    /// Gun, pickaxe and dynamite at 20, 40 and 60 degrees to the right (every press throws or
    /// buys, so the start view is kept clear); a throw 30 degrees to the left (drag -9000 0)
    /// enters the continue trigger.
    /// </summary>
    static void Shop()
    {
        GameObject cam = Common(Vector3.zero);
        Throwing(cam);
        Cart(Make("ItemInCart", "Untagged", new Vector3(0.5f, -0.5f, -1)));
        string[] tags = { "Gun", "PickAxe", "Dynamite" };
        for (int i = 0; i < tags.Length; i++)
            Make(tags[i] + "Item", tags[i], Ahead(20 + 20 * i, 6, 0), 0.8f).AddComponent<ShopItem>().WeaponIndex = i;
        GameObject button = Make("ContinueButton", "Untagged", Ahead(-30, 8.5f, -0.6f), 1.5f);
        button.GetComponent<Collider>().isTrigger = true;
        button.AddComponent<ShopContinueButton>();
    }

    /// <summary>
    /// The cart climbs, falls and waits at key 2 (z = -20) for the kills; the enemies come from
    /// 30 units ahead; the gems lie in a throw's path, at 0, 15 and -15 degrees; the ground is a
    /// large sphere whose top is at y = -1.
    /// </summary>
    static void Mine()
    {
        GameObject cam = Common(new Vector3(0, 1, 0));
        SpawnManager spawner = Make("SpawnManager").AddComponent<SpawnManager>();
        spawner.MaxAmountAlive = 2;
        spawner.MinSpawningTime = 120;
        spawner.MaxSpawningTime = 300;
        spawner.KillsToNextWave = 3;

        GameObject cartObject = Make("Cart", "Player", Vector3.zero);
        Vector3[] keys = { Vector3.zero, new Vector3(0, 2, -10), new Vector3(0, 0, -20), new Vector3(0, 0, -30), new Vector3(0, 0, -40) };
        CartMovement cart = cartObject.AddComponent<CartMovement>();
        cart.CartPath = Array.ConvertAll(keys, k => Make("Key", "Untagged", k));
        cart.PauseCart = true;
        cart.PauseAtKey = 3;
        cartObject.AddComponent<AudioSource>();

        cam.transform.parent = cartObject.transform;
        Throwing(cam);
        GameObject holder = Make("ItemInCart", "Untagged", new Vector3(0.5f, 0.5f, -1));
        holder.transform.parent = cartObject.transform;
        ItemInCart items = Cart(holder);
        items.Gun.AddComponent<GunScript>().BulletObject = Bullet();

        GameObject hud = Make("HUD");
        hud.AddComponent<Text>();
        hud.AddComponent<HudInfo>();

        GameObject enemy = EnemyPrefab("Enemy", 1);
        GameObject bigEnemy = EnemyPrefab("BigEnemy", 1.5f);
        bigEnemy.GetComponent<Enemy>().MaxHealth = 200;
        foreach (float x in new[] { 0f, 2f, -2f })
        {
            SpawnPoint point = Make("SpawnPoint", "Untagged", new Vector3(x, 0, -50 - Math.Abs(x))).AddComponent<SpawnPoint>();
            point.Enemy = enemy;
            point.BigEnemy = bigEnemy;
        }

        Make("Ground", "Untagged", new Vector3(0, -1001, 0), 1000);
        Vector3 pauseView = new Vector3(0, 1, -20);
        Make("Ruby", "Ruby", pauseView + Ahead(0, 8.5f, -0.6f), 0.6f);
        Make("Emerald", "Emerald", pauseView + Ahead(15, 8.5f, -0.6f), 0.6f);
        Make("Diamond", "Diamond", pauseView + Ahead(-15, 8.5f, -0.6f), 0.6f);

        TrackGeneration track = Make("TrackGeneration").AddComponent<TrackGeneration>();
        track.StartPosition = Make("TrackStart", "Untagged", new Vector3(0, -1, 0)).transform;
        track.TrackPrefabs = new List<GameObject>
        {
            Track(TrackDirection.Forward, new Vector3(0, 0, -10), 0),
            Track(TrackDirection.Left, new Vector3(-5, 0, -5), 90),
            Track(TrackDirection.Right, new Vector3(5, 0, -5), -90),
            Track(TrackDirection.Either, new Vector3(0, 0, -10), 0),
        };
    }

    /// <summary>What every scene holds, GameController first; returns the main camera.</summary>
    public static GameObject Common(Vector3 cameraPosition)
    {
        Make("GameController", "GameController", Vector3.zero).AddComponent<GameControl>().IsWeaponUnlockedList = new List<bool> { false, false, false };
        Make("GemCollection").AddComponent<GemCollection>();

        LoadingScreen loading = Make("LoadingUI", "LoadingUI", Vector3.zero).AddComponent<LoadingScreen>();
        loading.LoadingScreenText = Make("LoadingText");
        loading.LoadingScreenText.AddComponent<Text>().text = "Loading...";
        loading.LoadingBackground = Make("LoadingBackground");
        loading.LoadingScreenText.transform.parent = loading.LoadingBackground.transform.parent = loading.transform;

        GameObject cam = Make("Main Camera", "MainCamera", cameraPosition);
        cam.transform.rotation = Quaternion.Euler(0, 180, 0);
        cam.AddComponent<Camera>();
        cam.AddComponent<GyroCam>().GyroButtonGO = Make("GyroButton");
        cam.AddComponent<PlayerInfo>();
        return cam;
    }

    static void Throwing(GameObject cam)
    {
        Thrower thrower = cam.AddComponent<Thrower>();
        thrower.ThrowObject = Thrown("Rock");
        thrower.ThrowForce = 15;
    }

    /// <summary>The weapons' display objects (inactive until unlocked) and their thrown prefabs.</summary>
    static ItemInCart Cart(GameObject holder)
    {
        ItemInCart items = holder.AddComponent<ItemInCart>();
        items.Gun = Make("Gun");
        items.PickAxe = Make("PickAxe");
        items.Dynamite = Make("Dynamite");
        items.Gun.transform.parent = items.PickAxe.transform.parent = items.Dynamite.transform.parent = items.transform;

        GameObject dynamite = Thrown("ThrownDynamite");
        DynamiteExplodingScript explosion = dynamite.AddComponent<DynamiteExplodingScript>();
        explosion.Radius = 5;
        explosion.Damage = 100;
        explosion.ExplodingParticle = Prefab(Make("Explosion")).AddComponent<ParticleSystem>();
        items.Weapons = new List<GameObject> { Thrown("ThrownGun"), Thrown("ThrownPickAxe"), dynamite };
        return items;
    }

    static GameObject Bullet()
    {
        return Prefab(Body(Make("Bullet", "Untagged", Vector3.zero, 0.1f)));
    }

    static GameObject Thrown(string name)
    {
        GameObject thrown = Prefab(Body(Make(name, "Untagged", Vector3.zero, 0.2f)));
        thrown.AddComponent<FlyingObject>();
        return thrown;
    }

    static GameObject EnemyPrefab(string name, float radius)
    {
        GameObject enemy = Prefab(Make(name, "Enemy", Vector3.zero, radius));
        enemy.AddComponent<Enemy>();
        enemy.AddComponent<NavMeshAgent>();
        return enemy;
    }

    /// <summary>A track piece whose Points[0] is a child at its end.</summary>
    static GameObject Track(TrackDirection direction, Vector3 end, float turn)
    {
        GameObject piece = Prefab(Make("Track" + direction));
        GameObject endPoint = Make("End", "Untagged", end);
        endPoint.transform.rotation = Quaternion.Euler(0, turn, 0);
        endPoint.transform.parent = piece.transform;
        TrackTransforms transforms = piece.AddComponent<TrackTransforms>();
        transforms.Direction = direction;
        transforms.Points = new[] { endPoint.transform };
        return piece;
    }

    static GameObject Make(string name, string tag = "Untagged", Vector3 position = default(Vector3), float radius = 0)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = position;
        if (radius > 0)
            go.AddComponent<Collider>().radius = radius;
        return go;
    }

    static GameObject Body(GameObject go)
    {
        go.AddComponent<Rigidbody>();
        return go;
    }

    static GameObject Prefab(GameObject go)
    {
        Engine.Prefab(go);
        return go;
    }

    /// <summary>A point at the distance along the view turned by yaw degrees, raised by height.</summary>
    static Vector3 Ahead(float yaw, float distance, float height)
    {
        return Quaternion.Euler(0, 180 + yaw, 0) * new Vector3(0, 0, distance) + new Vector3(0, height, 0);
    }
}
