/*
 * Sets a piece's sprite and its ignite disappear effect from its color, and can swap in a gray
 * sprite while the piece is unusable. Awake caches the child renderer and builds two color lookup
 * tables shared by all instances. setColor and setCanUse read those tables, so Awake must have run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class CptColorable : MonoBehaviour
{

    [System.Serializable]
    public struct ColorSprite
    {
        public ColorType color;
        public Sprite sprite;
    }

    public enum ColorType
    {
        YELLOW = 0,
        PURPLE = 1,
        RED = 2,
        BLUE = 3,
        GREEN = 4,
        PINK = 5
    }

    public const int AnyColor = -1;
    public const int NoColor = -2;
    public ColorSprite[] colorSprites;
    public Sprite graySprite;

    [System.Serializable]
    public struct EffectMap
    {
        public ColorType color;
        public EffectDefine effect;
    }

    public EffectMap[] colorDisaperEffects;

    /// <summary>
    /// Static, so both tables are filled only by the first instance to wake, and later instances'
    /// inspector arrays are not read. When a color appears twice in an array, the first entry is
    /// kept.
    /// </summary>
    static Dictionary<ColorType, Sprite> colorSpriteDict = null;
    static Dictionary<ColorType, EffectDefine> effectMapDict = null;

    ColorType _color;
    bool _canUse = false;
    SpriteRenderer sprite;

    protected Piece piece;

    public ColorType color
    {
        get
        {
            return _color;
        }
        set
        {
            setColor(value);
        }
    }
    public bool CanUse
    {
        get
        {
            return _canUse;
        }
        set
        {
            setCanUse(value);
        }
    }

    void Awake()
    {
        sprite = transform.Find("piece").GetComponent<SpriteRenderer>();

        piece = GetComponent<Piece>();

        if (colorSpriteDict == null)
        {
            colorSpriteDict = new Dictionary<ColorType, Sprite>();
            int length = colorSprites.Length;
            for (int i = 0; i < length; i++)
            {
                if (!colorSpriteDict.ContainsKey(colorSprites[i].color))
                {
                    colorSpriteDict.Add(colorSprites[i].color, colorSprites[i].sprite);
                }
            }
        }

        if (effectMapDict == null)
        {
            effectMapDict = new Dictionary<ColorType, EffectDefine>();
            int length = colorDisaperEffects.Length;
            for (int i = 0; i < length; i++)
            {
                if (!effectMapDict.ContainsKey(colorDisaperEffects[i].color))
                {
                    effectMapDict.Add(colorDisaperEffects[i].color, colorDisaperEffects[i].effect);
                }
            }
        }   
    }

    public void setColor(ColorType newColor)
    {
        _color = newColor;

        if (colorSpriteDict.ContainsKey(newColor))
        {
            sprite.sprite = colorSpriteDict[newColor];
        }

        // Only index 0 is replaced. CptIgniteable plays disaperEffects[maxHp - hp], so index 0 is
        // the effect used when hp equals maxHp. A color with no mapping leaves the current effect
        // in place.
        if (effectMapDict.ContainsKey(newColor) && piece.IsIgniteAble)
        {
            piece.igniteComponent.disaperEffects[0] = effectMapDict[newColor];
        }
    }

    public void setCanUse(bool newState)
    {
        _canUse = newState;
        // Turning use back on reapplies the stored color's sprite. Turning it off leaves _color
        // untouched, so the color survives the gray period.
        if (newState)
        {
            setColor(_color);
        }
        else
        {
            sprite.sprite = graySprite;

        }
    }
}
