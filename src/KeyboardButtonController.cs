/*
 * One key of a VR name-entry keyboard. KeyboardFinger grows the key on hover and shrinks it back
 * on leave, and calls CommitLetter on a trigger press. CommitLetter sends the key to the
 * WriteScore component on the blackbox object as a backspace, a submit or a letter, and plays a
 * matching sound. It also flashes the LetterActive child for 0.15 s.
 */
using DG.Tweening;
using UnityEngine;
public class KeyboardButtonController: MonoBehaviour  {
    public GameObject blackbox;
    WriteScore scoreController;
    BlackBox blackboxScript;
    public string letter;
    public bool isEnter;
    public bool isBackSpace;
    public bool isLeftButton;
    public bool isRightButton;
    Vector3 startScale;
    public AudioClip mouseOverSound;
    public AudioClip letterCommitSound;
    public AudioClip nameCommitSound;
    public AudioClip letterRemoveSound;
    public AudioClip letterCommitErrorSound;
    public AudioSource audio;
    GameObject commitGrid;
    private float scaleFactor = 0.9f;
    private float soundVolume = .7f;
    // Use this for initialization
    void Start()
    {
        // The LetterActive child is the flash shown on commit; it stays hidden until a key is
        // committed.
        commitGrid = transform.FindChild("LetterActive").gameObject;
        commitGrid.SetActive(false);
        scoreController = blackbox.GetComponent<WriteScore>();
        blackboxScript = blackbox.GetComponent<BlackBox>();
        startScale = transform.localScale;
    }

    public void ActivateButton()
    {
        // Kills the running scale tween without completing it, so the new tween starts from the
        // current size instead of fighting the old one.
        transform.DOKill(false);
        // Dividing by 0.9 enlarges the key by about 11%; for example, a start scale of 1 grows to
        // about 1.111.
        transform.DOScale(startScale / scaleFactor, 0.1f);
        audio.PlayOneShot(mouseOverSound, soundVolume);
    }

    public void DeactivateButton()
    {
        transform.DOKill(false);
        transform.DOScale(startScale, 0.1f);
    }

   

    public void CommitLetter()
    {
        commitGrid.SetActive(true);
        // Hides the flash again after 0.15 s through ResetButtonColor.
        Invoke("ResetButtonColor", 0.15f);
        // Backspace is checked before enter, so a key flagged as both acts as backspace.
        if (isBackSpace)
        {
            scoreController.RemoveLetter();
            audio.PlayOneShot(letterRemoveSound, soundVolume);
        }
        else if (isEnter)
        {
            scoreController.SubmitName();
            audio.PlayOneShot(nameCommitSound, soundVolume);
        }
        else
        {
            // Letters are refused once the name has 9 characters, and the error sound plays
            // instead.
            if (scoreController.CanEnterLetter())
            {
                audio.PlayOneShot(letterCommitSound, soundVolume);
                scoreController.EnterKey(letter);
            }
            else
            {
                audio.PlayOneShot(letterCommitErrorSound, soundVolume);
            }
        }
    }
    void ResetButtonColor()
    {
        commitGrid.SetActive(false);
    }
}
