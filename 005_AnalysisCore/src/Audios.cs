/// <summary>
/// 音效资源类型
/// 
/// 与文件名映射关系
/// </summary>
public enum Audios
{

	/** 按钮 */
	anniu = 1,

    /** 背景音乐拼图界面 */
    bgm_pg = 10,
    /** 主界面背景音 */
    bgm_outside = 11,

    clue = 20,

    /// <summary>
    /// combo1 to combo4 are contiguous, 30 to 33.
    /// </summary>
    combo1 = 30,
    combo2 = 31,
    combo3 = 32,
    combo4 = 33,
    // 得到一个花蝴蝶
    extra_word = 40,
    /** 通关 */
    guoguan = 50,
    /** 提示 */
    hint = 60,
    /// <summary>
    /// Values run 70 to 80 without gaps, so huaci_n is 69 + n; huaci_5 is 74.
    /// </summary>
    huaci_1 = 70,
    huaci_2 = 71,
    huaci_3 = 72,
    huaci_4 = 73,
    huaci_5 = 74,
    huaci_6 = 75,
    huaci_7 = 76,
    huaci_8 = 77,
    huaci_9 = 78,
    huaci_10 = 79,
    huaci_11 = 80,
    /** 滑词正确 */
    huaci_zhengque = 90,
    /** 滑词错误 */
    huaci_cuowu = 100,
    /** 交标 */
    jiaobiao_01 = 110,
    /** 交标 */
    jiaobiao_02 = 120,
    // 金币飞动
    jinbi = 130,
    // 换一换1
    shuffle1 = 140,
    // 换一换2
    shuffle2 = 141,
    /** 弹窗 */
    tanchuang = 150,

	start_level = 160,

	jiesuan_taiyang = 161,

    minigame_right = 200,
    minigame_wrong = 201,
    minigame_success = 202,
}
