// Stand-in for Unity's standard image effects (UnityStandardAssets.ImageEffects.Blur): holds the values the camera's blur would use.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : MonoBehaviour
    {
        public Shader blurShader;
        public int iterations = 3;
        public float blurSpread = 0.6f;
    }
}
