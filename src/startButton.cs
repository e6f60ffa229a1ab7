/*
 * Gives the start button a hover look: a 1.5 scale on x and y plus a four-corner color gradient on
 * its text. Start keeps the text's original gradient preset in slot 0 and builds the hover
 * gradient in slot 1. Leaving the button or clicking it restores the resting scale and the
 * original preset.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class startButton : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler,IPointerClickHandler
{
    TMP_Text startText;
    TMP_ColorGradient[] colorGradients;
    RectTransform rectTransform;
    void Start()
    {
        startText=transform.Find("start").GetComponent<TMP_Text>();
        rectTransform=GetComponent<RectTransform>();
        colorGradients=new TMP_ColorGradient[2];
        colorGradients[0]=new TMP_ColorGradient();
        colorGradients[0]=startText.colorGradientPreset;
        colorGradients[1]=new TMP_ColorGradient();
        // Four-corner gradient used only while hovering.
        colorGradients[1].colorMode=ColorMode.FourCornersGradient;
        colorGradients[1].topLeft=Color.yellow;
        colorGradients[1].topRight=Color.green;
        colorGradients[1].bottomLeft=Color.red;
        colorGradients[1].bottomRight=Color.blue;
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        rectTransform.localScale=new Vector3(1.5f,1.5f,1);
        startText.colorGradientPreset=colorGradients[1];
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        rectTransform.localScale = Vector3.one;
        startText.colorGradientPreset=colorGradients[0];
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicking restores the resting look, as leaving does.
        rectTransform.localScale = Vector3.one;
        startText.colorGradientPreset=colorGradients[0];
    }
}
