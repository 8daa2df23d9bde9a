using System.IO;
using System.Text.Json;
using com.ixvoto.common.state;
using UnityEngine;

namespace com.ixvoto.gameplay.saving
{
    /// <summary>
    /// Writes game saves as JSON files under the application's persistent data folder.
    /// </summary>
    public static class StorageManager
    {
        /// <summary>
        /// A new save goes to a new file; otherwise the configuration's current save file is
        /// overwritten when there is one. Returns the path written.
        /// </summary>
        public static string SaveGameState(GameSaveState state, bool newSave)
        {
            HeroGameConfiguration config = HeroGameConfiguration.Instance;
            string filePath;

            if (!newSave && config != null && !string.IsNullOrEmpty(config.SaveGameFilePath))
            {
                filePath = config.SaveGameFilePath;
            }
            else
            {
                filePath = NewSaveFilePath();
            }

            File.WriteAllText(filePath, JsonSerializer.Serialize(state, new JsonSerializerOptions { WriteIndented = true }));

            return filePath;
        }

        private static string NewSaveFilePath()
        {
            int saveNumber = 1;
            string filePath = Path.Combine(Application.persistentDataPath, $"save{saveNumber}.json");
            while (File.Exists(filePath))
            {
                saveNumber++;
                filePath = Path.Combine(Application.persistentDataPath, $"save{saveNumber}.json");
            }

            return filePath;
        }
    }
}
