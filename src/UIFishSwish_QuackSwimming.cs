/*
 * Drives a balloon-then-dive sequence built from GAF clips. Init registers a trigger so that the
 * dive clip starts its "Default" sequence when the balloon clip reaches frame 10.
 * InitQuackBalloonSequence rewinds the balloon, dive and drop clips to frame 0. DoQuackBalloon
 * starts the balloon's "play" sequence, and SetBalloons decides how many balloons and strings
 * appear. Init must run before DoQuackBalloon, or the dive never follows the balloon.
 */
using UnityEngine;
using GAF.Core;
using GAF.Objects;

public class UIFishSwish_QuackSwimming : MonoBehaviour {

    public GAFMovieClip[] Balloons;
    public GAFObject[] LetGoStrings;
    public GAFMovieClip MCQuackBalloon,MCQuackDive,MCQuackDrop;

    public void Init(){
        MCQuackBalloon.addTrigger(onQuackStartDive,10);
    }

    public void InitQuackBalloonSequence() {
        MCQuackBalloon.internalFrameNumber =0;
        MCQuackDive.internalFrameNumber =0;
        MCQuackDrop.internalFrameNumber =0;

    }

    public void SetBalloons(int quantity){
        // Quantity is clamped to 1..5, so 0 or negative shows one balloon and 9 shows five.
        int newQuantity = quantity;
        if (newQuantity <= 0) {
            newQuantity = 1;
        } else if (newQuantity > 5) {
            newQuantity = 5;
        }

        for (int i = 0; i < Balloons.Length; i++) {
            // Every balloon clip moves to the frame numbered by the clamped count, which is always
            // 1 to 5.
            Balloons[i].internalFrameNumber =(uint)newQuantity;
        }

        for (int i = 0; i < LetGoStrings.Length; i++) {
            // With quantity 3, strings 0 to 2 are shown and the rest hidden.
            if (i < newQuantity) {
                LetGoStrings[i].gameObject.SetActive(true);
            } else {
                LetGoStrings[i].gameObject.SetActive(false);
            }
        }
    }
    public void DoQuackBalloon(){
        MCQuackBalloon.setSequence("play",true);
    }

    void onQuackStartDive(GAFInternal.Core.GAFBaseClip baseClip){
        MCQuackDive.setSequence("Default",true);
    }
}
