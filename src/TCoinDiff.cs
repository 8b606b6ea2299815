using UnityEngine;

/// <summary>
/// handler for TCoinDiff
/// </summary>
public class TCoinDiff
{// Coin difference data
    /// <summary>
    /// World position that the coin difference starts from.
    /// </summary>
    public Vector3 WorldStartPoint;
    public UIMenuAnimation.ERes Res;
    /// <summary>
    /// Amount of the difference; zero by default.
    /// </summary>
    public int DiffValue = 0;
}
