using UnityEngine;

namespace TowerDefence
{
public class AnimatedTextureUV : MonoBehaviour {

	public int uvAnimationTileX = 24; //Here you can place the number of columns of your sheet.
	public int uvAnimationTileY = 1; //Here you can place the number of rows of your sheet.
	public float framesPerSecond = 10.0f;
	
	void Update()
	{
        int animCounter = (int)(Time.time * framesPerSecond);
        // Wraps over all tiles. Example: 24 x 1 tiles at 10 fps and Time.time 3.0 gives counter
        // 30, which becomes frame 6.
        animCounter %= uvAnimationTileX * uvAnimationTileY;

        Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);

        int u = animCounter % uvAnimationTileX;
        int v = animCounter / uvAnimationTileX;

        // Rows count from the top because texture v grows upward. With one row, the y offset is
        // always 0.
        Vector2 offset = new Vector2(u * size.x, 1.0f - size.y - v * size.y);

		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale ("_MainTex", size);
	}
}
}
