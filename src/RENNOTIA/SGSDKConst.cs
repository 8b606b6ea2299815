/*
 * Editor-creatable asset that stores a game key and a game secret as serialized strings.
 */
namespace RENNOTIA
{
    using UnityEngine;

    [CreateAssetMenu(menuName = "BuildSetting/SGSDKConst")]
    [System.Serializable]
    public class SGSDKConst : ScriptableObject
    {
        public string GameKey;
        public string GameSecret;       
    }
}
