/*
 * Stops the newton sound before playing it, so each hit restarts it.
 */
using UnityEngine;

public class SoundsLikeFunNewton : MonoBehaviour 
{
    public void OnHitNewton()
    {		
        Singleton<AudioMgr>.Get.StopSound("newton");
        Singleton<AudioMgr>.Get.PlaySound("newton", "SoundsLikeFun/");
    }	
}
