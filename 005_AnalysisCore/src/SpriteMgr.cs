/*
 * Loads sprites from Resources under Sprites/ and caches them. Single sprites, such as game
 * backgrounds, are cached by their path. Pack thumbnails come from atlas assets whose sprites all
 * go into one pool keyed by sprite name, so names must be unique across every atlas loaded. A
 * requested thumbnail triggers an atlas load only when its name is not in the pool yet.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SpriteMgr : Singleton<SpriteMgr>
{
   
    public const string FolderSprites = "Sprites/";
    public const string FolderSprites_GameBg = "GameBg/";
    public const string FolderSprites_PackThumb = "PackThumb/";
    public const string FolderSprite_Item = "Item/";


    Dictionary<string, Sprite> spritePool = new Dictionary<string, Sprite>();
    // pool that stores pack thumb sprite (from atlas)
    Dictionary<string, Sprite> packThumbPool = new Dictionary<string, Sprite>();

    #region for gameBg
    string _curGameBgSetName = string.Empty;
    #endregion
   
    /// <summary>
    /// A missing sprite is logged and returns null without being cached. loadGameBgSprite passes
    /// false by default, so background sprites are loaded again on each call unless a pooled copy
    /// already exists.
    /// </summary>
    Sprite loadSprite(string pathFromResource, bool needAddToPool = true)
    {
        if (!spritePool.ContainsKey(pathFromResource))
        {
            Sprite sprite= Resources.Load(FolderSprites + pathFromResource, typeof(Sprite)) as Sprite;
            if (sprite == null)
            {
                Debug.LogError(FolderSprites+pathFromResource + " does not exists.");
                return null;
            }
            if (needAddToPool)
            {
                spritePool.Add(pathFromResource, sprite);
            }
            return sprite;
        }
        else
        {
            return spritePool[pathFromResource];
        }
    }

    #region gamebg
    public Sprite loadGameBgSprite(string fileName, bool needAddToPool = false)
    {
        string path = FolderSprites_GameBg + fileName;
        return loadSprite(path, needAddToPool);
    }
    #endregion


    #region for pack thumb (from atlas)

    /// <summary>
    /// to fill in packThumb pool of data
    /// </summary>
    private void FillSpriteDataFromAtlas(UnityEngine.Object[] atlasObjects, Dictionary<string, Sprite> targetPool)
    {
        for (int i = 0; i < atlasObjects.Length; i++)
        {
            // The exact type check keeps only the Sprite objects from LoadAll and skips the atlas
            // texture itself.
            if (atlasObjects[i].GetType() == typeof(Sprite))
            {
                if (!targetPool.ContainsKey(atlasObjects[i].name))
                {
                    targetPool.Add(atlasObjects[i].name, atlasObjects[i] as Sprite);
                }
                else
                    Debug.LogError(string.Format("Same name: {0},will not import to Pool!", atlasObjects[i].name));
            }
        }
        // The count covers the whole pool, including earlier atlases, so this error appears only
        // when the pool is still empty.
        if (targetPool.Count <= 0)
            Debug.LogError("图集为空");
    }

    private void LoadMultiSpritesFromAtlasFile(string spriteAtlasFullPath)
    {
        UnityEngine.Object[] packThumbAtlas = Resources.LoadAll(spriteAtlasFullPath);
        FillSpriteDataFromAtlas(packThumbAtlas, packThumbPool);
    }

    public Sprite loadPackThumbAtlasSprite(string spriteAtlasPath, string spriteName,bool multipack)
    {
        string pathFromResource = FolderSprites_PackThumb + spriteAtlasPath;


        // If the name is still missing after a load, the next request loads the same atlas again
        // and logs a duplicate-name error for each sprite already in the pool.
        if (!packThumbPool.ContainsKey(spriteName))
        {
            if (!multipack)
            {
                LoadMultiSpritesFromAtlasFile(FolderSprites + pathFromResource);
            }
            else
            {
                // Numbered atlases are tried as path_1, path_2 and so on until one is missing. For
                // example, atlas "packs" loads Sprites/PackThumb/packs_1 and then packs_2, and
                // stops if packs_3 does not exist.
                int loopId = 1;
                while (true)
                {
                    string newPath = pathFromResource + "_" + loopId.ToString();
                    UnityEngine.Object atlasAsset = Resources.Load(FolderSprites + newPath);
                    if (atlasAsset != null)
                    {
                        UnityEngine.Object[] atlasObjects = Resources.LoadAll(FolderSprites + newPath);
                        FillSpriteDataFromAtlas(atlasObjects, packThumbPool);
                    }
                    else
                        break;

                    loopId++;
                }
            }
        }

        if (packThumbPool.ContainsKey(spriteName))
            return packThumbPool[spriteName];
        else
        {
            Debug.LogError(spriteName + " is not exit");
            // An unknown name falls back to an arbitrary pooled sprite, or null if none is pooled.
            return packThumbPool.Count > 0 ? new List<Sprite>(packThumbPool.Values)[0] : null;
        }
    }
    #endregion



}
