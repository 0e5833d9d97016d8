// Stands in for NGUI's widgets (UIRect, UIWidget, UILabel, UIBasicSprite, UISprite, UITexture, UIPanel):
// nothing is drawn; each holds the values the game sets and reads.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIWidget : UIRect
{
	public int depth;
	public int width = 100;
	public int height = 100;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIBasicSprite : UIWidget { }

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite { }

public class UIPanel : UIRect
{
	public int depth;
}
