/*
 * Animation settings tuned in the inspector and held on a singleton component. They cover easing
 * types, curves, delays, durations, colors and audio test values for character buttons, hints, win
 * stars and cancel effects. Values set on the scene object replace the field initialisers.
 */
using UnityEngine;
using DG.Tweening;

public class GameTween : MonoSingleton<GameTween>
{
    public Ease character_button_init_easetype;
    
    public AnimationCurve character_button_init_curve;

    public float character_button_init_delay = 0.5f;
    
    public float character_button_init_dur = 0.3f;

    public float character_button_init_time_interval = 0.0f;
    
    public int character_button_init_frame_interval = 0;
    
    public float character_button_fall_time = 0.6f;

    public float character_button_tohint_scale = 1.1f;
    
    public float character_button_tohint_dur = 0.4f;

    public AnimationCurve character_button_tohint_anim;

    public AnimationCurve win_main_star;


	public Color CharacterButtonUnpressedColor;

	public Color CharacterButtonPressedColor;

	public AnimationCurve CharacterButtonStartTween;

    public AnimationCurve CBToHpPosCur;

    public AnimationCurve CBToHpScaCur;

    public AnimationCurve CBFallCur;

    public AnimationCurve CBOnCancelCur;

    /// <summary>
    /// Starts as fully transparent white.
    /// </summary>
    public Color CoverInitColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);

    public float hint_to_answer_delay = 0.6f;

    public float hint_to_answer_interval = 0.06f;

    public float CBOnCancelTime = 0.06f;

    public int test_char_init_audio = 0;
    public int test_char_init_audio_interval = 0;

    public string normal_button_audio;

    public AnimationCurve custom_ease_out_back;
}
