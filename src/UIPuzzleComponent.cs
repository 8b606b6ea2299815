/*
 * Holds inspector references for a puzzle screen: paired objects, backgrounds, scroll views, grids
 * and drag-drop scalers for a 4:3 and a 16:9 layout, plus back and restart buttons, a prompt
 * toggle and texture, and a level label; it has no logic.
 */
using UnityEngine;

public class UIPuzzleComponent : MonoBehaviour
{
    public UIButton ButtonBack;
    public UIButton ButtonRestart;

    public GameObject GameObject4X3;
    public GameObject GameObject16X9;

    public UIToggle TogglePrompt;

    public UIViewport Viewport;
    public UIDraggableCamera DraggableCamera;

    public UISprite Sprite4X3BG;
    public UISprite Sprite16X9BG;
    public UITexture TextureBG;
    public UITexture TexturePrompt;
    public UILabel LabelLevel;

    public GameObject GameObjectPuzzleRoot;

    public UIScrollView ScrollView4X3;
    public UIScrollView ScrollView16X9;

    public UIGrid Grid4X3;
    public UIGrid Grid16X9;

    public DragDropScale DDS4X3;
    public DragDropScale DDS16X9;
}
