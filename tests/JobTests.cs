/*
 * Plays the game end to end as a player would. Each test points the save path at its own temporary
 * folder and hosts through the game's managers. It acts only through the engine's click, press,
 * point, drag, key and wait calls, and reads results back from the Engine.Show screen listing, the
 * enabled TMP texts and the log. Most tests start from Quest, which gives four seconds for the
 * intro to fade so the Barbarian holds the first turn. The small string helpers rebuild the exact
 * lines Engine.Show prints, so Shows and Hides match whole markers. Dispose stops the run and
 * restores the environment after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.ixvoto.common.state;
using com.ixvoto.common.types;
using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.doors;
using com.ixvoto.gameplay.inventory;
using com.ixvoto.gameplay.movement;
using com.ixvoto.gameplay.turnmanagement;
using com.ixvoto.gameplay.ui;
using com.ixvoto.menu.multiplayerlanpage;
using com.ixvoto.mirror;
using com.ixvoto.quest.common;
using example;
using Mirror;
using TMPro;
using UnityEngine;
using Xunit;
using static com.ixvoto.menu.multiplayerlanchoosecharacterpage.MultiplayerLanHeroTurnOrderController;
using Object = UnityEngine.Object;

namespace tests
{
    /// <summary>
    /// Jobs 1-18 of JOBS.md, played through the example's start and scenes with the console's
    /// hand (click, press, key, drag, wait) and checked on what a player sees. Board set-ups the
    /// play would take many turns to reach are made with the game's own server calls or by
    /// standing a hero on a cell ("Place").
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// A new folder name for every test instance, so save files written in one test never show
        /// up in another.
        /// </summary>
        private readonly string dataPath = Path.Combine(Path.GetTempPath(), "jobtests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The value from before the test, which Dispose writes back, null included.
        /// </summary>
        private readonly string dataPathBefore = Environment.GetEnvironmentVariable("HQ_DATA_PATH");

        [Fact]
        public void Job01_HostIsPlayerOneWithTheConfigurationAndLeavingPlayersGo()
        {
            Begin();
            Game.StartHost();
            HQNetworkManager manager = (HQNetworkManager)NetworkManager.singleton;
            // Straight after StartHost the host is the only player.
            HQNetworkPlayer host = HQNetworkPlayers.Instance.Players.Single();
            Assert.Equal("Player 1", Name(host));
            Assert.True(host.GetIsHost());
            Assert.Same(host, HQNetworkPlayers.Host());
            Assert.True(NetworkServer.spawned.ContainsValue(HeroGameConfiguration.Instance.netIdentity));

            // A second player joins and leaves as the server's callbacks report it.
            NetworkConnectionToClient second = new NetworkConnectionToClient(1);
            // The game's server callback is called directly with a connection id of 1, standing in
            // for a real client joining.
            manager.OnServerAddPlayer(second);
            HQNetworkPlayer guest = HQNetworkPlayers.Instance.Players[1];
            Assert.Equal("Player 2", Name(guest));
            Assert.False(guest.GetIsHost());
            // Disconnecting removes only that player, and the host stays first in the list.
            manager.OnServerDisconnect(second);
            Assert.Equal(new[] { host }, HQNetworkPlayers.Instance.Players);

            int disconnects = 0;
            // The handler is attached before Stop so that the disconnect raised by shutting down
            // is counted.
            manager.ClientDisconnect += (sender, args) => disconnects++;
            Game.Stop();
            // The checks that follow need one frame after Stop: one disconnect event, no players,
            // the host object destroyed and the server inactive.
            Engine.Frame();
            Assert.Equal(1, disconnects);
            Assert.Empty(HQNetworkPlayers.Instance.Players);
            Assert.True(host == null && !NetworkServer.active);
            NoExceptions();
        }

        [Fact]
        public void Job02_LanPageListsTheHostOverUdpAndItsRowStartsAClient()
        {
            Begin();
            int port;
            // Binding to port 0 lets the operating system pick a free UDP port, and disposing the
            // probe frees it for discovery to use.
            using (UdpClient probe = new UdpClient(0))
                port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            // The page's discovery and the advertiser below are given the same port, so they meet
            // on it.
            Object.FindObjectOfType<HQNetworkDiscovery>().serverBroadcastListenPort = port;
            NetworkManager.singleton.StartHost();
            // One process plays both runs: the host advertises with a discovery of its own, the
            // LAN page uses the NetworkManager's.
            GameObject advertiser = new GameObject("Advertiser");
            // The advertiser must survive the scene change to the LAN page, or it would stop
            // advertising before the page can hear it.
            Object.DontDestroyOnLoad(advertiser);
            HQNetworkDiscovery advertising = advertiser.AddComponent<HQNetworkDiscovery>();
            advertising.serverBroadcastListenPort = port;
            advertising.AdvertiseServer();

            Game.OpenLanPage();
            // Replies arrive over a real socket, so frames are interleaved with 10 ms sleeps. The
            // loop gives up after 300 tries, about three seconds, and the Shows line below then
            // fails.
            for (int i = 0; i < 300 && Object.FindObjectOfType<LanGameRowController>() == null; i++)
            {
                Engine.Frame();
                Thread.Sleep(10);
            }
            Shows(Text("LAN Title", "Games on the LAN"), Text("Host Name", "Player 1"), Text("Players", "Players: 1"), Button("Game Row(Clone)", true));
            // The row carries the host's kcp address on port 7777.
            Assert.Equal(new Uri("kcp://localhost:7777"), Object.FindObjectOfType<LanGameRowController>().Uri);

            // Clicking the row makes this process a client only, and the log shows the connection
            // attempt to the advertised address.
            Assert.True(Engine.Click("Game Row(Clone)"));
            Assert.Equal(NetworkManagerMode.ClientOnly, NetworkManager.singleton.mode);
            Assert.True(NetworkClient.active);
            Assert.Contains("Connecting to kcp://localhost:7777", Log.ToString());
            NoExceptions();
        }

        [Fact]
        public void Job03_HeroSetUpControlNamesAndTurnOrderCarryIntoTheQuest()
        {
            Begin();
            NetworkManager.singleton.StartHost();
            HQNetworkManager manager = (HQNetworkManager)NetworkManager.singleton;
            // A second player makes control alternate: the first and third heroes go to the host,
            // the second and fourth to the guest.
            manager.OnServerAddPlayer(new NetworkConnectionToClient(1));
            HQNetworkPlayer[] players = HQNetworkPlayers.Instance.Players.ToArray();
            HeroGameConfiguration config = HeroGameConfiguration.Instance;
            HeroType[] heroes = HeroTypeUtils.GetNormalCharacterTypes().ToArray();
            Assert.Equal(new[] { players[0], players[1], players[0], players[1] }, heroes.Select(config.GetPlayerControllingHero));
            // Both toggled heroes were with the second player, and toggling hands them back to the
            // host, so every hero ends up under player 1.
            config.TogglePlayerControllingHero(HeroType.Dwarf);
            config.TogglePlayerControllingHero(HeroType.Wizard);
            Assert.All(heroes, hero => Assert.Same(players[0], config.GetPlayerControllingHero(hero)));
            // HeroType.Other is not a playable hero and has no controller.
            Assert.Null(config.GetPlayerControllingHero(HeroType.Other));

            Assert.Equal(("Wizard", ""), (config.GetCharacterDisplayName(HeroType.Wizard), config.GetCharacterDisplayName(HeroType.Other)));
            config.SetCharacterName(HeroType.Wizard, "Zoltar");
            // From Barbarian, Dwarf, Elf, Wizard, two moves up put the Wizard second. Moving the
            // first hero up and the last hero down leaves the order unchanged: Barbarian, Wizard,
            // Dwarf, Elf.
            config.AlterTurnOrder(HeroType.Wizard, TurnOrderMoveDirection.Up);
            config.AlterTurnOrder(HeroType.Wizard, TurnOrderMoveDirection.Up);
            config.AlterTurnOrder(HeroType.Barbarian, TurnOrderMoveDirection.Up);
            config.AlterTurnOrder(HeroType.Elf, TurnOrderMoveDirection.Down);
            Assert.Equal(new[] { HeroType.Barbarian, HeroType.Wizard, HeroType.Dwarf, HeroType.Elf }, config.TurnOrder);

            QuestNavigator.NavigateToFirstQuest();
            // The four-second wait lets the quest load and the intro fade before the strip is
            // read.
            Engine.Wait(4);
            Assert.Equal(new[] { "Barbarian", "Zoltar", "Dwarf", "Elf" }, Strip().Select(node => node.Split(" | ")[0]));
            // Ending the Barbarian's turn passes it to the renamed Wizard in second place. He is
            // controlled by the host after the toggle, so the host's movement button is live.
            Assert.True(Engine.Click("End Turn Button"));
            Engine.Wait(0.5f);
            Assert.EndsWith("<- current turn", Strip()[1]);
            Shows(Button("Movement Button", true));
            NoExceptions();
        }

        [Fact]
        public void Job04_QuestNavigationThroughArmouryPanelsAndQuit()
        {
            Quest();
            Shows(Text("Quest Name", "Gronk's Lair"));
            // The armoury can be reached from the quest, and its Start Next Mission button leads
            // to the end screen, because there is no second quest.
            QuestNavigator.NavigateToArmoury();
            Engine.Frame();
            Shows(Text("Armoury Title", "Armoury"));
            Assert.True(Engine.Click("Start Next Mission Button"));
            Shows(DemoCompleted);

            QuestNavigator.NavigateToFirstQuest();
            Engine.Wait(4);
            // The success panel is raised with the server call rather than by playing the quest
            // out. Its Next Quest button then shows the same end screen.
            Object.FindObjectOfType<MissionSuccessUI>().ServerDisplayUI();
            Engine.Frame();
            Shows(Text("Success Title", "Quest completed!"));
            Assert.True(Engine.Click("Next Quest Button"));
            Shows(DemoCompleted);

            QuestNavigator.NavigateToFirstQuest();
            Engine.Wait(4);
            Object.FindObjectOfType<MissionFailedUI>().ServerDisplayUI();
            Engine.Frame();
            // Quitting from the failure panel shuts down both the server and the client.
            Assert.True(Engine.Click("Quit Mission Button"));
            Assert.False(NetworkServer.active || NetworkClient.active);
            NoExceptions();
        }

        [Fact]
        public void Job05_QuestStartsWithIntroFadeAndTheFirstHerosTurn()
        {
            Begin();
            Game.StartHost();
            // One second into the quest the intro is still up and the turn has not started, so
            // movement is off and the strip is empty.
            Engine.Wait(1);
            Shows(Text("Quest Name", "Gronk's Lair"), Button("Movement Button", false));
            Assert.StartsWith("You and your fellow heroes have been locked away", Texts("Quest Instructions").Single());
            // An alpha strictly between 0 and 1 shows the intro is part way through fading.
            float alpha = Object.FindObjectOfType<CanvasGroup>().alpha;
            Assert.True(alpha > 0 && alpha < 1);
            Assert.Empty(Strip());

            // By four seconds in, the fade object is gone and the strip lists every hero with its
            // stats, the Barbarian first.
            Engine.Wait(3);
            Assert.Null(Object.FindObjectOfType<CanvasGroup>());
            Assert.Equal(new[]
            {
                "Barbarian | Attack Dice: 3 | Defend Dice: 2 | Mind: 2 | Body: 8/8 | <- current turn",
                "Dwarf | Attack Dice: 2 | Defend Dice: 2 | Mind: 2 | Body: 8/8",
                "Elf | Attack Dice: 2 | Defend Dice: 2 | Mind: 2 | Body: 8/8",
                "Wizard | Attack Dice: 1 | Defend Dice: 2 | Mind: 2 | Body: 8/8",
            }, Strip());
            Shows(Button("Movement Button", true), Button("End Turn Button", true));
            // Closing the intro removes its title and text from the screen.
            Assert.True(Engine.Click("Close Intro Button"));
            Hides("Quest Name", "Quest Instructions");
            NoExceptions();
        }

        [Fact]
        public void Job06_MovementRollShowsTheDiceThenTheStepsAndOnlyOnce()
        {
            Quest();
            // While the dice roll, both buttons are disabled, so the turn cannot be ended
            // mid-roll.
            Assert.True(Engine.Click("Movement Button"));
            Shows(Button("Movement Button", false), Button("End Turn Button", false));
            Assert.Equal(2, Texts("Die Face").Length);
            // The steps left equal the sum of the two faces. For example, 3 and 5 leave 8 steps.
            int steps = Roll(click: false);
            Assert.Equal(Texts("Die Face").Sum(int.Parse), steps);
            Shows(Button("Movement Button", true));

            // After the roll the button is enabled again, but a second click neither rolls nor
            // changes the steps. This is confirmed by the single dice sound.
            Engine.Wait(3);
            Assert.True(Engine.Click("Movement Button"));
            Engine.Wait(1.1f);
            Assert.Empty(Texts("Die Face"));
            Assert.Equal(steps, Steps());
            // Count splits on the sound line, so one occurrence gives two parts and a count of 1.
            Assert.Equal(1, Count(Log.ToString(), "Sound: Dice Shaking"));
            NoExceptions();
        }

        [Fact]
        public void Job07_MoveShowsThePathStepsAlongAndExitsByTheStairway()
        {
            Quest();
            int steps = Roll();
            // The Barbarian starts on the stairway at (1,2), the first cell recorded below.
            GameObject barbarian = Hero("Barbarian");
            Engine.Point(4, 2);
            Engine.Frames(2);
            // Hovering (4,2) marks the path cells (3,2) and (4,2), while the tiles farther out,
            // such as (5,2), remain destinations.
            Assert.Equal(new[] { new Vector3Int(3, 0, 2), new Vector3Int(4, 0, 2) }, Tiles("Path"));
            Assert.Contains(new Vector3Int(5, 0, 2), Tiles("Destination"));
            // The mouse leaves the tiles: the path is cleared.
            Point(9, 9);
            Assert.Empty(Tiles("Path"));

            // The path must be showing before the press, so the cell is hovered again first.
            Point(4, 2);
            Engine.Press(4, 2);
            // The hero's cell is sampled every frame over 40 frames and recorded each time it
            // changes. This shows the walk crosses one cell at a time with no jumps.
            List<Vector3Int> visited = new List<Vector3Int> { Cell(barbarian) };
            for (int i = 0; i < 40; i++)
            {
                Engine.Frame();
                if (Cell(barbarian) != visited.Last())
                    visited.Add(Cell(barbarian));
            }
            Assert.Equal(new[] { Cell(1, 2), Cell(2, 2), Cell(3, 2), Cell(4, 2) }, visited);
            // Three cells walked cost three steps of the roll.
            Assert.Equal(steps - 3, Steps());

            // Stepping back onto the stairway asks for confirmation before the hero leaves the
            // quest.
            Point(1, 2);
            Engine.Press(1, 2);
            Shows(Text("Message Header", "Exit Dungeon?"), Button("Yes Button", true), Button("No Button", true));
            Assert.True(Engine.Click("Yes Button"));
            Engine.Wait(2);
            // Two seconds after Yes, the Barbarian object is gone, the strip shrinks to 3 and the
            // Dwarf, now first, holds the turn.
            Assert.True(barbarian == null);
            Assert.Equal(3, Strip().Length);
            Assert.EndsWith("<- current turn", Strip()[0]);

            // The Dwarf walks past the hidden pit trap: it stops there, hurt.
            Roll();
            // Walk is not used here, because it would require arrival at (6,2) and the trap stops
            // the Dwarf short of it.
            Point(6, 2);
            Engine.Press(6, 2);
            Engine.Wait(2);
            // The trap at (5,2) halts the Dwarf, costs 1 body point (7/8) and ends his movement,
            // leaving 0 steps.
            Assert.Equal(Cell(5, 2), Cell(Hero("Dwarf")));
            Assert.StartsWith("Dwarf | Attack Dice: 2 | Defend Dice: 2 | Mind: 2 | Body: 7/8", Strip()[0]);
            Assert.Equal(0, Steps());
            Assert.Contains("Pit trap! 1 damage taken.", Log.ToString());
            NoExceptions();
        }

        [Fact]
        public void Job08_OpeningADoorShowsTheMonsterAndRefreshesTheTiles()
        {
            Quest();
            Roll();
            // The door at (4,3) can be seen from (4,2), but a closed door is never offered as a
            // destination.
            Walk(4, 2);
            Shows("[Door] Door at (4, 3)");
            Assert.DoesNotContain(Cell(4, 3), Tiles("Destination"));
            Hides("[Orc Model]");

            // Pressing the door's cell opens it. Within two frames the door line is gone, the orc
            // behind it is shown and the destinations now reach (4,4).
            Engine.Press(4, 3);
            Engine.Frames(2);
            Assert.DoesNotContain("[Door] Door at (4, 3)", Engine.Show());
            Shows("[Orc Model] Enemy at (3, 6)");
            Assert.Contains(Cell(4, 4), Tiles("Destination"));
            NoExceptions();
        }

        [Fact]
        public void Job09_AttackRollsDiceKillsTheOrcAndEndsTheTurnsActions()
        {
            // Seed 3 gives a roll of at least 7, which is needed for the 3 steps to (4,2) plus the
            // 4 through the door to (3,5), beside the orc at (3,6).
            Quest(seed: 3);
            Assert.True(Roll() >= 7);
            Walk(4, 2);
            Engine.Press(4, 3);
            Walk(3, 5);
            Assert.True(Engine.Click("Attack Button"));
            Engine.Press(3, 6);
            Engine.Wait(0.5f);
            Assert.Contains("Barbarian attacks Orc: ", Log.ToString());
            // With this seed the Barbarian's attack brings the orc from 3 to 0.
            EnemyStats orc = Object.FindObjectOfType<EnemyStats>();
            Assert.Equal(0, orc.Health);
            // The orc is destroyed about a second after reaching 0, with its death sound.
            Engine.Wait(1);
            Assert.True(orc == null);
            Assert.Contains("Sound: Orc Death", Log.ToString());
            // An attack ends the turn's other actions and leaves only End Turn enabled.
            Shows(Button("Attack Button", false), Button("Cast Spell Button", false), Button("Search Treasure Button", false),
                Button("Search Traps Button", false), Button("End Turn Button", true));
            NoExceptions();
        }

        [Fact]
        public void Job10_TreasureSearchShowsACardAppliesItOncePerRoomNotInCorridors()
        {
            // The Barbarian stands in a room at (8,5) before the first turn starts, so treasure
            // can be searched at once.
            Quest(before: () => Place("Barbarian", 8, 5));
            Shows(Button("Search Treasure Button", true));
            GameObject barbarian = Hero("Barbarian");
            Assert.True(Engine.Click("Search Treasure Button"));
            string card = Texts("Message Header").Single();
            Assert.NotEmpty(Texts("Message Body").Single());
            Assert.True(Engine.Click("Close Button"));
            // The wait leaves time for whatever the card triggers, such as a monster's attack, to
            // finish before its result is checked.
            Engine.Wait(8);
            switch (card)
            {
                case "Gold":
                    Assert.Equal(25, barbarian.GetComponent<Purse>().GetCoins());
                    break;
                case "Potion of Healing":
                    Assert.Equal("Potion of Healing", barbarian.GetComponent<Inventory>().GetAllItems().Single().GetDisplayName());
                    break;
                case "Hazard":
                    Assert.StartsWith("Barbarian | Attack Dice: 3 | Defend Dice: 2 | Mind: 2 | Body: 7/8", Strip()[0]);
                    Shows(Button("Movement Button", false));
                    break;
                case "Wandering Monster":
                    Assert.Contains("Goblin attacks Barbarian", Log.ToString());
                    break;
                default:
                    Assert.Fail("unknown card " + card);
                    break;
            }
            // One search per room: after searching, the button is off and the quest refuses a
            // second search for the same hero.
            Shows(Button("Search Treasure Button", false));
            Assert.False(Object.FindObjectOfType<QuestBase>().CanSearchForTreasure(barbarian));

            // The Dwarf takes the next turn on the stairway corridor, where treasure searching is
            // off.
            Assert.True(Engine.Click("End Turn Button"));
            Engine.Wait(0.5f);
            Assert.EndsWith("<- current turn", Strip()[1]);
            Shows(Button("Search Treasure Button", false));
            NoExceptions();
        }

        [Fact]
        public void Job11_SearchesRevealTrapsAndSecretDoorsButNotBesideAMonster()
        {
            Quest(before: () =>
            {
                // The Elf starts in the room at (8,5) and the Wizard at (2,5). The Barbarian and
                // Dwarf stay where the quest put them.
                Place("Elf", 8, 5);
                Place("Wizard", 2, 5);
            });
            // From the corridor the door between the two rooms stays hidden.
            Assert.True(Engine.Click("Search Secret Doors Button"));
            Hides("[Pit Trap]", "[Secret Door]");
            Assert.True(Engine.Click("End Turn Button"));
            Engine.Wait(0.5f);

            // On the Dwarf's turn the trap search reveals the pit at (5,2). After that, the secret
            // door search is off for the rest of this turn.
            Assert.True(Engine.Click("Search Traps Button"));
            Shows("[Pit Trap] Trap at (5, 2)", Button("Search Secret Doors Button", false));
            Assert.True(Engine.Click("End Turn Button"));
            Engine.Wait(0.5f);

            // From inside the room the Elf finds the secret door at (6,6).
            Assert.True(Engine.Click("Search Secret Doors Button"));
            Shows("[Secret Door] Door at (6, 6)");
            // The door to room 1 opens: the Wizard there now shares it with the Orc.
            Object.FindObjectsOfType<Door>().First(door => door.name == "Door").ServerOpen();
            Assert.True(Engine.Click("End Turn Button"));
            Engine.Wait(0.5f);

            // The Wizard, fourth in the strip, may still move, but both searches are off now that
            // he shares his room with a shown monster.
            Assert.EndsWith("<- current turn", Strip()[3]);
            Shows(Button("Movement Button", true), Button("Search Traps Button", false), Button("Search Secret Doors Button", false));
            NoExceptions();
        }

        [Fact]
        public void Job12_WizardCastsSwiftWindFromTheSpellListAndRollsFourDice()
        {
            Quest();
            // Three End Turns pass the turn through Barbarian, Dwarf and Elf to the Wizard.
            for (int turn = 0; turn < 3; turn++)
            {
                Assert.True(Engine.Click("End Turn Button"));
                Engine.Wait(0.5f);
            }
            Assert.True(Engine.Click("Cast Spell Button"));
            // Groups appear for both heroes who carry spells. Water of Healing belongs to the Elf,
            // so it is off for the Wizard.
            Assert.Equal(new[] { "Water (Elf)", "Air (Wizard)", "Fire (Wizard)" }.OrderBy(s => s), Texts("Spell Group(Clone)").OrderBy(s => s));
            Shows(Button("Swift Wind", true), Button("Tempest", true), Button("Fire of Wrath", true), Button("Water of Healing", false));

            Assert.True(Engine.Click("Swift Wind"));
            Shows(Text("Targeting Text", "Swift Wind: choose a target"));
            // The Wizard is targeted by pressing his own cell at (2,1). Once the cast is done, the
            // targeting prompt and the spell list close.
            Engine.Press(2, 1);
            Engine.Wait(0.5f);
            Hides("Targeting Text", "Swift Wind");
            // A spell uses the turn's cast but not its movement.
            Shows(Button("Cast Spell Button", false), Button("Movement Button", true));

            Assert.True(Engine.Click("Movement Button"));
            // Swift Wind raises the movement roll from two dice to four.
            Assert.Equal(4, Texts("Die Face").Length);
            int steps = Roll(click: false);
            Assert.Equal(Texts("Die Face").Sum(int.Parse), steps);
            NoExceptions();
        }

        [Fact]
        public void Job13_TurnsPassToEachHeroThenTheMonsterActsAndTheDeadLeave()
        {
            Quest();
            Object.FindObjectsOfType<Door>().First(door => door.name == "Door").ServerOpen();
            // Each End Turn moves the marker one node down, so turn index 1 to 3 ends with the
            // Wizard holding the turn.
            for (int turn = 1; turn < 4; turn++)
            {
                Assert.True(Engine.Click("End Turn Button"));
                Engine.Wait(0.5f);
                Assert.EndsWith("<- current turn", Strip()[turn]);
            }
            // The Elf is killed on the Wizard's turn, so the next End Turn hands over to the
            // monsters.
            Hero("Elf").GetComponent<HeroStats>().TakeDamage(8);
            Assert.True(Engine.Click("End Turn Button"));
            Engine.Wait(0.5f);
            // During the monster turn no hero holds the turn, and movement is off.
            Assert.DoesNotContain(Strip(), node => node.EndsWith("<- current turn"));
            Shows(Button("Movement Button", false));

            // Eight seconds let the orc come through the opened door, reach (3,2), strike the
            // Dwarf and hand the turn back.
            Engine.Wait(8);
            Assert.Equal(Cell(3, 2), Cell(Object.FindObjectOfType<EnemyActor>().gameObject));
            Assert.Contains("Orc attacks Dwarf", Log.ToString());
            // The dead Elf is dropped from the strip and the board, and the turn starts again with
            // the Barbarian.
            Assert.Equal(new[] { "Barbarian", "Dwarf", "Wizard" }, Strip().Select(node => node.Split(" | ")[0]));
            Assert.EndsWith("<- current turn", Strip()[0]);
            Assert.Null(Object.FindObjectsOfType<HeroActor>().FirstOrDefault(hero => hero.name == "Elf"));
            NoExceptions();
        }

        [Fact]
        public void Job14_MissionEndsInSuccessWithASaveOrInFailure()
        {
            Quest();
            // Each hero steps off the stairway and back onto it, leaving the quest.
            foreach (string hero in new[] { "Barbarian", "Dwarf", "Elf", "Wizard" })
            {
                Roll();
                Walk(3, 2);
                // The Barbarian returns to the stairway at (1,2), while the others step onto it at
                // (2,2).
                Point(hero == "Barbarian" ? 1 : 2, 2);
                Engine.Press(hero == "Barbarian" ? 1 : 2, 2);
                Assert.True(Engine.Click("Yes Button"));
                Engine.Wait(2);
            }
            Assert.Empty(Object.FindObjectsOfType<HeroActor>());
            Shows(Text("Success Title", "Quest completed!"), Button("Next Quest Button", true), Button("Quit Mission Button", true));
            Hides("Failed Title");
            // Finishing the quest writes exactly one save file into the test's folder. It records
            // the first quest as completed and the Wizard's name.
            string save = File.ReadAllText(Directory.GetFiles(dataPath).Single());
            Assert.Contains("\"LastQuestCompletedIndex\": 0", save);
            Assert.Contains("\"Wizard\": \"Wizard\"", save);

            QuestNavigator.NavigateToFirstQuest();
            Engine.Wait(4);
            // Killing every hero and ending the turn brings up the failure panel.
            foreach (HeroStats hero in Object.FindObjectsOfType<HeroStats>())
                hero.TakeDamage(8);
            Assert.True(Engine.Click("End Turn Button"));
            Engine.Wait(0.5f);
            NoExceptions();
            Shows(Text("Failed Title", "Quest failed!"), Button("Restart Mission Button", true), Button("Quit Mission Button", true));
            Hides("Success Title");
            // A failure writes no save of its own: the folder still holds only the success save.
            Assert.Single(Directory.GetFiles(dataPath));
            Assert.True(Engine.Click("Restart Mission Button"));
            Engine.Wait(4);
            // A restart reloads the quest with all four heroes back in the strip.
            Assert.Equal(4, Strip().Length);
            Hides("Failed Title");
            Shows(Button("Movement Button", true));
            NoExceptions();
        }

        [Fact]
        public void Job15_InventoryShowsHeroesCoinsAndItemsAndDragsEquipByTheRules()
        {
            Quest();
            GameObject wizard = Hero("Wizard");
            // The helmet goes into the Wizard's pack before the panel opens, for the drags checked
            // further on.
            wizard.GetComponent<Inventory>().AddItem(InventoryItem.GetFromID(HelmetId));
            Hides("Inventory Panel");
            Assert.True(Engine.Click("Inventory Button"));
            Assert.Equal(new[] { "Barbarian", "Dwarf", "Elf", "Wizard" }, Texts("Picker Name"));
            Shows(Text("Coins", "0"), "[Weapon Slot] image: Broadsword_icon");

            // Moving the broadsword to the pack drops the Barbarian's attack from 3 to 1 dice, and
            // equipping it again brings it back to 3.
            Assert.True(Engine.Drag("Weapon Slot", "Inventory Slot(Clone)#0"));
            Shows("[Inventory Slot(Clone)] image: Broadsword_icon");
            Hides("[Weapon Slot] image");
            Assert.StartsWith("Barbarian | Attack Dice: 1 |", Strip()[0]);
            Assert.True(Engine.Drag("Inventory Slot(Clone)#0", "Weapon Slot"));
            Shows("[Weapon Slot] image: Broadsword_icon");
            Hides("[Inventory Slot(Clone)] image");
            Assert.StartsWith("Barbarian | Attack Dice: 3 |", Strip()[0]);

            // Picker #3 is the Wizard, the fourth name listed.
            Assert.True(Engine.Click("Hero Picker(Clone)#3"));
            Shows("[Weapon Slot] image: Dagger_icon", "[Inventory Slot(Clone)] image: Helmet_icon");
            // Both drags leave the helmet in the pack. The checks below show the Wizard's helmet
            // and shield slots stay empty and his stats unchanged.
            Assert.True(Engine.Drag("Inventory Slot(Clone)#0", "Helmet Slot"));
            Assert.True(Engine.Drag("Inventory Slot(Clone)#0", "Shield Slot"));
            Shows("[Inventory Slot(Clone)] image: Helmet_icon");
            Hides("[Helmet Slot] image", "[Shield Slot] image");
            // EndsWith is used because it is the Barbarian's turn, so the Wizard's node carries no
            // current-turn marker after his body points.
            Assert.EndsWith("Wizard | Attack Dice: 1 | Defend Dice: 2 | Mind: 2 | Body: 8/8", Strip()[3]);
            Assert.True(Engine.Click("Inventory Button"));
            Hides("Inventory Panel");
            NoExceptions();
        }

        [Fact]
        public void Job16_DrinkingAPotionRollsOneDieAndHeals()
        {
            Quest();
            GameObject barbarian = Hero("Barbarian");
            // The Barbarian drops to 2 of 8, so any die result shows in the healing.
            barbarian.GetComponent<Inventory>().AddItem(InventoryItem.GetFromID(PotionId));
            barbarian.GetComponent<HeroStats>().TakeDamage(6);
            Assert.True(Engine.Click("Inventory Button"));
            Shows("[Inventory Slot(Clone)] image: PotionOfHealing_icon");
            // Dropping the potion on the consume slot rolls one die. After the roll, health
            // becomes 2 plus the face, capped at 8: a 4 gives 6/8 and a 6 gives 8/8.
            Assert.True(Engine.Drag("Inventory Slot(Clone)#0", "Consume Slot"));
            Assert.Single(Texts("Die Face"));
            Engine.Wait(1.1f);
            int die = int.Parse(Texts("Die Face").Single());
            // The potion is used up, which leaves the pack and its slot image empty.
            Assert.StartsWith($"Barbarian | Attack Dice: 3 | Defend Dice: 2 | Mind: 2 | Body: {Math.Min(2 + die, 8)}/8", Strip()[0]);
            Assert.Empty(barbarian.GetComponent<Inventory>().GetAllItems());
            Hides("[Inventory Slot(Clone)] image");
            NoExceptions();
        }

        [Fact]
        public void Job17_EscapeMenuOptionsBackAndQuit()
        {
            Quest();
            Hides("Options Button");
            // Escape opens the menu, which starts hidden.
            Engine.Key(KeyCode.Escape);
            Shows(Button("Options Button", true), Button("Return To Game Button", true), Button("Quit Game Button", true));
            Assert.True(Engine.Click("Options Button"));
            Shows(Text("Options Title", "Options"));
            Assert.True(Engine.Click("Back Button"));
            Hides("Options Title");
            Assert.True(Engine.Click("Return To Game Button"));
            Hides("Options Button");

            Engine.Key(KeyCode.Escape);
            Assert.True(Engine.Click("Quit Game Button"));
            Shows(Text("Message Header", "Quit Game?"));
            // Declining the quit prompt leaves the game hosting, and the same button can be used
            // again.
            Assert.True(Engine.Click("No Button"));
            Assert.True(NetworkServer.active);
            Assert.True(Engine.Click("Quit Game Button"));
            // After Yes, one frame later, both server and client have stopped.
            Assert.True(Engine.Click("Yes Button"));
            Engine.Frame();
            Assert.False(NetworkServer.active || NetworkClient.active);
            NoExceptions();
        }

        [Fact]
        public void Job18_DemoCompletedLinksPrintAddressesAndQuitEndsTheRun()
        {
            Quest();
            // There is only one quest, so moving to the next one shows the end screen.
            QuestNavigator.NavigateToNextQuest();
            Engine.Frame();
            Shows(DemoCompleted);
            // Each link button logs the address it would open instead of opening a browser.
            Assert.True(Engine.Execute("click Youtube Button"));
            Assert.True(Engine.Execute("click Website Button"));
            Assert.True(Engine.Execute("click Patreon Button"));
            Assert.Contains("OpenURL: https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID", Log.ToString());
            Assert.Contains("OpenURL: http://www.studio-site.example", Log.ToString());
            Assert.Contains("OpenURL: https://www.patreon.com/ExampleStudio", Log.ToString());
            // The Quit button's command returns false, yet it sets QuitRequested, which is how the
            // run's end is observed.
            Assert.False(Engine.Execute("click Quit Button"));
            Assert.True(Engine.QuitRequested);
            NoExceptions();
        }

        // ---- the hand and the eyes ----

        /// <summary>A fresh run: the last run's objects go first, then Reset and the example's Setup.</summary>
        private void Begin(int seed = 1)
        {
            // The data path is set before the run starts, so everything the run saves goes into
            // this test's temporary folder.
            Environment.SetEnvironmentVariable("HQ_DATA_PATH", dataPath);
            TestWorld.Begin(seed);
        }

        /// <summary>Hosts Gronks Lair and waits for the Barbarian's first turn; before runs as the quest loads.</summary>
        private void Quest(int seed = 1, Action before = null)
        {
            Begin(seed);
            Game.StartHost();
            // Before is called after hosting but before the four-second wait, so board placements
            // are in place before the first turn is set up.
            before?.Invoke();
            Engine.Wait(4);
        }

        public void Dispose()
        {
            // Game.Stop and the reset of Engine.Output run after every test, including failed
            // ones, so the next test does not inherit a running host.
            Game.Stop();
            Engine.Output = null;
            // The saved value is restored and the temporary folder is deleted with its contents,
            // if the run created it.
            Environment.SetEnvironmentVariable("HQ_DATA_PATH", dataPathBefore);
            if (Directory.Exists(dataPath))
                Directory.Delete(dataPath, true);
        }

        private void NoExceptions()
        {
            // Any exception that reaches the log fails the test, even one the game caught and
            // logged.
            Assert.DoesNotContain("Exception:", Log.ToString());
        }

        private static string Name(HQNetworkPlayer player) => player.GetComponent<HQNetworkPlayerUserName>().GetPlayerName();

        /// <summary>
        /// The end screen line, kept as a field because four tests check it.
        /// </summary>
        private static readonly string DemoCompleted = Text("Demo Completed Title", "Demo completed. Thank you for playing!");

        /// <summary>
        /// Builds the exact line Engine.Show prints for a button, so a check fails on the wrong
        /// interactable state as well as on a missing button.
        /// </summary>
        private static string Button(string name, bool interactable) => $"[{name}] button ({(interactable ? "interactable" : "disabled")})";

        private static string Text(string name, string text) => $"[{name}] text: \"{text}\"";

        private static void Shows(params string[] lines)
        {
            // Each expected line only has to appear somewhere on the one screen listing taken at
            // the start of the call.
            string screen = Engine.Show();
            foreach (string line in lines)
                Assert.Contains(line, screen);
        }

        /// <summary>No line of the screen starts with "[NAME" (NAME may end in "]").</summary>
        private static void Hides(params string[] names)
        {
            // A bare name is wrapped as "[name]", so only that exact object is matched, while a
            // name already starting with "[" may end early to match any suffix.
            string[] screen = Engine.Show().Split('\n');
            foreach (string name in names)
                Assert.DoesNotContain(screen, line => line.StartsWith(name.StartsWith("[") ? name : "[" + name + "]"));
        }

        /// <summary>
        /// Disabled texts are skipped, so texts still in the scene but switched off count as not
        /// shown.
        /// </summary>
        private static string[] Texts(string name) =>
            Object.FindObjectsOfType<TMP_Text>().Where(text => text.gameObject.name == name && text.enabled).Select(text => text.text).ToArray();

        /// <summary>
        /// Counts occurrences by splitting: for example, "a,b,c" split on "," gives 3 parts, so 2
        /// occurrences.
        /// </summary>
        private static int Count(string text, string part) => text.Split(part).Length - 1;

        /// <summary>The turn strip, a node a line: its texts joined by " | ".</summary>
        private static string[] Strip() =>
            Object.FindObjectsOfType<PlayerTurnObjectUI>().Select(node => string.Join(" | ", node.GetComponentsInChildren<TMP_Text>().Select(text => text.text))).ToArray();

        /// <summary>
        /// Single fails the test if no hero or more than one hero has the name.
        /// </summary>
        private static GameObject Hero(string name) => Object.FindObjectsOfType<HeroActor>().Single(hero => hero.name == name).gameObject;

        /// <summary>Stands a hero on a cell, as a board set-up.</summary>
        private static void Place(string hero, int x, int z) => Hero(hero).transform.position = new Vector3(x, 0, z);

        /// <summary>The cells of the movement tiles showing the marker of that name ("Destination" or "Path").</summary>
        private static Vector3Int[] Tiles(string marker) =>
            Object.FindObjectsOfType<MovementSelector>().Where(tile => tile.transform.Cast<Transform>().Any(c => c.name == marker && c.gameObject.activeSelf))
                .Select(tile => Cell(tile.gameObject)).OrderBy(c => c.x).ThenBy(c => c.z).ToArray();

        /// <summary>
        /// Reads the number after ": " in the remaining-movement text. Single fails if that text is
        /// missing or appears twice.
        /// </summary>
        private static int Steps() => int.Parse(Texts("Movement Remaining Text").Single().Split(": ")[1]);

        /// <summary>Rolls movement (the dice UI runs a second) and returns the steps shown.</summary>
        private static int Roll(bool click = true)
        {
            // With click false the dice are already rolling, as in the tests that press the button
            // themselves and check the dice first.
            if (click)
                Assert.True(Engine.Click("Movement Button"));
            // 1.1 seconds lets the one-second dice animation finish before the steps are read.
            Engine.Wait(1.1f);
            return Steps();
        }

        /// <summary>Hovers a cell long enough for its path to show.</summary>
        private static void Point(int x, int z)
        {
            // Two frames give the hover time to draw its path.
            Engine.Point(x, z);
            Engine.Frames(2);
        }

        /// <summary>Hovers and presses a reachable cell and waits for the walk.</summary>
        private static void Walk(int x, int z)
        {
            Point(x, z);
            Engine.Press(x, z);
            Engine.Wait(2);
            // The walk must end on the pressed cell, and it is checked against the hero whose turn
            // it is.
            Assert.Equal(Cell(x, z), Cell(Object.FindObjectOfType<TurnManager>().CurrentTurn.HeroGameObject));
        }
    }
}
