using System;
using System.IO;
using com.ixvoto.gameplay.discovery;
using com.ixvoto.gameplay.movement;
using com.ixvoto.gameplay.treasure;
using example;
using Mirror;
using UnityEngine.SceneManagement;

namespace tests;

/// <summary>
/// A fresh world for a test: the example's start (engine, NetworkManager), a host when asked,
/// and board objects made the way the example's scene makes them.
/// </summary>
static class TestWorld
{
    private const string Board = "Test Board";

    /// <summary>What Debug.Log, sounds and logged exceptions printed since Begin.</summary>
    public static StringWriter Log { get; private set; }

    public static void Begin(int seed = 1)
    {
        Engine.RegisterScene(Board, () => { });
        // The last test's objects go first, while the NetworkManager their OnDisable reads lives.
        if (NetworkManager.singleton != null)
            SceneManager.LoadScene(Board);
        Engine.Reset();
        Engine.Output = Log = new StringWriter();
        Game.Setup(seed);
    }

    public static void Host()
    {
        Begin();
        NetworkManager.singleton.StartHost();
    }

    /// <summary>Makes objects as a scene load does, spawns the networked ones and runs a frame.</summary>
    public static void Build(Action build)
    {
        Engine.Build(build);
        NetworkServer.SpawnObjects();
        Engine.Frame();
    }

    public const string HelmetId = "815137a8-8b1f-46b0-b66b-76ac6d06e876";
    public const string PotionId = "08280b2d-1a78-453e-ae7d-4644df173897";

    public static Vector3Int Cell(int x, int z) => new Vector3Int(x, 0, z);

    public static Vector3Int Cell(GameObject piece) => Vector3Int.RoundToInt(piece.transform.position);

    /// <summary>A board piece on one cell: tag, box collider, mesh.</summary>
    public static GameObject Piece(string tag, int x, int z)
    {
        GameObject piece = new GameObject(tag) { tag = tag };
        piece.transform.position = new Vector3(x, 0, z);
        piece.AddComponent<BoxCollider>();
        piece.AddComponent<MeshRenderer>();
        return piece;
    }

    public static T Networked<T>(string tag = "Untagged", int x = 0, int z = 0) where T : Component
    {
        GameObject gameObject = Piece(tag, x, z);
        gameObject.name = typeof(T).Name;
        gameObject.AddComponent<NetworkIdentity>();
        return gameObject.AddComponent<T>();
    }

    /// <summary>A hero with the components the rules read, in the example's order.</summary>
    public static GameObject Hero(HeroType heroType, int x, int z)
    {
        GameObject hero = Networked<HeroActor>("Hero", x, z).gameObject;
        hero.name = heroType.ToString();
        Engine.SetField(hero.GetComponent<HeroActor>(), "heroType", heroType);
        hero.AddComponent<HeroStats>();
        hero.AddComponent<HeroMovement>();
        hero.AddComponent<HeroTurnEvents>();
        hero.AddComponent<Equipment>();
        hero.AddComponent<Inventory>();
        hero.AddComponent<Purse>();
        hero.AddComponent<TreasureUiProxy>();
        return hero;
    }

    /// <summary>A monster as the example makes one: its model (tagged Enemy) shown by its VisibilityActivator.</summary>
    public static GameObject Enemy(int x, int z, bool visible = true)
    {
        GameObject enemy = new GameObject("Orc");
        enemy.transform.position = new Vector3(x, 0, z);
        enemy.AddComponent<NetworkIdentity>();
        GameObject model = Piece("Enemy", x, z);
        model.transform.SetParent(enemy.transform, true);
        model.SetActive(visible);
        enemy.AddComponent<EnemyActor>();
        EnemyStats stats = enemy.AddComponent<EnemyStats>();
        Engine.SetField(stats, "bodyPoints", 3);
        Engine.SetField(stats, "deathAudio", AudioClip.Create("Orc Death"));
        enemy.AddComponent<EnemyController>();
        Engine.SetField(enemy.AddComponent<VisibilityActivator>(), "activateObjects", new[] { model });
        return enemy;
    }

    public static void Room(int id, int x0, int z0, int x1, int z1)
    {
        Room room = new GameObject("Room " + id).AddComponent<Room>();
        Engine.SetField(room, "roomId", id);
        Engine.SetField(room, "minCell", Cell(x0, z0));
        Engine.SetField(room, "maxCell", Cell(x1, z1));
    }
}
