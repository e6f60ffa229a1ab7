/*
 * A moving platform that slides between two bounds along x or y, carries the cat while it stands
 * on it, and freezes while the game is paused. Bounds, speed, axis and an optional start delay
 * come from the GameObject name split on '-'. At each bound, Update sets dir to zero, and a
 * coroutine sets the new direction 0.1 s later, which gives a short stop. The onTheMoveItem and
 * onTheNormal events carry a platform object. They reparent the cat child of player to this
 * platform and back, and snap the cat to the platform's surface.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class moveItemControl : MonoBehaviour
{
    private float Speed = 2f;
    private bool isMoving;
    private Vector3 dir;
    private GameObject player;
    private Transform cat;
    private int childCount;
    /// <summary>
    /// Index 0 and index 1 are the two bounds. Vertical movement uses them negated, so they work as
    /// depths below zero.
    /// </summary>
    private float[] moveRanges; //移动 上 || 左
    enum eDir
    { //按照顺时针排序
        Horizontal = 0,
        Vertical = 1
    }
    enum eMoveDir
    {
        none,
        right,
        left,
        up,
        down,
    }
    void Start()
    {
        isMoving = true;
        dir = Vector3.right;
        player = GameObject.Find("player");
        cat = player.transform.GetChild(0);

         //on pause game
          Singleton<EventManager>.Instance.addListener("pauseGame", pause);

            //on pause game recover
          Singleton<EventManager>.Instance.addListener("pauseGameRecover",pauseCatRecover);

          //on the  moveItem 
          Singleton<EventManager>.Instance.addListener("onTheMoveItem",onTheMoveItem);
          //on the  normal
          Singleton<EventManager>.Instance
          .addListener("onTheNormal",onTheNormal);
          moveRanges = new float[2];

        // "x-2-10-3-v-4" moves vertically with y between -10 and -2 at speed 3, and starts after 4
        // s. "x-2-10-3" moves along x between 2 and 10, and edir keeps its default, Horizontal.
        // Because '-' is the separator, the bounds themselves cannot carry a minus sign.
        var isplit = gameObject.name.Split('-');
        int len = isplit.Length;
        if (len==6)
        {
            // With six parts, the platform stays still until startMove runs after the given whole
            // number of seconds.
            isMoving = false;
            Invoke("startMove",int.Parse(isplit[5]));
        }

        if (len >= 4)
        {
            for (int i = 0; i < 2; i++)
            {
                moveRanges[i] = System.Convert.ToSingle(isplit[i + 1]);
            }
            Speed = System.Convert.ToSingle(isplit[3]);
            if (len >= 5)
            {
                if (isplit[4].Equals("v"))
                {
                    edir = eDir.Vertical;
                    dir = Vector3.up;
                }
                else
                {
                    edir = eDir.Horizontal;
                }
            }

        }
        else
        {
            for (int i = 0; i < 2; i++)
            {
                moveRanges[i] = 5 + i * 5;
            }
            Speed = 3f;
            edir = eDir.Horizontal;
        }

        childCount = transform.childCount;
        Vector2 vb = transform.GetComponent<BoxCollider2D>().size;
        // A collider that is taller than it is wide, or square, counts as vertical. This decides
        // which local axis gets the half-length offset when the cat boards.
        verticalItem = (vb.x>vb.y ? false : true);
    }
    void startMove(){
        isMoving = true;
    }

    private void onTheNormal(string eventName, object data)
    {
        // Every platform receives the event, so each one checks whether the payload is itself. A
        // payload that is not a GameObject makes the cast throw.
        if ((GameObject)data == gameObject)
        {
             // The cat's world position is saved before reparenting and applied after it. It is
             // nudged 0.05 up if the cat was above the platform's pivot, or 0.1 down if it was
             // below.
             var catp = cat.position;
            if (cat.localPosition.y > 0)
            {
                catp.y += 0.05f;
            }
            else
            {
                catp.y -= 0.1f;
            }
            cat.parent = player.transform;
           
            cat.position = catp;
        }
    }

    private void onTheMoveItem(string eventName, object data)
    {
        if ((GameObject)data == gameObject)
        {
            // Parenting makes the cat move with the platform. Its local position is then snapped
            // so it sits just outside the surface on the side it came from.
            cat.parent = transform;

            Vector3 catLPos = cat.localPosition;
            if (verticalItem)//item 是竖着的 方块
            {
                // A cat rotated to z 90 is on a side face. The value 0.501 is half a tile plus a
                // small gap. On the long side the offset is half the child count, so three child
                // tiles give 1.501.
                if (cat.eulerAngles.z == 90f)//朝向垂直
                {
                    if (catLPos.x > 0)
                    {
                        catLPos.x = 0.501f;
                    }
                    else
                    {
                        catLPos.x = -0.501f;
                    }
                    cat.localPosition = catLPos;
                }
                else
                {
                    if (catLPos.y > 0)
                    {
                        catLPos.y = childCount * 0.5f + 0.001f;
                    }
                    else
                    {
                        catLPos.y = -childCount * 0.5f - 0.001f;
                    }
                    cat.localPosition = catLPos;
                }
            }
            else
            {
                if (cat.eulerAngles.z == 90f)//朝向垂直
                {
                     if (catLPos.x > 0)
                    {
                        catLPos.x = childCount * 0.5f + 0.001f;
                    }
                    else
                    {
                        catLPos.x = -childCount * 0.5f - 0.001f;
                    }
                    cat.localPosition = catLPos;
                }
                else
                {
                 if (catLPos.y > 0)
                    {
                        catLPos.y = 0.501f;
                    }
                    else
                    {
                        catLPos.y = -0.501f;
                    }
                    cat.localPosition = catLPos;   
                }

            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isMoving)
        {
            if (edir == eDir.Horizontal)
            {
                // Past the upper bound the platform stops and turns left. The emoveDir check
                // starts only one coroutine per turn, even though the platform stays past the
                // bound during the 0.1 s stop.
                if (transform.position.x > moveRanges[1])
                {
                    if (emoveDir != eMoveDir.left)
                    {
                        emoveDir = eMoveDir.left;
                        dir = Vector3.zero;
                        StartCoroutine(changeDir(Vector3.left));
                    }
                }else if (transform.position.x < moveRanges[0])
                {
                    if (emoveDir != eMoveDir.right)
                    {
                        emoveDir = eMoveDir.right;
                        dir = Vector3.zero;
                        StartCoroutine(changeDir(Vector3.right));
                    }
                    
                }
            }
            else
            {
                  // Vertical bounds are mirrored: below -moveRanges[1] the platform heads up, and
                  // above -moveRanges[0] it heads down.
                  if (transform.position.y < -moveRanges[1])
                {
                    if (emoveDir != eMoveDir.up)
                    {
                        emoveDir = eMoveDir.up;
                        dir = Vector3.zero;
                        StartCoroutine(changeDir(Vector3.up));
                    }
                }else if (transform.position.y > -moveRanges[0])
                {
                    if (emoveDir != eMoveDir.down)
                    {
                        emoveDir = eMoveDir.down;
                        dir = Vector3.zero;
                        StartCoroutine(changeDir(Vector3.down));
                    }
                    
                }
            }
            move();
        }
    }

    IEnumerator changeDir(Vector3 idir) {

        yield return new WaitForSeconds(0.1f);
        dir = idir;
    }
    /// <summary>
    /// This is a fixed 1/60 step. Pause sets it to zero, so move translates nothing while dir stays
    /// as it was.
    /// </summary>
    private float timePerFrame = 1 / 60f;
    void move()
    {
        transform.Translate(dir * Speed*timePerFrame);
    }
    //判断物体的move的方向
    private eDir edir;
    private eMoveDir emoveDir;
    void pauseCatRecover(string eventName, object data)
    {
        timePerFrame  =   1 / 60f;
        int len = transform.childCount;
        for (int i = 0; i<len; ++i)
        {
            transform.GetChild(i).GetComponent<SpriteRenderer>().color = Color.white;
        }
    }
    void pause(string eventName, object data)
    {
           timePerFrame = 0;
        int len = transform.childCount;
        for (int i = 0; i<len; ++i)
        {
             var sp = transform.GetChild(i).GetComponent<SpriteRenderer>();
            Color c = sp.color; c.a = 0.4f; sp.color = c;
        }
    }
    //判断是否是竖着的物体
    private bool verticalItem;

     void OnDestroy()
    {
           //on pause game
          Singleton<EventManager>.Instance.removeListener("pauseGame", pause);

            //on pause game recover
          Singleton<EventManager>.Instance.removeListener("pauseGameRecover",pauseCatRecover);

        //on the  moveItem 
          Singleton<EventManager>.Instance.removeListener("onTheMoveItem",onTheMoveItem);
          //on the  normal
          Singleton<EventManager>.Instance
          .removeListener("onTheNormal",onTheNormal);
    }

}
