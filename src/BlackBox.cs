using UnityEngine;
using DG.Tweening;

/// <summary>
/// The waiting room between levels. Each time the player is brought in it shows the menu group of
/// its state with the score so far; it also runs the countdown back into the level and shows where
/// and which way the coming level starts.
/// </summary>
public class BlackBox : MonoBehaviour
{
    public enum BlackBoxState
    {
        START,
        DEAD,
        END
    }

    public BlackBoxDistortion blackBoxDistortion;
    public HUDrespawn hud;
    public MenuGroup startGroup, deadGroup, endGroup, nameEntryGroup;
    public Transform indicator;
    public TextFieldTyper levelText, objectiveText;
    public Transform playerPosition;
    public int countdownFrom = 3;
    // The groups hide themselves in MenuGroup.Start, so the state's group is shown a little later.
    public float showDelay = 0.1f;

    BlackBoxState state = BlackBoxState.START;

    public void SetState(BlackBoxState newState)
    {
        state = newState;
    }

    void OnEnable()
    {
        Invoke("ShowState", showDelay);
    }

    void ShowState()
    {
        int score = state == BlackBoxState.END ? LevelController.instance.TotalScore() : LevelController.instance.GetTotalSavedScore();
        hud.DoPointCount(0, score, 1f);
        switch (state)
        {
            case BlackBoxState.START:
                startGroup.Show();
                break;
            case BlackBoxState.DEAD:
                deadGroup.Show();
                break;
            case BlackBoxState.END:
                ShowEnd(score);
                break;
        }
    }

    /// <summary>
    /// A total that makes the top ten goes to name entry; otherwise the end group offers a replay.
    /// </summary>
    void ShowEnd(int total)
    {
        if (total > PlayerPrefs.GetInt("bestScore"))
        {
            PlayerPrefs.SetInt("bestScore", total);
        }
        WriteScore writeScore = GetComponent<WriteScore>();
        if (writeScore.HighscoreCheck(total))
        {
            writeScore.ProcessScores(total);
            nameEntryGroup.Show();
        }
        else
        {
            endGroup.Show();
        }
    }

    public void UpdateScore(int score)
    {
        hud.SetPoints(score);
    }

    public void SetIndicator(Vector3 startPos, float yRot)
    {
        indicator.localPosition = startPos;
        indicator.localRotation = Quaternion.Euler(0, yRot, 0);
    }

    public void SetLevelText(string text)
    {
        SetTyperText(levelText, text);
    }

    public void SetObjectiveText(string text)
    {
        SetTyperText(objectiveText, text);
    }

    // TextFieldTyper captures the mesh text in its Start, so both the mesh and the typer get it.
    void SetTyperText(TextFieldTyper typer, string text)
    {
        typer.GetComponent<TextMesh>().text = text;
        typer.OverrideText(text);
    }

    public Vector3 GetPosition()
    {
        return playerPosition.position;
    }

    public void StartCountdown()
    {
        hud.countdownTxt.gameObject.SetActive(true);
        hud.OnCountDownComplete = OnCountDownComplete;
        hud.DoCountDown(countdownFrom);
    }

    void OnCountDownComplete()
    {
        hud.HideCountDown();
        LevelController.instance.ReplayCurrent();
    }

    /// <summary>
    /// WriteScore hides the keyboard and name itself; only the keyboard animation goes back here.
    /// </summary>
    public void DoneEnteringName()
    {
        nameEntryGroup.keyboard.DORewind();
    }
}
