/*
 * Stores a name and score pair, with public fields and a parameterless constructor so it can be
 * serialized like Profile.
 */
using UnityEngine;

[System.Serializable]
public class TopScore
{
    public string name;
    public int score;

    /// <summary>
    /// An unset entry shows the name "Empty" with a score of 0.
    /// </summary>
    public TopScore()
    {
        name = "Empty";
        score = 0;
    }

    public TopScore(string changeName, int changeScore)
    {
        name = changeName;
        score = changeScore;
    }
    public string GetName()
    {
        return name;
    }

    public void SetName(string changeName)
    {
        name = changeName;
    }

    public int GetScore()
    {
        return score;
    }

    public void SetScore(int value)
    {
        score = value;
    }
}
