/*
 * Holds inspector references for the game and video screen: the music name, panel, parent-center,
 * video, game and face buttons, face and video sprites, home group and a name label, all read by
 * UIGameAndVideo.
 */
using UnityEngine;

public class UIGameAndVideoComponent : MonoBehaviour
{
    public string BGM;
    public UIPanel Panel;
    public UIButton ButtonParentCenter;
    public UIButton ButtonVideo;
    public UIButton ButtonGame;
    public UIButton ButtonFace;
    public UISprite SpriteFace;
    public GameObject HomeGroup;
    public UISprite SpriteVideo;
    public UILabel LabelName;
}
