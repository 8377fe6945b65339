// Stand-in for Unity's standard image effects (UnityStandardAssets.ImageEffects.Bloom): holds the values the camera's bloom would use.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour
    {
        public float bloomIntensity = 0.5f;
        public float bloomThreshold = 0.5f;
    }
}
