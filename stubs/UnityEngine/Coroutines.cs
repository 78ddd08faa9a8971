// Stand-in for the Unity engine: coroutines and what they yield (null, WaitForSeconds, WaitForEndOfFrame, WWW, nested).
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // No network I/O: the request is done at once and has no content.
    public sealed class WWW
    {
        public WWW(string url) { }
        public void LoadImageIntoTexture(Texture2D tex) { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal bool done;
        IEnumerator body;
        object wait;
        int frame;
        double until;

        // Runs the body at once up to its first yield; an inactive owner cannot start one.
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator body)
        {
            var c = new Coroutine { owner = owner, body = body };
            if (body == null || !owner.gameObject.Live)
            {
                c.done = true;
                if (body != null) Debug.LogError("Coroutine couldn't be started on " + owner + ": the object is inactive");
                return c;
            }
            Engine.routines.Add(c);
            c.Step();
            return c;
        }

        void Step()
        {
            try
            {
                if (!body.MoveNext()) { done = true; return; }
            }
            catch (Exception e) { done = true; Debug.LogException(e); return; }
            wait = body.Current;
            frame = Engine.frame;
            if (wait is WaitForSeconds w) until = Engine.time + w.seconds;
            else if (wait is IEnumerator nested) wait = Start(owner, nested);
        }

        bool Ready(bool endOfFrame) => endOfFrame ? wait is WaitForEndOfFrame : wait switch
        {
            WaitForEndOfFrame => false,
            WaitForSeconds => Engine.frame > frame && Engine.time >= until - 1e-6,
            Coroutine c => c.done,
            _ => Engine.frame > frame, // null, WWW and anything else: the next frame
        };

        internal static void StepAll(bool endOfFrame)
        {
            foreach (var c in Engine.routines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.Live) c.done = true;
                else if (c.Ready(endOfFrame)) c.Step();
            }
            Engine.routines.RemoveAll(c => c.done);
        }
    }
}
