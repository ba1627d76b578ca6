// Stand-in for NGUI: widgets and panels (UIWidget, UILabel, UISprite, UITexture, UIPanel).
// Nothing is drawn; each keeps the text, color, alpha, sprite name, fill and texture set on it.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    private Color _color = Color.white;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public float alpha
    {
        get { return _color.a; }
        set { Color c = _color; c.a = Mathf.Clamp01(value); _color = c; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    // Nothing is drawn, so there is no geometry to rebuild.
    public void MarkAsChanged()
    {
    }

    // Snaps the widget to whole pixels.
    public void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }
}

public class UILabel : UIWidget
{
    private string _text = "";
    private int _fontSize = 16;
    private Color _effectColor = Color.black;
    private Color _gradientTop = Color.white;
    private Color _gradientBottom = new Color(0.7f, 0.7f, 0.7f, 1f);

    public string text
    {
        get { return _text; }
        set { _text = value ?? ""; }
    }

    public int fontSize
    {
        get { return _fontSize; }
        set { _fontSize = value; }
    }

    public Color effectColor
    {
        get { return _effectColor; }
        set { _effectColor = value; }
    }

    public Color gradientTop
    {
        get { return _gradientTop; }
        set { _gradientTop = value; }
    }

    public Color gradientBottom
    {
        get { return _gradientBottom; }
        set { _gradientBottom = value; }
    }
}

public class UISprite : UIWidget
{
    private string _spriteName;
    private float _fillAmount = 1f;

    public string spriteName
    {
        get { return _spriteName; }
        set { _spriteName = value; }
    }

    public float fillAmount
    {
        get { return _fillAmount; }
        set { _fillAmount = Mathf.Clamp01(value); }
    }
}

public class UITexture : UIWidget
{
    private Texture _mainTexture;

    public Texture mainTexture
    {
        get { return _mainTexture; }
        set { _mainTexture = value; }
    }
}

public class UIPanel : MonoBehaviour
{
    private float _alpha = 1f;

    public float alpha
    {
        get { return _alpha; }
        set { _alpha = Mathf.Clamp01(value); }
    }
}
