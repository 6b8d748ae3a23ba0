/*
 * Holds the shared key names and result codes for the Hashtables passed between screens and
 * dialogs, such as "to" and "from". TransmitVO bundles such a table with an optional callback. Its
 * table starts non-null, so new instances can be written to at once.
 */
using System;
using System.Collections;

public class TransmitKeyValue
{
    public const string KEY_ID = "id";
    public const string KEY_TYPE = "type";
    public const string KEY_TAG = "tag";
    public const string KEY_COUNT = "count";
    public const string KEY_FROM = "from";
    public const string KEY_TO = "to";
    public const string KEY_RESULT = "result";
    public const string KEY_REWARD = "reward";
    public const string KEY_SOURCE = "source";
    public const string KEY_OBJ = "obj";
    public const string KEY_TITLE = "title";
    public const string KEY_CONTENT = "content";
    public const string KEY_ISTOPLEVEL = "is_top_level";

    /// <summary>
    /// Result codes: 0 for success, 1 for failure, 2 for cancel.
    /// </summary>
    public const int VALUE_SUCCESS = 0;
    public const int VALUE_FAILED = 1;
    public const int VALUE_CANCEL = 2;

}

public class TransmitVO
{
    public Hashtable hashTable = new Hashtable();
    public Action<Hashtable> callBack = null;
}
