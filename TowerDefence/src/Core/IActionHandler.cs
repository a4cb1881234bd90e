namespace TowerDefence.Core {
    /// <summary>
    /// Driven by GameHandler.LateUpdate; handled entries are dropped after each pass.
    /// </summary>
    public interface IActionHandler {
        void HandleAction(GlobalGameContext context);
        bool CanHandle(GlobalGameContext context);
        void TryCancelWaitHandling(GlobalGameContext context);
        bool IsHandled();
    }
}
