/*
 * Keeps game-wide state for one level: static health, resource, kill and wave counters that Awake
 * resets, the current and previous GameState with subscribers told of each change, and a list of
 * action handlers run in LateUpdate. Handlers and state subscribers are added through coroutines
 * that wait for the end of the frame, so the lists are never changed while LateUpdate or a state
 * dispatch is looping over them. LateUpdate ends by marking the shared UpdateContext invalid, so
 * the first read of it in the next frame raycasts again. GlobalGameContext holds the selected unit
 * and UI and camera flags, and SelectionContext holds the selected cell or building.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TowerDefence.Units;

namespace TowerDefence.Core {

    [Serializable]
    public class GameHandler : MonoBehaviour, IGameUnitDelegate {

        /// <summary>
        /// The value matches the name of the AddLateUpdateActionHandler coroutine, so it can be
        /// started by name.
        /// </summary>
        public const string ADD_LATE_UPDATE_ACTION_HANDLER = "AddLateUpdateActionHandler";

        private static GameHandler instance;

        /// <summary>
        /// Static so any code can read them without the instance; Awake overwrites them on each
        /// level start.
        /// </summary>
        public static float gameHealth = 1f;
        public static string waveCount = "oo";
        public static float maxHealth = 1f;

        private GameState oldGameState;
        public GameState gameState = GameState.Building;
        public List<IGameStateDelegate> gameStateDelegates = new List<IGameStateDelegate>();
        public float maxGameHealth = 1f;

        public float[] startResources;
        static public float[] resources;
        private List<IActionHandler> lateUpdateActions = new List<IActionHandler>();
        public static int enemiesKilled = 0;
        public static bool gameOver = false;
        public static int wave = 0;
        public string nextScene;
        public string gameOverScene;

        public static GameHandler GetInstance() {
            return instance;
        }

        /// <summary>
        /// This is an iterator, so calling it directly does nothing until it runs as a coroutine.
        /// Waiting for the end of the frame keeps the add out of LateUpdate's foreach, where
        /// changing the list would throw.
        /// </summary>
        public IEnumerator AddLateUpdateActionHandler(IActionHandler handler) {
	        yield return new WaitForEndOfFrame();

            lateUpdateActions.Add(handler);
        }

        public void Awake() {
            instance = this;
            // Chained assignment: maxHealth and gameHealth both take the inspector value
            // maxGameHealth.
            gameHealth = maxHealth = maxGameHealth;
            // Arrays are reference types, so resources and startResources are the same array, and
            // changes through the static also change this component's field.
            resources = startResources;

            enemiesKilled = 0;
            wave = 0;
            waveCount = "oo";
            gameOver = false;
        }


        public void LateUpdate() {
            GlobalGameContext globalGameContext = GlobalGameContext.GetInstance();
            // Reading this property goes through UpdateContextManager.GetUpdateContext, which
            // raycasts again if the context was marked invalid, so handlers see this frame's hits.
            UpdateContext updateContext = globalGameContext.UpdateContext;

            foreach (IActionHandler action in lateUpdateActions) {
                // Cancellation is tried before the CanHandle check, so a handler can drop out in
                // the same frame it would otherwise run.
                action.TryCancelWaitHandling(globalGameContext);
                if (action.CanHandle(globalGameContext) && !action.IsHandled()) {
                    action.HandleAction(globalGameContext);
                }
            }

            if (lateUpdateActions.Count > 0) {
                // Handled entries are removed after the loop because removing inside foreach would
                // throw. Unhandled ones stay and are retried next frame.
                lateUpdateActions.RemoveAll(s => s.IsHandled());
            }

            // Marks the raycast data stale so the next frame's first context read recomputes it.
            UpdateContextManager.SetUpdateContextValidFlag(false);
        }

        public static void SetResources(int index, float points) {
        }

        public IEnumerator LoadGameOverScene() {
            // A null nextScene does not equal string.Empty, so only an empty string or gameOver
            // redirects to gameOverScene.
            if(gameOver || nextScene == string.Empty) {
                nextScene = gameOverScene;
            }
            if(nextScene == gameOverScene) {
                // Keeps this object alive across the scene load, then detaches it from its parent
                // after five seconds.
                DontDestroyOnLoad(this.gameObject);
                yield return new WaitForSeconds(5f);
                transform.parent = null;
            }
        }

        public virtual void OnMouseClick(IGameUnit gameUntit) {

            GlobalGameContext globalGameContext = GlobalGameContext.GetInstance();
            // Saves the previous selection before replacing it, so code can compare the old and
            // new unit.
            globalGameContext.WasSelectedUnit = globalGameContext.SelectedUnit;
            globalGameContext.SelectedUnit = gameUntit;
        }

        public virtual void OnMouseEnter(IGameUnit gameUntit) {
        }

        public virtual void OnMouseLeave(IGameUnit gameUntit) {
        }

        public void AddGameStateDelegates(IGameStateDelegate aDelegate) {
            StartCoroutine(addGameStateDelegates(aDelegate));
        }

        /// <summary>
        /// Deferred to the end of the frame so a subscriber added during a dispatch does not change
        /// gameStateDelegates mid-loop. There is no duplicate check, so adding the same delegate
        /// twice gives it every change twice.
        /// </summary>
        private IEnumerator addGameStateDelegates(IGameStateDelegate aDelegate) {
            yield return new WaitForEndOfFrame();

            gameStateDelegates.Add(aDelegate);
            // A late subscriber gets the latest transition right away instead of waiting for the
            // next change.
            syncDelegate(aDelegate);
        }

        public void SetGameState(GameState aGameState) {
            // The old state is saved before it is overwritten. Setting the current state again
            // still notifies, with old equal to new.
            oldGameState = gameState;
            gameState = aGameState;
            dispathcUpdateGameState();
        }

        public GameState GetGameState() {
            return gameState;
        }

        public GameState GetOldGameState() {
            return oldGameState;
        }

        private void syncDelegate(IGameStateDelegate aDelegate) {
            aDelegate.OnGameStateChanged(oldGameState, gameState);
        }

        private void dispathcUpdateGameState() {
            foreach (IGameStateDelegate aDelegate in gameStateDelegates) {
                aDelegate.OnGameStateChanged(oldGameState, gameState);
            }
        }

        /// <summary>
        /// Unlike SetGameState, the change and its notifications happen at the end of the current
        /// frame.
        /// </summary>
        public void UpdateGameState(GameState newState) {
            StartCoroutine(updateGameState(newState));
        }
        /// <summary>
        /// The parameter hides the gameState field, so SetGameState receives the requested state,
        /// not the current one.
        /// </summary>
        private IEnumerator updateGameState(GameState gameState) {
            yield return new WaitForEndOfFrame();
            SetGameState(gameState);
        }

        public void OnReset() {
            // GetInstance returns null from here until another GameHandler's Awake runs.
            instance = null;
        }
    }// ~ GameHandler


    /// <summary>
    /// A scene singleton: the last GlobalGameContext to run Awake is the one GetInstance returns.
    /// </summary>
    public class GlobalGameContext : MonoBehaviour {
        private static GlobalGameContext instance;

        public void Awake() {
            instance = this;
        }

        // units
        public IGameUnit SelectedUnit {get;set;}
        public IGameUnit WasSelectedUnit {get;set;}
        /// <summary>
        /// Each read goes through the manager, which raycasts again when the context is marked
        /// invalid.
        /// </summary>
        public UpdateContext UpdateContext {get { return UpdateContextManager.GetUpdateContext(); }}

        // gui
        public bool IsMenuDisplayed {get;set;}

        // camera
        public bool IsCameraMoving {get;set;}
        public bool IsCameraZooming {get;set;}


        public bool IsRaiseMouseEventForGameUnitAllowed() {
            // Units get mouse events only when the UI camera hovers nothing, no menu is shown and
            // the camera is neither moving nor zooming.
            return (!UpdateContext.IsUIHovered && !IsMenuDisplayed && !IsCameraMoving && !IsCameraZooming);
        }

        public void OnReset() {
            instance = null;
        }

        public static GlobalGameContext GetInstance() {
            return instance;
        }
    }//~ GlobalGameContext

    /// <summary>
    /// Holds at most one current selection in a static field. Each Select replaces it with a new
    /// object.
    /// </summary>
    public class SelectionContext {
        private GridCell cell;
        private IBuilding building;
        private BuildingInfo buildingInfo;

        private static SelectionContext instance;

        private SelectionContext(GridCell aCell) {
            cell = aCell;

            // On a new object building is still null, so the Building component is looked up
            // whenever a non-null cell is given.
            if (building == null && cell != null) {
                building = cell.gameObject.GetComponent<Building>();
            }
        }

        /// <summary>
        /// The chained constructor runs first with the building's GridCell, then building is
        /// overwritten with the argument. aBuilding must not be null. If the building has no
        /// GridCell, the cell is looked up on the building's own GameObject.
        /// </summary>
        private SelectionContext(IBuilding aBuilding) : this(aBuilding.GridCell) {
            building = aBuilding;

            if (cell == null) {
                cell = building.GameObject.GetComponent<GridCell>();
            }
        }

        public GridCell Cell {
            get { return cell; }
        }

        public IBuilding Building {
            get {return building;}
            set {
                building = value;
                // Clears the cached info so the next BuildingInfo read looks it up for the new
                // building.
                buildingInfo = null;
            }
        }

        public BuildingInfo BuildingInfo {
            // Lazy cache. Without a building, Building and Bridge cells are resolved from the cell
            // itself. Other cells give null, and that null is not cached. With a building, the
            // lookup goes by its BuildingType. With neither a building nor a cell, cell.Type
            // throws.
            get {
                if (buildingInfo != null) {
                    return buildingInfo;
                }
                else if (building == null) {
                    if (cell.Type == GridCellType.Building || cell.Type == GridCellType.Bridge) {
                        buildingInfo = BuildingsGlobal.GetInstance().GetBuildingsInfo(cell);
                        return buildingInfo;
                    }
                }

                if (building == null) {
                    return null;
                }

                // NOTE may fail if it is tower above the bridge!
                buildingInfo = BuildingsGlobal.GetInstance().GetBuildingsInfo(building.BuildingType);

                return buildingInfo;
            }
            set {buildingInfo = value;}
        }

        // -- Statics

        public static SelectionContext Select(IBuilding building) {
            // Clearing first means that if the constructor throws, Context() returns null rather
            // than the old selection.
            Clear();
            instance = new SelectionContext(building);
            return instance;
        }

        public static SelectionContext Select(GridCell cell) {
            Clear();
            instance = new SelectionContext(cell);
            return instance;
        }

        public static SelectionContext Context() {
            return instance;
        }

        public static void Clear() {
            instance = null;
        }
    }//~ SelectionContext

}
