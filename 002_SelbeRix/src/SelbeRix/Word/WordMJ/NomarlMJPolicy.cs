/*
 * Lays one key's characters onto consecutive template tiles starting at a given index, marks the
 * first as the entrance, and adds each one to the map as content through ExtendMapInfo.
 */
using System;
using System.Linq;
using UnityEngine;

namespace SelbeRix.Word.WordMJ
{
    public class NomarlMJPolicy : IAddContentPolicy
    {
        /// <summary>
        /// 地图添加关卡
        /// </summary>
        /// <param name="mapInfo">关卡信息</param>
        /// <param name="key">钥匙</param>
        /// <param name="addIndexTemplate">模板中的起始位置</param>
        /// <param name="mapTemplate">地图模板</param>
        public void AddContent(MapInfo mapInfo, KeyInfo key, int addIndexTemplate, TileInfo[] mapTemplate)
        {
            for (int j = 0; j < key.UnitIds.Length; j++)
            {
                try
                {
                    TileInfo tile = null;
                    // Key characters take tiles addIndexTemplate, addIndexTemplate+1 and so on, so
                    // a three-character key at index 5 uses tiles 5, 6 and 7. An index past the
                    // template's end throws and is logged below, and only that character is
                    // skipped.
                    tile = mapTemplate[addIndexTemplate + j];
                    ContentInfo content = new ContentInfo();
                    content.X = tile.X;
                    content.Y = tile.Y;
                    if (j == 0)
                    {
                        // Only the first character is an entrance; the rest keep whatever TypeId a
                        // new ContentInfo has.
                        content.TypeId = (int)TypeContent.Entrance;//入口
                    }
                    content.UnitId = key.UnitIds[j];
                    // The content id is derived from the key's index and the character's position
                    // within the key.
                    content.id = WordMJTools.GetContentId(key.Index, j);
                    ExtendMapInfo.AddContentToTileInfo(mapInfo, tile, content);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }
    }
}
