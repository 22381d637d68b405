// Stand-in for NGUI's widgets and their parts (UI framework and renderer): the widgets hold
// their values; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int height;

    public float alpha
    {
        get { return color.a; }
        set { color = new Color(color.r, color.g, color.b, value); }
    }

    // Sizes the widget to its picture; only a texture's size is known here.
    public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;

    public override void MakePixelPerfect()
    {
        if (mainTexture != null) {
            height = mainTexture.height;
        }
    }
}

public class UIAtlas : MonoBehaviour { }

public class UIScrollView : MonoBehaviour { }

public class UIDragScrollView : MonoBehaviour { }
