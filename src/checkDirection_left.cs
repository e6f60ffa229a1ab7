/*
 * A UI button that holds TouchControl's horizontal input at LEFT while pressed, showing sprites[1]
 * while pressed and sprites[0] otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class checkDirection_left : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler
{
    public Sprite[] sprites;
    private Image image;
    public void OnPointerDown(PointerEventData eventData)
    {
        TouchControl.Instance.left_rgiht_control = TouchControl.e_Left_Right.LEFT;
        image.sprite = sprites[1];
    }

    /// <summary>
    /// Release sets ZERO even if the right button is still held, because both buttons write
    /// left_rgiht_control.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        TouchControl.Instance.left_rgiht_control = TouchControl.e_Left_Right.ZERO;
        image.sprite = sprites[0];
    }

    /// <summary>
    /// Leaving the button releases it too, so a finger sliding off stops leftward input.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        TouchControl.Instance.left_rgiht_control = TouchControl.e_Left_Right.ZERO;
        image.sprite = sprites[0];
    }

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
    }
}
