// Stand-in for Unity's Animator and StateMachineBehaviour (UnityEngine): nothing moves, but the Animator plays the clip of
// the state it enters (asked by Play or CrossFade, entered by an integer parameter's value, or its controller's default
// state when it is enabled) over simulated time, and raises the clip's events on its object at their times, as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // The state entered last (null until then), and the integer parameters set.
        public string CurrentState { get; private set; }
        public readonly Dictionary<string, int> Integers = new Dictionary<string, int>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        AnimationClip clip;
        double entered;
        int fired, entries;
        bool live;

        public void Play(string stateName) { Enter(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Enter(stateName); }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Enter(stateName); }

        public void SetInteger(string name, int value)
        {
            Integers[name] = value;
            string state = runtimeAnimatorController != null ? runtimeAnimatorController.StateFor(name, value) : null;
            if (state != null && state != CurrentState) Enter(state);
        }

        public void StopPlayback() { }

        void Enter(string state)
        {
            CurrentState = state;
            clip = runtimeAnimatorController != null ? runtimeAnimatorController.Clip(state) : null;
            entered = Engine.now;
            fired = 0;
            entries++;
            if (clip != null && clip.events.Length > 0 && !Engine.animators.Contains(this)) Engine.animators.Add(this);
        }

        // The engine's word that the Animator now runs (its object active and it enabled) or stops: a start enters the
        // default state, as Unity rebinds an Animator that is enabled.
        internal void Running(bool running)
        {
            if (running == live) return;
            live = running;
            if (running && runtimeAnimatorController != null && runtimeAnimatorController.defaultState != null)
                Enter(runtimeAnimatorController.defaultState);
        }

        // Once a frame, while it has events to raise (false when it has none left): the events of the current state's
        // clip whose time has come, in order, each calling the method of that name on the object's behaviours, with
        // the event's int where the method takes one.
        internal bool Advance()
        {
            if (destroyed || clip == null || fired >= clip.events.Length) return false;
            if (!live || !enabled) return true;
            int entry = entries;
            while (entry == entries && fired < clip.events.Length && clip.events[fired].time <= Engine.now - entered + 1e-6)
            {
                AnimationEvent e = clip.events[fired++];
                foreach (Component c in gameObject.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed && !Engine.Call(c, e.functionName, e.intParameter)) Engine.Call(c, e.functionName);
            }
            return true;
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
    }
}
