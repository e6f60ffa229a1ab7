/*
 * Turns raw touches on the left half of the screen into a virtual stick whose knob deflection
 * reads from -1 to 1 on each axis. When a touch begins, the stick moves under the finger. Moves
 * drag the knob, clamped to the ring's radius. When the touch ends, the knob recentres and the
 * stick is parked off-screen. A touch that begins on the right half clears isControlling, so its
 * moves are ignored.
 */
using UnityEngine;

public class MyJoystick : UnitySingleton<MyJoystick>
{

    private bool isControlling;

    private Transform outC;
    private Transform insideC;
    private Vector2 rangeSize;
    private Vector3 screenPos;
    private Vector3 touchPoint;
    private float distance1, angle1;
    private Transform joystickObject;
    private Vector3 Disappear;
    void Start()
    {
        Disappear = Vector3.one * 2000;


        joystickObject = transform.Find("controler");
        joystickObject.localPosition = Disappear;

        outC = transform.Find("controler/outC");
        insideC = transform.Find("controler/outC/insideC");

        // radius is half the ring's UI width, so a 200-wide ring gives 100, which is the knob
        // offset that reads as 1.
        rangeSize = outC.GetComponent<RectTransform>().sizeDelta;
        radius = rangeSize.x / 2;
        screenPos = Camera.main.WorldToScreenPoint(transform.position);

        isControlling = true;
    }

    float angleMethod(float x, float y)
    {
        return Mathf.Atan2(y, x);
    }
    public bool canTouch =true;
    // Update is called once per frame
    void Update()
    {
        if (canTouch)
        {
            checkTouchDirection();
        }

    }

    void checkTouchDirection()
    {
        if (Input.touchCount > 0)
        {

            Touch touch = Input.GetTouch(0);
            // Picks the first touch on the left half; if there is none, the loop leaves touch set
            // to the last touch.
            for (int i = 0; i < Input.touchCount; i++)
            {
                touch = Input.GetTouch(i);
                if (touch.position.x < Screen.width / 2)
                {
                    break;
                }
            }


            if (touch.phase == TouchPhase.Began)
            {
                if (!isControlling)
                {
                    isControlling = true;
                }
                touchPoint = touch.position;
                if (touchPoint.x > Screen.width / 2)
                {
                    //右半邊螢幕不處理
                    isControlling = false;
                    return;
                }

                touchPoint.z = screenPos.z;
                touchPoint = Camera.main.ScreenToWorldPoint(touchPoint);
                joystickObject.position = touchPoint;

                touchPoint = outC.transform.InverseTransformPoint(touchPoint);

                insideC.localPosition = touchPoint;
            }
            if (touch.phase == TouchPhase.Moved)
            {

                if (!isControlling)
                {
                    return;
                }

                touchPoint = touch.position;
                touchPoint.z = screenPos.z;
                touchPoint = Camera.main.ScreenToWorldPoint(touchPoint);

                touchPoint = outC.transform.InverseTransformPoint(touchPoint);

                insideC.localPosition = touchPoint;

                distance1 = Vector3.Distance(Vector3.zero, insideC.localPosition);
                // A knob pulled past the ring goes back onto the rim at the same angle: (120, 90)
                // is 150 from centre, atan2(90, 120) gives cos 0.8 and sin 0.6, so with radius 100
                // it lands at (80, 60).
                if (distance1 > radius)
                {
                    angle1 = angleMethod(insideC.localPosition.x, insideC.localPosition.y);
                    insideCLocalPosition.x = radius * Mathf.Cos(angle1);

                    insideCLocalPosition.y = radius * Mathf.Sin(angle1);
                    insideCLocalPosition.z = 0;
                    insideC.localPosition = insideCLocalPosition;
                }
            }
            if (touch.phase == TouchPhase.Ended)
            {
                // A touch that began on the right half ends here; control is re-armed and the
                // stick is not hidden.
                if (!isControlling)
                {
                    isControlling = true;
                    return;
                }
                insideC.localPosition = Vector3.zero;
                joystickObject.localPosition = Disappear;
            }
        }
    }
    Vector3 insideCLocalPosition;
    float radius;


    public bool isJump;
    private float prevTime;
    public float getTouchValueInHorizontal()
    {
        // With the knob at x 50 and radius 100 this returns 0.5; the clamp applied on moves keeps
        // dragged values within -1 to 1.
        return insideC.localPosition.x / radius;
    }

    public float getTouchValueInVertical()
    {
        return insideC.localPosition.y / radius;
    }

    public bool getJump()
    {
        return isJump;
    }
}
