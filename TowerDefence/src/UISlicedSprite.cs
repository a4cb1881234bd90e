using UnityEngine;
 
/// <summary>
/// NGUI UISlicedSprite will allow you to have a sprite displayed in the editor and also during Play.
/// Without this a NGUI sprite would only be visible during Play not in the editor.
/// </summary>
[ExecuteInEditMode]
public class UISlicedSprite : UISprite
{
	/// <summary>
	/// Get the type of the sprite.
	/// </summary>
	public override Type type { get { return UISprite.Type.Sliced; } }
}
