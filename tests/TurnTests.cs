/*
 * Each validator test writes a hero's turn record directly and reads back which actions the
 * validators allow, as a space-separated word list. The movement test replays event sequences and
 * checks the remaining step count. The TurnManager test starts play with four heroes, ends turns
 * one by one and records each started turn through the static ServerTurnStarted event. It checks
 * the turn order, the skipping of dead heroes, the wrap through the Quest Lord's turn and the
 * mission-failed panel.
 */
using System.Collections.Generic;
using com.ixvoto.gameplay.spells;
using com.ixvoto.gameplay.turnmanagement.turnvalidators;
using com.ixvoto.gameplay.ui;

namespace tests;

/// <summary>The turn validators and TurnManager's turn order.</summary>
public class TurnTests
{
    /// <summary>
    /// Set by HeroInARoom and read by Turn and the validator calls, so HeroInARoom must run before
    /// either.
    /// </summary>
    private GameObject hero;

    /// <summary>A hero in room 1 ((1,1)-(3,3)) of a quest.</summary>
    private void HeroInARoom()
    {
        Host();
        Build(() =>
        {
            Room(1, 1, 1, 3, 3);
            Networked<QuestTestQuest>();
            hero = Hero(HeroType.Barbarian, 2, 2);
        });
    }

    /// <summary>The hero's turn so far: its start, then these events.</summary>
    private void Turn(params HeroTurnEvent[] turnEvents)
    {
        // Clearing first makes each call replace the whole record, so the cases in a loop never
        // carry events over from the case before.
        HeroTurnEvents events = hero.GetComponent<HeroTurnEvents>();
        events.ClearEvents();
        events.AddEvent(new TurnStartEvent());
        foreach (HeroTurnEvent turnEvent in turnEvents)
            events.AddEvent(turnEvent);
    }

    /// <summary>What the turn validators allow now.</summary>
    private static string Allowed(GameObject who) => string.Join(" ", new[]
    {
        ("attack", CanAttackTurnValidator.CanAttack(who)), ("spell", CanCastSpellTurnValidator.CanCastSpell(who)),
        ("traps", CanSearchForTrapsTurnValidator.CanSearchForTraps(who)), ("doors", CanSearchForSecretDoorsTurnValidator.CanSearchForDoors(who)),
        ("treasure", CanSearchForTreasureTurnValidator.CanSearchForTreasure(who)), ("roll", CanRollMovementTurnValidator.CanRollMovement(who)),
        ("end", CanEndTurnValidator.CanEndTurn(who)), ("open", CanOpenDoorsTurnValidator.CanOpenDoors(who)),
    }.Where(rule => rule.Item2).Select(rule => rule.Item1));

    private static HeroTurnEvent Roll(int amount) => new RollMovementCompletedEvent(amount);
    /// <summary>
    /// Only steps flagged true count against the roll: in the movement test, a roll of 8, three
    /// true steps and one false step leave 5.
    /// </summary>
    private static HeroTurnEvent Step() => new MovementStepCompletedEvent(true);
    private static HeroTurnEvent Rock() => new TriggerFallingRockTrapEvent();

    [Fact]
    public void EachEventBlocksItsActions()
    {
        HeroInARoom();
        // Allowed joins names in its own array order, so every expected string must keep that
        // order.
        const string all = "attack spell traps doors treasure roll end open", noRoll = "attack spell traps doors treasure end open";
        // The spear trap's argument changes the outcome: 0 blocks nothing, while 1 leaves only
        // ending the turn and opening doors.
        var cases = new (HeroTurnEvent turnEvent, string allowed)[]
        {
            (new TurnStartEvent(), all), (Step(), all), (new TriggerSpearTrapEvent(0), all),
            (new RollMovementStartedEvent(), noRoll), (Roll(6), noRoll),
            (new AttackEnemyEvent(null), "roll end open"), (new CastSpellEvent(null, "spell"), "roll end open"),
            (new SearchForTreasureEvent(), "roll end open"), (new SearchForTrapsEvent(), "roll end open"),
            (new SearchForSecretDoorsEvent(), "roll end open"), (new TriggerSpearTrapEvent(1), "end open"),
            (new TriggerPitTrapEvent(), "end open"), (new LoseTurnEvent(), "end open"), (Rock(), "open"),
        };
        foreach ((HeroTurnEvent turnEvent, string allowed) in cases)
        {
            Turn(turnEvent);
            // Pairing the event type with both sides makes a failed assertion show which case
            // broke.
            Assert.Equal((turnEvent.EventType, allowed), (turnEvent.EventType, Allowed(hero)));
        }

        // A rockfall keeps the turn open until a step follows it.
        bool CanEnd(HeroTurnEvent[] turnEvents)
        {
            Turn(turnEvents);
            return CanEndTurnValidator.CanEndTurn(hero);
        }
        // The turn can end only when the last rockfall in the sequence has a step after it.
        Assert.Equal(new[] { true, false, false, true }, new[] { new[] { Rock(), Step() }, new[] { Step(), Rock() },
            new[] { Rock(), Step(), Rock() }, new[] { Rock(), Step(), Rock(), Step() } }.Select(CanEnd));

        // A monster in the room refuses the searches, not the fight; without a turn record nothing goes.
        Turn();
        // The enemy's cell (1,1) lies inside room 1, which spans (1,1) to (3,3).
        Build(() => Enemy(1, 1));
        Assert.Equal("attack spell roll end open", Allowed(hero));
        // A fresh object has no HeroTurnEvents, and opening doors is the only action still
        // allowed.
        Assert.Equal("open", Allowed(new GameObject("Stranger")));
    }

    [Fact]
    public void MovementRemainingReplaysTheTurnsEvents()
    {
        HeroInARoom();
        int Remaining(params HeroTurnEvent[] turnEvents)
        {
            Turn(turnEvents);
            return GetMovementRemainingTurnValidator.GetMovementStepsRemaining(hero);
        }

        // With no roll in the record there is nothing to spend.
        Assert.Equal(0, Remaining());
        Assert.Equal(5, Remaining(Roll(8), Step(), Step(), new MovementStepCompletedEvent(false), Step()));
        // A later roll replaces what was left: 8 minus one step is 7, the roll of 5 resets it to
        // 5, and one more step leaves 4.
        Assert.Equal(4, Remaining(Roll(8), Step(), Roll(5), Step()));
        // A spear trap with 0 and a spell do not stop movement, so 8 minus one step leaves 7.
        Assert.Equal(7, Remaining(Roll(8), Step(), new TriggerSpearTrapEvent(0), new CastSpellEvent(null, "spell")));
        foreach (HeroTurnEvent stop in new HeroTurnEvent[] { new TriggerSpearTrapEvent(1), new TriggerPitTrapEvent(), new LoseTurnEvent(),
            new AttackEnemyEvent(null), new SearchForTreasureEvent(), new SearchForTrapsEvent(), new SearchForSecretDoorsEvent() })
            Assert.Equal((stop.EventType, 0), (stop.EventType, Remaining(Roll(8), stop)));
        // A rockfall leaves exactly one step, rolled or not.
        Assert.Equal((1, 1, 0), (Remaining(Rock()), Remaining(Roll(8), Step(), Rock()), Remaining(Rock(), Step())));
        // An object without a turn record gets 0.
        Assert.Equal(0, GetMovementRemainingTurnValidator.GetMovementStepsRemaining(new GameObject("Stranger")));
    }

    [Fact]
    public void TurnsGoInOrderSkipDeadHeroesWrapAndEndTheMissionWithTheLastHero()
    {
        Host();
        TurnManager turns = null;
        GameObject[] heroes = new GameObject[4];
        GameObject failedPanel = null;
        Build(() =>
        {
            turns = Networked<TurnManager>();
            Networked<HeroSpellDraftProxy>();
            Networked<QuestTestQuest>();
            for (int i = 0; i < 4; i++)
                heroes[i] = Hero((HeroType)i, i + 1, 1);
            failedPanel = new GameObject("Failed Panel");
            failedPanel.transform.SetParent(Networked<MissionFailedUI>().transform, true);
            failedPanel.SetActive(false);
        });
        (GameObject barbarian, GameObject dwarf, GameObject elf, GameObject wizard) = (heroes[0], heroes[1], heroes[2], heroes[3]);
        // A null entry is the Quest Lord's turn.
        GameObject[] Order() => turns.Turns.Select(t => t.HeroGameObject).ToArray();
        var started = new List<GameObject>();
        void Started(TurnManager.GameTurn turn) => started.Add(turn.HeroGameObject);
        TurnManager.ServerTurnStarted += Started;

        turns.BeginPlay();
        Assert.Equal(new[] { barbarian, dwarf, elf, wizard, null }, Order());
        Engine.Wait(1.1f);
        // Calls for someone else's turn change nothing.
        turns.EndEnemyTurn();
        turns.EndHeroTurn(dwarf);
        // The dead dwarf is skipped and leaves; after the last hero the Quest Lord plays, then the first hero.
        dwarf.GetComponent<HeroStats>().TakeDamage(8);
        turns.EndHeroTurn(barbarian);
        // Unity's Destroy takes effect after the frame, and the overloaded == then reports the
        // dead dwarf as null.
        Engine.Frame();
        Assert.True(dwarf == null);
        Assert.Equal(new[] { barbarian, elf, wizard, null }, Order());
        turns.EndHeroTurn(elf);
        turns.EndHeroTurn(wizard);
        turns.EndEnemyTurn();
        TurnManager.ServerTurnStarted -= Started;
        // The dwarf never starts a turn, and after the Quest Lord the order wraps back to the
        // barbarian.
        Assert.Equal(new[] { barbarian, elf, wizard, null, barbarian }, started);
        Assert.Same(barbarian, turns.CurrentTurn.HeroGameObject);

        // A hero dying in its own turn passes it on and leaves at the next change of turn.
        barbarian.GetComponent<HeroStats>().TakeDamage(8);
        // The barbarian dies in its own turn but stays in the order until the next change of turn,
        // when the frame below removes it.
        turns.EndHeroTurn(barbarian);
        Assert.Same(elf, turns.CurrentTurn.HeroGameObject);
        turns.EndHeroTurn(elf);
        Engine.Frame();
        Assert.True(barbarian == null);
        Assert.Same(wizard, turns.CurrentTurn.HeroGameObject);

        // A hero leaving in its own turn passes it on; the last hero leaving ends the mission.
        turns.RemoveHeroTurns(wizard);
        Assert.False(turns.CurrentTurn.IsPlayerTurn);
        Assert.Equal(new[] { elf, null }, Order());
        Assert.False(failedPanel.activeSelf);
        // The elf is the last hero left, so removing it ends the mission.
        turns.RemoveHeroTurns(elf);
        Assert.True(failedPanel.activeSelf);
    }
}
