/*
 * Each time the animator enters this state machine, it writes a random walk id to the "WalkAnimID"
 * integer parameter; the integer Random.Range excludes its upper bound, so the value runs from 0
 * to 11.
 */
using UnityEngine;

public class RandomPathAnim : StateMachineBehaviour {

    private int mIndex;
    private int[] mRandomIndex = new int[]{ 0, 1, 6, 2, 10, 4, 7, 3, 9, 11, 5, 8 };

    override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        animator.SetInteger("WalkAnimID", Random.Range(0, 12));
    }
}
