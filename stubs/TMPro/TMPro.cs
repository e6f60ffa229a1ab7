// Stand-in for TextMeshPro: TMP_Text with its text and colour gradient preset, TMP_ColorGradient
// and ColorMode. Only the members the game's scripts call.
using UnityEngine;

namespace TMPro
{
    public enum ColorMode { Single, HorizontalGradient, VerticalGradient, FourCornersGradient }

    public class TMP_ColorGradient : Object
    {
        public ColorMode colorMode;
        public Color topLeft, topRight, bottomLeft, bottomRight;
        public override string ToString() => name ?? $"{colorMode} {topLeft} {topRight} {bottomLeft} {bottomRight}";
    }

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public TMP_ColorGradient colorGradientPreset;
        public override string Describe() => $"text \"{text}\" gradient {colorGradientPreset}";
    }
}
