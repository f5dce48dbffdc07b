// Stand-in for UnityEngine.Animator and AnimatorStateInfo: a named state whose time runs over a placeholder one-second clip.
using System;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { UnscaledTime = 2 }

    public class Animator : Behaviour
    {
        // The state an animator starts in, and returns to when its object is enabled again (as Unity resets it).
        const string DefaultState = "Idle";

        // Count of StepAll calls; an animator stepped in the last one has been running without a break.
        static int stepCount;

        [NonSerialized] string state;
        [NonSerialized] float time;
        [NonSerialized] int steppedAt = -1;

        public float speed { get; set; } = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // UnscaledTime keeps it running while Time.timeScale is 0 (UI animations).
        public AnimatorUpdateMode updateMode { get; set; }

        bool Running { get { return steppedAt == stepCount; } }

        string State { get { return state ?? DefaultState; } }

        // As in Unity, this does not restart the state that is already playing.
        public void Play(string stateName)
        {
            if (!Running || State != stateName)
            {
                state = stateName;
                time = 0f;
            }
            steppedAt = stepCount;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            time = normalizedTime;
            steppedAt = stepCount;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(State, time);
        }

        internal static void StepAll(float dt)
        {
            stepCount++;
            foreach (Animator a in Host.ActiveComponents<Animator>())
            {
                if (a.steppedAt != stepCount - 1)
                {
                    a.state = null;
                    a.time = 0f;
                }
                a.steppedAt = stepCount;
                float step = a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : dt;
                a.time += step * a.speed;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            this.name = name;
            this.normalizedTime = normalizedTime;
        }

        // Plays of the one-second clip so far; past 1 on a looping state.
        public float normalizedTime { get; private set; }

        public bool IsName(string name)
        {
            return this.name == name;
        }
    }
}
