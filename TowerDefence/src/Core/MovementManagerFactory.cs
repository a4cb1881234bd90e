namespace TowerDefence.Core
{
    /// <summary>
    /// Hands out the movement manager that villagers are measured and routed with.
    /// </summary>
    public class MovementManagerFactory
    {
        private static MovementManagerFactory instance = new MovementManagerFactory();

        private MovementManager defaultManager = new MovementManager();

        public static MovementManagerFactory GetInstance()
        {
            return instance;
        }

        public MovementManager GetDefaultManager()
        {
            return defaultManager;
        }
    }
}
