/*
 * Drives the tutorial overlay: it places itself under a given parent and switches the background
 * and hint between plain containers and depth-ordered UIPanels. It also shows one of four hand
 * prompts and sets hint text by step. Progress is saved as a list of trues in
 * GameData.UITutorialFlag, and TutorialFunction.IsTutorial compares its count with
 * UITutorialStep.Count. OnSlideEnd passes the hand's call on to the lobby video component.
 */
using UnityEngine;

public class UITutorial : UIBase<UITutorial>
{
    private UITutorialComponent mComponent;

    /// <summary>
    /// Last step given to setHintText; InitText reapplies it so the label text can be rebuilt for
    /// that step.
    /// </summary>
    private int mTutorialStep;

    public UITutorial() { }

    public int BGDepth 
    {
        get { return mComponent.BG.depth; } 
    }

    public bool EnableBGCollider
    {
        get { return mComponent.BoxColliderBG.enabled; }
        set { mComponent.BoxColliderBG.enabled = value; }
    }

    protected override void InitComponent()
    {
        mComponent = gameObject.GetComponent<UITutorialComponent>();
    }

    protected override void InitText()
    {
        // Skips when no UITutorialComponent has been found, since setHintText writes to its label.
        if (mComponent == null)
            return;

        setHintText(mTutorialStep);
    }

    public void SetParent(Transform parent)
    {
        // Made visible before reparenting; local position and scale are then reset, so the overlay
        // sits at the parent's origin at unit scale whatever transform it had before.
        Visible = true;
        transform.SetParent(parent);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    public void SetTutorialPanel(int flag)
    {
        // Each layout enables the background collider and moves BG and LabelHint under whichever
        // container is active, so they show and hide with it; flags other than 0 to 2 change
        // nothing.
        switch(flag)
        {
            case 0:
                mComponent.BoxColliderBG.enabled = true;
                mComponent.PanelBG.gameObject.SetActive(false);
                mComponent.NormalBG.SetActive(true);
                mComponent.BG.transform.SetParent(mComponent.NormalBG.transform);
                mComponent.PanelHint.gameObject.SetActive(false);
                mComponent.NormalHint.SetActive(true);
                mComponent.LabelHint.transform.SetParent(mComponent.NormalHint.transform);
                break;
            case 1:
                mComponent.BoxColliderBG.enabled = true;
                mComponent.PanelBG.gameObject.SetActive(true);
                // In panel layouts the hint panel at depth 6 stays above the background panel,
                // which is at 4 here or 2 below, with the BG sprite at 0 or 2 inside it.
                mComponent.PanelBG.depth = 4;
                mComponent.NormalBG.SetActive(false);
                mComponent.BG.transform.SetParent(mComponent.PanelBG.transform);
                mComponent.BG.depth = 0;
                mComponent.PanelHint.gameObject.SetActive(true);
                mComponent.PanelHint.depth = 6;
                mComponent.NormalHint.SetActive(false);
                mComponent.LabelHint.transform.SetParent(mComponent.PanelHint.transform);
                break;
            case 2:
                mComponent.BoxColliderBG.enabled = true;
                mComponent.PanelBG.gameObject.SetActive(true);
                mComponent.PanelBG.depth = 2;
                mComponent.NormalBG.SetActive(false);
                mComponent.BG.transform.SetParent(mComponent.PanelBG.transform);
                mComponent.BG.depth = 2;
                mComponent.PanelHint.gameObject.SetActive(true);
                mComponent.PanelHint.depth = 6;
                mComponent.NormalHint.SetActive(false);
                mComponent.LabelHint.transform.SetParent(mComponent.PanelHint.transform);
                break;
        }
    }

    public void SetHandPosition(int flag, Vector3 position)
    {
        // For known flags exactly one hand stays active: 0 and 2 share the tap hand, 1 uses the
        // slide hand, 10 the pan hand and 11 the up hand; other flags leave every hand as it was.
        switch (flag)
        {
            case 0:
            case 2:
                mComponent.SlideHand.SetActive(false);
                mComponent.PanHand.SetActive(false);
                mComponent.UpHand.SetActive(false);
                mComponent.TapHand.SetActive(true);
                mComponent.TapHand.transform.localPosition = position;
                break;
            case 1:
                mComponent.SlideHand.SetActive(true);
                mComponent.PanHand.SetActive(false);
                mComponent.UpHand.SetActive(false);
                mComponent.TapHand.SetActive(false);
                mComponent.SlideHand.transform.localPosition = position;
                break;
            case 10:
                mComponent.SlideHand.SetActive(false);
                mComponent.TapHand.SetActive(false);
                mComponent.UpHand.SetActive(false);
                mComponent.PanHand.SetActive(true);
                mComponent.PanHand.transform.localPosition = position;
                break;
            case 11:
                mComponent.SlideHand.SetActive(false);
                mComponent.TapHand.SetActive(false);
                mComponent.PanHand.SetActive(false);
                mComponent.UpHand.SetActive(true);
                mComponent.UpHand.transform.localPosition = position;
                break;
        }
    }

    public void SetHintPosition(int step, Vector3 position)
    {
        // The pivot is set before the position, so the label is placed by its left side for step 0
        // and by its centre for 1 and 2; other steps keep the last pivot.
        switch (step)
        {
            case 0:
                mComponent.LabelHint.pivot = UIWidget.Pivot.Left;
                break;
            case 1:
                mComponent.LabelHint.pivot = UIWidget.Pivot.Center;
                break;
            case 2:
                mComponent.LabelHint.pivot = UIWidget.Pivot.Center;
                break;
        }
        setHintText(step);
        mComponent.LabelHint.transform.localPosition = position;
    }

    private void setHintText(int step)
    {
        // Stored even for steps with no text case, and the label then keeps its previous text.
        mTutorialStep = step;
        switch (step)
        {
            case 0:
                mComponent.LabelHint.text = TextConst.S(1141);
                break;
            case 1:
                mComponent.LabelHint.text = TextConst.S(1142);
                break;
            case 2:
                mComponent.LabelHint.text = TextConst.S(1143);
                break;
        }
    }

    /// <summary>
    /// Stores step + 1 trues, e.g. step 1 saves two entries, so the list count equals the number of
    /// steps done.
    /// </summary>
    public void SetTutorialDone(int step)
    {
        Statistic.Get.LogEvent((int)EStatistic.F22_NewbieTutorial, step.ToString());
        // Cleared first, so a smaller step shortens the saved progress as well as a larger one
        // extends it.
        GameData.UITutorialFlag.Clear();
        for (int i = 0, len = step + 1; i < len; i++)
        {
            GameData.UITutorialFlag.Add(true);
        }
        GameData.SaveUITutorialFlag();
    }

    public void SetTutorialSkip()
    {
        // A list already at exactly UITutorialStep.Count is left alone and logs no skip event;
        // otherwise the list is rebuilt to that many trues, which makes IsTutorial false.
        if (GameData.UITutorialFlag.Count == (int)UITutorialStep.Count)
            return;
        Statistic.Get.LogEvent((int)EStatistic.F23_NewbieTutorialSkip);
        GameData.UITutorialFlag.Clear();
        for (int i = 0; i < (int)UITutorialStep.Count; i++)
        {
            GameData.UITutorialFlag.Add(true);
        }
        GameData.SaveUITutorialFlag();
    }

    public void OnSlideEnd()
    {
        // Hands the call on to the lobby's SHotVideo, ending the chain that starts in
        // UITutorial_Hand.
        UIBase<UILobby>.Get.MainComponent.SHotVideo.OnSlideAniEnd();
    }
}
