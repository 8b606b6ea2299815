using UnityEngine;
/// <summary>
/// 回调参数
/// </summary>
/// <param name="extraInfo">附加参数</param>
public delegate void ObjCallback(object extraInfo = null);
