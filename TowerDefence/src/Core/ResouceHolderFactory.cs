namespace TowerDefence.Core {

    public class ResouceHolderFactory {
        private static ResouceHolderFactory instance;

        public static ResouceHolderFactory GetInstance() {
            if (instance == null) {
                instance = new ResouceHolderFactory();
            }
            return instance;
        }

        /// <summary>
        /// The cave holds the packs villagers bring back during a fight and banks them when it ends.
        /// </summary>
        public IResourceHolder GetDefaultResourceHolder() {
            return Cave.GetInstance();
        }
    }
}
