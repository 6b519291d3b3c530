// Stand-in for Unity's animation: the legacy Animation component with its clips and states,
// AnimationClip and the Animator's parameters. Nothing is posed; a state plays
// in game time until its clip's length has passed (placeholder clips have length 0).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        internal float clipLength;

        public float length
        {
            get { return clipLength; }
        }
    }

    [Serializable]
    public class AnimationState
    {
        public float speed = 1f;
        internal string stateName;
        internal AnimationClip stateClip;
        internal bool playing;
        internal float startTime;

        public string name
        {
            get { return stateName; }
        }

        public AnimationClip clip
        {
            get { return stateClip; }
        }

        internal bool IsPlaying()
        {
            if (!playing)
                return false;
            float length = stateClip != null ? stateClip.length : 0f;
            // Every state ends once its clip's length has passed, whatever its wrap mode; in Unity
            // a looping state keeps playing until it is stopped.
            if ((Time.time - startTime) * Mathf.Abs(speed) >= length)
                playing = false;
            return playing;
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name]
        {
            get { return FindState(name); }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in states)
                {
                    if (state.IsPlaying())
                        return true;
                }
                return false;
            }
        }

        AnimationState FindState(string name)
        {
            foreach (AnimationState state in states)
            {
                if (state.stateName == name)
                    return state;
            }
            return null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState state = FindState(newName);
            if (state == null)
            {
                state = new AnimationState();
                state.stateName = newName;
                states.Add(state);
            }
            state.stateClip = clip;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = FindState(name);
            return state != null ? state.stateClip : null;
        }

        public bool Play()
        {
            if (clip == null)
                return false;
            AnimationState state = null;
            foreach (AnimationState s in states)
            {
                if (s.stateClip == clip)
                    state = s;
            }
            if (state == null)
            {
                AddClip(clip, clip.name);
                state = FindState(clip.name);
            }
            return Play(state.stateName);
        }

        public bool Play(string animation)
        {
            AnimationState state = FindState(animation);
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in states)
                s.playing = false;
            state.playing = true;
            state.startTime = Time.time;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
                s.playing = false;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(states).GetEnumerator();
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Parameters are only stored, under any name; in Unity they drive the controller's
        /// transitions, and a name the controller does not define logs a warning.
        /// </summary>
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }
    }
}
