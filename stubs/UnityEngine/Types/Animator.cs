// Stand-in for Unity's Animator and StateMachineBehaviour (UnityEngine): nothing animates; the Animator records the state and parameters asked for.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // The last state asked for by Play or CrossFade (null until then), and the integer parameters set.
        public string CurrentState { get; private set; }
        public readonly Dictionary<string, int> Integers = new Dictionary<string, int>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName) { CurrentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { CurrentState = stateName; }
        public void SetInteger(string name, int value) { Integers[name] = value; }
        public void StopPlayback() { }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
    }
}
