/*
 * Builds, for one character, a set of its variant spellings that differ in letter case, half or
 * full width, small or large kana, and hiragana or katakana, so that text can be matched across
 * those differences. The factory methods choose a subclass by the character's class: alphabet,
 * kana (hiragana or katakana), or everything else. Each subclass computes a normalized Key, and
 * equality, hashing and the == operator compare Key alone. Each enumerator starts before its first
 * item, so MoveNext must be called before Current, and Current returns null outside the item
 * range. A kana set may hold two characters when a following character is folded into a half-width
 * katakana.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Core;

namespace C1.UWP
{
    /// <summary>
    /// Subclasses supply the seed characters, the normalized Key, and an enumerator over the
    /// variants.
    /// </summary>
    internal abstract class ConvertedCharSet
    {
        public abstract char[] Seed { get; }
        public abstract char Key { get; }
        public abstract IConvertedCharSetEnumerator GetEnumerator();

        /// <summary>
        /// Only Key is compared, not the runtime type, so sets of different subclasses with the
        /// same Key are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ConvertedCharSet && this.Key == (obj as ConvertedCharSet).Key;
        }

        /// <summary>
        /// This hashes Key, as Equals compares Key, so two equal sets hash alike.
        /// Hash-based collections will group them.
        /// </summary>
        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        public static bool operator ==(ConvertedCharSet left, ConvertedCharSet right)
        {
            // The reference check makes two nulls equal before the null checks below run.
            if (ReferenceEquals(left, right))
                return true;
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
                return false;
            return left.Key == right.Key;
        }

        public static bool operator !=(ConvertedCharSet left, ConvertedCharSet right)
        {
            return !(left == right);
        }

        public static ConvertedCharSet CreateConvertedCharSet(char character)
        {
            if (CharHelper.IsAlphabet(character))
                return new AlphabetConvertedCharSet(character);
            if (CharHelper.IsKatakana(character) || CharHelper.IsHiragana(character))
                return new KanaConvertedCharSet(character);
            return new NormalConvertedCharSet(character);
        }

        /// <summary>
        /// The following character is passed on only for kana; alphabet and normal sets ignore it.
        /// </summary>
        public static ConvertedCharSet CreateConvertedCharSet(char character, char followedCharacter)
        {
            if (CharHelper.IsAlphabet(character))
                return new AlphabetConvertedCharSet(character);
            if (CharHelper.IsKatakana(character) || CharHelper.IsHiragana(character))
                return new KanaConvertedCharSet(character, followedCharacter);
            return new NormalConvertedCharSet(character);
        }

        public static ConvertedCharSet CreateConvertedCharSet(string str, int index)
        {
            // index must be a valid position. When it is the last one, there is no follower; for
            // example, "ab" with index 1 gives 2 <= 2 and uses the single-character overload.
            if (str.Length <= index + 1)
                return CreateConvertedCharSet(str[index]);
            return CreateConvertedCharSet(str[index], str[index + 1]);
        }
    }

    internal class AlphabetConvertedCharSet : ConvertedCharSet
    {
        char _seed;

        public AlphabetConvertedCharSet(char alphabetCharacter)
        {
            CharHelper.IsAlphabet(alphabetCharacter);
            _seed = alphabetCharacter;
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
                // Lowercase is first raised with the invariant rules and then widened, so case and
                // width both collapse into one Key.
                char result = CharHelper.IsLower(_seed) ? char.ToUpperInvariant(_seed) : _seed;
                if (!CharHelper.IsFullWidth(result))
                    result = CharHelper.ToFullWidth(result);
                return result;
            }
        }

        public override IConvertedCharSetEnumerator GetEnumerator()
        {
            return new AlphabetConvertedCharSetEnumerator(this);
        }

        /// <summary>
        /// It steps through Start, three variant steps and End. Each variant is derived from the
        /// seed when Current is read, and no state is kept beyond the step.
        /// </summary>
        class AlphabetConvertedCharSetEnumerator : IConvertedCharSetEnumerator
        {
            AlphabetConvertedCharSet _owner;
            Steps _step = Steps.Start;

            public AlphabetConvertedCharSetEnumerator(AlphabetConvertedCharSet owner)
            {
                if (owner == null)
                    throw new ArgumentNullException("owner");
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
                        // This step flips the case with the invariant rules.
                        case Steps.LowerUpper:
                            return new char[]{
                                CharHelper.IsLower(_owner._seed) ?
                                    char.ToUpperInvariant(_owner._seed) : char.ToLowerInvariant(_owner._seed)
                            };
                        // This step flips only the width.
                        case Steps.HalfFull:
                            return new char[] { CharHelper.IsFullWidth(_owner._seed) ?
                                                    CharHelper.ToHalfWidth(_owner._seed) : CharHelper.ToFullWidth(_owner._seed) };
                        // This step flips the case, then flips the width of the result.
                        case Steps.LowerUpperThenHalfFull:
                            char c = CharHelper.IsLower(_owner._seed) ? char.ToUpperInvariant(_owner._seed) : char.ToLowerInvariant(_owner._seed);
                            return new char[] { CharHelper.IsFullWidth(c) ? CharHelper.ToHalfWidth(c) : CharHelper.ToFullWidth(c) };
                        default:
                            return null;
                    }
                }
            }

            public void Reset()
            {
                _step = Steps.Start;
            }

            public bool MoveNext()
            {
                // The step is clamped at End, so three calls return true and every call after that
                // returns false until Reset sets it back to Start.
                _step = _step + 1;
                if (_step >= Steps.End)
                {
                    _step = Steps.End;
                    return false;
                }
                return true;
            }

            enum Steps
            {
                Start,
                LowerUpper,
                HalfFull,
                LowerUpperThenHalfFull,
                End
            }
        }
    }

    internal class KanaConvertedCharSet : ConvertedCharSet
    {
        char[] _seed;

        public KanaConvertedCharSet(char kanaCharacter)
        {
            if (!CharHelper.IsHiragana(kanaCharacter))
                CharHelper.IsKatakana(kanaCharacter);
            Initialize(new char[] { kanaCharacter });
        }

        public KanaConvertedCharSet(char kanaCharacter, char followedCharacter)
        {
            if (!CharHelper.IsHiragana(kanaCharacter))
                CharHelper.IsKatakana(kanaCharacter);
            Initialize(new char[] { kanaCharacter, followedCharacter });
        }

        /// <summary>
        /// Two characters are kept only when the first is a katakana that is not full width and the
        /// ToFullWidth call sets its out flag; otherwise only the first character is kept.
        /// </summary>
        private void Initialize(char[] characters)
        {
            bool isFolloedCharPeiced = false;
            if (characters.Length == 2 && CharHelper.IsKatakana(characters[0]) && !CharHelper.IsFullWidth(characters[0]))
                CharHelper.ToFullWidth(out isFolloedCharPeiced, characters);
            if (isFolloedCharPeiced)
                _seed = characters;
            else
                _seed = new char[] { characters[0] };
        }

        public override char[] Seed
        {
            // A copy is returned so callers cannot change the stored seed.
            get { return (char[])_seed.Clone(); }
        }

        public override char Key
        {
            get
            {
                char c;
                if (CharHelper.IsHiragana(_seed[0]))
                    c = _seed[0];
                // A seed that is not full width goes through the array overload, so a kept
                // follower takes part in the conversion before it becomes hiragana; then any small
                // kana is raised to its large form.
                if (!CharHelper.IsFullWidth(_seed[0]))
                {
                    bool isFolloedCharPeiced;
                    c = CharHelper.ToFullWidth(out isFolloedCharPeiced, _seed);
                    c = CharHelper.ToHiragana(c);
                }
                else
                    c = CharHelper.ToHiragana(_seed[0]);

                if (CharHelper.IsLowerKana(c))
                    return CharHelper.ToUpperKana(c);
                return c;
            }
        }

        public override IConvertedCharSetEnumerator GetEnumerator()
        {
            return new KanaConvertedCharSetEnumerator(this);
        }

        /// <summary>
        /// All variants are built eagerly in the constructor. The enumerator then only moves an
        /// index over that fixed array.
        /// </summary>
        private class KanaConvertedCharSetEnumerator : IConvertedCharSetEnumerator
        {
            char[][] _items;
            int _currentIndex;

            /// <summary>
            /// The character is added first, then its large form if it is small, or its small form
            /// if one exists.
            /// </summary>
            private void AddHiraganaItems(char c, List<char[]> items)
            {
                items.Add(new char[] { c });
                if (CharHelper.IsLowerKana(c))
                    items.Add(new char[] { CharHelper.ToUpperKana(c) });
                else if (CharHelper.HasLowerKana(c))
                    items.Add(new char[] { CharHelper.ToLowerKana(c) });
            }

            private void AddFullKatakana(char c, List<char[]> items)
            {
                items.Add(new char[] { c });
                if (CharHelper.IsLowerKana(c))
                    items.Add(new char[] { CharHelper.ToUpperKana(c) });
                else if (CharHelper.HasLowerKana(c))
                    items.Add(new char[] { CharHelper.ToLowerKana(c) });
            }

            /// <summary>
            /// The clone keeps the caller's array intact. Each variant is added as its own
            /// array, so the list entries keep their own characters.
            /// </summary>
            private void AddHalfKatakana(char[] chars, List<char[]> items)
            {
                chars = (char[])chars.Clone();
                items.Add(chars);
                // Only the first character takes the small/large swap; a kept second character is
                // copied unchanged into each variant.
                if (CharHelper.IsLowerKana(chars[0]))
                {
                    chars = (char[])chars.Clone();
                    chars[0] = CharHelper.ToUpperKana(chars[0]);
                    items.Add(chars);
                }
                else if (CharHelper.HasLowerKana(chars[0]))
                {
                    chars = (char[])chars.Clone();
                    chars[0] = CharHelper.ToLowerKana(chars[0]);
                    items.Add(chars);
                }
            }

            /// <summary>
            /// The order depends on the seed's script. A hiragana seed gives hiragana, then full
            /// katakana, then half katakana. A half-width seed gives half, then full, then
            /// hiragana. A full katakana seed gives full, then half, then hiragana.
            /// </summary>
            public KanaConvertedCharSetEnumerator(KanaConvertedCharSet owner)
            {
                if (owner == null)
                    throw new ArgumentNullException("owner");

                List<char[]> items = new List<char[]>();
                if (CharHelper.IsHiragana(owner._seed[0])) //hiragana
                {
                    char c = owner._seed[0];
                    AddHiraganaItems(c, items);
                    c = CharHelper.ToKatakana(c);
                    AddFullKatakana(c, items);
                    AddHalfKatakana(CharHelper.ToHalfWidthEx(c), items);
                }
                else
                {
                    if (!CharHelper.IsFullWidth(owner._seed[0])) //half katakana
                    {
                        AddHalfKatakana(owner._seed, items);
                        bool dummy;
                        char c = CharHelper.ToFullWidth(out dummy, owner._seed);
                        AddFullKatakana(c, items);
                        // This one two-character half-width seed adds a fixed two-character
                        // hiragana pair instead of taking the ToHiragana route.
                        if(owner._seed.Length == 2 && owner._seed[0] == '\uff73' && owner._seed[1] == '\uff9e')
                        {
                            items.Add(new char[] { 'う', '\u309b' });
                        }
                        else
                        {
                            c = CharHelper.ToHiragana(c);
                            AddHiraganaItems(c, items);
                        }
                    }
                    else //full katakana
                    {
                        char c = owner._seed[0];
                        AddFullKatakana(c, items);
                        AddHalfKatakana(CharHelper.ToHalfWidthEx(c), items);
                        c = CharHelper.ToHiragana(c);
                        AddHiraganaItems(c, items);
                    }
                }
                _items = items.ToArray();
                // Starting at -1 means the first MoveNext lands on index 0.
                _currentIndex = -1;
            }

            public char[] Current
            {
                get
                {
                    if (_currentIndex >= 0 && _currentIndex < _items.Length)
                        return _items[_currentIndex];
                    return null;
                }
            }

            public void Reset()
            {
                _currentIndex = -1;
            }

            /// <summary>
            /// The index is not clamped; after the end it keeps growing, MoveNext keeps returning
            /// false, and Current returns null.
            /// </summary>
            public bool MoveNext()
            {
                _currentIndex++;
                return _currentIndex < _items.Length;
            }
        }
    }

    internal class NormalConvertedCharSet : ConvertedCharSet
    {
        char _seed;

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
                // The Key is the full-width form of the seed, so the half-width and full-width
                // spellings share one Key.
                if (!CharHelper.IsFullWidth(_seed))
                    return CharHelper.ToFullWidth(_seed);
                return _seed;
            }
        }

        public override IConvertedCharSetEnumerator GetEnumerator()
        {
            return new NormalConvertedCharSetEnumerator(this);
        }

        /// <summary>
        /// It yields one variant, the seed with its width flipped. The first MoveNext returns true,
        /// and every later call returns false until Reset.
        /// </summary>
        class NormalConvertedCharSetEnumerator : IConvertedCharSetEnumerator
        {
            NormalConvertedCharSet _owner;
            Steps _step = Steps.Start;

            public NormalConvertedCharSetEnumerator(NormalConvertedCharSet owner)
            {
                if (owner == null)
                    throw new ArgumentNullException("owner");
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
                            return new char[] { CharHelper.IsFullWidth(_owner._seed) ?
                                                    CharHelper.ToHalfWidth(_owner._seed) : CharHelper.ToFullWidth(_owner._seed) };
                        default:
                            return null;
                    }
                }
            }

            public void Reset()
            {
                _step = Steps.Start;
            }

            public bool MoveNext()
            {
                _step = _step + 1;
                if (_step >= Steps.End)
                {
                    _step = Steps.End;
                    return false;
                }
                return true;
            }

            enum Steps
            {
                Start,
                HalfFull,
                End
            }
        }
    }
}
