// Stands in for 2D Toolkit's sprites, sprite collections and text mesh: they store what is set
// (sprite name and id, colour, scale, clip rect, text) so the host can print it. No rendering.
using System.Collections.Generic;
using UnityEngine;

// Sprite ids index the collection's list of names; a name not listed yet is added.
public class tk2dSpriteCollectionData : MonoBehaviour
{
    public List<string> spriteNames = new List<string>();
}

public class tk2dBaseSprite : MonoBehaviour
{
    // Names of sprites set while no collection is given.
    static readonly List<string> looseNames = new List<string>();

    public tk2dSpriteCollectionData Collection;
    public int spriteId = -1;
    public string spriteName;
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public int SortingOrder;

    List<string> Names()
    {
        return Collection != null ? Collection.spriteNames : looseNames;
    }

    public void SetSprite(string name)
    {
        List<string> names = Names();
        if (!names.Contains(name))
            names.Add(name);
        spriteId = names.IndexOf(name);
        spriteName = name;
    }

    public void SetSprite(int newSpriteId)
    {
        List<string> names = Names();
        spriteId = newSpriteId;
        spriteName = newSpriteId >= 0 && newSpriteId < names.Count ? names[newSpriteId] : null;
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        Collection = newCollection;
        SetSprite(newSpriteId);
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, string name)
    {
        Collection = newCollection;
        SetSprite(name);
    }

    // A sprite counts as one unit square times its scale.
    public Bounds GetBounds()
    {
        return new Bounds(Vector3.zero, new Vector3(scale.x, scale.y, 0f));
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Vector2 clipBottomLeft = Vector2.zero;
    public Vector2 clipTopRight = Vector2.one;

    public Rect ClipRect
    {
        get { return new Rect(clipBottomLeft.x, clipBottomLeft.y, clipTopRight.x - clipBottomLeft.x, clipTopRight.y - clipBottomLeft.y); }
        set
        {
            clipBottomLeft = new Vector2(value.x, value.y);
            clipTopRight = new Vector2(value.x + value.width, value.y + value.height);
        }
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}
