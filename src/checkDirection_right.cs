/*
 * A UI button that holds TouchControl's horizontal input at RIGHT while pressed, showing
 * sprites[1] while pressed and sprites[0] when idle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class checkDirection_right : MonoBehaviour ,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler
{
    /// <summary>
    /// Index 0 is the idle sprite and index 1 the pressed one, so at least two are needed.
    /// </summary>
    public Sprite[] sprites;
    private Image image;
    public void OnPointerDown(PointerEventData eventData)
    {
        TouchControl.Instance.left_rgiht_control = TouchControl.e_Left_Right.RIGHT;
        image.sprite = sprites[1];
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        TouchControl.Instance.left_rgiht_control = TouchControl.e_Left_Right.ZERO;
        image.sprite = sprites[0];
    }

    /// <summary>
    /// Exit resets just as release does, so dragging off the button stops rightward input.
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
