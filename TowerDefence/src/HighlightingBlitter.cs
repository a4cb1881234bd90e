/// <summary>
/// Signature for callbacks that receive a boolean state and a zWrite flag.
/// </summary>
public delegate void HighlightingEventHandler(bool state, bool zWrite);
