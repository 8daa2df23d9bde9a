/*
 * Checks character rules on a hosted game: equipment changes the dice, damage is clamped between 0
 * and body points, death is handled differently for heroes and enemies, and spells take effect
 * only under their conditions. Each test builds its characters inside Build and then calls the
 * server-side methods directly, reading stats, components and the log.
 */
using com.ixvoto.gameplay.spells;
using com.ixvoto.menu.common;

namespace tests;

/// <summary>Armour's dice and the equipment slot's item check; hero and enemy damage and death; spell effects.</summary>
public class CharacterTests
{
    [Fact]
    public void ArmourAddsDefendDiceAndAnItemThatIsNoEquipmentIsRefused()
    {
        Host();
        GameObject hero = null;
        Build(() => hero = Hero(HeroType.Barbarian, 1, 1));
        HeroStats stats = hero.GetComponent<HeroStats>();
        Equipment barbarian = hero.GetComponent<Equipment>();

        // The Barbarian's defend dice go from 2 to 3 with the helmet. Attack stays at 3 from the
        // broadsword he starts with.
        barbarian.CmdAddItem(EquipLocation.Helmet, HelmetId);
        // A potion offered for the weapon slot is turned down, and the next assertion shows the
        // broadsword still in that slot.
        barbarian.CmdAddItem(EquipLocation.Weapon, PotionId);
        Assert.Equal((3, 3), (stats.AttackDice, stats.DefendDice));
        Assert.Equal("Broadsword", barbarian.GetItemInSlot(EquipLocation.Weapon).GetDisplayName());
    }

    [Fact]
    public void HeroDamageStaysWithinZeroAndBodyPointsAndZeroHidesTheHero()
    {
        Host();
        GameObject hero = null;
        Build(() => hero = Hero(HeroType.Elf, 2, 2));
        HeroStats stats = hero.GetComponent<HeroStats>();

        // The Elf starts at full health: 8 of 8.
        Assert.Equal((8, 8), (stats.BodyPoints, stats.Health));
        stats.TakeDamage(3);
        Assert.Equal(5, stats.Health);
        // Negative damage heals: 5 + 10 would be 15, but health is capped at the 8 body points.
        stats.TakeDamage(-10);
        Assert.Equal(8, stats.Health);
        Assert.True(hero.GetComponent<MeshRenderer>().enabled);
        // Twenty damage stops at 0, not at -15.
        stats.TakeDamage(20);
        Assert.Equal(0, stats.Health);
        Assert.False(hero.GetComponent<MeshRenderer>().enabled);
        // A dead hero's mesh is hidden and its cell no longer reports a Hero collider, so the hero
        // stops blocking and being found by cell queries.
        Assert.False(CollisionTest.CellContains(Cell(2, 2), "Hero"));
        // Even after a frame the hero object still exists. This differs from the enemy below,
        // which is destroyed.
        Engine.Frame();
        Assert.False(hero == null);
    }

    [Fact]
    public void EnemyDamageStaysWithinZeroAndBodyPointsAndZeroKillsItASecondLater()
    {
        Host();
        EnemyStats stats = null;
        Build(() =>
        {
            // The sound player is built first so that the enemy's death can play its sound, which
            // shows up in the log line checked below.
            GameObject sound = new GameObject("Sound Effects");
            sound.AddComponent<AudioSource>();
            sound.AddComponent<SoundEffectPlayer>();
            stats = Enemy(4, 4).GetComponent<EnemyStats>();
        });

        // An orc has 3 body points: 3 - 1 = 2, and healing by 5 stops at 3.
        Assert.Equal((3, 3), (stats.BodyPoints, stats.Health));
        stats.TakeDamage(1);
        Assert.Equal(2, stats.Health);
        stats.TakeDamage(-5);
        Assert.Equal(3, stats.Health);
        stats.TakeDamage(5);
        Assert.Equal(0, stats.Health);
        Assert.Contains("Sound: Orc Death", Log.ToString());
        // The enemy is destroyed between 0.9 and 1.1 seconds after reaching 0, and its collider
        // goes with it.
        Engine.Wait(0.9f);
        Assert.False(stats == null);
        Engine.Wait(0.2f);
        Assert.True(stats == null);
        Assert.False(CollisionTest.CellContains(Cell(4, 4), "Enemy"));
    }

    [Fact]
    public void SpellsApplyTheirEffectOnceAndOnlyOnTheirKindOfTarget()
    {
        Host();
        GameObject wizard = null, elf = null, orc = null, hiddenOrc = null;
        Build(() =>
        {
            wizard = Hero(HeroType.Wizard, 1, 1);
            wizard.AddComponent<SpellInventory>();
            wizard.AddComponent<SpellEffectSwiftWind>();
            elf = Hero(HeroType.Elf, 2, 1);
            orc = Enemy(5, 5);
            orc.AddComponent<SpellEffectTempest>();
            hiddenOrc = Enemy(7, 7, visible: false);
        });
        SpellInventory spells = wizard.GetComponent<SpellInventory>();
        SpellCard Card(string name) => SpellCard.GetAllSpells().Single(card => card.GetSpellName() == name);
        foreach (SpellCard card in SpellCard.GetAllSpells())
            spells.ServerAddSpell(card);
        HeroStats elfStats = elf.GetComponent<HeroStats>();
        EnemyStats orcStats = orc.GetComponent<EnemyStats>();
        // The Elf drops from 8 to 2 health, leaving room for the healing checks.
        elfStats.TakeDamage(6);

        // Healing goes to heroes only, 4 at a time, never past body points, once per card.
        spells.ServerCastSpell(Card("Water of Healing"), orc);
        // A cast on the wrong kind of target does nothing, so the card is not spent.
        Assert.True(spells.SpellStatuses[Card("Water of Healing")].IsAvailableToCast);
        // The first cast heals 2 + 4 = 6 and spends the card. The second finds the card
        // unavailable and changes nothing.
        spells.ServerCastSpell(Card("Water of Healing"), elf);
        spells.ServerCastSpell(Card("Water of Healing"), elf);
        Assert.Equal((6, false), (elfStats.Health, spells.SpellStatuses[Card("Water of Healing")].IsAvailableToCast));
        // Adding the card again makes it castable once more: 6 + 4 would be 10, but health stops
        // at 8.
        spells.ServerAddSpell(Card("Water of Healing"));
        spells.ServerCastSpell(Card("Water of Healing"), elf);
        Assert.Equal(8, elfStats.Health);

        // Fire hurts a shown monster, not a hidden one; tempest and swift wind set their flags.
        spells.ServerCastSpell(Card("Fire of Wrath"), hiddenOrc);
        // Tempest cast on a hero does not switch on the orc's flag.
        spells.ServerCastSpell(Card("Tempest"), wizard);
        // The hidden orc is still at full health, 3, after Fire of Wrath.
        Assert.Equal((3, false), (hiddenOrc.GetComponent<EnemyStats>().Health, orc.GetComponent<SpellEffectTempest>().TempestActive));
        // Fire of Wrath takes the shown orc from 3 to 2.
        spells.ServerCastSpell(Card("Fire of Wrath"), orc);
        spells.ServerCastSpell(Card("Tempest"), orc);
        spells.ServerCastSpell(Card("Swift Wind"), wizard);
        Assert.Equal(2, orcStats.Health);
        Assert.True(orc.GetComponent<SpellEffectTempest>().TempestActive);
        Assert.True(wizard.GetComponent<SpellEffectSwiftWind>().SwiftWindActive);
        // Only casts that took effect are recorded: the first and third healings, fire on the
        // shown orc, tempest on the orc and swift wind make 5. The refused casts add no event.
        Assert.Equal(5, wizard.GetComponent<HeroTurnEvents>().GetEvents().Count(e => e.EventType == HeroTurnEventType.CastSpell));
    }
}
