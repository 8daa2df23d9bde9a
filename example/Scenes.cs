/*
 * Registers a build method under each scene name the game loads, creates the NetworkManager object
 * with its prefabs, and provides Make, the object builders the scene methods use. Game.Setup calls
 * RegisterAll and then CreateNetworkManager, so every scene is registered before a host can start
 * and load one. Make.Piece turns a pair of cell corners into a centred box collider that covers
 * exactly those cells.
 */
using com.ixvoto.common.state;
using com.ixvoto.menu.common;
using com.ixvoto.menu.multiplayerlanpage;
using com.ixvoto.mirror;
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace example
{
    /// <summary>
    /// The scenes the game loads by name, built in code, and the NetworkManager object.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// These are the keys for Engine.RegisterScene. LanPage reuses
        /// MenuSceneNames.MULTIPLAYER_LAN_MENU, the same name Game.OpenLanPage loads.
        /// </summary>
        public const string GronksLair = "Gronks Lair";
        public const string Armoury = "Armoury Scene";
        public const string DemoCompleted = "Demo Completed";
        public const string LanPage = MenuSceneNames.MULTIPLAYER_LAN_MENU;

        public static void RegisterAll()
        {
            // Each name maps to one build method; the quest scene is built by
            // GronksLairScene.Build.
            Engine.RegisterScene(GronksLair, GronksLairScene.Build);
            Engine.RegisterScene(Armoury, BuildArmoury);
            Engine.RegisterScene(DemoCompleted, BuildDemoCompleted);
            Engine.RegisterScene(LanPage, BuildLanPage);
        }

        /// <summary>
        /// HQNetworkManager with its player and host singleton prefabs, the transport and the LAN
        /// discovery, on one object that outlives scene loads.
        /// </summary>
        public static void CreateNetworkManager()
        {
            // Both prefabs are made before Engine.Build, so they exist when the manager's fields
            // are set. The player prefab carries a NetworkIdentity, which Mirror requires on a
            // player prefab.
            GameObject player = Engine.Prefab("Player");
            player.AddComponent<NetworkIdentity>();
            player.AddComponent<HQNetworkPlayer>();
            player.AddComponent<HQNetworkPlayerUserName>();

            GameObject configuration = Engine.Prefab("Hero Game Configuration");
            configuration.AddComponent<NetworkIdentity>();
            configuration.AddComponent<HeroGameConfiguration>();

            Engine.Build(() =>
            {
                GameObject managerObject = new GameObject("NetworkManager");
                // The transport goes on first, so it is already on the object when
                // HQNetworkManager is added.
                managerObject.AddComponent<HostTransport>();
                HQNetworkManager manager = managerObject.AddComponent<HQNetworkManager>();
                manager.playerPrefab = player;
                // playerPrefab is a public Mirror field and is assigned directly, whereas
                // hostSingletonPrefab is set through SetField.
                Engine.SetField(manager, "hostSingletonPrefab", configuration);
                managerObject.AddComponent<HQNetworkDiscovery>();
            });
        }

        static void BuildArmoury()
        {
            GameObject armoury = Make.Obj("Armoury");
            // The armoury object is networked, and its button calls StartNextMission.
            armoury.AddComponent<NetworkIdentity>();
            ArmouryUITemp ui = armoury.AddComponent<ArmouryUITemp>();
            Make.Text("Armoury Title", armoury.transform, "Armoury");
            Make.Button("Start Next Mission Button", armoury.transform, ui.StartNextMission);
        }

        static void BuildDemoCompleted()
        {
            GameObject screen = Make.Obj("Demo Completed");
            DemoComplatedSceneScript script = screen.AddComponent<DemoComplatedSceneScript>();
            Make.Text("Demo Completed Title", screen.transform, "Demo completed. Thank you for playing!");
            Make.Button("Youtube Button", screen.transform, script.YoutubeLink);
            Make.Button("Website Button", screen.transform, script.WebsiteLink);
            Make.Button("Patreon Button", screen.transform, script.PatreonLink);
            Make.Button("Quit Button", screen.transform, script.QuitApp);
        }

        static void BuildLanPage()
        {
            // The row prefab is itself clickable through AddButton with RowClicked, and it holds
            // three labels for the host name, address and player count.
            GameObject row = Engine.Prefab("Game Row");
            LanGameRowController rowController = row.AddComponent<LanGameRowController>();
            Make.AddButton(row, rowController.RowClicked);
            Engine.SetField(rowController, "hostNameText", Make.Text("Host Name", row.transform));
            Engine.SetField(rowController, "addressText", Make.Text("Address", row.transform));
            Engine.SetField(rowController, "playersText", Make.Text("Players", row.transform));

            GameObject page = Make.Obj("Multiplayer LAN Page");
            MultiplayerLanPageController controller = page.AddComponent<MultiplayerLanPageController>();
            Make.Text("LAN Title", page.transform, "Games on the LAN");
            Engine.SetField(controller, "gameRowPrefab", row);
            Engine.SetField(controller, "gameRowHost", Make.Obj("Games", page.transform).transform);
        }
    }

    /// <summary>
    /// Small builders for the objects the scenes repeat.
    /// </summary>
    static class Make
    {
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            GameObject gameObject = new GameObject(name);

            // SetParent with false keeps the local position, rotation and scale, so a new child
            // starts at its parent's position.
            if (parent != null)
                gameObject.transform.SetParent(parent, false);

            // Active is set last, so Obj(name, parent, false) yields an inactive object; this is
            // how panels and monster models start hidden.
            gameObject.SetActive(active);
            return gameObject;
        }

        public static TMP_Text Text(string name, Transform parent, string text = "")
        {
            TMP_Text label = Obj(name, parent).AddComponent<TextMeshProUGUI>();
            // When text is omitted the label stays empty.
            label.text = text;
            return label;
        }

        public static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
        {
            return AddButton(Obj(name, parent, active), onClick);
        }

        /// <summary>An Image and a Button whose click calls onClick.</summary>
        public static Button AddButton(GameObject gameObject, UnityAction onClick)
        {
            gameObject.AddComponent<Image>();
            Button button = gameObject.AddComponent<Button>();

            if (onClick != null)
                button.onClick.AddListener(onClick);

            return button;
        }

        /// <summary>A board piece: a box collider over the cells from (x0, z0) to (x1, z1) and a mesh.</summary>
        public static GameObject Piece(string name, string tag, int x0, int z0, int x1, int z1, Transform parent = null)
        {
            GameObject piece = Obj(name, parent);
            piece.tag = tag;
            // Example: a piece from (0, 0) to (11, 0) is centred at (5.5, 0, 0) with size 12 × 1 ×
            // 1, spanning x −0.5 to 11.5, so every cell from 0 to 11 overlaps CollisionTest's 0.45
            // half-extent box. The first corner must be the lower one for the size to cover the
            // cells.
            piece.transform.position = new Vector3((x0 + x1) / 2f, 0, (z0 + z1) / 2f);
            piece.AddComponent<BoxCollider>().size = new Vector3(x1 - x0 + 1, 1, z1 - z0 + 1);
            piece.AddComponent<MeshRenderer>();
            return piece;
        }

        public static GameObject Piece(string name, string tag, int x, int z, Transform parent = null)
        {
            // A single cell: a 1 × 1 × 1 collider centred on (x, 0, z).
            return Piece(name, tag, x, z, x, z, parent);
        }
    }
}
