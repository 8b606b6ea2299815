using UnityEngine;

/// <summary>
/// The device language on iOS; other builds answer the system language Unity reports.
/// </summary>
public static class IOS_Language
{
    public static SystemLanguage GetCurLanguage()
    {
        return Application.systemLanguage;
    }
}
