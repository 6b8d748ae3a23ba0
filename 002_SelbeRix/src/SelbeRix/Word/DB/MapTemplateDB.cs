using System;
using System.Collections.Generic;
using System.Linq;
using SelbeRix.Word.WordMJ;
using UnityEngine;

namespace SelbeRix.Word.DB
{
    /// <summary>
    /// Board templates for shuffles, read once from Resources/WordGameData/MapTemplateJson.
    /// Each template's Path is "x,y|x,y|..."; consecutive tiles are hex neighbours, so words laid
    /// back to back along it can each be traced.
    /// </summary>
    public static class MapTemplateDB
    {
        private const string TemplateFile = "WordGameData/MapTemplateJson";

        private static List<WordMJTemplateData> _templates;

        [Serializable]
        private class MapTemplateJson
        {
            public int MapX;
            public int MapY;
            public int MapId;
            public int Grade;
            public int MapPahtId;
            public string Path;
        }

        [Serializable]
        private class MapTemplateList
        {
            public List<MapTemplateJson> templateList;
        }

        /// <summary>
        /// Loads the templates on the first call only. Call on the main thread: shuffles read
        /// them from worker threads.
        /// </summary>
        public static void Init()
        {
            if (_templates != null)
            {
                return;
            }
            var list = JsonUtility.FromJson<MapTemplateList>(Resources.Load<TextAsset>(TemplateFile).text);
            _templates = list.templateList.Select(t => new WordMJTemplateData
            {
                MapX = t.MapX,
                MapY = t.MapY,
                MapId = t.MapId,
                Grade = t.Grade,
                MapPahtId = t.MapPahtId,
                Map = t.Path.Split('|').Select(xy => xy.Split(','))
                    .Select(xy => new TileInfo { X = int.Parse(xy[0]), Y = int.Parse(xy[1]) }).ToArray()
            }).ToList();
        }

        /// <summary>
        /// A random template of this map and grade, or null when there is none.
        /// </summary>
        public static WordMJTemplateData GetTemplateDataRandom(int mapX, int mapY, int mapId, int grade)
        {
            var matches = _templates.FindAll(t => t.MapX == mapX && t.MapY == mapY && t.MapId == mapId && t.Grade == grade);
            return matches.Count > 0 ? matches[WordMJTools.random.Next(0, matches.Count)] : null;
        }
    }
}
