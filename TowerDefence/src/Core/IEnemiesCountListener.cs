/*
 * Receives the count of enemies alive in the scene.
 */
namespace TowerDefence.Core {
    public interface IEnemiesCountListener {
        void EnemiesCountInSceneChanged(int enemiesAlive);
    }
}
