using System.Collections.Generic;
using System;
using C1.MellaTro.Properties;

namespace C1.MellaTro.Wildcards
{
    //----------------------------------------------------------
    internal class Wildcard : List<Quantificator>
    {
        public readonly bool IsSimple;
        public readonly string OriginalWildcard;
        public readonly int LastGreedQuantificator = -1;
        public readonly int LastObligatoryQuantificator = -1;

        //----------------------------------------------------------
        public Wildcard(string wildCard)
        {
            Compile(wildCard);

            // Walks back from the end while quantificators have Min 0 and Max int.MaxValue,
            // keeping the lowest such index. The value stays int.MaxValue if the last
            // quantificator fails the test.
            LastGreedQuantificator = int.MaxValue;
            for (int iQ = Count - 1; iQ >= 0; iQ--)
            {
                Quantificator q = this[iQ];
                if (q.Min > 0 || q.Max < int.MaxValue) break;
                LastGreedQuantificator = iQ;
            }

            // Same walk, but a quantificator only needs Min 0 and a Max other than 0. From this
            // index on, all remaining quantificators may match nothing.
            LastObligatoryQuantificator = int.MaxValue;
            for (int iQ = Count - 1; iQ >= 0; iQ--)
            {
                if (this[iQ].Min > 0 || this[iQ].Max == 0) break;
                LastObligatoryQuantificator = iQ;
            }

            // Simple means every quantificator is either one exact literal, or category A with
            // first char '\0' and counts 0..int.MaxValue or exactly 1.
            IsSimple = true;
            for (int iQ = 0; iQ < Count && IsSimple; iQ++)
            {
                Quantificator q = this[iQ];
                IsSimple = (q.Valid.Categories == CharCategory.NotSet && q.Valid.Chars.Length == 1 && q.Min == 1 && q.Max == 1) ||
                    (q.Valid.Categories == CharCategory.A && q.Valid.Chars[0] == '\0' && (q.Min == 0 && q.Max == int.MaxValue || q.Min == 1 && q.Max == 1));
            }

            if (IsSimple)
            {
                char[] simp_wildcard = new char[Count];
                for (int iQ = 0; iQ < Count; iQ++)
                {
                    Quantificator q = this[iQ];
                    // A literal maps to itself, Min 0 maps to '*', and anything else maps to '?'.
                    simp_wildcard[iQ] = q.Valid.Categories == CharCategory.NotSet ? q.Valid.Chars[0] : q.Min == 0 ? '*' : '?';
                }

                OriginalWildcard = new String(simp_wildcard);
            }
            else OriginalWildcard = wildCard;
        }

        //----------------------------------------------------------
        public void ResetState()
        {
            ForEach(q => q.ResetState());
        }

        //----------------------------------------------------------
        private void Compile(string wildcard)
        {
            int len = wildcard.Length;
            for (int i = 0; i < len; i++)
            {
                char ch = wildcard[i];
                switch (ch)
                {
                    case '*':
                        Add(new Quantificator(new QuantificatorCharCategory(CharHelper.EMPTY_ARR, CharCategory.A), 0, -1));
                        break;
                    case '?':
                        Add(new Quantificator(new QuantificatorCharCategory(CharHelper.EMPTY_ARR, CharCategory.A), 1, 1));
                        break;
                    case '(':

                        // The group ends at the first ')' not directly preceded by a backslash.
                        // The text between the brackets is compiled as one quantificator, and i
                        // jumps to the ')'.
                        int ri = -1;
                        for (int j = i + 1; j < len && ri < 0; j++)
                            if (wildcard[j] == ')' && wildcard[j - 1] != '\\') ri = j;

                        if (ri < 0) throw new WildcardFormatException(String.Format(Properties.Wildcards.RightBracketNotFound, wildcard, i));
                        string smq = wildcard.Substring(i + 1, ri - (i + 1));
                        Add(CompileQuantificator(smq));
                        i = ri;

                        break;
                    case '\\':
                        // The backslash itself is dropped, and the char after it becomes a
                        // one-char literal.
                        Add(new Quantificator(new QuantificatorCharCategory(new[] { wildcard[++i] }, CharCategory.NotSet), 1, 1));
                        break;
                    default:
                        Add(new Quantificator(new QuantificatorCharCategory(new[] { ch }, CharCategory.NotSet), 1, 1));
                        break;
                }
            }
        }


        //----------------------------------------------------------
        private Quantificator CompileQuantificator(string quantificator)
        {
            // Group syntax is categories,min[,max]; fewer than two or more than three parts is a
            // format error.
            string[] args = quantificator.Split(',');
            if (args.Length < 2 || args.Length > 3)
                throw new WildcardFormatException(String.Format(Properties.Wildcards.InvalidArgsQty, quantificator));

            if (args[0].Length == 0)
                throw new WildcardFormatException(String.Format(Properties.Wildcards.CharCatMissed, quantificator));

            List<char> remainingChars = new List<char>();
            CharCategory cats = CharCategory.NotSet;

            string[] sCats = args[0].Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (sCats.Length == 0) throw new WildcardFormatException(String.Format(Properties.Wildcards.CharCatMissed, quantificator));
            for (int i = 0; i < sCats.Length; i++)
            {
                CharCategory cc = CharCategory.NotSet;
                try
                {
                    // A piece counts as a category only if its parsed value's name equals the
                    // trimmed piece, so, for example, a defined value written as its number falls
                    // through to the literal branch.
                    cc = (CharCategory)Enum.Parse(typeof(CharCategory), sCats[i], false);
                    if (cc.ToString() != sCats[i].Trim()) throw new System.ArgumentException();
                }
                catch
                {
                    cc = CharCategory.NotSet;
                    // The literal is the piece's first char, or its second when a backslash leads
                    // a longer piece; each char is kept once.
                    char ch = sCats[i][0] == '\\' && sCats[i].Length > 1 ? sCats[i][1] : sCats[i][0];
                    if (!remainingChars.Contains(ch)) remainingChars.Add(ch);
                }
                cats |= cc;
            }
            // Drops literals that a chosen category already covers.
            remainingChars.RemoveAll(ch => (cats & CharHelper.GetCharCategory(ch)) != CharCategory.NotSet);

            int min = -1;
            args[1] = args[1].Trim();
            if (args[1].Length > 0)
            {
                try { min = int.Parse(args[1]); }
                catch (FormatException ex) { throw new WildcardFormatException(String.Format(Properties.Wildcards.MinInvalid, quantificator), ex); }
                if (min < 0) throw new WildcardFormatException(String.Format(Properties.Wildcards.MinInvalid, quantificator));
            }

            // max stays -2 with no third part and becomes -1 when that part is empty; an empty min
            // part leaves min at -1.
            int max = -2;
            if (args.Length > 2)
            {
                args[2] = args[2].Trim();
                if (args[2].Length > 0)
                {
                    try { max = int.Parse(args[2]); }
                    catch (FormatException ex) { throw new WildcardFormatException(String.Format(Properties.Wildcards.MaxInvalid, quantificator), ex); }
                    if (max < 0) throw new WildcardFormatException(String.Format(Properties.Wildcards.MaxInvalid, quantificator));
                }
                else max = -1;
            }

            remainingChars.Sort();
            // For example, "y|x,2" (if neither piece names a category) gives sorted chars [x, y],
            // no categories, min 2 and max -2.
            return new Quantificator(new QuantificatorCharCategory(remainingChars.Count > 0 ? remainingChars.ToArray() : CharHelper.EMPTY_ARR, cats), min, max);
        }
    }
}
