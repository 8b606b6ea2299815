/*
 * On Awake, caches the attached Text and chooses "zh-TW" for Traditional Chinese systems,
 * otherwise "zh-Hans".
 */
using UnityEngine;
using UnityEngine.UI;

public class SGConstText : MonoBehaviour {

    Text textBlock;

    public string localisationKey;

    void Awake () {
        textBlock = GetComponent<Text>();

        string LanguageToUse = "zh-Hans";
        if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
            LanguageToUse = "zh-TW";
    }
}
