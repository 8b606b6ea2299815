/*
 * Holds inspector references for the fish swish screen and has no logic of its own: two music
 * names, back, restart and skip buttons, the answer group and its buttons, the ground, two GAF
 * clips and the fish jump group.
 */
using UnityEngine;
using GAF.Core;
using GAF.Objects;

public class UIFishSwishComponent : MonoBehaviour {
    
    public string BGM1;
    public string BGM2;
    public UIButton ButtonBack;
    public UIButton ButtonRestart;
    public UIButton ButtonSkip;
    public GameObject AnswerGroup;
    public UIButton[] ButtonAnswers;
    public GameObject Ground;
    public GAFMovieClip GAFMCQuackWalking, GAFMCPeep_Chirp;
    public GameObject FishJumpGroup;
}
