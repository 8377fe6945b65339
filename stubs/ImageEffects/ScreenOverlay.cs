// Stand-in for Unity's standard image effects (UnityStandardAssets.ImageEffects.ScreenOverlay): holds the values the camera's overlay would use.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ScreenOverlay : MonoBehaviour
    {
        public enum OverlayBlendMode { Additive, ScreenBlend, Multiply, Overlay, AlphaBlend }

        public OverlayBlendMode blendMode;
        public float intensity = 1f;
        public Shader overlayShader;
    }
}
