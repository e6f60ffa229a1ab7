/*
 * Enlarges the button to 1.5 while the pointer is over it and restores scale 1 when the pointer
 * leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class settingsButton : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    RectTransform rectTransform;
    void Start()
    {
        rectTransform=GetComponent<RectTransform>();
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        rectTransform.localScale=Vector3.one* 1.5f;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        rectTransform.localScale = Vector3.one;
    }
}
