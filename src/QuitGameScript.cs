using UnityEngine;

/// <summary>
/// Escape quits the built player. Application.Quit has no effect in the editor.
/// </summary>
public class QuitGameScript : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
	}
}
