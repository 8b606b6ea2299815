/*
 * Holds the Inspector references for the lobby screen: its music, panel, section groups, back
 * button, tab toggles and section scripts. It has no logic of its own; other lobby scripts reach
 * it through UIBase<UILobby>.Get.MainComponent.
 */
using UnityEngine;

public class UILobbyComponent : MonoBehaviour 
{
    public string BGM;
    public UIPanel              Panel;
    // panel start
    public GameObject           HotVideoGroup;
    public GameObject           FavoriteGroup;
    public GameObject           DownloadGroup;
    public GameObject BigScrollGroup;
    public GameObject TableScrollGroup;
    // panel end
    public UIButton             ButtonBack;
    public UIToggle             ToggleHotVideo;
    public UIToggle             ToggleFavorite;
    public UIToggle             ToggleDownloadMgr;
    // script start
    public UILobby_HotVideo     SHotVideo;
    public UILobby_Favorite     SFavoriteVideo;
    public UILobby_DownloadMgr  SDownloadMgr;
    public UILobby_BigScroll SBigScroll;
    public UILobby_TableScroll STableScroll;
    // script end
}
