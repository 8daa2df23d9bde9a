/*
 * Exercises quest rules in a hosted test world. Each test builds pieces, heroes and quest
 * components inside Build, then calls quest methods directly and checks feedback types, hero
 * stats, turn events and component states. The maze test compares TheMaze with QuestTestQuest on a
 * two-cell stairway. Both treasure tests use TreasureWorld, which wires a MessageBoxUI into the
 * two fields that Search reads; Search works only after TreasureWorld has set them. The trap test
 * gives a hero a large health pool and, for each trigger, records the damage taken and the hero's
 * latest turn event.
 */
using System;
using System.Collections.Generic;
using com.ixvoto.gameplay.traps;
using com.ixvoto.quest.common;
using TMPro;
using UnityEngine.UI;
using Feedback = com.ixvoto.quest.common.QuestBase.ActorEnterCellFeedbackType;
using Premove = com.ixvoto.quest.common.QuestBase.PremovementHeroCheckResultsType;
using TrapType = com.ixvoto.gameplay.traps.SearchableTrap.TrapType;

namespace tests;

/// <summary>Job 22 (TheMaze, QuestTestQuest), the treasure deck and the traps.</summary>
public class QuestTests
{
    [Fact]
    public void MazeLetsAHeroOutOnlyBackOntoTheStairwayTestQuestNever()
    {
        // Host runs Begin first, so the test starts from a freshly reset engine and network
        // manager.
        Host();
        // These locals start null and are filled in by the Build callback.
        TheMaze maze = null;
        QuestTestQuest test = null;
        GameObject barbarian = null, dwarf = null;
        Build(() =>
        {
            Piece("Stairway", 1, 1);
            Piece("Stairway", 2, 1);
            Networked<TurnManager>();
            maze = Networked<TheMaze>();
            test = Networked<QuestTestQuest>();
            barbarian = Hero(HeroType.Barbarian, 1, 1);
            dwarf = Hero(HeroType.Dwarf, 2, 1);
        });
        // Before always asks about the barbarian; only the quest and the x coordinates change, all
        // on row z = 1.
        Premove Before(QuestBase quest, int from, int to) =>
            quest.PremovementHeroCheck(barbarian.GetComponent<HeroActor>(), Cell(from, 1), Cell(to, 1)).Type;
        Feedback Enter(QuestBase quest, GameObject hero, int x) => quest.ActorEnteredCell(hero, Cell(x, 1)).Type;

        // The stairway covers x = 1 and 2. Only the maze reports ExitDungeon, and only for a move
        // from x = 3 onto it; moves along it, moves off it and every move under QuestTestQuest
        // stay Default.
        Assert.Equal((Premove.ExitDungeon, Premove.Default, Premove.Default, Premove.Default),
            (Before(maze, 3, 2), Before(maze, 1, 2), Before(maze, 2, 3), Before(test, 3, 2)));
        // Along the stairway before leaving it, then off it and back: only the return exits.
        Assert.Equal((Feedback.Default, Feedback.Default, Feedback.EndMovement), (Enter(maze, barbarian, 2), Enter(maze, barbarian, 3), Enter(maze, barbarian, 2)));
        // QuestTestQuest returns Default both times, so the dwarf stays on the board.
        Assert.Equal((Feedback.Default, Feedback.Default), (Enter(test, dwarf, 3), Enter(test, dwarf, 2)));
        // One frame lets the exiting hero's removal take effect; Unity's overloaded == then
        // reports the destroyed barbarian as null.
        Engine.Frame();
        Assert.True(barbarian == null);
        Assert.False(dwarf == null);
    }

    [Fact]
    public void TreasureIsSearchedOncePerRoomPerHeroAndNeverInACorridor()
    {
        (QuestBase quest, GameObject barbarian, GameObject dwarf) = TreasureWorld();

        // The barbarian stands at (2,2), inside room 1.
        Assert.True(quest.CanSearchForTreasure(barbarian));
        // A non-null result means a card was shown.
        Assert.NotNull(Search(quest, barbarian));
        Assert.False(quest.CanSearchForTreasure(barbarian));
        Assert.True(quest.CanSearchForTreasure(dwarf));
        // (6,2) lies in room 2, so a search there counts separately from the one already made in
        // room 1.
        barbarian.transform.position = new Vector3(6, 0, 2);
        Assert.True(quest.CanSearchForTreasure(barbarian));

        // Room 1 ends at x = 3 and room 2 starts at x = 5, so (4,2) belongs to no room.
        barbarian.transform.position = new Vector3(4, 0, 2);
        Assert.False(quest.CanSearchForTreasure(barbarian));
        // Search returns null here because the message box header never became active.
        Assert.Null(Search(quest, barbarian));
    }

    [Fact]
    public void TreasureDeckTakesOutDrawnCardsExceptThoseThatReturn()
    {
        (QuestBase quest, GameObject hero, _) = TreasureWorld();
        // With 100 body points and health, forty draws cannot kill the hero, so each hazard can be
        // checked as costing exactly one health.
        HeroStats stats = hero.GetComponent<HeroStats>();
        stats.ServerSetBodyPoints(100);
        stats.ServerSetHealth(100);

        // Search starts the coroutine directly, and the count below expects all forty searches by
        // one hero to show a card.
        List<string> draws = Enumerable.Range(0, 40).Select(_ => Search(quest, hero)).ToList();
        int Drawn(string card) => draws.Count(d => d == card);

        // Gold and the potion leave the deck, so every later draw is one of the two that return.
        Assert.InRange(Drawn("Gold"), 0, 1);
        // Gold and the potion may appear at most once each.
        Assert.InRange(Drawn("Potion of Healing"), 0, 1);
        // Every draw must be one of these four cards, so a null result would break the total.
        Assert.Equal(40, Drawn("Gold") + Drawn("Potion of Healing") + Drawn("Hazard") + Drawn("Wandering Monster"));
        // Each Gold draw adds 25 coins: one draw gives 25, none gives 0.
        Assert.Equal(25 * Drawn("Gold"), hero.GetComponent<Purse>().GetCoins());
        Assert.Equal(Drawn("Potion of Healing"), hero.GetComponent<Inventory>().GetAllItems().Count());
        // Each hazard costs one health and adds one LoseTurn event; for example, 12 hazards leave
        // 88 health and 12 such events.
        Assert.Equal(100 - Drawn("Hazard"), stats.Health);
        Assert.Equal(Drawn("Hazard"), hero.GetComponent<HeroTurnEvents>().GetEvents().Count(e => e.EventType == HeroTurnEventType.LoseTurn));
    }

    [Fact]
    public void TrapsHurtAHeroRecordTheirEventAndAreSpentRevealShowsOne()
    {
        Host();
        QuestTestQuest quest = null;
        GameObject hero = null, monster = null;
        // Index 0 is the pit at (2,1) and index 1 the spear trap at (3,1); indices 2 to 13 are
        // spears on row 5 and 14 to 25 falling rocks on row 7.
        SearchableTrap[] traps = null;
        Build(() =>
        {
            quest = Networked<QuestTestQuest>();
            hero = Hero(HeroType.Barbarian, 1, 1);
            monster = Enemy(1, 3);
            // A pit, a spear trap, then twelve spear traps and twelve falling rocks.
            traps = new[] { Trap(TrapType.Pit, 2, 1), Trap(TrapType.Spear, 3, 1) }
                .Concat(Enumerable.Range(1, 12).Select(x => Trap(TrapType.Spear, x, 5)))
                .Concat(Enumerable.Range(1, 12).Select(x => Trap(TrapType.FallingRock, x, 7))).ToArray();
        });
        HeroStats stats = hero.GetComponent<HeroStats>();
        stats.ServerSetBodyPoints(100);
        stats.ServerSetHealth(100);
        (int damage, HeroTurnEvent last) Hurt(Action trigger)
        {
            // Hurt measures damage as the drop in health across the trigger and pairs it with the
            // hero's newest turn event.
            int before = stats.Health;
            trigger();
            return (before - stats.Health, hero.GetComponent<HeroTurnEvents>().GetEvents().Last());
        }

        // Traps start hidden, with their renderer disabled.
        Assert.False(traps[0].GetComponent<MeshRenderer>().enabled);
        // Entering the pit cell ends the hero's movement.
        var pit = Hurt(() => Assert.Equal(Feedback.EndMovement, quest.ActorEnteredCell(hero, Cell(2, 1)).Type));
        Assert.Equal((1, HeroTurnEventType.TriggerPitTrap), (pit.damage, pit.last.EventType));
        Assert.True(traps[0].GetComponent<MeshRenderer>().enabled);
        // A second entry gives Default and health stays at 99, so the pit is spent after one
        // trigger.
        Assert.Equal((Feedback.Default, 99), (quest.ActorEnteredCell(hero, Cell(2, 1)).Type, stats.Health));
        // A monster enters the spear trap's cell; the trap still occupies the cell afterwards.
        quest.ActorEnteredCell(monster, Cell(3, 1));
        Assert.True(CollisionTest.CellContains(Cell(3, 1), "Trap"));

        // The twelve row-5 spear traps are triggered directly on the server.
        var spears = traps.Skip(2).Take(12).Select(trap => Hurt(() => trap.ServerTriggerTrap(hero))).ToList();
        Assert.All(spears, spear => Assert.Equal(spear.damage, Assert.IsType<TriggerSpearTrapEvent>(spear.last).DamageTaken));
        // With the seed that Begin applies, the twelve spear outcomes take both values, 0 and 1,
        // and no other.
        Assert.Equal(new[] { 0, 1 }, spears.Select(spear => spear.damage).Distinct().OrderBy(d => d));
        var rocks = traps.Skip(14).Select(trap => Hurt(() => trap.ServerTriggerTrap(hero))).ToList();
        Assert.All(rocks, rock => Assert.Equal(HeroTurnEventType.TriggerFallingRockTrap, rock.last.EventType));
        // The highest falling-rock damage over twelve triggers lies between 2 and 3.
        Assert.InRange(rocks.Max(rock => rock.damage), 2, 3);
        // Every directly triggered trap ends with its collider disabled.
        Assert.All(traps.Skip(2), trap => Assert.False(trap.GetComponent<Collider>().enabled));

        // The spear trap the monster walked onto is still hidden; ServerReveal shows it and leaves
        // it in its cell.
        Assert.False(traps[1].GetComponent<MeshRenderer>().enabled);
        traps[1].ServerReveal();
        Assert.True(traps[1].GetComponent<MeshRenderer>().enabled);
        Assert.True(CollisionTest.CellContains(Cell(3, 1), "Trap"));
    }

    private static SearchableTrap Trap(TrapType type, int x, int z)
    {
        // A networked piece tagged Trap gets its private trapType set by reflection, so this must
        // run inside a Build callback.
        SearchableTrap trap = Networked<SearchableTrap>("Trap", x, z);
        Engine.SetField(trap, "trapType", type);
        return trap;
    }

    /// <summary>
    /// Set by TreasureWorld and read by Search. The header text's GameObject is also the panel the
    /// box enables, and Search reads its active state.
    /// </summary>
    private MessageBoxUI messageBox;
    private TMP_Text messageHeader;

    /// <summary>Room 1 holds cells (1,1)-(3,3), room 2 (5,1)-(7,3); a message box shows the cards.</summary>
    private (QuestBase, GameObject, GameObject) TreasureWorld()
    {
        Host();
        QuestBase quest = null;
        GameObject barbarian = null, dwarf = null;
        Build(() =>
        {
            // Room ids 1 and 2 let treasure searches be tracked per room.
            Room(1, 1, 1, 3, 3);
            Room(2, 5, 1, 7, 3);
            quest = Networked<QuestTestQuest>();
            barbarian = Hero(HeroType.Barbarian, 2, 2);
            dwarf = Hero(HeroType.Dwarf, 3, 3);
            messageBox = new GameObject("Message Box").AddComponent<MessageBoxUI>();
            messageHeader = new GameObject("Message Panel").AddComponent<TextMeshProUGUI>();
            // The header starts inactive, so Search can treat an active header as a shown card.
            messageHeader.gameObject.SetActive(false);
            Engine.SetField(messageBox, "disableEnableObject", messageHeader.gameObject);
            Engine.SetField(messageBox, "headerText", messageHeader);
            // The body text is a second TextMeshProUGUI on the same object as the header.
            Engine.SetField(messageBox, "bodyText", messageHeader.gameObject.AddComponent<TextMeshProUGUI>());
            foreach (string button in new[] { "closeButton", "yesButton", "noButton" })
                Engine.SetField(messageBox, button, new GameObject(button).AddComponent<Button>());
        });
        return (quest, barbarian, dwarf);
    }

    /// <summary>The hero searches; the card shown is closed. Null when no card showed.</summary>
    private string Search(QuestBase quest, GameObject hero)
    {
        // The quest runs SearchForTreasure as a coroutine; one frame lets it show its card.
        quest.StartCoroutine(quest.SearchForTreasure(hero));
        Engine.Frame();
        if (!messageHeader.gameObject.activeSelf)
            return null;
        string card = messageHeader.text;
        // Closing the box and running two frames lets the coroutine continue past the message
        // before the next search starts.
        messageBox.CloseClicked();
        Engine.Frames(2);
        return card;
    }
}
