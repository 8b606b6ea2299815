using UnityEngine;
using DG.Tweening;

/// <summary>
/// Animation layer of a popup screen (UIFinish, UIMessage, UINext, UISetting): Open pops the
/// screen in from nothing, Close hides the screen through its UIBase.
/// </summary>
public class Popup : MonoBehaviour
{
    private const float OPEN_TIME = 0.2f;

    public void Open()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, OPEN_TIME);
    }

    /// <summary>
    /// The screen is hidden at once, so a callback run after Close sees it closed.
    /// </summary>
    public void Close()
    {
        GetComponent<IUIBase>().Close();
    }
}
