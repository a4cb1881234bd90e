/*
 * Receives a changed GameResource from a resource holder it watches.
 */
namespace TowerDefence.Core {
    public interface IResourceHolderDelegate {
        void OnResourceChanged(GameResource resource);
    }
}
