/*
 * Base that holds the JsonSetting for a JSON operation. A null setting is replaced with a new
 * default JsonSetting, and Dispose clears it, so JsonSetting returns null afterwards.
 */
using System;

namespace C1.JsonNet
{
    public abstract class JsonOperation : IDisposable
    {
        private JsonSetting _setting;

        public JsonSetting JsonSetting
        {
            get { return _setting; }
        }

        public JsonOperation(JsonSetting setting)
        {
            _setting = setting ?? new JsonSetting();
        }

        public virtual void Dispose()
        {
            _setting = null;
        }
    }
}
