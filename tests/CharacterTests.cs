using com.ixvoto.gameplay.spells;
using com.ixvoto.menu.common;

namespace tests;

/// <summary>Equipment's dice and slot rules; hero and enemy damage and death; spell effects.</summary>
public class CharacterTests
{
    private const string Broadsword = "5bdf05ce-35de-4037-b8f1-d0d93382039c";
    private const string Shortsword = "afe484c4-ba97-4eda-b6f3-efeb56831e3a";
    private const string Helmet = "815137a8-8b1f-46b0-b66b-76ac6d06e876";
    private const string Potion = "08280b2d-1a78-453e-ae7d-4644df173897";

    [Fact]
    public void EquipmentSetsTheDiceAndRefusesWrongSlotsAndWizardGear()
    {
        Host();
        GameObject[] heroes = new GameObject[4];
        Build(() =>
        {
            for (int i = 0; i < 4; i++)
                heroes[i] = Hero((HeroType)i, i + 1, 1);
        });
        HeroStats[] stats = heroes.Select(h => h.GetComponent<HeroStats>()).ToArray();
        Equipment barbarian = heroes[0].GetComponent<Equipment>();
        Equipment dwarf = heroes[1].GetComponent<Equipment>();
        Equipment wizard = heroes[3].GetComponent<Equipment>();

        Assert.Equal(new[] { 3, 2, 2, 1 }, stats.Select(s => s.AttackDice).ToArray());
        Assert.All(stats, s => Assert.Equal((2, 2), (s.DefendDice, s.MovementDice)));

        barbarian.CmdAddItem(EquipLocation.Helmet, Helmet);
        Assert.Equal("Helmet", barbarian.GetItemInSlot(EquipLocation.Helmet).GetDisplayName());
        Assert.Equal(3, stats[0].DefendDice);
        barbarian.CmdAddItem(EquipLocation.Shield, Helmet);
        barbarian.CmdAddItem(EquipLocation.Weapon, Potion);
        Assert.Null(barbarian.GetItemInSlot(EquipLocation.Shield));
        Assert.Equal(3, stats[0].AttackDice);

        wizard.CmdAddItem(EquipLocation.Helmet, Helmet);
        wizard.CmdAddItem(EquipLocation.Weapon, Shortsword);
        Assert.Null(wizard.GetItemInSlot(EquipLocation.Helmet));
        Assert.Equal((1, 2), (stats[3].AttackDice, stats[3].DefendDice));

        dwarf.CmdAddItem(EquipLocation.Weapon, Broadsword);
        Assert.Equal(3, stats[1].AttackDice);
        dwarf.CmdRemoveItem(EquipLocation.Weapon);
        barbarian.CmdRemoveItem(EquipLocation.Helmet);
        Assert.Equal((1, 2), (stats[1].AttackDice, stats[0].DefendDice));
    }

    [Fact]
    public void HeroDamageStaysWithinZeroAndBodyPointsAndZeroHidesTheHero()
    {
        Host();
        GameObject hero = null;
        Build(() => hero = Hero(HeroType.Elf, 2, 2));
        HeroStats stats = hero.GetComponent<HeroStats>();

        Assert.Equal((8, 8), (stats.BodyPoints, stats.Health));
        stats.TakeDamage(3);
        Assert.Equal(5, stats.Health);
        stats.TakeDamage(-10);
        Assert.Equal(8, stats.Health);
        Assert.True(hero.GetComponent<MeshRenderer>().enabled);
        stats.TakeDamage(20);
        Assert.Equal(0, stats.Health);
        Assert.False(hero.GetComponent<MeshRenderer>().enabled);
        Assert.False(CollisionTest.CellContains(Cell(2, 2), "Hero"));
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
            GameObject sound = new GameObject("Sound Effects");
            sound.AddComponent<AudioSource>();
            sound.AddComponent<SoundEffectPlayer>();
            stats = Enemy(4, 4).GetComponent<EnemyStats>();
        });

        Assert.Equal((3, 3), (stats.BodyPoints, stats.Health));
        stats.TakeDamage(1);
        Assert.Equal(2, stats.Health);
        stats.TakeDamage(-5);
        Assert.Equal(3, stats.Health);
        stats.TakeDamage(5);
        Assert.Equal(0, stats.Health);
        Assert.Contains("Sound: Orc Death", Log.ToString());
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
        elfStats.TakeDamage(6);

        // Healing goes to heroes only, 4 at a time, never past body points, once per card.
        spells.ServerCastSpell(Card("Water of Healing"), orc);
        Assert.True(spells.SpellStatuses[Card("Water of Healing")].IsAvailableToCast);
        spells.ServerCastSpell(Card("Water of Healing"), elf);
        spells.ServerCastSpell(Card("Water of Healing"), elf);
        Assert.Equal((6, false), (elfStats.Health, spells.SpellStatuses[Card("Water of Healing")].IsAvailableToCast));
        spells.ServerAddSpell(Card("Water of Healing"));
        spells.ServerCastSpell(Card("Water of Healing"), elf);
        Assert.Equal(8, elfStats.Health);

        // Fire hurts a shown monster, not a hidden one; tempest and swift wind set their flags.
        spells.ServerCastSpell(Card("Fire of Wrath"), hiddenOrc);
        spells.ServerCastSpell(Card("Tempest"), wizard);
        Assert.Equal((3, false), (hiddenOrc.GetComponent<EnemyStats>().Health, orc.GetComponent<SpellEffectTempest>().TempestActive));
        spells.ServerCastSpell(Card("Fire of Wrath"), orc);
        spells.ServerCastSpell(Card("Tempest"), orc);
        spells.ServerCastSpell(Card("Swift Wind"), wizard);
        Assert.Equal(2, orcStats.Health);
        Assert.True(orc.GetComponent<SpellEffectTempest>().TempestActive);
        Assert.True(wizard.GetComponent<SpellEffectSwiftWind>().SwiftWindActive);
        Assert.Equal(5, wizard.GetComponent<HeroTurnEvents>().GetEvents().Count(e => e.EventType == HeroTurnEventType.CastSpell));
    }
}
