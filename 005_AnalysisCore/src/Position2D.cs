/*
 * Nine placements, bottom row to top and left to right, valued 0 to 8.
 */
using UnityEngine;

/// <summary>
/// 这些是方位的定义
/// </summary>
public enum Position2D
{
    DownLeft, DownMiddle, DownRight, MiddleLeft, Middle, MiddleRight, UpLeft, UpMiddle, UpRight
}
