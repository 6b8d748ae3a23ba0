/*
 * Serializable records for a level bank. LevelList wraps a list of LevelInfoJson entries with
 * header fields. LevelInfoJson holds one level's ids, map size and theme, with its contents, keys
 * and reverse index kept as text, filled either by a serializer or from a split row of strings.
 */
using System;
using System.Collections.Generic;

namespace SelbeRix.Word
{

    /// <summary>
    /// 关卡对象列表
    /// </summary>
    [Serializable]
    public class LevelList
    {
        public string GameName;
        public string Version;
        public string CreateTime;
        public string UpdateMessage;
        public List<LevelInfoJson> levelList;

        public LevelList()
        {
            this.GameName = "七巧板题库";
            Version = "WordMJ_1.1.0";
            // Stamped with the local time, formatted by the current culture, when the object is
            // built.
            CreateTime = DateTime.Now.ToString();
            UpdateMessage = "";
            levelList = new List<LevelInfoJson>();
        }
    }

    /// <summary>
    /// 关卡对象
    /// </summary>
    [Serializable]
    public class LevelInfoJson
    {
        public int Id;
        public int MapX;
        public int MapY;
        public int MapId;
        public int ThemeId;
        public string ThemeName;
        public string LevelMapContents;//地图内容 以,。〈〉标识内容
        public string LevelKeyContentIds;//关卡内的成词块(unitId unitId,unitId unitId unitId,...)以;；间隔块 以,，间隔成词内容
        public string ReverseKeyIndex;//表示下标

        public LevelInfoJson()
        {

        }
        public LevelInfoJson(string[] info)
        {
            // A null or empty row leaves every field at its default. Any other row needs at least
            // nine entries, with numbers at positions 0, 1, 3, 4 and 5, or the constructor throws.
            if (info != null && info.Length > 0)
            {
                this.Id = int.Parse(info[0]);
                this.ThemeId = int.Parse(info[1]);
                this.ThemeName = info[2];
                this.MapX = int.Parse(info[3]);
                this.MapY = int.Parse(info[4]);
                this.MapId = int.Parse(info[5]);
                // The literal text null in the two content fields is replaced with 0 before it is
                // stored.
                this.LevelMapContents = info[6].Replace("null", "0");
                this.LevelKeyContentIds = info[7].Replace("null", "0");
                this.ReverseKeyIndex = info[8].Trim();
            }
        }
    }
}
