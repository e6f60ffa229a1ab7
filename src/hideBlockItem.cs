/*
 * A block that fades out and comes back on a timer taken from its name. InvokeRepeating calls
 * hideAndShow, which alternates between two steps. One step starts a fade and removes collision at
 * once. The other restores full alpha, scale and collider. Update lowers alpha by 0.05 per frame
 * and, once it falls below zero, shrinks the block to zero scale.
 */
using UnityEngine;

public class hideBlockItem : MonoBehaviour
{
    private enum eshowOrHide
    {
        none,
        showing,
        hiding
    }
    private eshowOrHide eShowHide;
    private SpriteRenderer hideSprite;
    private Color color;
    private BoxCollider2D boxCollider2D;
    void Start()
    {
        // A name like "x+1+2" waits 1 s before the first toggle and repeats every 2 s. With fewer
        // than three parts, the same values are used.
        var isplit = gameObject.name.Split('+');
        int len = isplit.Length;
        float t1 = 0f;
        float t2 = 0f;
        if (len>=3)
        {
             t1 = System.Convert.ToSingle(isplit[1]);
             t2 = System.Convert.ToSingle(isplit[2]);
        }
        else
        {
            t1 = 1f;
            t2 = 2f;
        }
        hideSprite = transform.GetChild(0).GetComponent<SpriteRenderer>();
        boxCollider2D = transform.GetComponent<BoxCollider2D>();
        InvokeRepeating("hideAndShow", t1, t2);
    }
    void hideAndShow()
    {
        //方块在隐藏
        if (transform.localScale == Vector3.one)//只有缩放为1时候才隐藏
        {
            color = hideSprite.color;
            boxCollider2D.size = Vector2.zero;
            eShowHide = eshowOrHide.hiding;
        }
        else
        {
            color.a = 1;
            hideSprite.color = color;
            transform.localScale = Vector3.one;
            boxCollider2D.size = Vector2.one;
            eShowHide = eshowOrHide.showing;
        }
    }
    void Update()
    {
        if (eShowHide == eshowOrHide.hiding)
        {
            // From full alpha it takes about twenty frames before the block vanishes.
            color.a -= 0.05f;
            if (color.a < 0)
            {
                eShowHide = eshowOrHide.none;
                transform.localScale = Vector3.zero;
                // blockDisappear is raised only when cat_controller's onMoveItem flag is set.
                if (UnitySingleton<cat_controller>.Instance.onMoveItem)
                {
                    Singleton<EventManager>.Instance.dispatchEvent("blockDisappear",null);
                }
                return;
            }else
            {
                hideSprite.color = color;
            }
        }
    }
}
