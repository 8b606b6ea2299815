/*
 * Shows the stage result screen. SetFinishData shows it and stores the restart and close
 * callbacks. It then compares the score with the stored stage record, saving and uploading a new
 * best, choosing the character sprite and lighting stars. Both buttons run their stored callback
 * and then hide the screen, which destroys it by default, so the next use rebuilds it from the
 * prefab.
 */
using UnityEngine;

public class UIFinish : UIBase<UIFinish>
{
    private UIFinishComponent mComponent;
    //动画层
    private Popup mPopup;

    private EventDelegate.Callback funcRestart;
    private EventDelegate.Callback funcClose;

    protected override void InitComponent()
    {
        mComponent = this.gameObject.GetComponent<UIFinishComponent>();
        mPopup = this.gameObject.GetComponent<Popup>();
        // The popup is opened once, when the components are set up, not on each show.
        mPopup.Open();
        mComponent.ButtonClose.SetCallback(OnClose);
        mComponent.ButtonRestart.SetCallback(OnRestart);
    }

    protected override void OnShow()
    {
        Singleton<UI2D>.Get.SetCameraEventType(UICamera.EventType.UI_3D);
        // Invoke calls the method by its string name, so this must match showMask; the mask turns
        // on 0.2 seconds after showing.
        Invoke("showMask", 0.2f);
    }

    private void showMask()
    {
        mComponent.Mask.SetActive(true);
    }
    //关闭按钮
    public void OnClose()
    {
        if (funcClose != null)
        {
            funcClose();
        }
        Visible = false;
    }

    //再来一次
    public void OnRestart()
    {
        if (funcRestart != null)
        {
            funcRestart();
        }
        Visible = false;
    }

    //设置实施数据
    public void SetFinishData(EventDelegate.Callback restart, EventDelegate.Callback close, float score, bool increment = true)
    {
        // Showing first activates the screen and runs OnShow before the fields are filled.
        Visible = true;
        funcRestart = restart;
        funcClose = close;

        // If the playing stage is not in the stage table, only the show and the stored callbacks
        // take effect.
        if (GameData.DStageData.ContainsKey(GameData.PlayingStageID))
        {
            Statistic.Get.LogEvent((int)EStatistic.FinishGame, GameData.PlayingStageID.ToString(), (int)score);
            TStageData stage = GameData.DStageData[GameData.PlayingStageID];
            {
                string atlasname = string.Empty;
                string spritename = string.Empty;
                bool isgood = false;

                // When increment is true, a lower score is better: with a record of 30, a score of
                // 25 is a new best. When it is false, a higher score is better. An equal score is
                // never a new best.
                if (increment)
                {
                    isgood = score < GameData.GameRecord.GetStageScore(GameData.PlayingStageID, increment);
                }
                else
                {
                    isgood = score > GameData.GameRecord.GetStageScore(GameData.PlayingStageID, increment);
                }
                if (!isgood)
                {
                    mComponent.LabelScore.gameObject.SetActive(true);
                    // FinishText is a format string that receives the rounded score, so 12.6 is
                    // shown as 13.
                    mComponent.LabelScore.text = string.Format(TextConst.S(stage.FinishText), Mathf.RoundToInt(score));
                    atlasname = stage.NormalAtlas;
                    spritename = stage.NormalSprite;
                }
                else
                {
                    mComponent.LabelScore.gameObject.SetActive(false);
                    // The new best is saved before LabelTop is built below, so the top label shows
                    // this score.
                    GameData.GameRecord.SetStageScore(GameData.PlayingStageID, score);
                    atlasname = stage.BestAtlas;
                    spritename = stage.BestSprite;
                    
                    // The score is uploaded only when an OpenID is set, and it is sent rounded.
                    if (!string.IsNullOrEmpty(GameData.OpenID))
                    {
                        WWWForm form = new WWWForm();
                        form.AddField("GameKey", SGSDKConst.GameKey);
                        form.AddField("OpenID", GameData.OpenID);
                        form.AddField("StageID", GameData.PlayingStageID);
                        form.AddField("Score", Mathf.RoundToInt(score));
                        Singleton<NetworkMgr>.Get.Command("uploadstagescore", null, form);
                    }
                }
                
                //加载精灵图
                GameObject prefab = Resources.Load("Sprite/Characters/Prefab/" + atlasname) as GameObject;
                // If the atlas prefab is missing or has no UIAtlas, the character sprite is left
                // unchanged.
                if (prefab != null)
                {
                    UIAtlas atlas = prefab.GetComponent<UIAtlas>();
                    if (atlas != null)
                    {
                        mComponent.SpriteCharacter.atlas = atlas;
                        mComponent.SpriteCharacter.spriteName = spritename;
                    }
                }

                mComponent.LabelTop.text = string.Format(TextConst.S(stage.BestText), Mathf.RoundToInt(GameData.GameRecord.GetStageScore(GameData.PlayingStageID, increment)));
                //星星初始化
                if (stage.Stars != null)
                {
                    // Loops up to the shorter of the star objects and the stage thresholds.
                    for (int i = 0, max = Mathf.Min(mComponent.UIStars.Length, stage.Stars.Length); i < max; i++)
                    {
                        if (increment)
                        {
                            // With thresholds {30,45,60} and a score of 40, star 0 stays off and
                            // stars 1 and 2 light.
                            mComponent.UIStars[i].SetActive(score <= stage.Stars[i]);
                        }
                        else
                        {
                            mComponent.UIStars[i].SetActive(score >= stage.Stars[i]);
                        }
                    }
                }
            }
        }
    }
}
