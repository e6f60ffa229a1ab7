/*
 * Reacts to the cat's trigger contacts: hazards kill the cat and start a respawn sequence, and the
 * portal completes the level and starts the fade-out. The respawn coroutine plays a death
 * animation chosen by hazard, moves the cat back to its start position and facing, blinks the
 * sprite, then reinitializes the cat. For five seconds after a death, bats are ignored. Update
 * also checks every 60 frames whether the cat has fallen below y = -20 and treats that as a death
 * too.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class cat_collider : MonoBehaviour
{
    cat_controller c;
    
    [SerializeField] private bool replayWudi;
    void Start()
    {
        c = UnitySingleton<cat_controller>.Instance;
        replayWudi = false;//重生无敌
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        // Every trigger contact stops the move animation, including contacts that do nothing else.
        c.catAnimator.SetBool("move", false);

        if (collision.CompareTag("boundary")|| collision.CompareTag("thorn")|| collision.CompareTag("fire") 
            || collision.CompareTag("bat"))
        {
            // A second hazard hit while already dead is ignored, so a single death is not counted
            // twice.
            if (c.catState == cat_controller.eState.Die)
            {
                return;
            }
            // Only bats are skipped during the respawn grace period; boundaries, thorns and fire
            // still kill.
            if(replayWudi&&collision.CompareTag("bat"))//重生无敌
            {
                return;
            }
            c.catState = cat_controller.eState.Die;
            Singleton<timeInEachLevel>.Instance.DieCount += 1;
            Debugger.Log("死亡次数:" + Singleton<timeInEachLevel>.Instance.DieCount);
            Debugger.Log("死亡weizhi :" + c.catTransform.position);
            UnitySingleton<SoundsManager>.Instance.playGameEffect("gameOver01");
            if (Singleton<timeInEachLevel>.Instance.DieCount<=3)
            {
                Singleton<EventManager>.Instance.dispatchEvent("die", null);
               
            }
            else
            {
                Debugger.Log("看广告吧!!!");
                Singleton<EventManager>.Instance.dispatchEvent("die", null);
            }
               
            
            int deathID;
            // deathID sets both the death animation value and the tint applied after it: 1 for
            // boundary or thorn turns the cat grey, 3 for fire tints it orange, and 0 for bats
            // leaves the colour unchanged.
            switch (collision.tag)
            {
                case "boundary":
                case "thorn":
                    deathID = 1;
                    break;
                case "fire":
                    deathID = 3;
                    break;
                default:
                    deathID = 0;
                    break;
            }
            StartCoroutine(restartGame(deathID));
        }
        else if (collision.CompareTag("portal"))
        {
            // The state check keeps a second portal contact from replaying the completion.
            if (c.catState == cat_controller.eState.Complete)
            {
                return;
            }

            UMengData._Instance.LevelClear();

            c.catState = cat_controller.eState.Complete;
            Debugger.LogWarning("通关");
            UnitySingleton<SoundsManager>.Instance.playGameEffect("levelComplete");
            c.startCatDisappear();
        }
    }
    private void wudihuifu()
    {
        replayWudi = false;
    }
    IEnumerator restartGame(int deadID)
    {
        // Grace period: bats are ignored until wudihuifu runs five seconds later.
        replayWudi = true;
        // A timer left from an earlier death would end this respawn's five seconds early.
        CancelInvoke("wudihuifu");
        Invoke("wudihuifu", 5);
        c.catTransform.eulerAngles = Vector3.zero;
        if (c.catPosDir == cat_controller.ePosDirection.LEFT)
        {
            c.catTransform.localScale = new Vector3(-1, 1, 1);
        }
        else if (c.catPosDir == cat_controller.ePosDirection.RIGHT)
        {
            c.catTransform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            if (c.catTransform.localScale.x > 0)
            {
                c.catTransform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                c.catTransform.localScale = new Vector3(-1, 1, 1);
            }
        }
        c.catAnimator.SetBool("move", false);
        c.catAnimator.SetFloat("die", deadID);
        // Waiting 0.833 s lets the death animation play before the die parameter is reset and the
        // animator is frozen.
        yield return new WaitForSeconds(0.833f);
        c.catAnimator.SetFloat("die", 0);
        c.catAnimator.speed = 0;
        int restartTimeCount = 8;
        // The cat is put back using the level's stored facing and the cat's start position.
        c.catTransform.localScale = UnitySingleton<eachlevelData>.Instance.catFaceDir;
        c.catTransform.position = c.catInitPos;
        

        SpriteRenderer catRenderer = c.GetComponent<SpriteRenderer>();
        if (deadID == 1)
        {
            catRenderer.color = Color.grey;
        }
        else if (deadID == 3)
        {
            Color color = new Color(1, 0.8f, 0);
            catRenderer.color = color;
        }
        if (catRenderer == null)
        {
            Debugger.Log("catRendderer获取出错");
        }

            
        WaitForSeconds waitSecond = new WaitForSeconds(0.125f);
        yield return waitSecond;
        // After one initial wait, eight toggles at 0.125 s blink the sprite, so the whole blink
        // takes 9 × 0.125 = 1.125 s. An even count ends visible, and the sprite is re-enabled
        // below in any case.
        while (restartTimeCount > 0)
        {
            catRenderer.enabled = !catRenderer.enabled;
            restartTimeCount--;
            yield return waitSecond;
        }
        catRenderer.color = Color.white;
        catRenderer.enabled = true;
        c.catAnimator.speed = 1;
        // initCat runs last, after the tint is cleared and the animator runs again.
        c.initCat();
    }

    private void Update()
    {
        if (c.catState == cat_controller.eState.Die)
        { }
        else
        {
           // The fall check runs only on every 60th frame, so a fall below y = -20 can be noticed
           // up to 59 frames late.
           if(Time.frameCount % 60 == 0)
            {
                if (c.catTransform.position.y < -20)
                {
                    c.catState = cat_controller.eState.Die;
                    Singleton<timeInEachLevel>.Instance.DieCount += 1;
                    UnitySingleton<SoundsManager>.Instance.playGameEffect("gameOver01");
                    if (Singleton<timeInEachLevel>.Instance.DieCount <= 3)
                    {
                        Singleton<EventManager>.Instance.dispatchEvent("die", null);
                        StartCoroutine(restartGame(0));
                    }
                    else
                    {
                        Singleton<EventManager>.Instance.dispatchEvent("die", null);
                        StartCoroutine(restartGame(0));
                    }
                        
                        
                }
            }
        }
        
    }

}
