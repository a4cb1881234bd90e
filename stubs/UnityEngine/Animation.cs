// Stand-in for Unity's legacy UnityEngine.Animation and AnimationClip: clips by name, and a clip that plays for its length in game time (nothing moves).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>Seconds; settable here, as the clips are made in code.</summary>
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class Animation : Behaviour
    {
        [Serializable]
        class State
        {
            public string name;
            public AnimationClip clip;
        }

        List<State> states = new List<State>();
        [NonSerialized] AnimationClip playing;
        [NonSerialized] double startTime;

        /// <summary>True until the clip's length has passed since Play.</summary>
        public bool isPlaying
        {
            get
            {
                if (playing == null) return false;
                if (Engine.time - startTime + 1e-6 < playing.length) return true;
                playing = null;
                return false;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            State s = states.Find(x => x.name == newName);
            if (s == null) states.Add(s = new State { name = newName });
            s.clip = clip;
        }

        public AnimationClip GetClip(string name)
        {
            State s = states.Find(x => x.name == name);
            return s != null ? s.clip : null;
        }

        public bool Play(string animation)
        {
            AnimationClip c = GetClip(animation);
            if (c == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            playing = c;
            startTime = Engine.time;
            return true;
        }

        public void Stop()
        {
            playing = null;
        }
    }
}
