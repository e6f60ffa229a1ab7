/*
 * Drives a platformer cat that walks on floors, ceilings and walls of the "map" physics layer,
 * jumps under a hand-stepped gravity, and rides colliders tagged moveItem. Update sends each frame
 * to InputUpdate, MoveUpdate or JumpUpdate by catState, and because these are separate ifs, a
 * state set by one handler lets the next handler run in the same frame. catPosDir and downDir
 * record which surface the cat clings to, and adustCatDir with adustCatDetailPos rotate, flip and
 * snap the sprite whenever a raycast meets a new surface. EventManager events pause and resume it,
 * restore its parent and drop it when a block vanishes, and initCat reloads the level's start pose
 * on every enable.
 */
using UnityEngine;

public class cat_controller : UnitySingleton<cat_controller>
{
    /// <summary>
    /// Surface the cat clings to, named by where that surface lies: DOWN is a floor, UP a ceiling,
    /// RIGHT and LEFT are walls on that side. SKY is tested in InputUpdate but never assigned in
    /// this class.
    /// </summary>
    public enum ePosDirection
    {
        UP,
        DOWN,
        RIGHT,
        LEFT,
        SKY
    }

    /// <summary>
    /// Update acts only on WaitingForInput, Moving and Jumping; in every other state the cat
    /// ignores input and stays where it is.
    /// </summary>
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

    /// <summary>
    /// OnEnable puts element 0 on the sprite, so the array needs at least one entry.
    /// </summary>
    public Material[] materials;

    public eState catState;

    public ePosDirection catPosDir;

    /// <summary>
    /// Scale vectors assigned in Start. Together with the rotation set in adustCatDetailPos they
    /// choose the facing: faceUp flips only y, and faceDown flips both x and y.
    /// </summary>
    Vector3 faceLeft;

    Vector3 faceRight;

    Vector3 faceUp;

    Vector3 faceDown;

    /// <summary>
    /// Set by checkOverPlatform when the cat walks off an edge. It is cleared on landing, when the
    /// cat attaches to a surface, or when the late jump in JumpUpdate is used.
    /// </summary>
    bool overPlatform;

    /// <summary>
    /// Where the current jump or fall began. JumpUpdate uses it for the late-jump window and to
    /// decide when to cast the short backward ray.
    /// </summary>
    Vector2 startJumpPoint;

    /// <summary>
    /// Taken straight from the joystick value, so its length is the stick deflection rather than 1.
    /// MoveUpdate and the raycasts use it unnormalised.
    /// </summary>
    [SerializeField] Vector2 facingDir;
    /// <summary>
    /// Points from the cat into the surface it stands on. adustCatDetailPos sets it together with
    /// catPosDir.
    /// </summary>
    public Vector2 downDir;

    RaycastHit2D hitRayFront;

    RaycastHit2D hitRayDown;

    public Vector2 catInitPos;
    public Vector3 faceInitDir;

    Vector2 catCurrentPos;

    /// <summary>
    /// Scratch vector. In InputUpdate it holds the filtered stick value; in JumpUpdate it holds the
    /// step translated in that frame.
    /// </summary>
    Vector2 moveVector;
    /// <summary>
    /// Ground speed in units per second. In the air it is applied per 1/60 step, so full deflection
    /// moves the cat 4/60 ≈ 0.067 units a frame.
    /// </summary>
    const float MoveSpeed = 4f;

    

    /// <summary>
    /// Current vertical speed, positive upward. It is JUMPSPEED at launch, 0 for a fall from rest,
    /// and 2 when walking up off the end of a wall.
    /// </summary>
    public float jumpSpeed = JUMPSPEED;
    const float JUMPSPEED = 9f;

    /// <summary>
    /// Each JumpUpdate, not each second, adds jumpSpeed/60 to the height and takes 20/60 from
    /// jumpSpeed. Starting from 9, the rise lasts 27 frames and peaks about 2.1 units up, so air
    /// motion is tied to frame rate.
    /// </summary>
    const float verticalAccelerate = -20f;

    const float timePerFrame = 1 / 60f;

    /// <summary>
    /// True when there is no horizontal stick input during this air frame.
    /// </summary>
    bool checkFrontRayInJumping;
    /// <summary>
    /// Set once the player steers in the air, which stops the automatic drift away from a wall.
    /// </summary>
    bool changedDirecttionInJumping;
    /// <summary>
    /// Set when the cat walks up off the top of a wall; while it is set, JumpUpdate skips the
    /// ceiling probe.
    /// </summary>
    bool cexiangshang;

    public Transform catTransform;
    public Animator catAnimator;
    /// <summary>
    /// Set when a landing or attaching ray hits a moveItem collider. initJumpState sends
    /// onTheNormal with currentMoveItem and clears both.
    /// </summary>
    public bool onMoveItem;

    GameObject currentMoveItem;

    /// <summary>
    /// Parent captured in Awake and restored by resetParent on the die event.
    /// </summary>
    Transform player;

    int saveState;

    /// <summary>
    /// Awake runs before OnEnable, so catTransform is set before initCat uses it; the fixed start
    /// position here is replaced by the level data there.
    /// </summary>
    void Awake()
    {
        catTransform = transform;
        catInitPos = new Vector2(3f,-13.999f);
        faceInitDir = Vector3.one;
        
        this.gameObject.AddComponent<cat_Effect>();
        
        player = transform.parent;
    }

    /// <summary>
    /// Each time the object is enabled, the cat returns to the level's start pose and its first
    /// material.
    /// </summary>
    void OnEnable()
    {
        initCat();

        GetComponent<SpriteRenderer>().material = materials[0];
    }

    // Start is called before the first frame update
    void Start()
    {
        // InputUpdate sets the move parameter on this Animator every frame, so its absence is
        // logged and quitGame is dispatched.
        catAnimator = catTransform.GetComponent<Animator>();
        if (catAnimator == null)
        {
            Debugger.LogError("没有挂载动画组件Animator");
            Singleton<EventManager>.Instance.dispatchEvent("quitGame", null);
        }

        faceLeft = new Vector3(-1f, 1f, 1f);
        faceRight = Vector3.one;
        faceUp = new Vector3(1f,-1f,1f);
        faceDown = new Vector3(-1f,-1f, 1f);
        this.gameObject.AddComponent<cat_collider>();

        // Handlers take the event name and payload. blockDisappear is also called directly on
        // resume.
        Singleton<EventManager>.Instance.addListener("pauseGame", pauseCat);
        Singleton<EventManager>.Instance.addListener("pauseGameRecover", pauseCatRecover);
        Singleton<EventManager>.Instance.addListener("die", resetParent);
        Singleton<EventManager>.Instance.addListener("blockDisappear", blockDisappear);
        
    }

    /// <summary>
    /// When a block vanishes while the cat stands and there is no map directly under it, it falls
    /// from rest. catPosDir is set to UP so initJumpState uses its drop path, which also leaves the
    /// item the cat stood on. A block that vanished during a pause is checked again on resume.
    /// </summary>
    private void blockDisappear(string eventName, object data)
    {
        // The 0.1 probe along downDir matches the ground check in checkOverPlatform.
        if(catState == eState.WaitingForInput && !Physics2D.Raycast(catTransform.position, downDir, 0.1f, 1 << LayerMask.NameToLayer("map")))
        {
            jumpSpeed = 0;
            catState = eState.Jumping;
            catPosDir = ePosDirection.UP;
            initJumpState();
            onMoveItem =false;
        }
    }

    private void resetParent(string eventName, object data)
    {
        // Puts the cat back under the parent it had in Awake and forgets the item it was riding.
        catTransform.parent = player;
        onMoveItem = false;
        currentMoveItem = null;
    }

    private void pauseCatRecover(string eventName, object data)
    {
        // Replay has already reset the cat, so only a cat still paused gets its state back.
        if (catState == eState.Pause)
            catState = (eState)saveState;
        SpriteRenderer spr = catTransform.GetComponent<SpriteRenderer>();
        spr.color = Color.white;
        spr.enabled = true;
        blockDisappear(eventName, data);
    }

    private void pauseCat(string eventName,object data)
    {
        // The state is kept as an int for pauseCatRecover. Only the alpha is lowered to 0.4, so
        // the colour channels stay the same.
        saveState = (int)catState;
        catState = eState.Pause;
        var color = GetComponent<SpriteRenderer>().color;
        color.a = 0.4f;
        GetComponent<SpriteRenderer>().color = color;
    }

    public void startCatAppear()
    {
        // The effect component is enabled before each call so that it is active whatever its
        // earlier state was.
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
        // The position and facing scale come from the level data. Rotation, direction vectors and
        // jump speed are reset to a floor-standing cat.
        catInitPos = UnitySingleton<eachlevelData>.Instance.catInit;
        faceInitDir = UnitySingleton<eachlevelData>.Instance.catFaceDir;
        catTransform.position = catInitPos;
        catTransform.localScale = faceInitDir;
        catTransform.eulerAngles = new Vector3(0,0,0);
        facingDir = Vector2.right;
        downDir = Vector2.down;
        catCurrentPos = catTransform.position;
        jumpSpeed = JUMPSPEED;
        catPosDir = ePosDirection.DOWN;
        // Update runs no handler in this state, so input stays off until catState is changed
        // outside this method.
        catState = eState.AppearAndDisappear;
        overPlatform = false;
        startCatAppear();
    }

    // Update is called once per frame
    void Update()
    {
        // Example: when jump is pressed, InputUpdate calls initJumpState, the state becomes
        // Jumping, and JumpUpdate takes its first step in this same frame.
        if (catState == eState.WaitingForInput)
        {
            InputUpdate();
        }
        if(catState == eState.Moving)
        {
            MoveUpdate();
        }
        if(catState == eState.Jumping)
        {
            JumpUpdate();
        }
    }

   

    private void FixedUpdate()
    {
        
    }

    void MoveUpdate()
    {
        // Uses deltaTime, unlike JumpUpdate. At full deflection the cat moves 4 units per second.
        UnitySingleton<SoundsManager>.Instance.playRunEffect("run01");

        catTransform.Translate(facingDir * MoveSpeed * Time.deltaTime, Space.World);

        // Moving lasts one frame. Because the state returns to WaitingForInput, walking continues
        // only while input is given each frame.
        catState = eState.WaitingForInput;
        catCurrentPos = catTransform.position;

        checkOverPlatform();

    }

    void initJumpState()
    {
        // Leaving a ridden item is announced before the jump starts, so its listeners can react.
        if (onMoveItem)
        {
            Singleton<EventManager>.Instance.dispatchEvent("onTheNormal", currentMoveItem);
            onMoveItem = false;
            currentMoveItem = null;
        }
            startJumpPoint = catTransform.position;
            hitRayFront = Physics2D.Raycast(catCurrentPos, Vector2.zero,
           0.2f, 1 << LayerMask.NameToLayer("map"));

        moveVector = Vector2.zero;

        // moveVector is zero here, so the rotation is cleared and the cat leaves any wall or
        // ceiling upright.
        catTransform.eulerAngles = moveVector;

        changedDirecttionInJumping = false;

        // On a wall, walking off the end (overPlatform) keeps the facing toward the wall side,
        // while a jump faces away from the wall.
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
            // From a ceiling the cat drops from rest. It is lowered 0.5 when the floor is within 1
            // unit, otherwise by a full unit, and its vertical flip is undone.
            Vector3 pos = catTransform.position;
            hitRayDown = Physics2D.Raycast(catTransform.position, Vector2.down,
            1f, 1 << LayerMask.NameToLayer("map"));
            if (hitRayDown)
            {
                pos.y-=0.5f;
            }
            else
            {
                pos.y -= 1;
            }
            Vector3 faceScale = catTransform.localScale;
            faceScale.y = 1;
            catTransform.localScale = faceScale;
            catTransform.position = pos;
            jumpSpeed = 0;
        }

       

        catState = eState.Jumping;
    }

    void InputUpdate()
    {
        // A jump sets up the Jumping state and skips walking for this frame.
        if( UnitySingleton<MyJoystick>.Instance.getJump())
        {
            cexiangshang = false;
            initJumpState();
            UnitySingleton<SoundsManager>.Instance.playGameEffect("jump01");
            return;
        }

        // On a floor or ceiling the cat reads the horizontal stick axis; on a wall it reads the
        // vertical axis.
        if (catPosDir == ePosDirection.DOWN || catPosDir == ePosDirection.UP || catPosDir == ePosDirection.SKY)
        {
            moveVector.x = UnitySingleton<MyJoystick>.Instance.getTouchValueInHorizontal(); 
            // Values below 0.2 are treated as no input, so slight stick drift does not start a
            // walk.
            if (Mathf.Abs(moveVector.x) < 0.2f)
            {
                moveVector.x = 0;
            }
            moveVector.y = 0;
        }
        else
        {
            moveVector.y = UnitySingleton<MyJoystick>.Instance.getTouchValueInVertical();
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

        // A positive input gives faceRight on a floor or right wall and faceUp otherwise. A
        // negative input gives faceLeft or faceDown in the same two cases.
        if (moveVector.x > 0  || moveVector.y>0 )
        {
            if(catPosDir == ePosDirection.DOWN || catPosDir == ePosDirection.RIGHT|| catPosDir == ePosDirection.SKY)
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

        // The probe reaches 0.2 ahead for positive directions and 0.3 for negative ones.
        if (facingDir.x > 0 || facingDir.y>0 )
        {
            hitRayFront = Physics2D.Raycast(catCurrentPos, facingDir,
         0.2f, 1 << LayerMask.NameToLayer("map"));
        }
        else
        {
            hitRayFront = Physics2D.Raycast(catCurrentPos, facingDir,
    0.3f, 1 << LayerMask.NameToLayer("map"));

         
        }

       
            // A map surface ahead makes the cat climb onto it, unless it is riding an item, in
            // which case it keeps walking.
            if (hitRayFront)
            {
                if (!currentMoveItem)
                {
                    adustCatDir(hitRayFront.point, facingDir);
                    catState = eState.WaitingForInput;
                }
                else
                {
                catState = eState.Moving;

            }
        }
            else
            {
                catState = eState.Moving;

            }
        
        
    }

    /// <summary>
    /// The new surface follows the sign of dir, and x is checked first. For example, (1, 0) gives
    /// RIGHT and (0, -0.5) gives DOWN.
    /// </summary>
    void adustCatDir(Vector2 rayColliderPoint, Vector2 dir)
    {
       
        if(dir.x>0)
        {
            adustCatDetailPos(rayColliderPoint, catPosDir, ePosDirection.RIGHT);
        }
        else if(dir.x<0)
        {
            adustCatDetailPos(rayColliderPoint, catPosDir, ePosDirection.LEFT);
        }
        else if (dir.y > 0)
        {
            adustCatDetailPos(rayColliderPoint, catPosDir, ePosDirection.UP);
        }
        else if(dir.y <0)
        {
            adustCatDetailPos(rayColliderPoint, catPosDir, ePosDirection.DOWN);
        }
    }

    /// <summary>
    /// The first switch sets the rotation and scale for the move from the old surface to the new
    /// one, plus a 0.2 offset along the new surface. The second switch pushes the cat 0.001 off the
    /// new surface and records catPosDir and downDir. The hit point is then rounded to whole units
    /// before the offset is added.
    /// </summary>
    void adustCatDetailPos(Vector2 rayColliderPoint, ePosDirection currentCatPosDir, ePosDirection nextCatPosDir)
    {
        Vector2 offset = Vector2.zero;
        switch (currentCatPosDir)
        {
            case ePosDirection.DOWN:
                {
                    if(nextCatPosDir == ePosDirection.UP)
                    {
                        catTransform.eulerAngles = offset;
                        if(catTransform.localScale.x > 0)
                        {
                            catTransform.localScale = faceUp;
                        }
                        else
                        {
                            catTransform.localScale = faceDown;
                        }

                        offset.x += 0.2f;
                    }
                    else
                    {
                        catTransform.eulerAngles = new Vector3(0f, 0f, 90f);
                     if (nextCatPosDir == ePosDirection.LEFT)
                      {
                        catTransform.localScale = faceUp;
                        offset.y += 0.2f;

                    }
                        else if (nextCatPosDir == ePosDirection.RIGHT)
                        {
                        catTransform.localScale = faceRight;
                        offset.y += 0.2f;

                    }
                }
                    
                    break;
                }
               
            case ePosDirection.UP:
                {
                    catTransform.eulerAngles = new Vector3(0f, 0f, 90f);
                    if (nextCatPosDir == ePosDirection.LEFT)
                    {
                        catTransform.localScale = faceDown;
                        offset.y -= 0.2f;

                    }
                    else if (nextCatPosDir == ePosDirection.RIGHT)
                    {
                        catTransform.localScale = faceLeft;
                        offset.y -= 0.2f;
                    }
                    break;
                }
               
            case ePosDirection.RIGHT:
                {
                    if(nextCatPosDir == ePosDirection.RIGHT)
                    {
                        catTransform.eulerAngles = new Vector3(0f, 0f, 90f);
                        catTransform.localScale = faceLeft;
                        offset.y -= 0.2f;
                    }
                    else if(nextCatPosDir == ePosDirection.LEFT)
                    {
                        catTransform.eulerAngles = new Vector3(0f, 0f, 90f);
                        catTransform.localScale = faceDown;
                        offset.y -= 0.2f;
                    }
                    else
                    {
                        catTransform.eulerAngles = offset;
                        if (nextCatPosDir == ePosDirection.DOWN)
                        {
                            catTransform.localScale = faceLeft;
                            offset.x -= 0.2f;
                        }
                        else if(nextCatPosDir == ePosDirection.UP)
                        {
                            catTransform.localScale = faceDown;
                            offset.x -= 0.2f;
                        }
                    }
                    
                    break;
                }
                
            case ePosDirection.LEFT:
                {
                    if (nextCatPosDir == ePosDirection.LEFT)
                    {
                        catTransform.eulerAngles = new Vector3(0f, 0f, 90f);
                        catTransform.localScale = faceDown;
                        offset.y -= 0.2f;
                    }
                    else if (nextCatPosDir == ePosDirection.RIGHT)
                    {
                        catTransform.eulerAngles = new Vector3(0f, 0f, 90f);
                        catTransform.localScale = faceLeft;
                        offset.y -= 0.2f;
                    }
                    else
                    {
                        catTransform.eulerAngles = offset;
                        if (nextCatPosDir == ePosDirection.DOWN)
                        {
                            catTransform.localScale = faceRight;
                            offset.x += 0.2f;
                        }
                        else if (nextCatPosDir == ePosDirection.UP)
                        {
                            catTransform.localScale = faceUp;
                            offset.x += 0.2f;
                        }
                    }
                    
                    break;
                }
                
            default:
                break;
        }

        // The 0.001 always points away from the surface. For example, a LEFT wall gives +0.001 in
        // x, so the cat sits just to its right.
        switch (nextCatPosDir)
        {
            case ePosDirection.DOWN:
                {
                    offset.y+=0.001f;
                    catPosDir = ePosDirection.DOWN;
                    downDir = Vector2.down;
                    break;
                }

            case ePosDirection.UP:
                {
                    offset.y -= 0.001f;
                    catPosDir = ePosDirection.UP;
                    downDir = Vector2.up;
                    break;
                }

            case ePosDirection.RIGHT:
                {
                    offset.x -= 0.001f;
                    catPosDir = ePosDirection.RIGHT;
                    downDir = Vector2.right;
                    break;
                }

            case ePosDirection.LEFT:
                {
                    offset.x += 0.001f;

                    catPosDir = ePosDirection.LEFT;
                    downDir = Vector2.left;
                    break;
                }

            default:
                break;
        }

        // In the air, an axis that carries the 0.2 offset keeps the exact hit coordinate, and the
        // other axis is rounded. Example: jumping from the floor into a right wall hit at (5.03,
        // 2.4) gives offset (-0.001, 0.2), then (-0.001, 0), so the cat lands at (4.999, 2.4).
        if (catState == eState.Jumping)
        {
            if (Mathf.Abs(offset.x) == 0.2f)
            {
                offset.x = 0;
            }
            else
            {
                rayColliderPoint.x = Mathf.Round(rayColliderPoint.x);
            }
            if (Mathf.Abs(offset.y) == 0.2f)
            {
                offset.y = 0;
            }
            else
            {
                rayColliderPoint.y = Mathf.Round(rayColliderPoint.y);
            }
        }
        else
        {
            // On the ground both axes are rounded. A walk into a right wall hit at (5, -13.999)
            // puts the cat at (4.999, -13.8).
            rayColliderPoint.y = Mathf.Round(rayColliderPoint.y);
            rayColliderPoint.x = Mathf.Round(rayColliderPoint.x);
        }
        
      
        catTransform.position = rayColliderPoint + offset;
        catCurrentPos = catTransform.position;

        overPlatform = false;

        // Attaching to any surface ends both the walk-off state and cexiangshang.
        cexiangshang = false;
        
    }

    /// <summary>
    /// With no map within 0.1 along downDir, the cat has walked off an edge and starts falling
    /// through initJumpState.
    /// </summary>
    void checkOverPlatform()
    {
         hitRayDown = Physics2D.Raycast(catCurrentPos, downDir,
        0.1f, 1 << LayerMask.NameToLayer("map"));

        if (hitRayDown)
        {
            return;
        }

     
        overPlatform = true;

        if (catPosDir == ePosDirection.LEFT || catPosDir == ePosDirection.RIGHT)
        {
            // Walking up off the top of a wall gives a small hop of speed 2 and sets cexiangshang.
            // Any other walk-off falls from rest.
            if (moveVector.y > 0)
            {
                jumpSpeed = 2f;
                cexiangshang = true;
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

    /// <summary>
    /// Each call first handles a late jump, then the horizontal drift or steering, one gravity
    /// step, and then ceiling, floor and wall probes. The first probe that hits attaches or lands
    /// the cat and ends the frame; if none hits, the cat is translated.
    /// </summary>
    void JumpUpdate()
    {
        if ( UnitySingleton<MyJoystick>.Instance.getJump())
        {
            if (overPlatform )
            {
                // After walking off an edge, the jump can still be used once while the cat is no
                // more than 0.3 below where the fall began.
                if(startJumpPoint.y - catTransform.position.y <=0.3f)
                {
                    cexiangshang = false;
                    jumpSpeed = JUMPSPEED;
                    UnitySingleton<SoundsManager>.Instance.playGameEffect("jump01");
                    overPlatform = false;
                }
                
            }
           
        }
       

        moveVector.x = UnitySingleton<MyJoystick>.Instance.getTouchValueInHorizontal();
        if (Mathf.Abs(moveVector.x) < 0.2f)
        {
            moveVector.x = 0;
        }

        checkFrontRayInJumping = moveVector.x == 0;

        // Without steering, a cat that walked off a wall drifts toward the wall side, by 0.1 or by
        // 0.2 on an item. A cat that jumped from a wall is pushed away from it at full speed.
        if (moveVector.x == 0 && ! changedDirecttionInJumping)
            
        {
            if (overPlatform)
            {
                if (catPosDir == ePosDirection.LEFT)
                {
                    if (onMoveItem)
                    {
                        moveVector.x = -0.2f;
                    }
                    else
                    {
                        moveVector.x = -0.1f;
                    }
                }
                else if (catPosDir == ePosDirection.RIGHT)
                {
                    if (onMoveItem)
                    {
                        moveVector.x = 0.2f;
                    }
                    else
                    {
                        moveVector.x = 0.1f;
                    }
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
            // Reached on left input, or on no input after steering has started. In the no-input
            // case the current facing is kept, and a left wall or right wall edge reapplies its
            // facing.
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
                else if (catTransform.localScale.x > 0)
                {
                    catTransform.localScale = faceRight;
                }
                else
                {
                    catTransform.localScale = faceLeft;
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

        // Example: a stick value of -1 becomes -0.067 units this frame, and jumpSpeed 9 gives a
        // rise of 0.15.
        moveVector.x *= MoveSpeed * timePerFrame;

        moveVector.y = jumpSpeed * timePerFrame;
        jumpSpeed += verticalAccelerate * timePerFrame;

        catCurrentPos = catTransform.position;

        // While rising, a map surface within 0.9 above attaches the cat to the ceiling. A cat
        // already on a ceiling, or one hopping off a wall top, skips this probe.
        if (jumpSpeed > 0 && catPosDir != ePosDirection.UP && !cexiangshang)
        {
            hitRayDown = Physics2D.Raycast(catCurrentPos, Vector2.up,
            0.9f, 1 << LayerMask.NameToLayer("map"));

            if (hitRayDown)
            {
                adustCatDir(hitRayDown.point, Vector2.up);
                jumpSpeed = JUMPSPEED;

                catState = eState.WaitingForInput;

                if(hitRayDown.collider.CompareTag("moveItem"))
                {
                    currentMoveItem = hitRayDown.collider.gameObject;
                    Singleton<EventManager>.Instance.dispatchEvent("onTheMoveItem", currentMoveItem);
                    onMoveItem = true;
                }
                return;
            }
        }
        

        // While falling, a map surface within 0.4 below lands the cat 0.001 above the hit point as
        // a floor walker.
        if (jumpSpeed < 0)
        {
            hitRayDown = Physics2D.Raycast(catCurrentPos, Vector2.down,
                0.4f, 1 << LayerMask.NameToLayer("map"));

            if (hitRayDown)
            {
                jumpSpeed = JUMPSPEED;
                catTransform.position = new Vector2(hitRayDown.point.x, hitRayDown.point.y + 0.001f);
                catState = eState.WaitingForInput;
                catPosDir = ePosDirection.DOWN;
                downDir = Vector2.down;
                cexiangshang = false;
                overPlatform = false;
                if (hitRayDown.collider.CompareTag("moveItem"))
                {
                    currentMoveItem = hitRayDown.collider.gameObject;
                    Singleton<EventManager>.Instance.dispatchEvent("onTheMoveItem", currentMoveItem);
                    onMoveItem = true;
                }

                return;
            }
        }
        
        
        // The same 0.2 and 0.3 forward lengths as on the ground.
        if (moveVector.x > 0)
        {
            hitRayFront = Physics2D.Raycast(catCurrentPos, facingDir,
                0.2f, 1 << LayerMask.NameToLayer("map"));
        }
        else if(moveVector.x<0)
        {
            hitRayFront = Physics2D.Raycast(catCurrentPos, facingDir,
      0.3f, 1 << LayerMask.NameToLayer("map"));
        }
        
        // Once the cat is more than 0.1 horizontally from its start, a 0.07 ray behind it also
        // counts as a wall hit.
        if(Mathf.Abs(startJumpPoint.x - catTransform.position.x) > 0.1f)
        {
            if (!hitRayFront)
            {
                hitRayFront = Physics2D.Raycast(catCurrentPos, -facingDir,
                     0.07f, 1 << LayerMask.NameToLayer("map"));
            }
        }


        // A wall hit attaches the cat to that wall, and jumpSpeed is reset ready for the next
        // jump.
        if (hitRayFront)
        {

            adustCatDir(hitRayFront.point, facingDir);
            jumpSpeed = JUMPSPEED;
            catState = eState.WaitingForInput;
            
            if (hitRayFront.collider.CompareTag("moveItem"))
            {
                currentMoveItem = hitRayFront.collider.gameObject;
                Singleton<EventManager>.Instance.dispatchEvent("onTheMoveItem", currentMoveItem);
                onMoveItem = true;
            }

            return;
        }
        

        // No probe hit, so the full step is applied in world space.
        catTransform.Translate(moveVector, Space.World);
    }

    
}
