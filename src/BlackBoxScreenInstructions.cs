using UnityEngine;
using UnityEngine.SceneManagement;

public class BlackBoxScreenInstructions : MonoBehaviour
{
    public MenuScoreText score;
    public float scoreCountDelay = 4f;
    public float scoreCountDuration = 2f;

    // Use this for initialization
	void Start ()
    {
	
	}

    void OnEnable()
    {
        //get the score

        int bestScore = PlayerPrefs.GetInt("bestScore");
        // Reset to 0 so the count-up replays every time the screen is enabled.
        score.SetScore(0);

        score.AnimateTo(bestScore, scoreCountDelay, scoreCountDuration);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
