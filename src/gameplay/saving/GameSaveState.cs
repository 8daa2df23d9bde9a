using System.Collections.Generic;
using com.ixvoto.common.types;

namespace com.ixvoto.gameplay.saving
{
    /// <summary>
    /// What a save file holds: the heroes' names and the last quest completed.
    /// </summary>
    public class GameSaveState
    {
        public Dictionary<HeroType, string> HeroNames { get; set; } = new Dictionary<HeroType, string>();

        public int LastQuestCompletedIndex { get; set; }
    }
}
