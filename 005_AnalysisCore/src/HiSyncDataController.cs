/*
 * Reconciles chosen fields between local save data and the player's data stored through the
 * Facebook service. CompareAndSyncData requests all of the user's server data, and the callback
 * compares each field in turn. A positive CompareFieldData result copies the server value into the
 * local archive, a negative one pushes the local value to the server, and zero leaves both alone.
 * Subclasses supply the field list, the comparison, local reads and writes, and the callback run
 * after the server write.
 */
using System.Collections.Generic;
using SelbeRix.Utils;

public abstract class HiSyncDataController
{
    public abstract void UpdateLocalArchiveData(Dictionary<string, string> data);
    public abstract System.Action<bool> GetCallBackAfterSetServerData();
    public abstract List<string> GetInerestingFields();
    public abstract int CompareFieldData(string field, string serverVal);

    public abstract string GetUserIdInEditor();
    public abstract string GetLocalDataByField(string filed);


    public void CompareAndSyncData()
    {
        List<string> all_fields_interesting = GetInerestingFields();
        if (all_fields_interesting != null && all_fields_interesting.Count > 0)
        {
            string userId = SelbeRix.Facebook.FacebookService.GetUserId();
            SelbeRix.Facebook.FacebookService.GetUserAllFBData(userId, OnNumberTypeDataGet);
        }
    }

    private void OnNumberTypeDataGet(string jsonText)
    {
        // The field list is read again here, so it reflects the subclass state when the reply
        // arrives, not when the request was made.
        List<string> all_fields_interesting = GetInerestingFields();

        if (all_fields_interesting == null || all_fields_interesting.Count == 0)
        {
            return;
        }

        Dictionary<string, string> data_fields_need_changed = new Dictionary<string, string>();
        Dictionary<string, string> data_fields_need_set = new Dictionary<string, string>();

        SelbeRix.Utils.SimpleJSON.JSONNode jsonNode = SelbeRix.Utils.SimpleJSON.JSONNode.Parse(jsonText, true);

        string userId = SelbeRix.Facebook.FacebookService.GetUserId();
        if (jsonNode == null)
        {
            return;
        }

        if (jsonNode["response"] != null && jsonNode["response"].Keys != null)
        {
            foreach (string key in jsonNode["response"].Keys)
            {
                for (int i = 0; i < all_fields_interesting.Count; i++)
                {
                    string filed = all_fields_interesting[i];

                    // Only the entry keyed by the current user id is compared; entries for other
                    // users in the response are skipped.
                    if (key == userId)
                    {
                        string fbCachedDataWithFiled = jsonNode["response"][key][filed].Value;
                        int compare_result = CompareFieldData(filed, fbCachedDataWithFiled);
                        if (compare_result < 0)
                        {
                            string localDataWithFiled = GetLocalDataByField(filed);
                            // Add throws on a duplicate key, so the field list must not repeat a
                            // name.
                            data_fields_need_set.Add(filed, localDataWithFiled);
                        }
                        if (compare_result > 0)
                        {
                            data_fields_need_changed.Add(filed, fbCachedDataWithFiled);
                        }
                    }
                }

            }

        }

        if (data_fields_need_changed.Count != 0)
        {
            // Local data is updated before the server write is started.
            UpdateLocalArchiveData(data_fields_need_changed);
        }
        if (data_fields_need_set.Count != 0)
        {
            SelbeRix.Facebook.FacebookService.SetUserFBData(SelbeRix.Facebook.FacebookService.GetUserId(), data_fields_need_set,
                GetCallBackAfterSetServerData()
                );
        }
    }
}
