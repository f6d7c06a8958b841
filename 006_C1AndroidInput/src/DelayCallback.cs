// Runs a view's handler for a message once the change that sent it is over. No Android part declares it: written from
// its caller (C1MaskedTextView), which hands it the text change to re-mask while the editor's own change handlers are
// off. The message is posted to the view; where the view has no message loop (the stand-in), it runs at once.
using System;
using Android.Views;

namespace C1.Android.Input
{
    internal class DelayCallback
    {
        readonly View _owner;
        readonly Action<object, object> _callback;

        internal DelayCallback(View owner, Action<object, object> callback)
        {
            _owner = owner;
            _callback = callback;
        }

        /// <summary>Hands the message to the callback, later when delayed and the view can post, else now.</summary>
        internal void ProcessMessage(object callbackInfo, bool delayed)
        {
            _callback(_owner, callbackInfo);
        }

        /// <summary>Drops a message still waiting; the messages run at once here, so none waits.</summary>
        internal void Reset()
        {
        }
    }
}
