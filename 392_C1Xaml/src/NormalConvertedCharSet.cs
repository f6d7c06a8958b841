/*
 * Holds one character whose only variant is the same character in the other width, and whose Key
 * is its full-width form. The nested enumerator has three states and yields exactly one item,
 * computed from the owner's seed each time Current is read.
 */
using System;

namespace C1.Xaml
{
    /// <summary>
    /// 単一文字／半角・全角混在文字セット
    /// </summary>
    internal class NormalConvertedCharSet : ConvertedCharSet
    {
        private char _seed;

        public NormalConvertedCharSet(char character)
        {
            _seed = character;
        }

        public override char[] Seed
        {
            get
            {
                return new char[] { _seed };
            }
        }

        public override char Key
        {
            get
            {
                return CharHelper.IsFullWidth(_seed) ? _seed : CharHelper.ToFullWidth(_seed);
            }
        }

        public override IConvertedCharSetEnumerator GetEnumerator()
        {
            return new NormalConvertedCharSetEnumerator(this);
        }

        private class NormalConvertedCharSetEnumerator : IConvertedCharSetEnumerator
        {
            private NormalConvertedCharSet _owner;
            /// <summary>
            /// _step starts at Start (value 0); the first MoveNext goes to HalfFull and the second
            /// to End.
            /// </summary>
            private Steps _step;

            private enum Steps
            {
                Start = 0,
                HalfFull = 1,
                End      = 2,
            }

            public NormalConvertedCharSetEnumerator(NormalConvertedCharSet owner)
            {
                if (owner == null)
                {
                    throw new ArgumentNullException("owner");
                }

                _owner = owner;
            }

            public char[] Current
            {
                get
                {
                    switch (_step)
                    {
                    case Steps.Start:
                    case Steps.End:
                        return null;
                    case Steps.HalfFull:
                        // Converts to the other width on every read and returns a new array each
                        // time.
                        return new char[] { CharHelper.IsFullWidth(_owner._seed) ? CharHelper.ToHalfWidth(_owner._seed) : CharHelper.ToFullWidth(_owner._seed)};
                    }
                    return null;
                }
            }

            public void Reset()
            {
                _step = Steps.Start;
            }

            public bool MoveNext()
            {
                _step ++;
                // Clamping at End keeps later MoveNext calls returning false without stepping past
                // the defined values.
                if (_step >= Steps.End)
                {
                    _step = Steps.End;
                    return false;
                }
                return true;
            }
        }
    }
}
