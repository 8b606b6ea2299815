/*
 * Holds the button and name label for one video channel entry.
 */
using UnityEngine;

public class VideoChannelComponent : MonoBehaviour {

    public UIButton ButtonChannel;
    public UILabel LabelChannelName;
}
