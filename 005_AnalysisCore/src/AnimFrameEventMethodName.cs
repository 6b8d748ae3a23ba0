/*
 * Method names that animation frame events call by string, so clips and scripts share one
 * spelling.
 */
using UnityEngine;


public class AnimFrameEventMethodName
{
    public const string Frame_Event_Progress = "PlayLevelProgressAnim";
    public const string Frame_Event_Exit_Over = "PlayExitAnimOver";
    public const string Frame_Event_PlaySound = "PlaySound";
}
