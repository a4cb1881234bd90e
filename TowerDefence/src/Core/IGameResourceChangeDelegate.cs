namespace TowerDefence.Core {
    /// <summary>
    /// Kept apart from IResourceHolderDelegate: one class implements both, differently.
    /// </summary>
    public interface IGameResourceChangeDelegate {
        void OnResourceChanged(GameResource resource);
    }
}
