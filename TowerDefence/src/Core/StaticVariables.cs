/*
 * Holds shared constants and static settings for the game: resource names, default entity speeds,
 * scene and object names, tag and layer names, two UI flags, and Physics layer indices and bit
 * masks. Awake resets the flags and then fills the layer fields from the project's layer names, so
 * the masks stay 0 until a StaticVariables object wakes or SetMasks is called. A mask of 0 makes
 * Physics.Raycast hit nothing.
 */
using UnityEngine;

namespace TowerDefence.Core {
    [System.Serializable]
    public class StaticVariables : MonoBehaviour {

            /// <summary>
            /// These are compile-time constants. The static strings below can still be reassigned
            /// at runtime.
            /// </summary>
            public const string CrystalsGameResourceName = "Crystals";
            public const string FoodGameResourceName = "Food";
            public const float DefaultEntitySpeed = 2f;
            public const float DefaultEntityRunningSpeed = 3f;

        /// <summary>
        /// Fields named Mask hold bit masks for Physics queries. Fields named Layer hold the plain
        /// layer index.
        /// </summary>
        public static int gridMask;
        public static int towerLayer;
        public static int towerMask;
        public static int worldLayer;
        public static int worldMask;
        public static int enemyMask;
        public static int enemyLayer;
        public static int buildingMask;
        public static int entityMask;
        public static int resourcePackLayer;
        public static int resourcePackMask;
        public static int guiMask;
        public static int enemyGroundLayer;
        public static int wallLayer;

        public static bool showUpgrade;
        public static bool showExit;

        public static string MainMenuSceneName = "main_menu";
        public static string ShopSceneName = "shop_template";

        public static  string  WaveMangerName      =  "Wave Manager";
        public static  string  GUIGOName           =  "GUI";
        public static  string  GameHandlerGOName   = "Game Manager";

        public static string EntityTagName = "Entity";
        public static string BuildingTagName = "Building";

        /// <summary>
        /// Layer names reuse the tag strings, so changing a tag name also changes the layer that is
        /// looked up.
        /// </summary>
        public static string EntityLayerName = EntityTagName;
        public static string BuildingLayerName = BuildingTagName;

        public static string EnemyGroundLayerName = "EnemyGround";
        public static string WallLayerName = "Wall";

        public static string GuiLayerName = "2DGUI";
        public static string ResourcePackLayerName = "ResourcePack";

        public void Awake() {
            Reset();
            SetMasks();
        }

        /// <summary>
        /// A mask is 1 shifted by the layer index, so layer 8 gives 256. NameToLayer returns -1 for
        /// an unknown name, and C# uses only the low five bits of the shift count, so 1 &lt;&lt; -1
        /// becomes int.MinValue.
        /// </summary>
        public static void SetMasks() {
            enemyLayer = LayerMask.NameToLayer("Enemies");
            gridMask = 1 << LayerMask.NameToLayer("Grid");
            towerLayer = LayerMask.NameToLayer("Tower");
            towerMask = 1 << LayerMask.NameToLayer("Tower");
            worldLayer = LayerMask.NameToLayer("WorldLimit");
            worldMask = 1 << LayerMask.NameToLayer("WorldLimit");
            enemyMask = 1 << LayerMask.NameToLayer("Enemies");
            entityMask = 1 << LayerMask.NameToLayer(EntityLayerName);
            buildingMask = 1 << LayerMask.NameToLayer(BuildingLayerName);
            guiMask = 1 << LayerMask.NameToLayer(GuiLayerName);
            resourcePackLayer = LayerMask.NameToLayer(ResourcePackLayerName);
            resourcePackMask = 1 << LayerMask.NameToLayer(ResourcePackLayerName);
            enemyGroundLayer = LayerMask.NameToLayer(EnemyGroundLayerName);
            wallLayer = LayerMask.NameToLayer(WallLayerName);
        }

        /// <summary>
        /// Only the two UI flags are reset. The layer fields keep their values.
        /// </summary>
        public static void Reset() {
            showUpgrade = false;
            showExit = false;
        }

    }// ~ StaticVariables
}
