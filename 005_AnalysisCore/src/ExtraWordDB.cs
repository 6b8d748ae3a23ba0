using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bonus-word dictionary: upper-case English words, one per line, in the text resource
/// WordGameData/ExtraWordList. Read once, on the first check.
/// </summary>
public static class ExtraWordDB
{
    private const string ExtraWordListFile = "WordGameData/ExtraWordList";

    private static HashSet<string> s_wordSet;

    public static bool CheckExtraWord(string upperWord)
    {
        if (s_wordSet == null)
        {
            s_wordSet = new HashSet<string>();
            TextAsset textAsset = Resources.Load<TextAsset>(ExtraWordListFile);
            if (textAsset != null)
            {
                foreach (string line in textAsset.text.Split('\n'))
                {
                    string word = line.Trim();
                    if (word.Length > 0)
                    {
                        s_wordSet.Add(word);
                    }
                }
            }
            else
            {
                Debug.LogError("error in loading extra word list: " + ExtraWordListFile);
            }
        }

        return s_wordSet.Contains(upperWord);
    }
}
