// Stand-in for Unity's legacy Animation and AnimationState (UnityEngine): plain holders of clip states; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name { get; internal set; }
        public int layer { get; set; }
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;

        /// <summary>The clip's state; clips are made on first use (no clip assets here).</summary>
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }

        public bool Play(string animation) { playing = this[animation].name; return true; }
        public void CrossFade(string animation) => Play(animation);

        protected internal override void AfterClone(Component source)
        {
            var copy = new Dictionary<string, AnimationState>();
            foreach (var p in states) copy[p.Key] = new AnimationState { name = p.Value.name, layer = p.Value.layer };
            states = copy;
        }
    }
}
