// Stand-in for Unity's Animator (UnityEngine): keeps parameters, speed, culling mode and the last played state; nothing animates. Not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2,
        // Unity's older name for CullUpdateTransforms (PlayerState uses it).
        BasedOnRenderers = 1
    }

    public class Animator : Behaviour
    {
        // Parameters are runtime state: a clone starts with its own, empty ones (as in Unity).
        [NotCloned]
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NotCloned]
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        [NotCloned]
        internal string stateName;
        [NotCloned]
        internal int stateLayer;
        [NotCloned]
        internal float stateNormalizedTime;

        public float speed = 1f;
        public AnimatorCullingMode cullingMode = AnimatorCullingMode.AlwaysAnimate;

        public bool isInitialized
        {
            get { return true; }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            this.stateName = stateName;
            stateLayer = layer;
            stateNormalizedTime = normalizedTime;
        }
    }
}
