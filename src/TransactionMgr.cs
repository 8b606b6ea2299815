/*
 * Singleton that sends buy requests for a video or a stage through NetworkMgr and applies the
 * returned game record. Only one request may be outstanding: mIsInTransaction is set on send and
 * cleared in the response handler, and a request made meanwhile only shows a warning hint. On
 * success it copies the stages or videos (when non-null), gold and silver into GameData, then runs
 * the callback taken from the TSpendCoin.
 */
using System;
using UnityEngine;

public class TransactionMgr : ClassSingleton<TransactionMgr>
{
    private Action mCallback;
    /// <summary>
    /// Cleared on every response, successful or not.
    /// </summary>
    private bool mIsInTransaction = false;
    private ETransaction mKind;
    public bool IsInTransaction { get { return mIsInTransaction; } }
    protected override void OnInit()
    {
        mIsInTransaction = false;
    }
    private void inTransaction()
    {
        UIBase<UIHint>.Get.ShowHint(TextConst.S(1132), EHint.Warn);
    }
    /// <summary>
    /// On failure nothing is applied and the callback is not run. For an unexpected kind the
    /// default branch returns before currency is updated.
    /// </summary>
    private void onWaitTransaction(bool ok, WWW www)
    {
        mIsInTransaction = false;
        if (ok)
        {
            // Parses the response text as JSON into a TGameRecord.
            TGameRecord rec = JsonConvertWrapper.DeserializeObject<TGameRecord>(www.text);
            switch (mKind)
            {
                case ETransaction.Stage:
                    // A null list from the server leaves the local list unchanged.
                    if (rec.Stages != null)
                        GameData.GameRecord.Stages = rec.Stages;
                    break;
                case ETransaction.Video:
                    if (rec.Videos != null)
                        GameData.GameRecord.Videos = rec.Videos;
                    break;
                case ETransaction.Gold:

                    break;
                default:
                    return;
            }
            GameData.SetGold(rec.Gold);
            GameData.SetSilver(rec.Silver);
            if (mCallback != null)
                mCallback();
        }
    }
    /// <summary>
    /// Silently ignores arguments that are not TSpendCoin.
    /// </summary>
    public void AskBuyVideo(object obj)
    {
        if (!(obj is TSpendCoin))
            return;
        if (mIsInTransaction)
        {
            inTransaction();
            return;
        }
        mKind = ETransaction.Video;
        mIsInTransaction = true;
        TSpendCoin spend = (TSpendCoin)obj;
        // Replaces any earlier callback and keeps it until the response arrives.
        mCallback = spend.Callback;
        WWWForm form = new WWWForm();
        form.AddField("GameKey", SGSDKConst.GameKey);
        form.AddField("OpenID", GameData.OpenID);
        form.AddField("ID", spend.ID);
        form.AddField("Kind", spend.Kind);
        // Both commands share the same handler, and mKind tells it which list to copy.
        Singleton<NetworkMgr>.Get.Command("buyvideo", onWaitTransaction, form);
    }
    public void AskBuyStage(object obj)
    {
        if (!(obj is TSpendCoin))
            return;
        if (mIsInTransaction)
        {
            inTransaction();
            return;
        }
        mKind = ETransaction.Stage;
        mIsInTransaction = true;
        TSpendCoin spend = (TSpendCoin)obj;
        mCallback = spend.Callback;
        WWWForm form = new WWWForm();
        form.AddField("GameKey", SGSDKConst.GameKey);
        form.AddField("OpenID", GameData.OpenID);
        form.AddField("ID", spend.ID);
        form.AddField("Kind", spend.Kind);
        Singleton<NetworkMgr>.Get.Command("buystage", onWaitTransaction, form);
    }
    private enum ETransaction
    {
        Stage,
        Video,
        Gold
    }
}
