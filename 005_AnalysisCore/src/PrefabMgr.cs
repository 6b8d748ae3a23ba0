/*
 * Loads prefabs from Resources under Prefabs/ and caches them by name. The screen, dialog and item
 * helpers add their subfolder and go through loadPrefab, so their cache key includes the
 * subfolder. Level prefabs use a separate cache, which cleanLevelPrefab empties all at once.
 */
using System.Collections.Generic;
using UnityEngine;
using SelbeRix.Utils;

public class PrefabMgr : Singleton<PrefabMgr>
{
    public const string FolderPrefabs = "Prefabs/";
	public const string FolderPrefabs_Screen = "Screens/";
    public const string FolderPrefabs_Dialog = "Dialogs/";
	public const string FolderPrefabs_Item = "Items/";

    Dictionary<string, GameObject> prefabPool = new Dictionary<string, GameObject>();
    Dictionary<string, GameObject> levelPrefabPool = new Dictionary<string, GameObject>();

    public GameObject loadPrefab(string prefabString , bool needAddToPool = true)
    {
        // A missing prefab is logged and returns null without being cached, so each later call
        // tries Resources.Load again. With needAddToPool false the prefab is returned uncached,
        // yet a name that an earlier call already cached is still served from the pool.
        if (!prefabPool.ContainsKey(prefabString))
        {
            GameObject prefab = Resources.Load(FolderPrefabs +prefabString, typeof(GameObject)) as GameObject;
            if (prefab == null)
            {
                Debugger.LogDError( FolderPrefabs +prefabString + " does not exists.");
                return null;
            }
            if (needAddToPool)
            {
                prefabPool.Add(prefabString, prefab);
            }
            return prefab;
        }
        else
        {
            return prefabPool[prefabString];
        }
    }

    public GameObject loadScreenPrefab(string prefabName, bool needAddToPool = false)
	{
		string path = FolderPrefabs_Screen + prefabName;
		return loadPrefab(path, needAddToPool);
	}

    public GameObject loadDialogPrefab(string p_prefabName, bool needAddToPool = false)
    {
        string path = FolderPrefabs_Dialog + p_prefabName;
        return loadPrefab(path, needAddToPool);
    }
	
    public GameObject loadItemPrefab(string p_prefabName, bool needAddToPool = false)
    {
        string path = FolderPrefabs_Item + p_prefabName;
        return loadPrefab(path, needAddToPool);
    }
 
    public GameObject loadLevelPrefab(string p_prefabName)
    {
        // This is the same Screens/ path as loadScreenPrefab, but the result is always cached in
        // the level pool, so the two caches can hold the same asset separately.
        string path = FolderPrefabs_Screen + p_prefabName;
        if (!levelPrefabPool.ContainsKey(path))
		{		    
            GameObject prefab = Resources.Load(FolderPrefabs + path, typeof(GameObject)) as GameObject;
            if (prefab == null)
            {
                Debugger.LogDError("Prefab \"" + path + "\" does not exists.");
                return null;
            }
            levelPrefabPool.Add(path, prefab);
            return prefab;
        }
        else
        {
            return levelPrefabPool[path];
        }
    }

    public void cleanLevelPrefab()
    {
        if (levelPrefabPool.Count > 0)
        {
            levelPrefabPool.Clear();
            Resources.UnloadUnusedAssets();
        }
    }
	
	/// <summary>
	/// The name must be the key that was given to loadPrefab, for example Screens/Main for
	/// loadScreenPrefab("Main"). Unloading runs even when nothing was removed.
	/// </summary>
	public void cleanMaterial(string name)
    {
        if (prefabPool.ContainsKey(name))
        {
            prefabPool.Remove(name);
        }
        Resources.UnloadUnusedAssets();
    }
}
