using System;

namespace C1.JsonNet
{
    /// <summary>
    /// Represents a operation which writes or reads a Javascript Object Notation (JSON) formatted data.
    /// </summary>
    public abstract class JsonOperation : IDisposable
    {
        private JsonSetting _setting;

        /// <summary>
        /// Gets a <see cref="JsonSetting"/> object to control the detail information about how serialize a .Net object.
        /// </summary>
        public JsonSetting JsonSetting
        {
            get
            {
                return _setting;
            }
        }

        public JsonOperation(JsonSetting setting)
        {
            // A null setting is replaced with a default instance, so JsonSetting is non-null until
            // Dispose.
            _setting = setting ?? new JsonSetting();
        }

        public virtual void Dispose()
        {
            // After Dispose, JsonSetting returns null.
            _setting = null;
        }
    }
}
