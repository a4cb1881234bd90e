/*
 * Connects each configured intro button to loading the scene named beside it.
 */
using UnityEngine;

namespace TowerDefence
{
    public class Intro : MonoBehaviour
    {
        [System.Serializable]
        public class GUIMenuItem
        {
            public GameObject button;
            public string sceneToLoad;
        }

        public GUIMenuItem[] items;

        public void Start()
        {
            for (int i = 0; i < items.Length; i++)
            {
                // One shared handler serves every button. LoadScene finds the clicked button's
                // item and loads its scene by name.
                UIEventListener.Get(items[i].button).onClick += new UIEventListener.VoidDelegate(LoadScene);
            }
        }

        public void LoadScene(GameObject button)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (button == items[i].button)
                {
                    Application.LoadLevel(items[i].sceneToLoad);
                }
            }
        }
    }
}
