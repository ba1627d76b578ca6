// Stand-in for 2D Toolkit (tk2d): sprites. They draw nothing; they keep the sprite name, color and scale set on them.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;

    public tk2dSpriteDefinition(string name)
    {
        this.name = name;
    }
}

public class tk2dBaseSprite : MonoBehaviour
{
    private Color _color = Color.white;
    private Vector3 _scale = Vector3.one;
    private tk2dSpriteDefinition _currentSprite;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    public void SetSprite(string spriteName)
    {
        _currentSprite = new tk2dSpriteDefinition(spriteName);
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

// Builds a one-sprite collection from a texture; here the sprite on the same object takes the texture's name.
public class tk2dSpriteFromTexture : MonoBehaviour
{
    public Texture texture;

    public void ForceBuild()
    {
        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        if (sprite != null && texture != null)
            sprite.SetSprite(texture.name);
    }
}
