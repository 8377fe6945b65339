/*
 * Keeps a top-ten highscore table in a text file under persistentDataPath. Each line holds a score
 * zero-padded to 10 digits, a space, a name and CRLF. ProcessScores reloads the file, places a new
 * score in spare slot 10 and sorts it into the table if it beats the tenth score. If it ranks,
 * name entry opens. The keyboard then edits that entry through EnterKey and RemoveLetter.
 * SubmitName saves the table and hands control back to BlackBox after 1.5 s.
 */
using System;
using UnityEngine;
using System.IO;
using System.Linq;
using System.Collections.Generic;

public class WriteScore : MonoBehaviour
{
    private string emptyName = "EMPTY_";
    private int emptyScore;
    private string filepath;
    public GameObject highscoreNamesGroup;
    TextMesh[] highscoreNames;
    public GameObject highscoreScoresGroup;
    TextMesh[] highscoreScores;
    public TextMesh keyboardName;
    bool enteringName = false;
    /// <summary>
    /// Slots 0–9 are the table; slot 10 holds the new score being placed by ProcessScores.
    /// </summary>
    HighscoreEntry[] scores = new HighscoreEntry[11]; //line of text in the highscores txt file
    List<String> fileLines = new List<String>();
    /// <summary>
    /// A 1-based rank, so every lookup uses spotInHighscores - 1; for example, rank 3 is scores[2].
    /// </summary>
    int spotInHighscores = 0;
    /// <summary>
    /// Letters are inserted at this index and removed from the end, so it tracks the length of the
    /// name being typed.
    /// </summary>
    int letterEntrySpot = 0;
    public GameObject keyboardGroup;
    public GameObject highscoreDisplay;
    public GameObject highLighter;
    public HUDrespawn hudRespawn;
    public TextFieldTyper reloadGameText;
    public MenuGroup endHSMG;
    public MenuItemClick clicker;

    void Start()
    {
        highscoreNames = highscoreNamesGroup.GetComponentsInChildren<TextMesh>();
        highscoreScores = highscoreScoresGroup.GetComponentsInChildren<TextMesh>();
        filepath = Application.persistentDataPath + "/EltedexVRBattleHighscores.txt";
        if (!File.Exists(filepath))
        {
            // Disposing closes the new file's handle so FillEmptyList can write to it.
            File.Create(filepath).Dispose();
            // A new file is seeded with ten rows of the default name and the field emptyScore, which
            // is never assigned and so stays 0.
            FillEmptyList();
        }
        else
        {
            ReadScoreFile();
            DisplayHighscores();
        }
    }

    public bool CanEnterLetter(){
        // Allows up to 9 characters: a name of length 8 can take one more letter.
        if(scores[spotInHighscores-1].playerName.Length < 9) {
            return true;
        }
        return false;
    }
    public void EnterKey(string letter)
    {
        // enteringName is true only after ProcessScores ranks a score and until SubmitName, so
        // keys pressed at other times are ignored.
        if (enteringName && scores[(spotInHighscores - 1)].playerName.Length < 9) {
            scores[(spotInHighscores-1)].playerName = scores[(spotInHighscores-1)].playerName.Insert(letterEntrySpot, letter.ToUpper());
            letterEntrySpot++;
            DisplayKeyboardName(scores[(spotInHighscores - 1)].playerName);
            DisplayHighscores();
        }
    }

    public void RemoveLetter()
    {
        if (enteringName && scores[(spotInHighscores - 1)].playerName.Length > 0)
        {
            scores[(spotInHighscores-1)].playerName = scores[(spotInHighscores-1)].playerName.Remove(scores[(spotInHighscores-1)].playerName.Length-1);
            letterEntrySpot--;
            DisplayKeyboardName(scores[(spotInHighscores - 1)].playerName);
            DisplayHighscores();
        }
    }

    public void SubmitName()
    {
        // Saves the table and hides the keyboard at once; the handoff to BlackBox and the replay
        // prompt follow 1.5 s later.
        highscoreDisplay.SetActive(true);
        hudRespawn.gameObject.SetActive(false);
        HighlightRow();
        enteringName = false;
        WriteScoresToFile();
        letterEntrySpot = 0;
        keyboardGroup.SetActive(false);
        keyboardName.gameObject.SetActive(false);
        Invoke("ExecuteDoneEnteringName", 1.5f);
    }

    void ExecuteDoneEnteringName()
    {
        GetComponent<BlackBox>().DoneEnteringName();
        reloadGameText.OverrideText("PRESS THE TRIGGER TO PLAY AGAIN_");
        reloadGameText.delay = 0.0f;
        reloadGameText.InitType();
        clicker.InitGroup(endHSMG, true, 1.5f);
    }

    void HighlightRow()
    {
        if (spotInHighscores < 11) {
            // Parents the highlighter to the name row of the new rank at a fixed local offset.
            highLighter.transform.parent = highscoreNames[(spotInHighscores - 1)].transform;
            highLighter.transform.localPosition = new Vector3(-5.6f, -2.7f, 0.3f);
        }
    }
    
    void FillEmptyList()
    {
        File.WriteAllText(filepath, string.Empty);
        HighscoreEntry scoreStuffEmpty = new HighscoreEntry();
        scoreStuffEmpty.score = emptyScore;
        scoreStuffEmpty.playerName = emptyName;
        for (int i = 0; i < 10; i++) {
            // For example, score 1234 with name ACE is written as "0000001234 ACE" followed by
            // CRLF; the seed rows read "0000000000 EMPTY_".
            File.AppendAllText(filepath, (scoreStuffEmpty.score.ToString().PadLeft(10, '0') + " " + scoreStuffEmpty.playerName + "\r\n"));
        }
        ReadScoreFile();
        DisplayHighscores();
    }

    void ReadScoreFile()
    {
        //have lines be loaded into a list, then loop and break off score and playerName for each entry
        StreamReader sr = File.OpenText(filepath);
            // Splitting on '\n' leaves a '\r' on each line, which is trimmed below. Only the first
            // 10 elements are read, so the empty piece after the last newline is not parsed.
            fileLines = sr.ReadToEnd().Split('\n').ToList();
        sr.Close();
        for (int i = 0; i < 10; i++) {
            scores[i] = new HighscoreEntry();
            // The first 10 characters are the score and the name starts at index 11, after the
            // space. For example, "0000001234 ACE\r" gives 1234 and "ACE".
            scores[i].score = int.Parse(fileLines[i].Substring(0, 10));
            scores[i].playerName = fileLines[i].Substring(11,(fileLines[i].Length - 11)).TrimEnd('\r');
        }
    }

    public void ProcessScores(int score)
    {
        ReadScoreFile();
        HighscoreEntry scoreStuff = new HighscoreEntry();
        scoreStuff.score = score;
        scoreStuff.playerName = string.Empty;
        // The new entry starts with an empty name, which the keyboard fills in.
        scores[10] = scoreStuff;
        // A strict comparison, so a score equal to the tenth does not enter the table.
        if (scores[10].score > scores[9].score) {
            ManualSort();
        }
        // IndexOf compares references, so this finds the new entry wherever the sort moved it; in
        // slot 10 it did not rank.
        if (Array.IndexOf(scores, scoreStuff) < 10) {
            for (int i = 0; i < scores.Length; i++)
            {
                if(scores[i].playerName == scoreStuff.playerName && scores[i].score == scoreStuff.score) { //this relieas on there being no two scores being able to match exactly except the default ones
                    spotInHighscores = (i + 1);
                }
            }
            enteringName = true;
            HighlightRow();
            keyboardName.gameObject.SetActive(true);
            DisplayKeyboardName(scoreStuff.playerName);
            DisplayHighscores();
        }
    }
    
    void DisplayHighscores()
    {
        for (int i = 0; i < 10; i++){
            // One underscore is appended as a cursor: "ACE" shows as "ACE_" and an empty name as
            // "_". The score is padded to 9 digits on screen but to 10 in the file.
            highscoreNames[i].text = scores[i].playerName.PadRight((scores[i].playerName.Length+1), '_');
            highscoreScores[i].text = scores[i].score.ToString().PadLeft(9, '0');
        }
    }
    void DisplayKeyboardName(string nm)
    {
        keyboardName.text = nm.PadRight((nm.Length + 1), '_');
    }
    
    void WriteScoresToFile()
    {
        File.WriteAllText(filepath, string.Empty);
        for (int i = 0; i < 10; i++) {
            File.AppendAllText(filepath, (scores[i].score.ToString().PadLeft(10, '0') + " " + scores[i].playerName + "\r\n"));
        }
    }

    public bool HighscoreCheck(int playerScore)
    {
        // Compares against the table in memory, which holds what was last read or edited, and uses
        // the same strict test as ProcessScores.
        if (playerScore > scores[9].score) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// A descending bubble sort over all 11 slots. Each pass shortens the range by one, and the
    /// loop ends after a pass with no swap. Swaps happen only on a strictly smaller score, so a new
    /// score equal to an existing one stays below it.
    /// </summary>
    private void ManualSort()
    {
        bool swapped;
        int i = scores.Length;
        do {
            swapped = false;
            i--;
            for (int j = 0; j < i; j++) {
                if (scores[j].score < scores[j + 1].score) {
                    var tmp = scores[j + 1];
                    scores[j + 1] = scores[j];
                    scores[j] = tmp;
                    swapped = true;
                }
            }
        } while (swapped);
    }
}
