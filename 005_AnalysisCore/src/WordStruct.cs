/*
 * Upper-cased word record with an id, a frequency rank and a frequency value. It can render itself
 * as database column values in the order of db_cols and report whether it fits the game's word
 * rules.
 */
using System;
using Facebook.Unity;
using SelbeRix.Analytics.GTA;
using SelbeRix.Common;
using SelbeRix.Facebook;
using SelbeRix.Utils.SimpleJSON;
using UnityEngine;

public class WordStruct
{
    public const string db_field_id = "id";
    public const string db_field_word = "word";
    public const string db_field_frequency = "frequency";
    public const string db_field_rank = "rank";
    public const string db_field_length = "length";
    public int id;
    public string word = string.Empty;
    public int frequency_rank;
    public float frequency_value;
    /// <summary>
    /// Column order matches db_values: rank, word, frequency, length.
    /// </summary>
    public static string[] db_cols = { db_field_rank, db_field_word, db_field_frequency, db_field_length };

    public WordStruct(string word, int id)
    {
        // ToUpper uses the current culture, and a null word throws here.
        this.word = word.ToUpper();
        this.id = id;
    }

    public WordStruct(string word, int rank, float frequency)
    {
        this.word = word.ToUpper();
        this.frequency_rank = rank;
        this.frequency_value = frequency;
    }

    public string[] db_values
    {
        // Only the word is wrapped in single quotes, as a text literal in the value list.
        get { return new string[] { frequency_rank.ToString(), "'" + word + "'", frequency_value.ToString(), word_length.ToString() }; }
    }

    public int word_length
    {
        get { return word.Length; }
    }

    public bool isEffectInGame
    {
        get
        {
            // Accepts 2 to 10 characters, all in A-Z. "CAT" passes, "DON'T" fails on the
            // apostrophe, and letters outside A-Z fail even after ToUpper.
            if (word_length < 2 || word_length > 10)
            {
                return false;
            }
            for (int i = 0; i < word_length; i++)
            {
                if (word[i] < 'A' || word[i] > 'Z')
                {
                    return false;
                }
            }
            return true;
        }
    }

    public string ToConsoleString()
    {
        return word + "  " + frequency_rank + "  " + frequency_value;
    }
}
