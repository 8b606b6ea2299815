/*
 * Editor-wired references for UIPaintSplat: its buttons, the splat texture, and the GAF clips for
 * the jumping character, hose, goal display and tubes.
 */
using UnityEngine;
using GAF.Core;

public class UIPaintSplatComponent : MonoBehaviour
{
    public UIButton ButtonBack;
    public UIButton ButtonRestart;
    public UIButton ButtonSpray;
    public UIButton[] ButtonToothpastes;
    public UITexture TexturePaint;
    public GAFMovieClip QuackJump;
    public GAFMovieClip Hose;
    public GAFMovieClip ChirpGoal;
    public GAFMovieClip[] Toothpastes;
}
