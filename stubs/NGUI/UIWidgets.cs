// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UIPanel, UIGrid, UIButton): they keep their state and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
	}

	public virtual Type type { get { return Type.Simple; } }
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public bool repositionNow;
}

/// <summary>
/// A disabled button's collider is off, so it takes no clicks.
/// </summary>
public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { Collider col = collider; return enabled && (col == null || col.enabled); }
		set
		{
			Collider col = collider;
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}
}
