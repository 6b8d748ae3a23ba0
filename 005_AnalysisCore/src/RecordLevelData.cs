/*
 * Serializable save records for level progress. RecordLevelData keeps the current and highest
 * level numbers, flags for the top level, and a nested RecordTopLevelData holding that level's
 * content text, found words, timings, auto-shuffle count, extra clue words and reward list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
[Serializable]
public class RecordTopLevelData
{
    public string topLevelContent = "{}";
    public List<string> foundWordList = new List<string>();
    public float levelDuration = 0;
    public float levelDurationBeforePass = 0;
    public int shuffleCountByAuto = 0;
    public int extraWordCount = 0;   //用户使用线索额外下发的单词数量
    public List<int> rewardContentList = new List<int>();
}

[Serializable]
public class RecordLevelData
{
    public int curLevel = 1;  // 用第二种模式的算法之后，需要保存
    public int topLevel = 1;  // 只保存关卡号

    public RecordTopLevelData topLevelData = new RecordTopLevelData();

    public bool isTopLevelLoaded = false; 
    public bool isTopLevelUsedClue = false;  //是否使用过单词线索，生成该关卡内容时会用到
    public string wordSDKVersion;
}
