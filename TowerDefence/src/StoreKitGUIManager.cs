/*
 * Silences unreachable-code warning 162, then declares an empty subclass of
 * Prime31.MonoBehaviourGUI.
 */
#pragma warning disable 162

public class StoreKitGUIManager : Prime31.MonoBehaviourGUI {
}
