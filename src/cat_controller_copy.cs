/*
 * Moves a character that walks on the floors, ceilings and walls of the "map" layer and jumps
 * under its own gravity, steered by the MyJoystick singleton. Update dispatches on catState.
 * WaitingForInput reads the stick and either starts a jump or probes ahead with a raycast. Moving
 * advances one frame and returns to WaitingForInput, so walking alternates between the two.
 * Jumping integrates vertical speed until a ray meets the map. adustCatDetailPos snaps the cat
 * onto a struck surface and sets catPosDir and downDir, which pick the steering axis and the way
 * that counts as down; pause events save catState and later restore it.
 */
using UnityEngine;

public class cat_controller_copy : UnitySingleton<cat_controller>
{
    public enum eState
    {
        WaitingForInput,
        Moving,
        Jumping,
        Die,
        Complete,
        AppearAndDisappear,
        Pause
    }

    public enum ePosDirection
    {
        UP,
        DOWN,
        RIGHT,
        LEFT,
        SKY
    }


    public eState catState;
    /// <summary>
    /// The side of the cat on which its surface lies: DOWN is the floor, UP the ceiling, and RIGHT
    /// or LEFT a wall on that side; downDir is kept as the matching unit vector.
    /// </summary>
    public ePosDirection catPosDir;

    /// <summary>
    /// These are localScale values: a negative x mirrors the sprite sideways, a negative y flips it
    /// vertically, and faceDown does both.
    /// </summary>
    Vector3 faceLeft, faceRight, faceUp, faceDown;

    /// <summary>
    /// Set when the cat walks off an edge; it allows one late jump in JumpUpdate and is cleared on
    /// every snap or landing.
    /// </summary>
    bool overPlatform;
    /// <summary>
    /// Where the current jump or fall started; JumpUpdate measures the drop and the sideways travel
    /// from this point.
    /// </summary>
    Vector2 startJumpPoint;
    Vector2 facingDir;
    public Vector2 downDir;
    RaycastHit2D hitRayFront, hitRayDown;
    public Vector2 catInitPos;
    Vector2 catCurrentPos;
    Vector2 moveVector;
    const float MoveSpeed = 4;//水平移動速度
    const float JUMPSPEED = 9f;
    /// <summary>
    /// Jumps advance a fixed 1/60 s per Update call; starting from JUMPSPEED 9 under -20, the rise
    /// lasts 27 calls and climbs about 2.1 units.
    /// </summary>
    const float verticalAccelerate = -20f ;//垂直加速度 
    public float jumpSpeed = JUMPSPEED;
    const float timePerFrame = 1 / 60f;
    bool checkFrontRayInJumping;

    /// <summary>
    /// Set once the player steers during a jump, which stops the automatic sideways drift for the
    /// rest of that jump.
    /// </summary>
    bool changedDirecttionInJumping;


    public Transform catTransform;
    public Animator catAnimator;
    void Awake()
    {
        // catTransform is assigned here because OnEnable, which runs before Start, already calls
        // initCat with it.
        catTransform = transform;
        catInitPos = new Vector2(3, -13.999f);

        gameObject.AddComponent<cat_Effect>();
    }

    void OnEnable()
    {
        initCat();
    }

    void Start()
    {
        catAnimator = catTransform.GetComponent<Animator>();
        // InputUpdate drives the "move" bool on this Animator, so a missing Animator ends the game
        // through the quitGame event.
        if (catAnimator == null)
        {
            Debugger.LogError("没有挂载动画组件Animator");
            Singleton<EventManager>.Instance.dispatchEvent("quitGame", null);
        }
        catInitPos = new Vector2(3, -13.999f);
        initCat();
        faceLeft = new Vector3(-1, 1, 1);
        faceRight = new Vector3(1, 1, 1);
        faceUp = new Vector3(1, -1, 1);
        faceDown = new Vector3(-1, -1, 1);
        gameObject.AddComponent<cat_collider>();

        // Both handlers are keyed by name on the shared EventManager; Update has no branch for
        // Pause, so the cat stays frozen until pauseGameRecover runs.
        Singleton<EventManager>.Instance.addListener("pauseGame", pauseCat);
        Singleton<EventManager>.Instance.addListener("pauseGameRecover", pauseCatRecover);
    }

    void pauseCatRecover(string eventName, object data)
    {
        catState = (eState)saveState;

        SpriteRenderer sprite = catTransform.GetComponent<SpriteRenderer>();
        sprite.color = new Color(1,1,1);
        sprite.enabled = true;
    }
    int saveState;
    void pauseCat(string eventName, object data)
    {
        saveState = (int)catState;
        catState = eState.Pause;
        //add spriter 0.4 color

        Color color = GetComponent<SpriteRenderer>().color;
        color.a = 0.4f;
        GetComponent<SpriteRenderer>().color = color;
    }
    public void startCatAppear()
    {
        GetComponent<cat_Effect>().enabled = true;
        GetComponent<cat_Effect>().appear();
    }

    public void startCatDisappear()
    {
        GetComponent<cat_Effect>().enabled = true;
        GetComponent<cat_Effect>().disappear();
    }

    public void initCat()
    {
        catTransform.position = catInitPos;
        catTransform.localScale = Vector3.one;
        catTransform.eulerAngles = new Vector3(0, 0, 0);
        facingDir = Vector2.right;
        downDir = Vector2.down;
        catCurrentPos = catTransform.position;
        jumpSpeed = JUMPSPEED;
        catPosDir = ePosDirection.DOWN;
        // Update has no branch for AppearAndDisappear, so the cat stays still while cat_Effect
        // plays the appear, until catState is changed elsewhere.
        catState = eState.AppearAndDisappear;
        overPlatform = false;
        startCatAppear();
       
    }

    void Update()
    {
        // Separate ifs, not else-if, let a state set by one handler run in the same frame. A clear
        // path turns WaitingForInput into Moving and MoveUpdate steps at once, and walking off an
        // edge enters Jumping so JumpUpdate runs as well.
        if (catState == eState.WaitingForInput)
        {
            InputUpdate();
        }

        if (catState == eState.Moving)
        {
            MoveUpdate();
        }

        if (catState == eState.Jumping)
        {
            JumpUpdate();
        }

    }

    void FixedUpdate()
    { }

    void MoveUpdate()
    {
        SoundsManager.Instance.playRunEffect("run01");
        // facingDir holds the stick value, so speed scales with tilt: 0.5 at 60 frames per second
        // moves 4 × 0.5 / 60 ≈ 0.033 units.
        catTransform.Translate(facingDir * MoveSpeed * Time.deltaTime, Space.World);
        catState = eState.WaitingForInput;
        catCurrentPos = catTransform.position;

        checkOverPlatform();
    }

    void initJumpState()
    {
        // Recorded for JumpUpdate's late-jump window and its sideways-distance check.
        startJumpPoint = catTransform.position;
        hitRayFront = Physics2D.Raycast(catCurrentPos, Vector2.zero, 0.2f, 1 << LayerMask.NameToLayer("map"));

        moveVector = Vector2.zero;
        catTransform.eulerAngles = moveVector;
        changedDirecttionInJumping = false;

        // On a wall, the cat faces the wall's side if it walked off the end and faces away from it
        // if it jumped.
        if (catPosDir == ePosDirection.LEFT)
        {
            if (overPlatform)
            {
                catTransform.localScale = faceLeft;
            }
            else
            {
                catTransform.localScale = faceRight;
            }
        }
        else if (catPosDir == ePosDirection.RIGHT)
        {
            if (overPlatform)
            {
                catTransform.localScale = faceRight;
            }
            else
            {
                catTransform.localScale = faceLeft;
            }
        }
        else if (catPosDir == ePosDirection.UP)
        {
            // Leaving a ceiling drops the cat 0.5 units when map lies within 1 unit below, and 1
            // unit otherwise; a zero jumpSpeed makes it fall at once.
            Vector3 v = catTransform.position;
            hitRayDown = Physics2D.Raycast(catTransform.position, Vector2.down, 1, 1 << LayerMask.NameToLayer("map"));

            if (hitRayDown)
            {
                v.y -= 0.5f;
            }
            else
            {
                v.y -= 1;
            }
            catTransform.localScale = faceRight;
            catTransform.position = v;
            jumpSpeed = 0;
        }
        catState = eState.Jumping;
    }


    void InputUpdate()
    {
        // Jumping takes priority over walking; jumpSpeed is normally JUMPSPEED here, because
        // initCat and each exit from JumpUpdate reset it.
        if (MyJoystick.Instance.getJump())
        {
            initJumpState();
           SoundsManager.Instance.playGameEffect("jump01");
            return;
        }


        // Floor, ceiling and sky steer with the horizontal axis, and walls with the vertical one;
        // readings under 0.2 either way count as zero, so 0.15 leaves the cat idle.
        if ((catPosDir == ePosDirection.DOWN || catPosDir == ePosDirection.SKY || catPosDir == ePosDirection.UP))
        {
            moveVector.x = MyJoystick.Instance.getTouchValueInHorizontal();
            if (Mathf.Abs(moveVector.x) < 0.2f)
            {
                moveVector.x = 0;
            }
            moveVector.y = 0;
        }
        else
        {
            moveVector.y = MyJoystick.Instance.getTouchValueInVertical();
            if (Mathf.Abs(moveVector.y) < 0.2f)
            {
                moveVector.y = 0;
            }
            moveVector.x = 0;
        }
        if (moveVector.SqrMagnitude() == 0)
        {
            catAnimator.SetBool("move", false);
            catState = eState.WaitingForInput;
            return;
        }
        else if (moveVector.x > 0 || moveVector.y > 0)
        {
            // Positive input uses faceRight on the floor, the right wall or sky, and faceUp
            // elsewhere; negative input uses faceLeft or faceDown with the same split.
            if (catPosDir == ePosDirection.DOWN || catPosDir == ePosDirection.RIGHT || catPosDir == ePosDirection.SKY)
            {
                catTransform.localScale = faceRight;
            }
            else
            {
                catTransform.localScale = faceUp;
            }
        }
        else
        {
            if (catPosDir == ePosDirection.DOWN || catPosDir == ePosDirection.RIGHT || catPosDir == ePosDirection.SKY)
            {
                catTransform.localScale = faceLeft;
            }
            else
            {
                catTransform.localScale = faceDown;
            }
        }

        catAnimator.SetBool("move", true);

        catCurrentPos = catTransform.position;
        facingDir = moveVector;

        if (facingDir.x > 0 || facingDir.y > 0)
        {
            hitRayFront = Physics2D.Raycast(catCurrentPos, facingDir, 0.2f, 1 << LayerMask.NameToLayer("map"));
        }
        else
        {
            hitRayFront = Physics2D.Raycast(catCurrentPos, facingDir, 0.3f, 1 << LayerMask.NameToLayer("map"));
        }

        // A surface just ahead replaces the step: the cat is snapped onto it, for example climbing
        // from the floor onto a wall, and it stays waiting for input.
        if (hitRayFront)
        {
            adustCatDir(hitRayFront.point, facingDir);
            catState = eState.WaitingForInput;
        }
        else
        {
            catState = eState.Moving;
        }
    }

    void adustCatDir(Vector2 rayColliderPoint, Vector2 dir)
    {
        // x is tested before y, so a diagonal counts as horizontal, and a zero vector changes
        // nothing.
        if (dir.x > 0)
        {
            adustCatDetailPos(rayColliderPoint, catPosDir, ePosDirection.RIGHT);
            return;
        }
        if (dir.x < 0)
        {
            adustCatDetailPos(rayColliderPoint, catPosDir, ePosDirection.LEFT);
            return;
        }
        if (dir.y > 0)
        {
            adustCatDetailPos(rayColliderPoint, catPosDir, ePosDirection.UP);
            return;
        }
        if (dir.y < 0)
        {
            adustCatDetailPos(rayColliderPoint, catPosDir, ePosDirection.DOWN);
            return;
        }
    }

    void adustCatDetailPos(Vector2 rayColliderPoint, ePosDirection currentCatPosDir, ePosDirection nextCatPosDir)
    {
        // tmpPos collects the offset from the hit point. The first switch sets rotation, facing
        // and a 0.2 shift along the new surface, chosen by the old and new sides. The second
        // switch adds 0.001 off the surface and records the new side.
        Vector2 tmpPos = Vector2.zero;

        switch (currentCatPosDir)
        {
            case ePosDirection.DOWN:
                if (nextCatPosDir == ePosDirection.UP)
                {
                    catTransform.eulerAngles = tmpPos;
                    if (catTransform.localScale.x > 0)
                    {
                        catTransform.localScale = faceUp;
                    }
                    else
                    {
                        catTransform.localScale = faceDown;
                    }
                    tmpPos.x += 0.2f;
                }
                else
                {
                    catTransform.eulerAngles = new Vector3(0, 0, 90);
                    if (nextCatPosDir == ePosDirection.LEFT)
                    {
                        catTransform.localScale = faceUp;

                        tmpPos.y += 0.2f;
                    }
                    else if (nextCatPosDir == ePosDirection.RIGHT)
                    {
                        catTransform.localScale = faceRight;
                        tmpPos.y += 0.2f;
                    }
                }
                break;
            case ePosDirection.UP:
                catTransform.eulerAngles = new Vector3(0, 0, 90);
                if (nextCatPosDir == ePosDirection.LEFT)
                {
                    catTransform.localScale = faceDown;
                    tmpPos.y -= 0.2f;
                }
                else if (nextCatPosDir == ePosDirection.RIGHT)
                {
                    catTransform.localScale = faceLeft;
                    tmpPos.y -= 0.2f;
                }
                break;

            case ePosDirection.RIGHT:
                if (nextCatPosDir == ePosDirection.RIGHT)
                {
                    catTransform.eulerAngles = new Vector3(0, 0, 90);

                    catTransform.localScale = faceLeft;
                    tmpPos.y -= 0.2f;
                }
                else if (nextCatPosDir == ePosDirection.LEFT)
                {
                    catTransform.eulerAngles = new Vector3(0, 0, 90);

                    catTransform.localScale = faceDown;
                    tmpPos.y -= 0.2f;
                }
                else
                {
                    catTransform.eulerAngles = tmpPos;

                    if (nextCatPosDir == ePosDirection.DOWN)
                    {
                        catTransform.localScale = faceLeft;

                        tmpPos.x -= 0.2f;
                    }
                    else if (nextCatPosDir == ePosDirection.UP)
                    {
                        catTransform.localScale = faceDown;
                        tmpPos.x -= 0.2f;
                    }
                }
                break;

            case ePosDirection.LEFT:
                if (nextCatPosDir == ePosDirection.LEFT)
                {
                    catTransform.eulerAngles = new Vector3(0, 0, 90);

                    catTransform.localScale = faceDown;
                    tmpPos.y -= 0.2f;
                }
                else if (nextCatPosDir == ePosDirection.RIGHT)
                {
                    catTransform.eulerAngles = new Vector3(0, 0, 90);

                    catTransform.localScale = faceLeft;
                    tmpPos.y -= 0.2f;
                }
                else
                {
                    catTransform.eulerAngles = tmpPos;

                    if (nextCatPosDir == ePosDirection.DOWN)
                    {
                        catTransform.localScale = faceRight;
                        tmpPos.x += 0.2f;
                    }
                    else if (nextCatPosDir == ePosDirection.UP)
                    {
                        catTransform.localScale = faceUp;
                        tmpPos.x += 0.2f;
                    }
                }
                break;
        }

        // SKY has no case, so passing it would leave catPosDir and downDir unchanged.
        switch (nextCatPosDir)
        {
            case ePosDirection.DOWN:
                tmpPos.y += 0.001f;
                catPosDir = ePosDirection.DOWN;
                downDir = Vector2.down;
                break;
            case ePosDirection.UP:
                tmpPos.y -= 0.001f;
                catPosDir = ePosDirection.UP;
                downDir = Vector2.up;
                break;
            case ePosDirection.RIGHT:
                tmpPos.x -= 0.001f;
                catPosDir = ePosDirection.RIGHT;
                downDir = Vector2.right;
                break;
            case ePosDirection.LEFT:
                tmpPos.x += 0.001f;
                catPosDir = ePosDirection.LEFT;
                downDir = Vector2.left;
                break;
        }

        // While jumping, the axis that carries a 0.2 shift keeps the raw hit coordinate and drops
        // the shift, and the other axis is rounded; walking rounds both to whole units. Going from
        // floor to right wall with a hit at (5.0, -13.9), tmpPos is (-0.001, 0.2): walking gives
        // (4.999, -13.8) and jumping gives (4.999, -13.9).
        if (catState == eState.Jumping)
        {
            if (Mathf.Abs(tmpPos.x) == 0.2f)
            {
                tmpPos.x = 0;
            }
            else
            {
                rayColliderPoint.x = Mathf.Round(rayColliderPoint.x);
            }

            if (Mathf.Abs(tmpPos.y) == 0.2f)
            {
                tmpPos.y = 0;
            }
            else
            {
                rayColliderPoint.y = Mathf.Round(rayColliderPoint.y);
            }
        }
        else
        {
            rayColliderPoint.y = Mathf.Round(rayColliderPoint.y);
            rayColliderPoint.x = Mathf.Round(rayColliderPoint.x);
        }

        catTransform.position = rayColliderPoint + tmpPos;
        catCurrentPos = catTransform.position;
        overPlatform = false;
    }

    void checkOverPlatform()
    {
        // No map within 0.1 units toward downDir means the cat has walked off its surface.
        hitRayDown = Physics2D.Raycast(catCurrentPos, downDir, 0.1f, 1 << LayerMask.NameToLayer("map"));

        if (!hitRayDown)
        {
            overPlatform = true;

            if (catPosDir == ePosDirection.LEFT || catPosDir == ePosDirection.RIGHT)
            {
                // Climbing upward off the top of a wall gives a small hop of 2; every other case
                // starts the fall from rest.
                if (moveVector.y > 0)
                {
                    jumpSpeed = 2;
                }
                else
                {
                    jumpSpeed = 0;
                }
            }
            else
            {
                jumpSpeed = 0;
            }
            initJumpState();
        }
    }

    void JumpUpdate()
    {
        // A late jump after walking off an edge is allowed until the cat has dropped 0.3 units:
        // off at y 2, it is still allowed at 1.8 and refused at 1.6. Clearing overPlatform permits
        // only one such jump.
        if (MyJoystick.Instance.getJump() && overPlatform && (startJumpPoint.y - catTransform.position.y) <= 0.3f)
        {
            jumpSpeed = JUMPSPEED;
            SoundsManager.Instance.playGameEffect("jump01");
            overPlatform = false;
        }

        moveVector.x = MyJoystick.Instance.getTouchValueInHorizontal();
        if (Mathf.Abs(moveVector.x) < 0.2f)
        {
            moveVector.x = 0;
        }

        checkFrontRayInJumping = moveVector.x == 0;

        // Until the player steers, a wall exit drifts sideways by itself: 0.1 toward the wall's
        // side after walking off its end, or full speed 1 away from it after jumping off. Floor
        // and ceiling exits do not drift.
        if (moveVector.x == 0 && (!changedDirecttionInJumping))
        {
            if (overPlatform)
            {
                if (catPosDir == ePosDirection.LEFT)
                {
                    moveVector.x = -0.1f;
                }
                else if (catPosDir == ePosDirection.RIGHT)
                {
                    moveVector.x = 0.1f;
                }
            }
            else
            {
                if (catPosDir == ePosDirection.LEFT)
                {
                    moveVector.x = 1;
                }
                else if (catPosDir == ePosDirection.RIGHT)
                {
                    moveVector.x = -1;
                }
            }
        }
        else if (moveVector.x > 0)
        {
            catTransform.localScale = faceRight;
            changedDirecttionInJumping = true;
        }
        else
        {
            // Reached with no input after earlier steering, or with leftward input. With no input,
            // the facing is kept from the wall side or the current scale; otherwise the cat faces
            // left.
            if (checkFrontRayInJumping)
            {
                if (overPlatform)
                {
                    if (catPosDir == ePosDirection.LEFT)
                    {
                        catTransform.localScale = faceLeft;
                    }
                    else if (catPosDir == ePosDirection.RIGHT)
                    {
                        catTransform.localScale = faceRight;
                    }
                }
                else
                {
                    if (catTransform.localScale.x > 0)
                    {
                        catTransform.localScale = faceRight;
                    }
                    else
                    {
                        catTransform.localScale = faceLeft;
                    }
                }
            }
            else
            {
                catTransform.localScale = faceLeft;
            }
            changedDirecttionInJumping = true;
        }

        facingDir.x = moveVector.x;
        facingDir.y = 0;

        // Full tilt moves 4 / 60 ≈ 0.067 units per call and the 0.1 drift about 0.0067; the
        // vertical step uses the speed from before gravity is applied.
        moveVector.x *= MoveSpeed / 60f;
        moveVector.y = jumpSpeed * timePerFrame;
        jumpSpeed += verticalAccelerate * timePerFrame;
        catCurrentPos = catTransform.position;

        // Rising into map within 0.9 units overhead attaches the cat to the ceiling through
        // adustCatDir, which sets catPosDir to UP.
        if (jumpSpeed > 0 && catPosDir != ePosDirection.UP)
        {
            hitRayDown = Physics2D.Raycast(catCurrentPos, Vector2.up, 0.9f, 1 << LayerMask.NameToLayer("map"));

            if (hitRayDown)
            {
                adustCatDir(hitRayDown.point, Vector2.up);
                jumpSpeed = JUMPSPEED;
                catState = eState.WaitingForInput;
                return;
            }
        }

        if (jumpSpeed < 0)
        {
            // Falling onto map within 0.4 units lands the cat 0.001 above the hit point as
            // floor-walking, with jumpSpeed reset for the next jump.
            hitRayDown = Physics2D.Raycast(catCurrentPos, Vector2.down, 0.4f, 1 << LayerMask.NameToLayer("map"));
            if (hitRayDown)
            {
                jumpSpeed = JUMPSPEED;
                catTransform.position = new Vector2(hitRayDown.point.x, hitRayDown.point.y + 0.001f);
                catState = eState.WaitingForInput;
                catPosDir = ePosDirection.DOWN;
                downDir = Vector2.down;
                overPlatform = false;
                return;
            }
        }

        // With a zero horizontal step neither probe runs, so hitRayFront keeps its earlier result.
        if (moveVector.x > 0)
        {
            hitRayFront = Physics2D.Raycast(catCurrentPos, facingDir, 0.2f, 1 << LayerMask.NameToLayer("map"));
        }
        else if (moveVector.x < 0)
        {
            hitRayFront = Physics2D.Raycast(catCurrentPos, facingDir, 0.3f, 1 << LayerMask.NameToLayer("map"));
        }

        // Once the cat is more than 0.1 units sideways from the start with nothing ahead, a 0.07
        // ray cast backward catches map directly behind it.
        if (Mathf.Abs(startJumpPoint.x - catTransform.position.x) > 0.1f && (!hitRayFront))
        {
            hitRayFront = Physics2D.Raycast(catCurrentPos, -facingDir, 0.07f, 1 << LayerMask.NameToLayer("map"));
        }

        if (hitRayFront)
        {
            adustCatDir(hitRayFront.point, facingDir);
            jumpSpeed = JUMPSPEED;
            catState = eState.WaitingForInput;
            return;
        }

        catTransform.Translate(moveVector, Space.World);
    }

}
