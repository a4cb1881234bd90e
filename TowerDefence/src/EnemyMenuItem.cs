/*
 * Drives one enemy choice in a wave menu. Init copies the title, description, resource and the
 * pair of ids from an EnemyMenuItemContext. Start hooks the fight button to LaunchWave. Clicking
 * it adds the item's resource to the Cave and switches the game to the Fighting state at once.
 * Init must run before the click, or Resource keeps its inspector value.
 */
using UnityEngine;
using System.Collections.Generic;
using TowerDefence.UI;
using TowerDefence.WaveSettings;
using TowerDefence.Core;

namespace TowerDefence {
    [System.Serializable]
    public class EnemyMenuItemContext {
        public string Title;
        public string Description;

        public int FirstId;
        public int SecondId;

        public GameResource Resource;
    }

    public class EnemyMenuItem : MonoBehaviour {
        [HideInInspector]
        public KeyValuePair<int, int> IndexId;

        public UILabel Title;
        public UILabel Description;
        public UISprite Icon;

        public GameObject FightButton;

        public GameResource Resource;

        public void Start() {
            // The handler is added with +=, so running Start twice would launch twice per click.
            UIEventListener.Get(FightButton).onClick += LaunchWave;
        }

        public void Update() {

        }

        public void Init(EnemyMenuItemContext context) {
            IndexId = new KeyValuePair<int, int>(context.FirstId, context.SecondId);

            Title.text = context.Title;
            Description.text = context.Description;

            Resource = context.Resource;
        }

        public void LaunchWave(GameObject button) {
            HideMenu();

            Cave.GetInstance().AddResource(Resource);

            // SetGameState notifies subscribers at once, not at the end of the frame as
            // UpdateGameState does.
            GameHandler.GetInstance().SetGameState(GameState.Fighting);
        }

        static private void HideMenu() {
        }
    }
}
