// Stand-in for the Unity engine: Animator. Animates nothing; the host gives it a clip length, looping and
// named events at times, which fire by SendMessage as its time advances by Time.deltaTime * speed,
// always or only in one state of the controller.
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string currentState = "";
        (float time, string method)[] events;
        float length, t;
        bool loop, hasClip, fresh, inState = true;
        string clipState;
        int plays;

        // Stand-in only: the clip this animator runs, with its events (method names sent to the GameObject).
        public void HostClip(float length, bool loop, params (float time, string method)[] events)
        {
            this.length = length; this.loop = loop; this.events = events.OrderBy(e => e.time).ToArray();
            hasClip = true; t = 0f; fresh = true;
        }

        // Stand-in only: a clip that runs only in the named state, entered by Play(state) or SetBool(state, true)
        // and left by another Play or SetBool(state, false), as the controller moves on its bool of that name.
        public void HostClip(string state, float length, bool loop, params (float time, string method)[] events)
        {
            HostClip(length, loop, events);
            clipState = state; inState = false;
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (float.IsNegativeInfinity(normalizedTime)) { if (currentState == stateName) return; normalizedTime = 0f; }
            currentState = stateName;
            if (clipState != null) inState = stateName == clipState;
            t = Mathf.Clamp(normalizedTime, 0f, 1f) * length;
            fresh = true;
            plays++;
        }

        // Hash 0 stands for the current state, as in the engine.
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            Play(stateNameHash == 0 ? currentState : "#" + stateNameHash, layer, normalizedTime);
        }

        // Only the bool named after the clip's state has an effect here: it enters or leaves that state.
        public void SetBool(string name, bool value)
        {
            if (name == clipState && value != inState) { inState = value; t = 0f; fresh = true; }
        }

        internal override void EngineLateStep()
        {
            if (!enabled || !hasClip || !inState || length <= 0f || speed <= 0f || (!loop && t >= length)) return;
            float to = t + Time.deltaTime * speed;
            int p = plays;
            while (true)
            {
                bool from = fresh; fresh = false;
                float start = t;
                t = Mathf.Min(to, length);
                if (!Fire(start, t, from, p) || to < length - Eps) return;
                if (!loop) { t = length; return; }
                to = Mathf.Max(0f, to - length); t = 0f; fresh = true;
            }
        }

        // Sends the events in (start, end], or [start, end] right after a (re)start (times within Eps count
        // as reached); false if an event replayed the animator.
        const float Eps = 1e-4f;
        bool Fire(float start, float end, bool inclusive, int p)
        {
            if (events == null) return true;
            foreach (var e in events)
            {
                if (e.time > end + Eps || (inclusive ? e.time < start - Eps : e.time <= start + Eps)) continue;
                gameObject.SendMessage(e.method);
                if (p != plays) return false;
            }
            return true;
        }
    }
}
