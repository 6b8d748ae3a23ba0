/*
 * Serializable background music choice: InGame (0) or OutGame (1).
 */
using System;

[Serializable]
public enum GameBGMType
{
    InGame = 0,
    OutGame = 1
}
