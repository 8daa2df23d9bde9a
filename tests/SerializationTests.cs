/*
 * Checks the registered network serializers. A value is written to a NetworkWriter followed by a
 * marker int, then read back, and the marker must come next. Plain values are compared through
 * Show, which renders any object as text from its type name and public fields, so types without
 * value equality can still be compared. References to spawned objects are checked for identity in
 * a hosted world, since they must resolve to the same live instances.
 */
using System;
using System.Collections;
using System.Reflection;
using com.ixvoto.gameplay.doors;
using com.ixvoto.gameplay.spells;
using com.ixvoto.mirror;
using com.ixvoto.quest.common;
using Mirror;
using static com.ixvoto.menu.multiplayerlanchoosecharacterpage.MultiplayerLanHeroTurnOrderController;

namespace tests;

/// <summary>
/// Job 21: each type GeneratedNetworkCode registers comes back from its writer and reader
/// unchanged, reading exactly the bytes written (a marker written after it reads back).
/// </summary>
public class SerializationTests
{
    /// <summary>
    /// A sentinel written after each value; reading it back proves the reader consumed exactly the
    /// bytes the writer produced.
    /// </summary>
    private const int Marker = 0x5EA1ED;

    /// <summary>
    /// xUnit creates a new instance for each test, so readers and writers are registered before
    /// every test.
    /// </summary>
    public SerializationTests() => GeneratedNetworkCode.InitReadWriters();

    [Fact]
    public void ValuesAndMessagesRoundTrip()
    {
        // A shared payload for the messages carrying an ArraySegment; Show prints a segment as its
        // items, so the contents are compared.
        byte[] bytes = { 9, 8, 7, 6 };
        Same(new ReadyMessage()); Same(new NotReadyMessage()); Same(new AddPlayerMessage());
        Same(new ObjectSpawnStartedMessage()); Same(new ObjectSpawnFinishedMessage()); Same(SceneOperation.Normal);
        Same(new SceneMessage { sceneName = "Gronks Lair", customHandling = true });
        // A negative functionHash checks that signed values survive the round trip.
        Same(new CommandMessage { netId = 1, componentIndex = 2, functionHash = -3, payload = new ArraySegment<byte>(bytes) });
        Same(new RpcMessage { netId = 4, componentIndex = 5, functionHash = 6, payload = new ArraySegment<byte>(bytes) });
        Same(new SpawnMessage
        {
            netId = 3, isLocalPlayer = true, sceneId = 99, assetId = Guid.NewGuid(), position = new Vector3(1, 0, 2),
            rotation = new Quaternion(0, 1, 0, 0), scale = new Vector3(2, 2, 2), payload = new ArraySegment<byte>(bytes),
        });
        Same(new ObjectDestroyMessage { netId = 7 }); Same(new ObjectHideMessage { netId = 8 });
        Same(new UpdateVarsMessage { netId = 9, payload = new ArraySegment<byte>(bytes) });
        Same(new NetworkPingMessage { clientTime = 1.25 }); Same(new NetworkPongMessage { clientTime = 1.25, serverTime = 2.5 });
        // A null class value must read back as null.
        Same(new DiscoveryRequest()); Same<DiscoveryRequest>(null); Same<DiscoveryResponse>(null);
        Same(new DiscoveryResponse { uri = new Uri("tcp4://host:7777"), currentPlayers = 3, hostName = "Player 1" });

        Same(HeroType.Wizard); Same(TurnOrderMoveDirection.Down); Same(CombatDie.Faces.BlackShield);
        Same(new[] { CombatDie.Faces.Skull, CombatDie.Faces.WhiteShield }); Same(SpellFamily.Water);
        Same(new SpellInventory.SpellState { IsAvailableToCast = true }); Same(new[] { new Vector3Int(1, 0, 2), new Vector3Int(3, 0, 4) });
        // Arrays are compared item by item through Show.
        Same(new[] { 5, -6, 7 }); Same(EquipLocation.BodyArmor); Same(new HeroTurnEvent()); Same<HeroTurnEvent>(null);
    }

    [Fact]
    public void NetworkReferencesComeBackAsTheSameSpawnedObjects()
    {
        TestWorld.Host();
        GameObject hero = null;
        Door door = null;
        TestWorld.Build(() =>
        {
            hero = TestWorld.Hero(HeroType.Elf, 1, 1);
            door = TestWorld.Networked<Door>("Door", 2, 2);
        });
        // The first entry in the players list after Host starts the host.
        HQNetworkPlayer player = HQNetworkPlayers.Instance.Players[0];
        HeroActor actor = hero.GetComponent<HeroActor>();

        // Assert.Same checks reference identity, not equality.
        Assert.Same(hero, RoundTrip(hero));
        Assert.Same(hero.transform, RoundTrip(hero.transform));
        Assert.Same(actor.netIdentity, RoundTrip(actor.netIdentity));
        Assert.Same(actor, RoundTrip<NetworkBehaviour>(actor));
        Assert.Same(actor, RoundTrip(actor));
        Assert.Same(door, RoundTrip(door));
        Assert.Same(player, RoundTrip(player));
        // Null references must read back as null.
        Assert.Null(RoundTrip<GameObject>(null));
        Assert.Null(RoundTrip<HeroActor>(null));

        // A struct mixing plain values with references to a player and a hero.
        var turn = RoundTrip(new TurnManager.GameTurn { IsPlayerTurn = true, Player = player, Hero = HeroType.Elf, HeroGameObject = hero });
        Assert.Equal((true, player, HeroType.Elf, hero), (turn.IsPlayerTurn, turn.Player, turn.Hero, turn.HeroGameObject));
        var track = RoundTrip(new QuestBase.TreasureSearchTrack { player = hero, roomId = 3 });
        Assert.Equal((hero, 3), (track.player, track.roomId));
    }

    /// <summary>
    /// Both sides go through Show; its string case comes before IEnumerable because a string would
    /// otherwise print as a list of characters.
    /// </summary>
    private static void Same<T>(T value) => Assert.Equal(Show(value), Show(RoundTrip(value)));

    private static T RoundTrip<T>(T value)
    {
        NetworkWriter writer = new NetworkWriter();
        writer.Write(value);
        writer.Write(Marker);
        NetworkReader reader = new NetworkReader(writer.ToArray());
        T back = reader.Read<T>();
        // Reading the marker directly after the value fails if the reader consumed too few or too
        // many bytes.
        Assert.Equal(Marker, reader.Read<int>());
        return back;
    }

    /// <summary>The value as text: its type and public fields, items of a sequence.</summary>
    private static string Show(object value) => value switch
    {
        null => "null",
        string or Uri or Guid or decimal or Enum => value.ToString(),
        IEnumerable items => "[" + string.Join(",", items.Cast<object>().Select(Show)) + "]",
        _ when value.GetType().IsPrimitive => value.ToString(),
        _ => value.GetType().Name + "{" + string.Join(",", value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Select(field => field.Name + "=" + Show(field.GetValue(value)))) + "}",
    };
}
