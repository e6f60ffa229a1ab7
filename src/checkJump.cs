/*
 * Turns a UI press into a short jump signal on the shared MyJoystick. Pressing sets isJump and
 * shows sprites[1], and a coroutine clears both one frame later, so holding the button still
 * yields a one-frame signal. Releasing also restores isJump = false and sprites[0].
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class checkJump : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Sprite[] sprites;
    private Image image;
    float prevTime;
    public void OnPointerDown(PointerEventData eventData)
    {
        UnitySingleton<MyJoystick>.Instance.isJump=true;
        image.sprite = sprites[1];
        StartCoroutine(changeJumpButton());
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        UnitySingleton<MyJoystick>.Instance.isJump=false;
        image.sprite = sprites[0];
    }
    void Start(){
        image=GetComponent<Image>();
    }
    IEnumerator changeJumpButton()
    {
        // Waits one frame so the jump flag stays readable for that frame before it is cleared.
        yield return null;
        UnitySingleton<MyJoystick>.Instance.isJump = false;
        image.sprite = sprites[0];
        yield return null;
    }
}
