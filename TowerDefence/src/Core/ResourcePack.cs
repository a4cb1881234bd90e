using System.Collections.Generic;

namespace TowerDefence.Core {

    /// <summary>
    /// Food taken from the cave and carried about; stored, it goes into the player's resources.
    /// </summary>
    public class ResourcePack {
        private List<GameResource> resources;

        public ResourcePack(List<GameResource> resources) {
            this.resources = resources;
        }

        public List<GameResource> Resources() {
            return resources;
        }

        public void Store() {
            GameResourceManger.GetInstance().AddResources(this);
        }
    }
}
