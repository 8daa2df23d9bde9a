/*
 * Builds the Gronks Lair scene in code when Build is called. BuildWorld makes the camera, input,
 * sound, the networked turn managers, the spell draft and the quest. BuildBoard lays out walls,
 * rooms, the trap, doors, the Orc and the four heroes, and BuildUi makes every panel the gameplay
 * scripts are wired to. References between components are filled through Engine.SetField, which
 * names each field as a string, so a renamed field on a component has to be renamed here too.
 * Within BuildBoard the Orc is made before its door, because that door is handed the Orc's
 * VisibilityActivator, and one move tile is shared by all four heroes.
 */
using com.ixvoto.common.types;
using com.ixvoto.gameplay;
using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.combat;
using com.ixvoto.gameplay.discovery;
using com.ixvoto.gameplay.doors;
using com.ixvoto.gameplay.interaction;
using com.ixvoto.gameplay.inventory;
using com.ixvoto.gameplay.movement;
using com.ixvoto.gameplay.spells;
using com.ixvoto.gameplay.traps;
using com.ixvoto.gameplay.treasure;
using com.ixvoto.gameplay.turnmanagement;
using com.ixvoto.gameplay.ui;
using com.ixvoto.menu.common;
using com.ixvoto.quest;
using com.ixvoto.quest.common;
using com.ixvoto.quest.test;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace example
{
    /// <summary>
    /// "Gronks Lair": a small board of its own inside GameMap's bounds, its pieces and the game's UI.
    /// Board (x right, z up), walls round it:
    ///   stairway x1-2 z1-2 (the heroes start there), corridor z2 x3-10 with a hidden pit trap at (5,2);
    ///   room 1 x1-5 z4-8 behind the door at (4,3), an Orc at (3,6) shown when that door opens;
    ///   room 2 x7-10 z4-8 behind the door at (9,3), a hidden door at (6,6) between the rooms.
    /// </summary>
    public static class GronksLairScene
    {
        /// <summary>
        /// The three steps share no references with one another; each one wires only objects it
        /// makes itself.
        /// </summary>
        public static void Build()
        {
            BuildWorld();
            BuildBoard();
            BuildUi();
        }

        static void BuildWorld()
        {
            // Tagged MainCamera so that Unity's Camera.main finds it.
            GameObject camera = Make.Obj("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();

            GameObject input = Make.Obj("Input");
            input.AddComponent<InputProcessor>();
            input.AddComponent<RaycastProcessor>();

            GameObject sound = Make.Obj("Sound Effects");
            sound.AddComponent<AudioSource>();
            sound.AddComponent<SoundEffectPlayer>();

            // Each turn manager gets its own networked object.
            Networked("Turn Manager").AddComponent<TurnManager>();
            Networked("Enemy Turn Manager").AddComponent<EnemyTurnManager>();

            // Spell families the draft offers: the Elf gets Water, and the Wizard gets Air and
            // Fire.
            HeroSpellDraftProxy draft = Networked("Spell Draft").AddComponent<HeroSpellDraftProxy>();
            Engine.SetField(draft, "elfSpellFamilies", new[] { SpellFamily.Water });
            Engine.SetField(draft, "wizardSpellFamilies", new[] { SpellFamily.Air, SpellFamily.Fire });

            GronksLair quest = Networked("Quest").AddComponent<GronksLair>();
            // The wandering monster is built on Engine.Prefab("Goblin") rather than Make.Obj and
            // is given no position. In Monster's parameter order its stats are movement 8, attack
            // 2, defend 1, body 1 and mind 1.
            Engine.SetField(quest, "wanderingMonster", Monster(Engine.Prefab("Goblin"), "Goblin", 8, 2, 1, 1, 1));
        }

        static void BuildBoard()
        {
            // All walls share one parent. Each call covers a line of cells from its first corner
            // to its second. The first four make the border: rows z 0 and z 9 over x 0–11, and
            // columns x 0 and x 11 over z 1–8.
            Transform walls = Make.Obj("Walls").transform;
            Make.Piece("Wall", "Wall", 0, 0, 11, 0, walls);
            Make.Piece("Wall", "Wall", 0, 9, 11, 9, walls);
            Make.Piece("Wall", "Wall", 0, 1, 0, 8, walls);
            Make.Piece("Wall", "Wall", 11, 1, 11, 8, walls);
            // Row z 1 from x 3 to x 10 closes the corridor's south side. Cells x 1–2 of that row
            // belong to the stairway.
            Make.Piece("Wall", "Wall", 3, 1, 10, 1, walls);
            // Row z 3 is wall over x 1–3, x 5–8 and the single cell x 10. This leaves x 4 and x 9
            // for the doors, so the rooms open onto the corridor only through them.
            Make.Piece("Wall", "Wall", 1, 3, 3, 3, walls);
            Make.Piece("Wall", "Wall", 5, 3, 8, 3, walls);
            Make.Piece("Wall", "Wall", 10, 3, 10, 3, walls);
            // Column x 6 between the rooms is wall at z 4–5 and z 7–8, which leaves z 6 for the
            // secret door.
            Make.Piece("Wall", "Wall", 6, 4, 6, 5, walls);
            Make.Piece("Wall", "Wall", 6, 7, 6, 8, walls);

            // The stairway covers four cells: it is centred at (1.5, 0, 1.5) with a collider size
            // of 2 × 1 × 2.
            Make.Piece("Stairway", "Stairway", 1, 1, 2, 2);
            // Rooms get no collider, only their corner cells.
            Room(1, 1, 4, 5, 8);
            Room(2, 7, 4, 10, 8);

            // Tagged Trap, which is the tag CollisionTest.TRIGGERABLE_TRAP_ARRAY checks for.
            GameObject trap = Make.Piece("Pit Trap", "Trap", 5, 2);
            // The trap gets its NetworkIdentity here rather than through Networked, because
            // Make.Piece has already created the object.
            trap.AddComponent<NetworkIdentity>();
            Engine.SetField(trap.AddComponent<SearchableTrap>(), "trapType", SearchableTrap.TrapType.Pit);

            // Orc stats are movement 6, attack 2, defend 2, body 1 and mind 1. Make.Obj leaves the
            // object at the origin, so it is moved to (3, 0, 6) in room 1 afterwards, and its
            // hidden model child moves with it.
            GameObject orc = Monster(Make.Obj("Orc"), "Orc", 6, 3, 2, 2, 1);
            orc.transform.position = new Vector3(3, 0, 6);

            // This door receives the Orc's VisibilityActivator, so the Orc must already exist. The
            // other two doors pass no activators and get an empty array.
            Door("Door", 4, 3, false, orc.GetComponent<VisibilityActivator>());
            Door("Door", 9, 3, false);
            // The only door built with hidden set to true: the one between the rooms.
            Door("Secret Door", 6, 6, true);

            // One MovementSelector is made here and handed to every hero's HeroMovementControl.
            MovementSelector tile = MoveTile();
            // Each hero starts on its own stairway cell, two on row z 2 and two on row z 1.
            Hero(HeroType.Barbarian, 1, 2, tile);
            Hero(HeroType.Dwarf, 2, 2, tile);
            Hero(HeroType.Elf, 1, 1, tile);
            Hero(HeroType.Wizard, 2, 1, tile);
        }

        /// <summary>A scene object the server spawns.</summary>
        static GameObject Networked(string name)
        {
            GameObject gameObject = Make.Obj(name);
            gameObject.AddComponent<NetworkIdentity>();
            return gameObject;
        }

        /// <summary>
        /// Example: Room(2, 7, 4, 10, 8) gives roomId 2, minCell (7, 0, 4) and maxCell (10, 0, 8).
        /// Like every board cell, y is 0.
        /// </summary>
        static void Room(int id, int x0, int z0, int x1, int z1)
        {
            Room room = Make.Obj("Room " + id).AddComponent<Room>();
            Engine.SetField(room, "roomId", id);
            Engine.SetField(room, "minCell", new Vector3Int(x0, 0, z0));
            Engine.SetField(room, "maxCell", new Vector3Int(x1, 0, z1));
        }

        /// <summary>
        /// The door is a one-cell piece tagged Door, which CollisionTest lists both as blocking
        /// movement and as a cell an enemy may not end on. The reveals array is stored whole in
        /// visibilityActivators.
        /// </summary>
        static void Door(string name, int x, int z, bool hidden, params VisibilityActivator[] reveals)
        {
            GameObject door = Make.Piece(name, "Door", x, z);
            door.AddComponent<NetworkIdentity>();
            Door doorScript = door.AddComponent<Door>();
            Engine.SetField(doorScript, "hidden", hidden);
            Engine.SetField(doorScript, "visibilityActivators", reveals);
            // The highlight is drawn on the MeshRenderer that Make.Piece put on the door.
            Selectable<DoorRaycastSelectable>(door, door.GetComponent<MeshRenderer>());
        }

        static void Hero(HeroType heroType, int x, int z, MovementSelector tile)
        {
            // The piece is named by the hero type's display string and tagged Hero, one of the
            // tags an enemy may not end its move on.
            GameObject hero = Make.Piece(HeroTypeUtils.GetDisplayString(heroType), "Hero", x, z);
            hero.AddComponent<NetworkIdentity>();

            // heroType is set as HeroActor is added, before any other hero component goes on.
            Engine.SetField(hero.AddComponent<HeroActor>(), "heroType", heroType);
            hero.AddComponent<HeroStats>();
            hero.AddComponent<HeroController>();
            hero.AddComponent<HeroMovement>();
            // Every hero's movement control points at the same tile that BuildBoard passes in.
            Engine.SetField(hero.AddComponent<HeroMovementControl>(), "movementTriggerTile", tile);
            hero.AddComponent<HeroMovementDiceRoller>();
            hero.AddComponent<CharacterMover>();
            hero.AddComponent<HeroTurnManager>();
            hero.AddComponent<HeroTurnEvents>();
            hero.AddComponent<HeroQuestRegistrar>();
            hero.AddComponent<Equipment>();
            hero.AddComponent<Inventory>();
            hero.AddComponent<Purse>();
            hero.AddComponent<HeroItemConsumer>();
            hero.AddComponent<HeroDoorOpener>();
            hero.AddComponent<SpellInventory>();
            hero.AddComponent<SpellEffectSwiftWind>();
            hero.AddComponent<TreasureUiProxy>();
            // Heroes are highlighted on their own piece mesh.
            Selectable<HeroRaycastSelectable>(hero, hero.GetComponent<MeshRenderer>());
        }

        /// <summary>
        /// A monster (scene object or prefab): its pieces stay on the root, the model (collider
        /// tagged Enemy and mesh) is a child hidden until the VisibilityActivator shows it.
        /// </summary>
        static GameObject Monster(GameObject monster, string name, int movement, int attack, int defend, int body, int mind)
        {
            // The root carries NetworkIdentity and every script. The model child is created
            // inactive, so its collider and mesh stay off until they are shown.
            monster.AddComponent<NetworkIdentity>();
            GameObject model = Make.Obj(name + " Model", monster.transform, false);
            // The Enemy tag goes on the model, not the root. Physics overlaps skip colliders on
            // inactive objects, so CollisionTest only finds the monster once the model is active,
            // and a hidden Orc does not block its cell.
            model.tag = "Enemy";
            model.AddComponent<BoxCollider>();
            MeshRenderer mesh = model.AddComponent<MeshRenderer>();

            Engine.SetField(monster.AddComponent<EnemyActor>(), "enemyName", name);
            EnemyStats stats = monster.AddComponent<EnemyStats>();
            Engine.SetField(stats, "movement", movement);
            Engine.SetField(stats, "attackDice", attack);
            Engine.SetField(stats, "defenseDice", defend);
            Engine.SetField(stats, "bodyPoints", body);
            Engine.SetField(stats, "mindPoints", mind);
            // The death clip is named after the monster, for example "Orc Death".
            Engine.SetField(stats, "deathAudio", AudioClip.Create(name + " Death"));
            monster.AddComponent<EnemyController>();
            monster.AddComponent<CharacterMover>();
            monster.AddComponent<EnemyAttacker>();
            monster.AddComponent<SpellEffectTempest>();
            // The activator's only object is the model. For the Orc, the door at (4, 3) holds this
            // same component.
            Engine.SetField(monster.AddComponent<VisibilityActivator>(), "activateObjects", new[] { model });
            // The highlight uses the model's mesh, since the root object has no MeshRenderer.
            Selectable<EnemyRaycastSelectable>(monster, mesh);
            return monster;
        }

        /// <summary>
        /// T chooses the kind of selectable (door, hero or enemy). Every selectable in the scene is
        /// highlighted in yellow on the mesh passed in.
        /// </summary>
        static void Selectable<T>(GameObject target, MeshRenderer mesh) where T : RaycastSelectable
        {
            T selectable = target.AddComponent<T>();
            Engine.SetField(selectable, "renderMesh", mesh);
            Engine.SetField(selectable, "highlightColor", Color.yellow);
        }

        /// <summary>The tile HeroMovementControl puts on each reachable cell.</summary>
        static MovementSelector MoveTile()
        {
            // The tile is a prefab template with a box collider and two child labels used as
            // displays.
            GameObject tile = Engine.Prefab("Move Tile");
            tile.AddComponent<BoxCollider>();
            MovementSelector selector = tile.AddComponent<MovementSelector>();
            Engine.SetField(selector, "movementDisplay", Make.Text("Destination", tile.transform, "reachable").gameObject);
            GameObject path = Make.Text("Path", tile.transform, "on path").gameObject;
            // On a fresh tile only the Destination label is active; the Path label starts hidden.
            path.SetActive(false);
            Engine.SetField(selector, "pathDisplay", path);
            return selector;
        }

        /// <summary>
        /// Each builder makes its own root object, and none of them references another's.
        /// </summary>
        static void BuildUi()
        {
            BuildActions();
            BuildTurnStrip();
            BuildDice();
            BuildMessageBox();
            BuildQuestIntro();
            BuildEscapeMenu();
            BuildMissionPanels();
            BuildInventory();
            BuildSpellUi();
        }

        static void BuildActions()
        {
            GameObject actions = Make.Obj("Actions");
            // Each button's click is wired to the matching ActionsButtons method as the button is
            // made, and the button is then stored in its field.
            ActionsButtons buttons = actions.AddComponent<ActionsButtons>();
            Transform t = actions.transform;

            Button movement = Make.Button("Movement Button", t, buttons.MovementButtonClicked);
            Engine.SetField(buttons, "movementButton", movement);
            // The Movement button holds two labels: a fixed "Movement" and an empty one for the
            // moves remaining.
            Engine.SetField(buttons, "movementButtonTextNormal", Make.Text("Movement Text", movement.transform, "Movement"));
            Engine.SetField(buttons, "movementButtonTextRemaining", Make.Text("Movement Remaining Text", movement.transform));
            Engine.SetField(buttons, "attackButton", Make.Button("Attack Button", t, buttons.AttackButtonClicked));
            Engine.SetField(buttons, "castSpellButton", Make.Button("Cast Spell Button", t, buttons.CastSpellButtonClicked));
            Engine.SetField(buttons, "searchForTreasureButton", Make.Button("Search Treasure Button", t, buttons.SearchForTreasureButtonClicked));
            Engine.SetField(buttons, "searchForTrapsButton", Make.Button("Search Traps Button", t, buttons.SearchForTrapsButtonClicked));
            Engine.SetField(buttons, "searchForSecretDoorsButton", Make.Button("Search Secret Doors Button", t, buttons.SearchForSecretDoorsButtonClicked));
            // No listener is attached here, because Make.AddButton skips a null onClick.
            Engine.SetField(buttons, "disarmTrapButton", Make.Button("Disarm Trap Button", t, null));
            Engine.SetField(buttons, "endTurnButton", Make.Button("End Turn Button", t, buttons.EndTurnButtonClicked));
        }

        static void BuildTurnStrip()
        {
            // The node is a prefab that PlayerTurnContainerUI receives; the strip itself starts
            // with an empty Turn Nodes host.
            GameObject node = Engine.Prefab("Turn Node");
            PlayerTurnObjectUI nodeUi = node.AddComponent<PlayerTurnObjectUI>();
            Transform n = node.transform;
            // There is one photo field per normal hero type, named from its display string in
            // lower case followed by Photo, so a display string Elf would give elfPhoto. Each
            // photo is a 1 × 1 texture named after the hero.
            foreach (HeroType heroType in HeroTypeUtils.GetNormalCharacterTypes())
            {
                string name = HeroTypeUtils.GetDisplayString(heroType);
                Engine.SetField(nodeUi, name.ToLower() + "Photo", new Texture2D(1, 1) { name = name + " Photo" });
            }
            Engine.SetField(nodeUi, "heroPhotoImage", Make.Obj("Hero Photo", n).AddComponent<RawImage>());
            Engine.SetField(nodeUi, "heroNameText", Make.Text("Hero Name", n));
            Engine.SetField(nodeUi, "attackDiceText", Make.Text("Attack Dice", n));
            Engine.SetField(nodeUi, "defendDiceText", Make.Text("Defend Dice", n));
            Engine.SetField(nodeUi, "mindPointsText", Make.Text("Mind Points", n));
            Engine.SetField(nodeUi, "bodyPointsText", Make.Text("Body Points", n));
            // activeTurnDisplay takes the label's GameObject, not the text component.
            Engine.SetField(nodeUi, "activeTurnDisplay", Make.Text("Current Turn", n, "<- current turn").gameObject);

            GameObject strip = Make.Obj("Turn Strip");
            PlayerTurnContainerUI container = strip.AddComponent<PlayerTurnContainerUI>();
            Engine.SetField(container, "playerTurnContainerPrefab", node);
            Engine.SetField(container, "containerObject", Make.Obj("Turn Nodes", strip.transform));
        }

        static void BuildDice()
        {
            GameObject diceUi = Make.Obj("Dice UI");
            MovementDiceRollUI rollUi = diceUi.AddComponent<MovementDiceRollUI>();
            GameObject panel = Make.Obj("Dice Panel", diceUi.transform);

            // Four six-sided dice; each gets its own Die Face label as faceText.
            DieRoller6Sided[] dice = new DieRoller6Sided[4];
            for (int i = 0; i < dice.Length; i++)
            {
                GameObject die = Make.Obj("Die " + (i + 1), panel.transform);
                dice[i] = die.AddComponent<DieRoller6Sided>();
                Engine.SetField(dice[i], "faceText", Make.Text("Die Face", die.transform));
            }

            Engine.SetField(rollUi, "dice", dice);
            // The Dice Panel is the only display activator.
            Engine.SetField(rollUi, "displayActivators", new[] { panel });
            Engine.SetField(rollUi, "diceShaking", AudioClip.Create("Dice Shaking"));
            Engine.SetField(rollUi, "diceRoll", AudioClip.Create("Dice Roll"));
        }

        static void BuildMessageBox()
        {
            GameObject box = Make.Obj("Message Box");
            MessageBoxUI ui = box.AddComponent<MessageBoxUI>();
            // The panel starts inactive. disableEnableObject points at the panel rather than the
            // box, so the box holding MessageBoxUI stays active.
            GameObject panel = Make.Obj("Message Panel", box.transform, false);
            Transform p = panel.transform;

            Engine.SetField(ui, "disableEnableObject", panel);
            Engine.SetField(ui, "headerText", Make.Text("Message Header", p));
            Engine.SetField(ui, "bodyText", Make.Text("Message Body", p));
            Engine.SetField(ui, "closeButton", Make.Button("Close Button", p, ui.CloseClicked));
            Engine.SetField(ui, "yesButton", Make.Button("Yes Button", p, ui.YesClicked));
            Engine.SetField(ui, "noButton", Make.Button("No Button", p, ui.NoClicked));
        }

        static void BuildQuestIntro()
        {
            GameObject intro = Make.Obj("Quest Intro");
            QuestIntroUI ui = intro.AddComponent<QuestIntroUI>();
            Engine.SetField(ui, "header", Make.Text("Quest Name", intro.transform));
            Engine.SetField(ui, "body", Make.Text("Quest Instructions", intro.transform));
            // The close button is wired to OnCloseClicked but is not kept in a field.
            Make.Button("Close Intro Button", intro.transform, ui.OnCloseClicked);

            GameObject fade = Make.Obj("Fade");
            // The CanvasGroup shares the Fade object with QuestFadeIn, whose fadeTime is set to
            // 1.5.
            fade.AddComponent<CanvasGroup>();
            Engine.SetField(fade.AddComponent<QuestFadeIn>(), "fadeTime", 1.5f);
        }

        static void BuildEscapeMenu()
        {
            GameObject menu = Make.Obj("Escape Menu");
            InGameEscapeMenu ui = menu.AddComponent<InGameEscapeMenu>();

            // Both panels start inactive, while the menu object that holds InGameEscapeMenu stays
            // active.
            GameObject root = Make.Obj("Escape Panel", menu.transform, false);
            Make.Button("Options Button", root.transform, ui.DisplayOptionsClicked);
            Make.Button("Return To Game Button", root.transform, ui.BackToGameClicked);
            Make.Button("Quit Game Button", root.transform, ui.QuitGameClicked);

            GameObject options = Make.Obj("Options Panel", menu.transform, false);
            Make.Text("Options Title", options.transform, "Options");
            Make.Button("Back Button", options.transform, ui.ExitSubmenuClicked);

            Engine.SetField(ui, "rootEscapeMenu", root);
            Engine.SetField(ui, "optionsMenu", options);
        }

        static void BuildMissionPanels()
        {
            // Both mission objects are networked, and each content panel starts inactive beneath
            // them.
            MissionSuccessUI success = Networked("Mission Success").AddComponent<MissionSuccessUI>();
            GameObject successPanel = Make.Obj("Success Panel", success.transform, false);
            Make.Text("Success Title", successPanel.transform, "Quest completed!");
            Make.Button("Next Quest Button", successPanel.transform, success.OnClickStartNextMission);
            Make.Button("Quit Mission Button", successPanel.transform, success.OnClickQuitMission);

            MissionFailedUI failed = Networked("Mission Failed").AddComponent<MissionFailedUI>();
            GameObject failedPanel = Make.Obj("Failed Panel", failed.transform, false);
            Make.Text("Failed Title", failedPanel.transform, "Quest failed!");
            Make.Button("Restart Mission Button", failedPanel.transform, failed.OnClickRestartMission);
            Make.Button("Quit Mission Button", failedPanel.transform, failed.OnClickQuitMission);
        }

        static void BuildInventory()
        {
            // The picker prefab is itself the button: AddButton puts an Image and a Button on its
            // root, with ButtonClicked as the listener.
            GameObject picker = Engine.Prefab("Hero Picker");
            CharaterInventoryPickerUI pickerUi = picker.AddComponent<CharaterInventoryPickerUI>();
            Make.AddButton(picker, pickerUi.ButtonClicked);
            Engine.SetField(pickerUi, "playerNameText", Make.Text("Picker Name", picker.transform));
            Engine.SetField(pickerUi, "selectionOutline", Make.Text("Picker Selected", picker.transform, "selected").gameObject);

            GameObject slot = Engine.Prefab("Inventory Slot");
            // The slot prefab's icon components sit on the slot object itself.
            Engine.SetField(slot.AddComponent<InventorySlotUI>(), "icon", ItemIcon(slot));

            GameObject inventory = Make.Obj("Inventory");
            InventoryUI ui = inventory.AddComponent<InventoryUI>();
            Make.Button("Inventory Button", inventory.transform, ui.ToggleInventoryUI);

            // Inventory Panel is created active, unlike the message and escape panels.
            GameObject panel = Make.Obj("Inventory Panel", inventory.transform);
            Transform p = panel.transform;
            Engine.SetField(ui, "inventoryPanel", panel);
            Engine.SetField(ui, "characterSelectionHost", Make.Obj("Hero Pickers", p).transform);
            // Both prefabs are passed as components (pickerUi and the slot's InventorySlotUI), not
            // as GameObjects.
            Engine.SetField(ui, "characterSelectionPrefab", pickerUi);
            Engine.SetField(ui, "InventorySlotHost", Make.Obj("Inventory Slots", p).transform);
            Engine.SetField(ui, "inventorySlotPrefab", slot.GetComponent<InventorySlotUI>());
            Engine.SetField(ui, "coinsText", Make.Text("Coins", p));

            // One slot each for weapon, helmet, shield and body armour. The consume slot that
            // follows gets no icon.
            EquipmentSlot("Weapon Slot", EquipLocation.Weapon, p);
            EquipmentSlot("Helmet Slot", EquipLocation.Helmet, p);
            EquipmentSlot("Shield Slot", EquipLocation.Shield, p);
            EquipmentSlot("Body Armor Slot", EquipLocation.BodyArmor, p);
            Make.Obj("Consume Slot", p).AddComponent<ConsumeSlotUI>();
        }

        static void EquipmentSlot(string name, EquipLocation location, Transform parent)
        {
            GameObject slot = Make.Obj(name, parent);
            EquipmentSlotUI slotUi = slot.AddComponent<EquipmentSlotUI>();
            Engine.SetField(slotUi, "icon", ItemIcon(slot));
            Engine.SetField(slotUi, "equipLocation", location);
        }

        /// <summary>The slot's picture of its item, which is also what the player drags.</summary>
        static InventoryItemIcon ItemIcon(GameObject slot)
        {
            // All three components share the slot object, and the InventoryItemIcon is returned so
            // the caller can store it in its icon field.
            slot.AddComponent<Image>();
            slot.AddComponent<InventoryDragItem>();
            return slot.AddComponent<InventoryItemIcon>();
        }

        static void BuildSpellUi()
        {
            // The group header prefab is just a text component on a prefab root.
            TMP_Text groupHeader = Engine.Prefab("Spell Group").AddComponent<TextMeshProUGUI>();

            GameObject spellButton = Engine.Prefab("Spell Button");
            // The spell button prefab gets no listener. Its Button component is what
            // SpellInventoryUI receives.
            Make.AddButton(spellButton, null);
            Make.Text("Spell Name", spellButton.transform);

            GameObject spells = Make.Obj("Spell Inventory");
            SpellInventoryUI ui = spells.AddComponent<SpellInventoryUI>();
            GameObject panel = Make.Obj("Spell Panel", spells.transform);
            Engine.SetField(ui, "spellInventoryPanel", panel);
            Engine.SetField(ui, "contentHost", Make.Obj("Spell List", panel.transform).transform);
            Engine.SetField(ui, "groupHeaderPrefab", groupHeader);
            Engine.SetField(ui, "spellButtonPrefab", spellButton.GetComponent<Button>());
            // Neither this close button nor the targeting cancel button gets a listener here.
            Engine.SetField(ui, "closeButton", Make.Button("Close Spells Button", panel.transform, null));

            GameObject targeting = Make.Obj("Spell Targeting");
            SpellTargetingUI targetingUi = targeting.AddComponent<SpellTargetingUI>();
            GameObject targetingPanel = Make.Obj("Targeting Panel", targeting.transform);
            Engine.SetField(targetingUi, "targetingPanel", targetingPanel);
            Engine.SetField(targetingUi, "instructionsText", Make.Text("Targeting Text", targetingPanel.transform));
            Engine.SetField(targetingUi, "cancelButton", Make.Button("Cancel Spell Button", targetingPanel.transform, null));
        }
    }
}
