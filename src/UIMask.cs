using UnityEngine;

/// <summary>
/// UI class handler for Mask
/// </summary>
public class UIMask : UIBase<UIMask> 
{

}
