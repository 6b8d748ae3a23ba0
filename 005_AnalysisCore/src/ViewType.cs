/*
 * Serializable view kinds; eNone is 0, and the others count up from 1 to 3.
 */
using System;

[Serializable]
public enum ViewType
{ 
    eNone = 0, 
    eScreen,  
    eDialog,   
    eTutorial,  
}
