/*
 * Shows and removes a loading overlay through static calls routed to the last LoadingMgr to run
 * Awake. ShowLoading instantiates the prefab from Resources once, and CancelLoading destroys it,
 * so the next show loads it again.
 */
using UnityEngine;

public class LoadingMgr : MonoBehaviour
{
    public GameObject loading;//加载页面

    public const string loadingPrefabPath = "Prefabs/Dialogs/LoadingDialog";

    static LoadingMgr instance;
    void Awake()
    {
        instance = this;
    }

    public static void ShowLoading()
    {
        if (instance.loading == null)
        {
            GameObject prefab = Resources.Load(loadingPrefabPath) as GameObject;
            if (prefab)
            {               
                instance.loading = Instantiate(prefab, instance.transform, false);
            }
        }
        else
        {
            instance.loading.SetActive(true);
        }
    }
    public static void CancelLoading()
    {
        if (instance.loading)
        {
            Destroy(instance.loading);
        }
    }
}
