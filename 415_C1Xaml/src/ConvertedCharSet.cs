/*
 * Base for character sets identified by one Key character, with factory methods that choose the
 * concrete set from the character's class: alphabet characters, katakana or hiragana, and
 * everything else. Two sets are equal when their Keys match, through Equals and the == and !=
 * operators alike, and GetHashCode follows the same Key. The overloads that take a following
 * character pass it on only to the kana set; alphabet and other sets are built from the character
 * alone.
 */
using System;

namespace C1.Xaml
{
    internal abstract class ConvertedCharSet
    {
        public abstract char[] Seed { get; }
        public abstract char Key { get; }
        public abstract IConvertedCharSetEnumerator GetEnumerator();
        public override bool Equals(Object obj)
        {
            return obj is ConvertedCharSet && Key == (obj as ConvertedCharSet).Key;
        }
        public override int GetHashCode()
        {
            // The hash is of Key, as equality compares Key, so equal sets hash alike.
            return Key.GetHashCode();
        }
        public static bool operator ==(ConvertedCharSet left, ConvertedCharSet right)
        {
            // The reference check covers two nulls first, then a single null compares unequal
            // before Key is read.
            if (Object.ReferenceEquals(left, right))
            {
                return true;
            }
            if (Object.ReferenceEquals(left, null) || Object.ReferenceEquals(right, null))
            {
                return false;
            }

            return left.Key == right.Key;
        }
        public static bool operator !=(ConvertedCharSet left, ConvertedCharSet right)
        {
            return !(left == right);
        }

        public static ConvertedCharSet CreateConvertedCharSet(char character)
        {
            if (CharHelper.IsAlphabet(character))
            {
                return new AlphabetConvertedCharSet(character);
            }
            else if (CharHelper.IsKatakana(character) || CharHelper.IsHiragana(character))
            {
                return new KanaConvertedCharSet(character);
            }
            else
            {
                return new NormalConvertedCharSet(character);
            }
        }
        public static ConvertedCharSet CreateConvertedCharSet(char character, char followedCharacter)
        {
            if (CharHelper.IsAlphabet(character))
            {
                return new AlphabetConvertedCharSet(character);
            }
            else if (CharHelper.IsKatakana(character) || CharHelper.IsHiragana(character))
            {
                return new KanaConvertedCharSet(character, followedCharacter);
            }
            else
            {
                return new NormalConvertedCharSet(character);
            }
        }
        public static ConvertedCharSet CreateConvertedCharSet(string str, int index)
        {
            // Uses the one-character overload when index is the last position, so no following
            // character is read; otherwise passes str[index + 1]. Example: "ab" with index 1 has
            // Length 2 <= 2, so only 'b' is used.
            if (str.Length <= (index + 1))
            {
                return CreateConvertedCharSet(str[index]);
            }
            else
            {
                return CreateConvertedCharSet(str[index], str[index + 1]);
            }
        }
    }
}
