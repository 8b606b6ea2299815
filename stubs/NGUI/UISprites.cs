// Stand-in for NGUI's sprite widgets: UIBasicSprite (fillAmount), UISprite (atlas, spriteName), UITexture (uvRect), and UIAtlas.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName = "";
}

public class UITexture : UIBasicSprite
{
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

// A sprite atlas; its art is not here.
public class UIAtlas : MonoBehaviour
{
}
