/*
 * Chooses and starts background music by GameBGMType, falling back to a default clip when the
 * chosen one cannot be loaded from Resources. The static curBgmName remembers the last track
 * requested, so asking again for the track already recorded does nothing. The in-game choice
 * currently resolves to the default name.
 */
using UnityEngine;
using SelbeRix.Utils;

public class GameBGMMgr {

    private const string DEFAULT_BGM_NAME = "bgm_bd_1";


    /// <summary>
    /// Last track name handed to playback; IsSameMusicPlaying updates it, and it starts as null so
    /// the first request always plays.
    /// </summary>
    private static string curBgmName = null;


    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="type"></param>
    /// <param name="loop"></param>
    public static void PlayMusic(GameBGMType type, bool loop = true) {
        string musicName = null;

        switch (type) {
            case GameBGMType.InGame:
                musicName = GetCurMusicName();
                break;
            case GameBGMType.OutGame:
                musicName = Audios.bgm_outside.ToString();
                break;
            default:
                break;
        }

        // An unknown type leaves musicName null, which then fails the Resources check and falls
        // back to the default track.
        musicName = GetSafeAudioName(musicName);

        // 相同音乐在播放的话，不需要重新播放
        if (!IsSameMusicPlaying(musicName)) {
            // Passing curBgmName works because IsSameMusicPlaying has just set it to musicName
            // when the names differ.
            AudioUtils.PlayMusic(curBgmName, loop);
        }
    }

    /// <summary>
    /// 播放背景音乐(淡入)
    /// </summary>
    /// <param name="type"></param>
    /// <param name="loop"></param>
    /// <param name="delayTime"></param>
    public static void PlayMusicFadein(GameBGMType type, bool loop = true, float delayTime = 0.7f) {
        string musicName = null;
        switch (type) {
            case GameBGMType.InGame:
                musicName = GetCurMusicName();
                break;
            case GameBGMType.OutGame:
                musicName = Audios.bgm_outside.ToString();
                break;
            default:
                break;
        }

        musicName = GetSafeAudioName(musicName);
        // 相同音乐在播放的话，不需要重新播放
        if (!IsSameMusicPlaying(musicName)) {
            AudioUtils.PlayMusicFadein(musicName, loop, delayTime);
        }
    }

    /// <summary>
    /// 获取安全的资源名，避免音乐文件被删除后无法播放
    /// </summary>
    /// <param name="musicName"></param>
    /// <returns></returns>
    private static string GetSafeAudioName(string musicName) {
        if (IsAudioResourceExist(musicName)) {
            return musicName;
        }
        else {
            return DEFAULT_BGM_NAME;
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////
    #region Audio判断

    /// <summary>
    /// 音乐是否存在（Resources资源是否存在）
    /// </summary>
    /// <param name="musicName"></param>
    /// <returns></returns>
    private static bool IsAudioResourceExist(string musicName) {
        // Looks for an AudioClip under an "Audios/" folder in Resources; a null result means the
        // clip is missing.
        return Resources.Load<AudioClip>("Audios/" + musicName) != null;
    }

    /// <summary>
    /// 当前播放音乐与预想播放的是否一致
    /// </summary>
    /// <param name="musicName"></param>
    /// <returns></returns>
    private static bool IsSameMusicPlaying(string musicName, bool autoSetOnDifferent = true) {
        // With autoSetOnDifferent true, the name is recorded before playback starts, so a later
        // request for the same name is skipped.
        if (curBgmName != musicName) {
            if (autoSetOnDifferent) {
                curBgmName = musicName;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获取当前音乐Name
    /// </summary>
    /// <returns></returns>
    private static string GetCurMusicName() {
        return DEFAULT_BGM_NAME;
    }
    #endregion
}
