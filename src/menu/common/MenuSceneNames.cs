/*
 * Compile-time string constants naming the six menu scenes, so every use shares one spelling;
 * const values are copied into callers when they are compiled.
 */
namespace com.ixvoto.menu.common
{
    public static class MenuSceneNames
    {
        public const string LANDINGPAGE_MENU = "Main Menu Landing Page";
        public const string OPTIONSPAGE_MENU = "Menu Options Page";
        public const string MULTIPLAYER_LAN_MENU = "Multiplayer LAN Page";
        public const string MULTIPLAYER_LAN_LOBBY_MENU = "Multiplayer LAN Lobby Page";
        public const string MULTIPLAYER_LAN_CHARCHOOSER_MENU = "Multiplayer LAN Choose Character Control Page";
        public const string SINGLEPLAYER_MENU = "Singleplayer Page";
    }
}
