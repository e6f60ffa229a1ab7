/*
 * Moves a bat back and forth along x between two bounds read from its GameObject name, flipping it
 * at each end. The name is split on '+'. Three parts give the x range, five or six parts also give
 * two heights, and a sixth part gives the speed. The pause event stops and fades the bat by
 * setting its per-frame step to zero, and the resume event restores the step and the white colour.
 */
using System;
using UnityEngine;

public class batControler : MonoBehaviour
{
    private float Speed = 2f;
    /// <summary>
    /// This is a fixed step rather than Time.deltaTime, so speed is in units per 60th of a second.
    /// At speed 2 the bat moves about 0.033 units each frame.
    /// </summary>
    private float TimePerFrame = 1 / 60f;
    enum eDir
    { //按照顺时针排序
        zuoxia = 0,
        zuoshang = 1,
        youxia = 2,
        youshang = 3,
        zuo = 4,
        you = 5
    }
    private bool changeDir;
    private eDir dir;
    //移动范围 &高度
    private float[] fRange;
    void Start()
    {
        // The name "x+5+13" gives an x range of 5 to 13, with both heights at the current y. The
        // name "x+5+13+-4+-8+3" adds the heights -4 and -8 and a speed of 3. Parts that are not
        // numbers make Convert.ToSingle throw.
        var isplit = gameObject.name.Split('+');
        int len = isplit.Length;
         fRange = new float[4];

        switch (len)
        {
            case 3:
                for (int i = 0; i < 2; i++)
            {
                fRange[i] = Convert.ToSingle(isplit[i + 1]);
            }
                fRange[2] = transform.position.y;
                fRange[3] = transform.position.y;
                break;
            case 5:
            case 6:
                if(len == 6)
                {
                    Speed = Convert.ToSingle(isplit[5]);
                }
                for (int j = 0; j < 4; j++)
                {
                    fRange[j] = Convert.ToSingle(isplit[j + 1]);
                }
                break;
            default:
                Debugger.LogError("蝙蝠文件命名有问题");
                fRange[0] = 5;
                fRange[1] = 13;
                fRange[2] = transform.position.y;
                fRange[3] = transform.position.y;
                break;

        }

       
        // The bat always starts heading left.
        dir = eDir.zuo;

        //on pause game
          Singleton<EventManager>.Instance.addListener("pauseGame", pause);

          //on pause game recover
          Singleton<EventManager>.Instance.addListener("pauseGameRecover",pauseCatRecover);

    }
    void pauseCatRecover(string eventName, object data)
    {
        TimePerFrame = 1 / 60f;
        transform.GetComponent<SpriteRenderer>().color = Color.white;
    }
    void pause(string eventName, object data)
    {
        TimePerFrame = 0;
        var sp =transform.GetComponent<SpriteRenderer>();
     Color c = sp.color; c.a = 0.4f; sp.color = c;

    }
    // Update is called once per frame
    void Update()
    {
        switch (dir)
        {
            case eDir.zuoxia:
                transform.Translate(Vector3.one * -1 * Speed*TimePerFrame);
                break;
            case eDir.zuoshang:
                transform.Translate(new Vector3(-1, 1) * Speed*TimePerFrame);
                break;
            case eDir.youshang:
                transform.Translate(Vector3.one * Speed * TimePerFrame);
                break;
            case eDir.youxia:
                transform.Translate(new Vector3(1, -1) * Speed * TimePerFrame);
                break;
            case eDir.zuo:
                transform.Translate(Vector3.left * Speed*TimePerFrame);
                break;
            case eDir.you:
                transform.Translate(Vector3.right * Speed * TimePerFrame);
                break;
        }
        // Crossing a bound turns the bat once, and the dir check stops the scale being set again
        // on every frame that the bat is still past the bound. A scale x of -1 mirrors the sprite
        // to face right, and 1 faces left.
        if (transform.position.x<fRange[0])
        {
            if (dir != eDir.you)
            {
                dir = eDir.you;
                transform.localScale = new Vector3(-1, 1,1);
            }
        }
        else if (transform.position.x > fRange[1])
        {
            if (dir != eDir.zuo)
            {
                dir = eDir.zuo;
                transform.localScale = Vector3.one;
            }
        }
    }

    void OnDestroy()
    {
           //on pause game
          Singleton<EventManager>.Instance.removeListener("pauseGame", pause);

            //on pause game recover
          Singleton<EventManager>.Instance.removeListener("pauseGameRecover",pauseCatRecover);
    }
}
