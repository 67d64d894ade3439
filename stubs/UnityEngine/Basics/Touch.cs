// Stand-in for Unity's Touch and TouchPhase (UnityEngine): one finger on the screen, built by a test. Not the engine.
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
            this.deltaPosition = deltaPosition;
        }

        public Touch(int fingerId, Vector2 position, TouchPhase phase)
            : this(fingerId, position, phase, Vector2.zero)
        {
        }

        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }
}
