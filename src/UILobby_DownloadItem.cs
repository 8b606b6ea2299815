/*
 * Holds one downloaded-video row's widgets and its video id, filled and read by
 * UILobby_DownloadMgr.
 */
using UnityEngine;

public class UILobby_DownloadItem : MonoBehaviour {
    public UISprite SpriteBG;
    public UIToggle ToggleSelect;
    public UILabel LabelSeason;
    public UILabel LabelName;
    public UILabel LabelSubject;
    public UILabel LabelViewCount;
    public UIButton ButtonDelete;

    public int ID { get; set; }
}
