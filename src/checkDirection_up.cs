/*
 * A UI button that holds TouchControl's vertical input at UP while pressed, showing sprites[1]
 * while pressed and sprites[0] otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class checkDirection_up : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler
{
    public Sprite[] sprites;
    private Image image;
    public void OnPointerDown(PointerEventData eventData)
    {
        TouchControl.Instance.up_down_control = TouchControl.e_UP_DOWN.UP;
        image.sprite = sprites[1];
    }

    /// <summary>
    /// Release sets ZERO even while the down button is held, because both buttons write
    /// up_down_control.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        TouchControl.Instance.up_down_control = TouchControl.e_UP_DOWN.ZERO;
        image.sprite = sprites[0];
    }

    /// <summary>
    /// Leaving the button counts as a release, so sliding off ends upward input.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        TouchControl.Instance.up_down_control = TouchControl.e_UP_DOWN.ZERO;
        image.sprite = sprites[0];
    }

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
    }
}
