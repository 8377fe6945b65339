/*
 * Records the starting color of the renderer's material when it starts.
 */
using UnityEngine;

public class LetterActiveIndicator : MonoBehaviour
{
    Color32 normalColor;
    Color32 errorColor;
    // Use this for initialization
    void Start () {
        normalColor = GetComponent<Renderer>().material.color;
    }
}
