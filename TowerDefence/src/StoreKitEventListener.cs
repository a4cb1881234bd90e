/// <summary>
/// Empty Unity component that declares no fields, methods or event handlers.
/// </summary>
public class StoreKitEventListener : UnityEngine.MonoBehaviour {
}
