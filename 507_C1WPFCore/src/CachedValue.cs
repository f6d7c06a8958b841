// Written from its caller (184's C1TabControl caches the selected tab header style it builds): a value computed on
// first read and kept until invalidated.
using System;

namespace C1.WPF.Core
{
    /// <summary>A value that its factory computes on first read, again after <see cref="Invalidate"/>.</summary>
    internal class CachedValue<T>
    {
        private readonly Func<T> _factory;
        private bool _isValid;
        private T _value;

        public CachedValue(Func<T> factory)
        {
            _factory = factory;
        }

        public T Value
        {
            get
            {
                if (!_isValid)
                {
                    _value = _factory();
                    _isValid = true;
                }
                return _value;
            }
        }

        /// <summary>Drops the kept value; the next read computes it again.</summary>
        public void Invalidate()
        {
            _isValid = false;
            _value = default(T);
        }
    }
}
