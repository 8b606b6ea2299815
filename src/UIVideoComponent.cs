/*
 * Holds references to the video screen's player, movie texture, buttons, progress slider, time
 * labels, loading object, fade tweens, bar sprites and subtitle display. UIVideo hooks its
 * callbacks to these in InitComponent and drives all of them.
 */
using UnityEngine;
using UnityEngine.Video;

public class UIVideoComponent : MonoBehaviour
{
    public VideoPlayer Video;
    public UITexture Movie;
    public UIButton ButtonDone;
    public UIButton ButtonLock;
    public UIButton ButtonUnlock;
    public UIButton ButtonPlay;
    public UIButton ButtonPre;
    public UIButton ButtonNext;
    public UIButton ButtonScreen;
    public UIButton ButtonSubtitle;
    public UISlider SliderProgressBar;
    public UILabel LabelTotalTime;
    public UILabel LabelCurrentTime;
    public GameObject GameObjectLoading;
    public TweenAlpha TweenAlphaTop;
    public TweenAlpha TweenAlphaBottom;
    public UISprite TextureTopBar;
    public UISprite TextureBottomBar;
    public SubtitleDisplayer Subtitle;
}
