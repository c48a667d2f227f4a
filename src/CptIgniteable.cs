using UnityEngine;

/// <summary>
/// Each ignite costs one hit point. The sprite and the effect are picked by the number of hits
/// already taken.
/// </summary>
public class CptIgniteable : MonoBehaviour
{

    public Sprite[] sprites;
    public EffectDefine[] disaperEffects;
    SpriteRenderer sprite;

    private int maxHp = 1;
    public int hp = 1;

    void Awake()
    {
        sprite = transform.Find("piece").GetComponent<SpriteRenderer>();

        // maxHp equals the sprite count, with a minimum of 1; sprites[0] is the full-health look.
        maxHp = Mathf.Max(sprites.Length, 1);
    }

    public void setHP(int newHp)
    {
        hp = newHp;
        if (newHp <= maxHp)
        {
            // Example: with 3 sprites and hp 2, this shows sprites[1]. If hp is above maxHp, the
            // sprite is left as it is.
            sprite.sprite = sprites[maxHp-hp];
        }
    }

    public void ignite()
    {
        int hpLeft = hp - 1;

        // The effect index is the number of hits taken; no effect plays while hp is above maxHp or
        // if the table is shorter.
        if (hp <= maxHp && disaperEffects.Length > (maxHp - hp))
        {
            EffectDefine ef = disaperEffects[maxHp - hp];
            EffectSpawner.effect.playEffect(ef.prefab, transform.position, ef.time);
        }

        // The piece is destroyed only when hp reaches exactly 0.
        if (hpLeft == 0)
        {
            hp = hpLeft;
            Destroy(gameObject);
        }
        else
        {
            setHP(hpLeft);
        }
    }
}
