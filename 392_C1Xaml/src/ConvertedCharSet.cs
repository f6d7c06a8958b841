/*
 * Groups a character with the variant forms it should match. The factory picks an alphabet, kana
 * or plain set based on CharHelper tests, and each set exposes a Seed, a normalized Key and an
 * enumerator over its variants. Two sets are equal, and hash alike, exactly when their Keys match,
 * whatever their subclass. For alphabet characters the Key is the upper-case, full-width form, so
 * the case and width forms of one letter share a Key.
 */
using System;

namespace C1.Xaml
{
    internal abstract class ConvertedCharSet
    {
        #region Properties
        public abstract char[] Seed { get; }
        public abstract char Key { get; }
        #endregion

        #region Methods
        public abstract IConvertedCharSetEnumerator GetEnumerator();
        #endregion

        #region Static methods
        public override bool Equals(object obj)
        {
            return obj is ConvertedCharSet && this.Key == (obj as ConvertedCharSet).Key;   
        }

        /// <summary>
        /// The hash is of Key, as equality compares Key, so equal sets hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        public static bool operator ==(ConvertedCharSet left, ConvertedCharSet right)
        {
            if (object.ReferenceEquals(left, right))
            {
                return true;
            }
            if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null))
            {
                return false;
            }
            return left.Key == right.Key;
        }

        public static bool operator !=(ConvertedCharSet left, ConvertedCharSet right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Alphabet is tested before kana; a character that passes neither test gets a plain set.
        /// </summary>
        public static ConvertedCharSet CreateConvertedCharSet(char character)
        {
            if (CharHelper.IsAlphabet(character))
            {
                return new AlphabetConvertedCharSet(character);
            }
            if (CharHelper.IsKatakana(character) || CharHelper.IsHiragana(character))
            {
                return new KanaConvertedCharSet(character);
            }
            return new NormalConvertedCharSet(character);
        }

        public static ConvertedCharSet CreateConvertedCharSet(char character, char followedCharacter)
        {
            if (CharHelper.IsAlphabet(character))
            {
                return new AlphabetConvertedCharSet(character);
            }
            if (CharHelper.IsKatakana(character) || CharHelper.IsHiragana(character))
            {
                return new KanaConvertedCharSet(character, followedCharacter);
            }
            return new NormalConvertedCharSet(character);
        }

        /// <summary>
        /// When index is the last position there is no following character, so the single-character
        /// overload is used. Otherwise the next character is passed along, and only the kana branch
        /// uses it. index must lie inside str.
        /// </summary>
        public static ConvertedCharSet CreateConvertedCharSet(string str, int index)
        {
            if (str.Length <= index + 1)
            {
                return ConvertedCharSet.CreateConvertedCharSet(str[index]);
            }
            return ConvertedCharSet.CreateConvertedCharSet(str[index], str[index + 1]);
        }
        #endregion
    }

    internal class AlphabetConvertedCharSet : ConvertedCharSet
    {
        private char _seed;

        #region Constructors
        public AlphabetConvertedCharSet(char alphabetCharacter)
        {
            CharHelper.IsAlphabet(alphabetCharacter);
            _seed = alphabetCharacter;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns a new one-element array on every read, so a caller that changes it does not
        /// change the set.
        /// </summary>
        public override char[] Seed { get { return new char[] { _seed }; } }
        public override char Key
        {
            get
            {
                // Lower case is raised first and the result is then widened, so both case forms
                // and both widths of one letter give the same Key.
                var character = CharHelper.IsLower(_seed) ? char.ToUpperInvariant(_seed) : _seed;
                return CharHelper.IsFullWidth(character) ? character : CharHelper.ToFullWidth(character);
            }
        }
        #endregion

        #region Methods
        public override IConvertedCharSetEnumerator GetEnumerator()
        {
            return new AlphabetConvertedCharSetEnumerator(this);
        }
        #endregion

        #region AlphabetConvertedCharSetEnumerator
        private class AlphabetConvertedCharSetEnumerator : IConvertedCharSetEnumerator
        {
            /// <summary>
            /// MoveNext moves one step at a time. Start is the position before the first variant,
            /// and End is the position after the last one.
            /// </summary>
            private enum Steps
            {
                Start = 0,
                LowerUpper = 1,
                HalfFull = 2,
                LowerUpperThenHalfFull = 3,
                End = 4,
            }

            private AlphabetConvertedCharSet _owner;
            private Steps _step;

            public AlphabetConvertedCharSetEnumerator(AlphabetConvertedCharSet owner)
            {
                if (owner == null)
                {
                    throw new ArgumentNullException("owner");
                }
                _owner = owner;
            }

            /// <summary>
            /// Current returns nothing at Start and End. The three steps in between give the seed
            /// with its case swapped, with its width swapped, and with its case swapped and then
            /// its width swapped, each time in a new array.
            /// </summary>
            public char[] Current
            {
                get
                {
                    switch (_step)
                    {
                        case Steps.Start:
                        case Steps.End:
                            return null;
                        case Steps.LowerUpper:
                            return new char[] { CharHelper.IsLower(_owner._seed) ? char.ToUpperInvariant(_owner._seed) : char.ToLowerInvariant(_owner._seed) };
                        case Steps.HalfFull:
                            return new char[] { CharHelper.IsFullWidth(_owner._seed) ? CharHelper.ToHalfWidth(_owner._seed) : CharHelper.ToFullWidth(_owner._seed) };
                        case Steps.LowerUpperThenHalfFull:
                            {
                                var character = CharHelper.IsLower(_owner._seed) ? char.ToUpperInvariant(_owner._seed) : char.ToLowerInvariant(_owner._seed);
                                return new char[] { CharHelper.IsFullWidth(character) ? CharHelper.ToHalfWidth(character) : CharHelper.ToFullWidth(character) };
                            }
                        default:
                            return null;
                    }
                }
            }

            public void Reset()
            {
                _step = Steps.Start;
            }

            /// <summary>
            /// The first call moves from Start to LowerUpper. After the third variant the step
            /// stays at End, so later calls keep returning false until Reset.
            /// </summary>
            public bool MoveNext()
            {
                _step++;
                if (_step >= Steps.End)
                {
                    _step = Steps.End;
                    return false;
                }
                return true;
            }
        }
        #endregion
    }
}
