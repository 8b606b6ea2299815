using UnityEngine;

///<Summary>
/// 窗口名称 方便声明
///</Summary>
public enum WindowName
{
    /// <summary>
    /// Values count up from 0 in order; append new windows at the end.
    /// </summary>
    Win_MainMenu, 
    Win_GameMenu,
    Win_Board, 
    Win_GameOver,
}
