// C1UnicodeBreakInfo's tables (015's half declares them "unset here, to be filled before any lookup"; the resource
// that filled them is in no part): the line-break class of each UTF-16 unit and the class pair table of the Unicode
// line breaking algorithm (UAX #14), which 015's C1GdiPlusText and 519's TextLayoutBase wrap lines by. Written from
// those callers: the classes from the characters' Unicode categories and the UAX #14 assignments of the ASCII and
// general punctuation, CJK and South East Asian ranges; the pairs from UAX #14's pair table.
using System.Globalization;

namespace C1.FenleVel.Util
{
    internal partial class C1UnicodeBreakInfo
    {
        static C1UnicodeBreakInfo()
        {
            var classes = new byte[0x10000];
            for (int c = 0; c < classes.Length; c++)
                classes[c] = ClassOf((char)c);
            UnicodeBreakClasses = classes;
            BreakOpMatrix = PairTable();
        }

        private static byte ClassOf(char c)
        {
            switch (c)
            {
                case '\r': return BC_CR;
                case '\n': return BC_LF;
                case '\v': case '\f': case '\u0085': case '\u2028': case '\u2029': return BC_BK;
                case ' ': return BC_SP;
                case '\t': case '\u00AD': case '\u2010': case '\u2012': case '\u2013': case '|': return BC_BA;
                case '\u00A0': case '\u202F': case '\u2007': case '\u2011': case '\u2060': case '\uFEFF': return BC_GL;
                case '\u200B': return BC_ZW;
                case '\u2014': return BC_B2;
                case '\u2024': case '\u2025': case '\u2026': return BC_IN;
                case '"': case '\'': return BC_QU;
                case '!': case '?': return BC_EX;
                case '/': return BC_SY;
                case ',': case '.': case ':': case ';': return BC_IS;
                case '-': return BC_HY;
                case '$': case '+': case '\\': case '\u00B1': return BC_PR;
                case '%': case '\u00A2': case '\u00B0': case '\u2030': case '\u2032': case '\u2033': return BC_PO;
                case '\u00B4': case '\u02C8': case '\u02CC': return BC_BB;
                case '\u3001': case '\u3002': case '\uFF0C': case '\uFF0E': return BC_CL;
                case '\u3005': case '\u309B': case '\u309C': case '\u30FC': return BC_NS;
            }
            if (c >= 0xD800 && c <= 0xDFFF)
                return BC_SG;
            UnicodeCategory cat = char.GetUnicodeCategory(c);
            switch (cat)
            {
                case UnicodeCategory.OpenPunctuation: return BC_OP;
                case UnicodeCategory.ClosePunctuation: return BC_CL;
                case UnicodeCategory.InitialQuotePunctuation:
                case UnicodeCategory.FinalQuotePunctuation: return BC_QU;
                case UnicodeCategory.DecimalDigitNumber: return BC_NU;
                case UnicodeCategory.NonSpacingMark:
                case UnicodeCategory.SpacingCombiningMark:
                case UnicodeCategory.EnclosingMark:
                case UnicodeCategory.Control: return BC_CM;
                case UnicodeCategory.SpaceSeparator: return BC_BA;
                case UnicodeCategory.CurrencySymbol: return BC_PR;
                case UnicodeCategory.PrivateUse: return BC_XX;
            }
            if ((c >= 0x0E00 && c <= 0x0EFF) || (c >= 0x1000 && c <= 0x109F) || (c >= 0x1780 && c <= 0x17FF))
                return BC_SA;
            if ((c >= 0x1100 && c <= 0x115F) || (c >= 0x2E80 && c <= 0x2FFF) || (c >= 0x3003 && c <= 0x4DBF)
                || (c >= 0x4E00 && c <= 0x9FFF) || (c >= 0xA000 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3)
                || (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF01 && c <= 0xFF60)
                || (c >= 0xFFE0 && c <= 0xFFE6))
                return BC_ID;
            return BC_AL;
        }

        // UAX #14's pair table over OP .. CM (the row is the class before the break, the column the one after):
        // '_' a direct break, '%' a break only with spaces between, '#' a combining mark (as '%'), '^' and '@' none
        private static readonly string[] Pairs =
        {
            /*          OCQGNESIPPNAIIHBBBZC */
            /* OP */   "^^^^^^^^^^^^^^^^^^^@",
            /* CL */   "_^%%^^^^%%____%%__^#",
            /* QU */   "^^%%%^^^%%%%%%%%%%^#",
            /* GL */   "%^%%%^^^%%%%%%%%%%^#",
            /* NS */   "_^%%%^^^______%%__^#",
            /* EX */   "_^%%%^^^______%%__^#",
            /* SY */   "_^%%%^^^__%___%%__^#",
            /* IS */   "_^%%%^^^__%%__%%__^#",
            /* PR */   "%^%%%^^^__%%%_%%__^#",
            /* PO */   "%^%%%^^^__%%__%%__^#",
            /* NU */   "%^%%%^^^%%%%_%%%__^#",
            /* AL */   "%^%%%^^^__%%_%%%__^#",
            /* ID */   "_^%%%^^^_%___%%%__^#",
            /* IN */   "_^%%%^^^_____%%%__^#",
            /* HY */   "_^%%%^^^__%___%%__^#",
            /* BA */   "_^%%%^^^______%%__^#",
            /* BB */   "%^%%%^^^%%%%%%%%%%^#",
            /* B2 */   "_^%%%^^^______%%_^^#",
            /* ZW */   "__________________^_",
            /* CM */   "_^%%%^^^__%%_%%%__^#",
        };

        private static C1BreakOpportunityEnum[,] PairTable()
        {
            const int n = BC_SP + 1;
            var table = new C1BreakOpportunityEnum[n, n];
            for (int before = 0; before < n; before++)
                for (int after = 0; after < n; after++)
                    table[before, after] = Pair(Resolve(before), Resolve(after));
            return table;
        }

        // the classes outside the table as UAX #14 resolves them: ambiguous, South East Asian, unknown and surrogate
        // as alphabetic
        private static int Resolve(int cls)
        {
            return cls == BC_AI || cls == BC_SA || cls == BC_XX || cls == BC_SG ? BC_AL : cls;
        }

        private static C1BreakOpportunityEnum Pair(int before, int after)
        {
            // no break before a space or a line end; a contingent break, a line end and a space break after
            if (after == BC_SP || after == BC_BK || after == BC_CR || after == BC_LF)
                return C1BreakOpportunityEnum.Prohibited;
            if (before == BC_CB || after == BC_CB || before == BC_BK || before == BC_CR || before == BC_LF || before == BC_SP)
                return C1BreakOpportunityEnum.Direct;
            switch (Pairs[before][after])
            {
                case '_': return C1BreakOpportunityEnum.Direct;
                case '%':
                case '#': return C1BreakOpportunityEnum.Indirect;
                default: return C1BreakOpportunityEnum.Prohibited;
            }
        }
    }
}
