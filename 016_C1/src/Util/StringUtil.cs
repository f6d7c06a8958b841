/*
 * Splits delimited strings into substrings, optionally ignoring delimiters inside quoted sections.
 * Each extractor advances a caller-held position past the delimiter it stops at, so repeated calls
 * walk the string token by token. The Def variants use a double quote and a backslash.
 */
using System;

namespace C1.Util
{
    public class StringUtil
    {
        const char stringChar       = '\"';
        const char prefixChar       = '\\';

        public static string ExtractSubStr(string s, ref int position, char delimiter) 
        {
            if (position < s.Length)
            {
                int start = position;
                // Searching from position+1 keeps a delimiter sitting at the start inside the
                // token. For "a,b" from 0, this finds 1, sets position to 2 and returns "a".
                position = s.IndexOf(delimiter, position+1);

                if (position == -1)
                {
                    position = s.Length;
                    return s.Substring(start);
                }

                position++;
                return s.Substring(start, position - start - 1);
            }
            else
                return "";
        }

        /// <param name="prefixChar">Char which used as prefix inside string</param>
        public static bool ExtractSubStr(string s, ref string subString, ref int position, char delimiter, char stringChar, char prefixChar) 
        {
            if (position >= s.Length)
                return false;
            
            int start = position;
            bool inString = false;
            
            while (position < s.Length && (s[position]!=delimiter || inString))
            {
                // A quote toggles the state unless the previous character within this token is the
                // prefix. So in "\"a,b\",c" the comma inside the quotes does not end the token.
                inString ^= (s[position]==stringChar) && (position <= start || s[position - 1] != prefixChar);
                position++;
            }

            subString = s.Substring(start, position-start);
            // Steps past the delimiter. With "a," the next call finds position 2 equal to the
            // length and returns false, so a trailing delimiter adds no empty token.
            position++;
            return true;
        }

        public static bool ExtractSubStrDef(string s, ref string subString, ref int position, char delimiter)
        {
            return ExtractSubStr(s, ref subString, ref position, delimiter, stringChar, prefixChar);
        }

        public static string[] SplitString(string s, char delimiter, char stringChar, char prefixChar)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();

            int position = 0;
            string subStr = null;

            while (ExtractSubStr(s, ref subStr, ref position, delimiter, stringChar, prefixChar))
            {
                // Only one surrounding pair of quotes is removed, and prefix characters inside are
                // kept.
                if (subStr.Length > 1 && subStr[0] == stringChar && subStr[subStr.Length - 1] == stringChar)
                    list.Add(subStr.Substring(1, subStr.Length - 2));
                else
                    list.Add(subStr);
            }
            return (string[])list.ToArray(typeof(string));
        }

        public static string[] SplitStringDef(string s, char delimiter)
        {
            return SplitString(s, delimiter, stringChar, prefixChar);
        }
    }
}
