/*
 * Serializable background choice with fixed values 0 to 2; Current is the default.
 */
using System;

[Serializable]
public enum GameBgType
{
    Current = 0,
    Top = 1,
    Daily = 2
}
