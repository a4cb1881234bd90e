using System;
using System.Collections.Generic;
using TowerDefence.Core;
using TowerDefence.Units;
using UnityEngine;

namespace TowerDefence.UI
{
    /// <summary>
    /// A GUI panel: its root object, the selection it was set up for, and its buttons, each bound to
    /// a command. It is not a MonoBehaviour, so Show and Hide let GUILogic run the fades.
    /// </summary>
    [Serializable]
    public class GUIMenuBase
    {
        public GameObject Instance;

        /// <summary>
        /// Created by the subclasses that use it.
        /// </summary>
        protected List<GameObject> activeButtons;

        private SelectionContext context;
        private List<KeyValuePair<GameObject, ICommand>> buttons;

        /// <summary>
        /// The selection of the last Setup. Hide keeps it.
        /// </summary>
        public SelectionContext Context
        {
            get { return context; }
        }

        public virtual void Init()
        {
        }

        /// <summary>
        /// Fades the panel in and closes any other open menu.
        /// </summary>
        public virtual void Show()
        {
            GUILogic.ShowMenu(this);
        }

        public virtual void Hide()
        {
            GUILogic.HideMenu(this);
        }

        public GameObject GetGOInstance()
        {
            return Instance;
        }

        protected void Setup(IBuilding building)
        {
            context = SelectionContext.Select(building);
        }

        protected void Setup(GridCell cell)
        {
            context = SelectionContext.Select(cell);
        }

        /// <summary>
        /// A click on the button executes the command with that button.
        /// </summary>
        protected void associateButton(GameObject button, ICommand command)
        {
            if (buttons == null)
            {
                buttons = new List<KeyValuePair<GameObject, ICommand>>();
            }
            buttons.Add(new KeyValuePair<GameObject, ICommand>(button, command));
            UIEventListener.Get(button).onClick += delegate(GameObject go) { command.Execute(go); };
        }

        /// <summary>
        /// Enables each associated button as its command's CanExecute says. Call it after Setup on
        /// panels whose commands read the Context.
        /// </summary>
        protected virtual void OnSourceChanged()
        {
            if (buttons == null)
            {
                return;
            }
            foreach (KeyValuePair<GameObject, ICommand> pair in buttons)
            {
                UIButton uiButton = pair.Key.GetComponent<UIButton>();
                if (uiButton != null)
                {
                    uiButton.isEnabled = pair.Value.CanExecute(pair.Key);
                }
            }
        }

        protected virtual void AdjustPanelButtons()
        {
        }
    }
}
