/*
 * Displays one picture and broadcasts it as the selected image when chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageItem : MonoBehaviour
{
    public Image image;

    public void SetData(Sprite sprite)
    {
        image.sprite = sprite;
        image.preserveAspect = true;
    }

    public void SelectImage()
    {
        // Sends the sprite currently shown, whatever SetData last assigned.
        EventDispatcher.SendEvent(EventName.GameSelectImage, image.sprite);
    }
}
