using System;

namespace TowerDefence.Units.VillagerProfessions
{
    /// <summary>
    /// Keeps the fireplace and tells the legends; no tools. Animations holds its fire and legend clips.
    /// </summary>
    [Serializable]
    public class StorytellerVillager : VillagerProfessionBase
    {
        public StorytellerVillager() : base()
        {
        }
    }
}
