/*
 * Receives three notifications: a resource added, removed, or ended.
 */
namespace TowerDefence.Core {
    public interface ICaveDelegate {
        void OnResourceAdded();
        void OnResourceRemoved();
        void OnResourceEnded();
    }
}
