using System;

namespace C1.Xaml.RichTextBox
{
    // Generation-based value caching. Useful for caching properties that are used often, but whose values are changed rarely.
    internal class GenerationCache<T>
    {
        private T _value;
        private uint _generation;
        private Func<T> _calcValue;
        private Func<uint> _getGeneration;

        /// <summary>
        /// The generation is read before the value is computed, so a change that happens during the
        /// computation still forces one more recalculation on the next read.
        /// </summary>
        public GenerationCache(Func<T> calcValue, Func<uint> getGeneration)
        {
            _getGeneration = getGeneration;
            _calcValue = calcValue;
            _generation = _getGeneration();
            _value = _calcValue();
        }

        public T Value
        {
            get
            {
                var gen = _getGeneration();
                // Only a differing counter triggers recalculation; a wrapped counter that lands
                // back on the stored value reuses the stale value.
                if (_generation != gen)
                {
                    _generation = gen;
                    _value = _calcValue();
                }
                return _value;
            }
        }
    }
}
