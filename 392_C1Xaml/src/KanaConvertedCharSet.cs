/*
 * Takes one kana seed, or a half-width katakana plus the character after it, and enumerates its
 * variants across hiragana, full-width katakana and half-width katakana, including lower and upper
 * kana forms. The constructor normalizes the seed, and Key reduces it to one upper hiragana
 * character. The nested enumerator builds every variant up front into an array that MoveNext steps
 * through. Half-width variants can be two characters long, so each item is a char array.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace C1.Xaml
{
    /// <summary>
    /// 半角／全角カタカナ／ひらがな混在文字セット
    /// </summary>
    internal class KanaConvertedCharSet : ConvertedCharSet
    {
        private char[] _seed;

        public KanaConvertedCharSet(char kanaCharacter)
        {
            Debug.Assert(CharHelper.IsKatakana(kanaCharacter) || CharHelper.IsHiragana(kanaCharacter));

            this.Initialize(new char[] { kanaCharacter });
        }

        // ２文字で指定します。
        public KanaConvertedCharSet(char kanaCharacter, char followedCharacter)
        {
            Debug.Assert(CharHelper.IsKatakana(kanaCharacter) || CharHelper.IsHiragana(kanaCharacter));

            this.Initialize(new char[] { kanaCharacter, followedCharacter });
        }

        private void Initialize(char[] characters)
        {
            // A second character is kept only when the first is half-width katakana and
            // ToFullWidth reports the pair as combined; otherwise only the first character is
            // seeded.
            bool combined = false;
            if (characters.Length == 2)
            {
                if (CharHelper.IsKatakana(characters[0]) && ! CharHelper.IsFullWidth(characters[0]))
                {
                    CharHelper.ToFullWidth(out combined, characters);
                }
            }

            if (combined)
            {
                _seed = characters;
            }
            else
            {
                _seed = new char[] { characters[0] };
            }
        }

        public override char[] Seed
        {
            get
            {
                // Returns a copy, so callers cannot change the stored seed.
                return (char[])_seed.Clone();
            }
        }

        public override char Key
        {
            get
            {
                // Converts to hiragana: a half-width seed goes through full width first, using
                // both characters when two are stored, and a lower kana then becomes its upper
                // form.
                char key;
                if (CharHelper.IsHiragana(_seed[0]))
                {
                    key = _seed[0];
                }
                else
                {
                    if (! CharHelper.IsFullWidth(_seed[0]))
                    {
                        bool combined;
                        key = CharHelper.ToFullWidth(out combined, _seed);
                        key = CharHelper.ToHiragana(key);
                    }
                    else
                    {
                        key = CharHelper.ToHiragana(_seed[0]);
                    }
                }

                return CharHelper.IsLowerKana(key) ? CharHelper.ToUpperKana(key) : key;
            }
        }

        public override IConvertedCharSetEnumerator GetEnumerator()
        {
            return new KanaConvertedCharSetEnumerator(this);
        }

        private class KanaConvertedCharSetEnumerator : IConvertedCharSetEnumerator
        {
            /// <summary>
            /// _currentIndex starts at -1, so the first MoveNext lands on item 0.
            /// </summary>
            private char[][] _items;
            private int _currentIndex;

            /// <summary>
            /// Adds c, then its upper form if c is a lower kana, or its lower form if it has one.
            /// </summary>
            private void AddHiraganaItems(char c, ArrayList items)
            {
                items.Add(new char[] { c });
                if (CharHelper.IsLowerKana(c))
                {
                    items.Add(new char[] { CharHelper.ToUpperKana(c) });
                }
                else if (CharHelper.HasLowerKana(c))
                {
                    items.Add(new char[] { CharHelper.ToLowerKana(c) });
                }
            }

            private void AddFullKatakana(char c, ArrayList items)
            {
                items.Add(new char[] { c });
                if (CharHelper.IsLowerKana(c))
                {
                    items.Add(new char[] { CharHelper.ToUpperKana(c) });
                }
                else if (CharHelper.HasLowerKana(c))
                {
                    items.Add(new char[] { CharHelper.ToLowerKana(c) });
                }
            }

            /// <summary>
            /// Works on a copy so the owner's seed is untouched; the first item is a separate clone
            /// because chars is then changed and added as the second item, with only its first
            /// character switched.
            /// </summary>
            private void AddHalfKatakana(char[] chars, ArrayList items)
            {
                chars = (char[])chars.Clone();
                items.Add(chars.Clone());
                if (CharHelper.IsLowerKana(chars[0]))
                {
                    chars[0] = CharHelper.ToUpperKana(chars[0]);
                    items.Add(chars);
                }
                else if (CharHelper.HasLowerKana(chars[0]))
                {
                    chars[0] = CharHelper.ToLowerKana(chars[0]);
                    items.Add(chars);
                }
            }

            public KanaConvertedCharSetEnumerator(KanaConvertedCharSet owner)
            {
                if (owner == null)
                {
                    throw new ArgumentNullException("owner");
                }

                // Variants start with the seed's own script: a hiragana seed gives hiragana,
                // full-width and then half-width, a half-width seed gives half-width, full-width
                // and then hiragana, and a full-width seed gives full-width, half-width and then
                // hiragana.
                ArrayList items = new ArrayList();
                if (CharHelper.IsHiragana(owner._seed[0]))
                {
                    char hiragana = owner._seed[0];
                    AddHiraganaItems(hiragana, items);
                    char fullKatakana = CharHelper.ToKatakana(hiragana);
                    AddFullKatakana(fullKatakana, items);
                    AddHalfKatakana(CharHelper.ToHalfWidthEx(fullKatakana), items);
                }
                else
                {
                    if (! CharHelper.IsFullWidth(owner._seed[0]))
                    {
                        AddHalfKatakana(owner._seed, items);
                        bool combined;
                        char fullKatakana = CharHelper.ToFullWidth(out combined, owner._seed);
                        AddFullKatakana(fullKatakana, items);
                        // For this exact pair the hiragana variant is the two-character sequence
                        // 'う' '゛' instead of ToHiragana's result.
                        if (owner._seed.Length == 2 &&
                            owner._seed[0] == '\uFF73' && owner._seed[1] == '\uFF9E')
                        {
                            items.Add(new char [] { 'う', '゛' } );
                        }
                        else
                        {
                            char hiragana = CharHelper.ToHiragana(fullKatakana);
                            AddHiraganaItems(hiragana, items);
                        }
                    }
                    else
                    {
                        char fullKatakana = owner._seed[0];
                        AddFullKatakana(fullKatakana, items);
                        AddHalfKatakana(CharHelper.ToHalfWidthEx(fullKatakana), items);
                        char hiragana = CharHelper.ToHiragana(fullKatakana);
                        AddHiraganaItems(hiragana, items);
                    }
                }
                // The element type passed to ToArray makes the array a char[][], so the cast
                // succeeds.
                _items = (char[][]) items.ToArray(typeof(char[]));
                _currentIndex = -1;
            }

            public char[] Current
            {
                get
                {
                    // Before the first MoveNext and after the end, Current is null.
                    return (0 <= _currentIndex && _currentIndex < _items.Length) ? _items[_currentIndex] : null;
                }
            }

            public void Reset()
            {
                _currentIndex = -1;
            }

            public bool MoveNext()
            {
                _currentIndex ++;
                // The index keeps increasing past the end, so further calls still return false.
                return _currentIndex < _items.Length;
            }
        }
    }
}
