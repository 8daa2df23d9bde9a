using System;
using com.ixvoto.common.state;
using com.ixvoto.menu.common;
using com.ixvoto.mirror;
using Mirror;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace example
{
    /// <summary>
    /// The console start: does the host's part (scenes, NetworkManager, start) and hands over to
    /// the engine's console.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int seed = 1;
            bool lan = false;

            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--seed" && i + 1 < args.Length)
                    seed = int.Parse(args[++i]);
                else if (args[i] == "lan")
                    lan = true;
            }

            Game.Setup(seed);

            if (lan)
                Game.OpenLanPage();
            else
                Game.StartHost();

            Engine.RunConsole(Console.In, Console.Out);

            Game.Stop();
            return 0;
        }
    }

    /// <summary>
    /// The steps of the start, one call each, for Program and the tests.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// Starts the engine, seeds Random, registers the scenes, makes the NetworkManager and runs
        /// its first frame.
        /// </summary>
        public static void Setup(int seed = 1)
        {
            Engine.Start();
            UnityEngine.Random.InitState(seed);
            Scenes.RegisterAll();
            Scenes.CreateNetworkManager();
            // The NetworkManager's Start (it forgets players of earlier runs) runs on the first
            // frame, before anyone can host.
            Engine.Frame();
        }

        /// <summary>Host, advertise on the LAN and load the first quest.</summary>
        public static void StartHost()
        {
            NetworkManager.singleton.StartHost();
            UnityEngine.Object.FindObjectOfType<HQNetworkDiscovery>().AdvertiseServer();
            QuestNavigator.NavigateToFirstQuest();
            // The quest's first frame: Start has hidden the hidden traps and doors.
            Engine.Frame();
        }

        /// <summary>Loads the page that lists the games advertised on the LAN.</summary>
        public static void OpenLanPage()
        {
            SceneManager.LoadScene(MenuSceneNames.MULTIPLAYER_LAN_MENU);
        }

        /// <summary>Stops whatever runs: host, server or client.</summary>
        public static void Stop()
        {
            NetworkManager manager = NetworkManager.singleton;

            if (manager == null)
                return;

            // On a host StopServer stops the host, its client first.
            if (NetworkServer.active)
                manager.StopServer();
            else if (NetworkClient.active)
                manager.StopClient();
        }
    }
}
