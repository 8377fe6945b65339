/// <summary>
/// One row of the high-score table. A class, since WriteScore finds the new entry by reference.
/// </summary>
public class HighscoreEntry
{
    public int score;
    public string playerName;
}
