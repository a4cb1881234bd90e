using UnityEngine;

namespace TowerDefence.Core {
    /// <summary>
    /// A panel button's command; button is the GameObject that was clicked.
    /// </summary>
    public interface ICommand {
        bool CanExecute(GameObject button);
        void Execute(GameObject button);
    }
}
