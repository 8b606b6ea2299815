/*
 * Groups the GAF movie clips for the peep and ant animations used on the round-and-round game
 * screen, and lets callers show or hide them all together through SetActive.
 */
using UnityEngine;
using RENNOTIA;

public class UIRoundAndRoundPeepAniController : MonoBehaviour
{
    public GAF.Core.GAFMovieClip MCPeepFirstAction;
    public GAF.Core.GAFMovieClip MCAnt;
    public GAF.Core.GAFMovieClip MCPeepPosition;
    public GAF.Core.GAFMovieClip MCPeepAction;
    public GAF.Core.GAFMovieClip MCPeepWatch;
    public GAF.Core.GAFMovieClip MCPeepDisappoint;
    public GAF.Core.GAFMovieClip MCPeepAlmostRight;
    public GAF.Core.GAFMovieClip MCPeepCorrectSpin;
    public GAF.Core.GAFMovieClip MCPeepCorrectLoop;

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }
}
