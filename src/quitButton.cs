/*
 * Shrinks the button to 0.8 while the pointer is over it and restores scale 1 when the pointer
 * leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class quitButton : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    RectTransform rectTransform;
    void Start()
    {
        rectTransform=GetComponent<RectTransform>();
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        rectTransform.localScale=Vector3.one*0.8f;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        rectTransform.localScale = Vector3.one;    
    }
    
}
