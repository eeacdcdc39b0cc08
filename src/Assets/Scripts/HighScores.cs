using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// This is used mostly to transform the player's score into serializable data which can then be uploaded into a local file to allow saves.
/// </summary>
[System.Serializable]
public struct ScoreSave
{
    public string tag;
    public int points;
    public ScoreSave(string t, int p)
    {
        tag = t;
        points = p;
    }
}

/// <summary>
/// This is the class that actually takes scores and serializes them. Please look at the documentation of C# to see what a serializable class is.
/// </summary>
[System.Serializable]
public class HighScores
{
    //contains all the scores
    public List<ScoreSave> scores = new List<ScoreSave>();

    /// <summary>
    /// Checks if the score is better than any of the 5 recorded highscores.
    /// </summary>
    /// <param name="score">The player's score</param>
    /// <param name="index">To be used as a sort of "out" in C++. It will return the position of the score if it's current position is not the last one.
    /// It will return -1 if the player's score is lesser than any of the 5 highscores.</param>
    /// <returns></returns>
    public bool IsScoreBetter(int score, out int index)
    {
        //loops from the best score down through the list of scores
        for(int i = 0; i < scores.Count; i++)
        {
            //returns if player's score is greater than any of the scores in the list
            if (scores[i].points < score)
            {
                // The list is expected in descending order. A score equal to an entry goes below
                // it, since only a strictly lower entry is displaced.
                index = i;
                return(true);
            }
        }
        //returns if the list is of less than 5 scores
        if(scores.Count < 5)
        {
            // With fewer than 5 entries, any score qualifies. For example, if 3 entries all beat
            // it, it goes at index 3.
            index = scores.Count;
            return (true);
        }
        //returns if the score is not better than any of the 5 highscores
        index = -1;
        return(false);
    }

    /// <summary>
    /// Removes the last score and adds a new one to the list.
    /// The index determines the position in which the new score will be at in the list.
    /// </summary>
    /// <param name="tag"></param>
    /// <param name="score"></param>
    /// <param name="index"></param>
    public void PlaceScore(string tag, int score, int index)
    {
        //puts the new score in place
        scores.Insert(index, new ScoreSave(tag, score));
        //removes the fifth score since only 5 highscores are supported
        if (scores.Count > 5)
        {
            // After inserting into a full list there are 6 entries. The one at index 5, the
            // lowest, is dropped.
            scores.RemoveAt(5);
        }
        //saves the scores to a file
        Save(this);
    }

    /// <summary>
    /// Attempts to load a save. If this class does not exist or can't be loaded for whatever reason it will return a new save instance.
    /// </summary>
    /// <returns></returns>
    public static HighScores Load()
    {
        //when there are no saves return an instance of this class.
        if (File.Exists("saves") == false)
        {
            return (new HighScores());
        }

        // "saves" is a relative path, so it resolves against the process's current working
        // directory.
        using (StreamReader save = new StreamReader(new FileStream("saves", FileMode.Open)))
        {
            //Convert the saved text to a HighScores; if that fails a new empty HighScores object is returned
            try
            {
                return (JsonUtility.FromJson<HighScores>(save.ReadToEnd()));
            }
            catch (System.Exception)
            {

                return (new HighScores());
            }
        }
    }

    /// <summary>
    /// JsonUtility writes only the public serializable fields, which here is the scores list.
    /// </summary>
    public static void Save(HighScores hs)
    {
        //Opening and closing files is dangerous so a try/catch block is used to ensure no crashes happen.
        using (StreamWriter save = new StreamWriter(new FileStream("saves", FileMode.Create)))
        {
            //try to serialize the data in a file. If it fails then the highscores will be lost.
            try
            {
                save.Write(JsonUtility.ToJson(hs));
            }
            catch (System.Exception)
            {

            }
        }
    }
}
