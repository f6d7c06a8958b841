/*
 * Provides text helpers for identifiers in expression and name strings, a shared table of default
 * column-style values, and a base class that resolves column styles through a chain of parent
 * containers. Most helpers are static and work on a string and a position index, moving the
 * position past what they read so calls can be chained over one expression. MakeUniqueName is the
 * only part that uses instance state: it stores the caller's context and raises the subscribed
 * name handler, so handlers must be added through SubscribeNameRequested before it runs. Style
 * lookup first tries the container's own rules and global styles, then repeats the search on each
 * parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;

namespace C1.C1DataExtender
{
// In the data extender's namespace, apart from the data library's global IdentifierHelper (026_Rowsets, built by 028_App, referenced here).
internal class IdentifierHelper
{
    internal const string C1Prefix = "C1.";
    /// <summary>
    /// Matches the key under which ParseNameValuePairs stores the first comma-separated segment.
    /// </summary>
    internal const string NameKey = "Name";
    /// <summary>
    /// Set on each MakeUniqueName call and passed to the name handler in every event it raises.
    /// </summary>
    private object context;
    private NameRequestHandler nameRequested;

    /// <summary>
    /// Returns a name that matches no entry in existingNames (compared case-insensitively,
    /// invariant culture) and that every subscribed handler accepts. On a clash it appends 1, 2, …
    /// to the cleaned base name, so with base "Col" and existing {"col", "Col1"} the result is
    /// "Col2". An empty result becomes "Unnamed".
    /// </summary>
    internal string MakeUniqueName(string name, bool fixInvalidChars, System.Collections.ArrayList existingNames, object context)
    {
        this.context = context;
        string baseName = null;
        int index;
        char current;
        if (fixInvalidChars)
        {
            for (index = 0; index < name.Length; index++)
            {
                current = name[index];
                // baseName stays null until the first bad character, so a name with no bad
                // characters skips the copying. "1a b" becomes "_a_b": the leading digit and the
                // space each turn into "_".
                if (index == 0 && !IsIdentifierStart(current) || !IsIdentifierPart(current))
                {
                    if (baseName == null)
                    {
                        baseName = index == 0 ? "" : name.Substring(0, index);
                    }
                    baseName += "_";
                }
                else if (baseName != null)
                {
                    baseName = baseName + current;
                }
            }
        }
        if (baseName == null)
        {
            baseName = name;
        }
        if (baseName.Length == 0)
        {
            baseName = "Unnamed";
        }
        name = baseName;
        bool taken = true;
        int counter = 0;
        while (taken)
        {
            taken = false;
            bool renamed = false;
            if (existingNames != null)
            {
                foreach (string existing in existingNames)
                {
                    // The scan goes on after a hit; one match is enough to mark the name taken.
                    if (string.Compare(existing, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        taken = true;
                    }
                }
            }
            {
                CellChangeEventArgs args;
                if (!taken && nameRequested != null)
                {
                    // The third argument is true only while no number has been appended yet.
                    args = new CellChangeEventArgs(name, this.context, counter == 0);
                    nameRequested(this, args);
                    taken = !args.IsAccepted;
                    // Only on the first pass may the handler substitute its own ColumnName. A
                    // substitute that differs from the rejected name (ignoring case) is checked
                    // again on the next pass instead of being numbered.
                    if (taken && counter == 0)
                    {
                        renamed = !(string.Compare(name, args.ColumnName, true, 
                            System.Globalization.CultureInfo.InvariantCulture) == 0);
                        name = args.ColumnName;
                    }
                }
                if (taken && !renamed)
                {
                    // Numbers are always added to baseName, never to a name the handler
                    // substituted.
                    string prefix = baseName;
                    int number = counter = counter + 1;
                    name = prefix + number.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }
        return name;
    }

    /// <summary>
    /// Reads one identifier starting at position, which must be a valid index. Unbracketed, it
    /// stops at the first non-identifier character and leaves position on it: "Name, x" from 0
    /// gives "Name" with position 4. Bracketed, it reads to the first ']' not preceded by a
    /// backslash and leaves position just after it. "\]" yields a literal ']', so "[a\]b]" gives
    /// "a]b".
    /// </summary>
    internal static string ReadIdentifier(string text, ref int position)
    {
        string result = "";
        int start = position;
        bool bracketed = text[position] == '[';
        if (bracketed)
        {
            position = position + 1;
        }
        bool closed = false;
        while (!closed && position < text.Length)
        {
            char current = text[position];
            bool skip = false;
            if (bracketed)
            {
                if (current == '\\' && position < text.Length - 1 && text[position + 1] == ']')
                {
                    skip = true;
                }
                else if (current == ']' && position > start && text[position - 1] != '\\')
                {
                    closed = true;
                    skip = true;
                }
            }
            if (!skip)
            {
                if (!bracketed && !IsIdentifierPart(current))
                {
                    break;
                }
                result = result + current;
            }
            position = position + 1;
        }
        return result;
    }

    /// <summary>
    /// Returns the text from position, including the character there, up to but not including the
    /// matching ')'. Position is left on that ')'. For "f(a(b))" from 1 the result is "(a(b)" and
    /// position ends at 6. If the text is unbalanced it returns "" and leaves position unchanged.
    /// </summary>
    internal static string ReadParenthesized(string text, ref int position)
    {
        if (text == null || text.Length == 0)
        {
            return "";
        }
        string remainder = text.Substring(position);
        int depth = 0;
        for (int index = position + 1; index < text.Length; index++)
        {
            if (text[index] == '(')
            {
                depth++;
            }
            else if (text[index] == ')' && depth > 0)
            {
                depth--;
            }
            else if (text[index] == ')' && depth == 0)
            {
                string content = text.Substring(position, index - position);
                position = index;
                return content;
            }
        }
        return "";
    }

    /// <summary>
    /// Reads one sort term, such as a column name optionally followed by ASC or DESC. For "Price
    /// desc, Id" from 0, the result is "Price", descending is true, and position stops on the
    /// comma. Without brackets, spaces are part of the name and only a trailing ASC/DESC is split
    /// off, so "Unit Price" stays whole.
    /// </summary>
    internal static string ReadOrderTerm(string text, ref int position, out bool descending)
    {
        descending = false;
        string result = "";
        int start = position;
        bool bracketed = text[position] == '[';
        if (bracketed)
        {
            position = position + 1;
        }
        // Index where the most recent word began; it stays -1 if no identifier character was read.
        int wordStart = -1;
        bool afterSpace = true;
        bool closed = false;
        char current;
        bool isSpace, isPart;
        while (!closed && position < text.Length)
        {
            current = text[position];
            bool skip = false;
            if (bracketed) 
            {
                if (current == '\\' && position < text.Length - 1 && text[position + 1] == ']')
                {
                    skip = true;
                }
                else if (current == ']' && position > start && text[position - 1] != '\\')
                {
                    closed = true;
                    skip = true;
                }
            }
            if (!skip)
            {
                isSpace = IsSpace(current);
                isPart = IsIdentifierPart(current);
                if (!bracketed && !isPart && !isSpace)
                {
                    break;
                }
                if (isPart)
                {
                    if (afterSpace)
                    {
                        wordStart = position;
                    }
                }
                afterSpace = isSpace;
                result = result + current;
            }
            position = position + 1;
        }
        string direction = "";
        if (bracketed)
        {
            if (closed)
            {
                position = SkipWhitespace(text, position);
                while (position < text.Length && IsIdentifierPart(text[position]))
                {
                    direction = direction + text[position];
                    position = position + 1;
                }
            }
        }
        else if (wordStart == -1 && position < text.Length && text[position] != ',' && text[position] != ';')
        {
            // Only an empty term before a separator is read as empty; any other text would not
            // move position on.
            throw new ArgumentException();
        }
        else if (wordStart != -1 && start != wordStart)
        {
            direction = text.Substring(wordStart, position - wordStart).Trim();
        }
        // These comparisons ignore case using the current culture; any other word leaves both
        // flags false and the name untouched.
        descending = string.Compare(direction, "DESC", true) == 0;
        bool ascending = !descending && string.Compare(direction, "ASC", true) == 0;
        result = result.Trim();
        if (descending || ascending)
        {
            if (!bracketed)
            {
                result = result.Substring(0, result.Length - direction.Length).Trim();
            }
        }
        return result;
    }

    /// <summary>
    /// An out-of-range position is returned unchanged. Otherwise the result is the first
    /// non-whitespace index, or text.Length if only whitespace remains.
    /// </summary>
    internal static int SkipWhitespace(string text, int position)
    {
        if (position < 0 || position >= text.Length)
        {
            return position;
        }
        int index = position;
        for (; index < text.Length && IsSpace(text[index]); index++)
        {
        }
        return index;
    }

    /// <summary>
    /// Letters here include any Unicode letter, as char.IsLetter defines it.
    /// </summary>
    internal static bool IsIdentifierStart(char ch)
    {
        return char.IsLetter(ch) || ch == '_';
    }

    internal static bool IsIdentifierPart(char ch)
    {
        return char.IsLetterOrDigit(ch) || ch == '_';
    }

    internal static bool IsSpace(char ch)
    {
        return char.IsWhiteSpace(ch);
    }

    /// <summary>
    /// Leaves name untouched if it already contains openQuote or a dot. Otherwise it wraps the name
    /// when alwaysQuote is set, or when any character breaks the identifier rules. With "[" and
    /// "]", "Order Date" becomes "[Order Date]" and "Total" is unchanged. An empty name is wrapped
    /// only when alwaysQuote is set.
    /// </summary>
    internal static void QuoteIfNeeded(ref string name, string openQuote, string closeQuote, bool alwaysQuote)
    {
        int index;
        if (name.IndexOf(openQuote) != -1 || name.IndexOf('.') != -1)
        {
            return;
        }
        bool valid = !alwaysQuote;
        for (index = 0; valid && index < name.Length; index++)
        {
            if (index == 0 && !IsIdentifierStart(name[0]) || !IsIdentifierPart(name[index]))
            {
                valid = false;
            }
        }
        if (!valid)
        {
            name = openQuote + name + closeQuote;
        }
    }

    /// <summary>
    /// Removes one pair of matching single or double quotes from the ends, so "'abc'" gives abc.
    /// Mismatched ends or inner quotes are left as they are.
    /// </summary>
    internal static string Unquote(string text)
    {
        string result;
        char quote;
        result = text;
        if (result.Length >= 2)
        {
            quote = text[0];
            if (quote == '\'' || quote == '"')
            {
                if (quote == text[text.Length - 1])
                {
                    result = text.Substring(1, text.Length - 2);
                }
            }
        }
        return result;
    }

    internal static string StripDelimiters(string text, char open, char close)
    {
        if (IsDelimited(text, open, close))
        {
            return text.Substring(1, text.Length - 2);
        }
        return text;
    }

    /// <summary>
    /// The length check means a lone "[" is not delimited, while "[]" is and strips to "".
    /// </summary>
    internal static bool IsDelimited(string text, char open, char close)
    {
        return text != null && text.Length > 1 && text[0] == open && text[text.Length - 1] == close;
    }

    /// <summary>
    /// "Orders, Sort='Id', Top=5" gives Name=Orders, Sort=Id and Top=5. Segments without exactly
    /// one '=' are ignored, and a value containing a comma is split apart. A repeated key gets its
    /// values joined by NameValueCollection. Any exception is swallowed and the pairs added so far
    /// are returned.
    /// </summary>
    internal static System.Collections.Specialized.NameValueCollection ParseNameValuePairs(string text)
    {
        System.Collections.Specialized.NameValueCollection result = new System.Collections.Specialized.NameValueCollection();
        try
        {
            if (text != null)
            {
                string source = text;
                string[] parts;
                int index;
                string[] pair;
                char[] separators = new char[1];
                separators[0] = ',';
                parts = source.Split(separators);
                result.Add("Name", parts[0].Trim());
                for (index = 0; index < parts.Length; index++)
                {
                    string part = parts[index];
                    char[] assignment = new char[1];
                    assignment[0] = '=';
                    pair = part.Split(assignment);
                    if (pair.Length == 2)
                    {
                        result.Add(pair[0].Trim(), Unquote(pair[1].Trim()));
                    }
                }
            }
        }
        catch
        {
        }
        return result;
    }

    /// <summary>
    /// Only a space character triggers brackets; other non-identifier characters are left as they
    /// are.
    /// </summary>
    internal static string BracketIfNeeded(string name)
    {
        if (StringHelper.c(name))
        {
            return name;
        }
        if (name.Contains(" "))
        {
            return "[" + name + "]";
        }
        return name;
    }

    internal static string WrapWithDelimiters(string text, char open, char close)
    {
        if (text != null && !IsDelimited(text, open, close))
        {
            return open.ToString() + text + close.ToString();
        }
        return text;
    }

    /// <summary>
    /// Splits on separator, wraps each item that is not already delimited, and joins with joiner.
    /// "a,[b]" with '[', ']', ',' and ';' gives "[a];[b]". Items are not trimmed, so " b" becomes
    /// "[ b]".
    /// </summary>
    internal static string WrapListItems(string text, char open, char close, char separator, char joiner)
    {
        string[] items;
        int index;
        if (text == null)
        {
            return null;
        }
        string source = text;
        char[] separators = new char[1];
        separators[0] = separator;
        items = source.Split(separators);
        for (index = 0; index < items.Length; index++)
        {
            items[index] = WrapWithDelimiters(items[index], open, close);
        }
        return string.Join(joiner.ToString(), items);
    }

    /// <summary>
    /// The reverse of WrapListItems: only items with both delimiters at their ends lose them.
    /// </summary>
    internal static string StripListItems(string text, char open, char close, char separator, char joiner)
    {
        string[] items;
        int index;
        if (text == null)
        {
            return null;
        }
        string source = text;
        char[] separators = new char[1];
        separators[0] = separator;
        items = source.Split(separators);
        for (index = 0; index < items.Length; index++)
        {
            items[index] = StripDelimiters(items[index], open, close);
        }
        return string.Join(joiner.ToString(), items);
    }

    /// <summary>
    /// Returns "" rather than null for null input; tabs and other whitespace are not replaced.
    /// </summary>
    internal static string ReplaceSpacesWithUnderscore(string text)
    {
        if (text != null)
        {
            return text.Replace(' ', '_');
        }
        return "";
    }

    /// <summary>
    /// Drops the last two dot-separated parts: "db.dbo.Orders" gives "db" and "a.b.c.d" gives
    /// "a.b". Fewer than three parts gives "".
    /// </summary>
    internal static string GetParentQualifier(string qualifiedName)
    {
        string[] parts;
        if (StringHelper.c(qualifiedName))
        {
            return "";
        }
        string source = qualifiedName;
        char[] separators = new char[1];
        separators[0] = '.';
        parts = source.Split(separators);
        if (parts.Length < 3)
        {
            return "";
        }
        return string.Join(".", parts, 0, parts.Length - 2);
    }

    /// <summary>
    /// Right-aligns the parts into four slots, so "dbo.Orders" gives {null, null, "dbo", "Orders"}.
    /// More than four parts gives a negative start index, and CopyTo throws.
    /// </summary>
    internal static string[] SplitQualifiedName(string qualifiedName)
    {
        if (StringHelper.c(qualifiedName))
        {
            string[] emptyParts = new string[4];
            return emptyParts;
        }
        string[] result = new string[4];
        string source = qualifiedName;
        char[] separators = new char[1];
        separators[0] = '.';
        string[] parts = source.Split(separators);
        parts.CopyTo(result, result.Length - parts.Length);
        return result;
    }

    /// <summary>
    /// Synchronized locks the instance, so concurrent subscribe and unsubscribe calls do not lose
    /// handlers.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    internal void SubscribeNameRequested(NameRequestHandler handler)
    {
        nameRequested += handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    internal void UnsubscribeNameRequested(NameRequestHandler handler)
    {
        nameRequested -= handler;
    }
}
}

/// <summary>
/// A dictionary from style property flag to its default value, stored as object, so callers must
/// cast to the type held: string, bool, int or enum. Width, MaxLength and DecimalPlaces hold -1.
/// </summary>
internal class ColumnStyleDefaults : System.Collections.Generic.Dictionary<C1.C1DataExtender.ColumnStylePropertyFlags, object>
{
    private static readonly ColumnStyleDefaults defaults;

    static ColumnStyleDefaults()
    {
        defaults = new ColumnStyleDefaults();
        defaults.Add(C1.C1DataExtender.ColumnStylePropertyFlags.Caption, "");
        defaults.Add(C1.C1DataExtender.ColumnStylePropertyFlags.Format, "");
        defaults.Add(C1.C1DataExtender.ColumnStylePropertyFlags.EditMask, "");
        defaults.Add(C1.C1DataExtender.ColumnStylePropertyFlags.Visible, true);
        defaults.Add(C1.C1DataExtender.ColumnStylePropertyFlags.ItemListType, C1.C1DataExtender.ItemListTypeEnum.None);
        defaults.Add(C1.C1DataExtender.ColumnStylePropertyFlags.AllowEdit, true);
        defaults.Add(C1.C1DataExtender.ColumnStylePropertyFlags.Width, -1);
        defaults.Add(C1.C1DataExtender.ColumnStylePropertyFlags.HorizontalAlignment, C1.C1DataExtender.HorizontalAlignmentEnum.General);
        defaults.Add(C1.C1DataExtender.ColumnStylePropertyFlags.WordWrap, false);
        defaults.Add(C1.C1DataExtender.ColumnStylePropertyFlags.AllowSort, true);
        defaults.Add(C1.C1DataExtender.ColumnStylePropertyFlags.MaxLength, -1);
        defaults.Add(C1.C1DataExtender.ColumnStylePropertyFlags.DecimalPlaces, -1);
        defaults.Add(C1.C1DataExtender.ColumnStylePropertyFlags.Required, false);
    }

    /// <summary>
    /// Returns the one shared instance rather than a copy, so any change to it is seen by every
    /// caller.
    /// </summary>
    public static ColumnStyleDefaults GetDefaults()
    {
        return defaults;
    }
}

/// <summary>
/// Each container owns its own rule collection and may have a parent. The parent chain must end,
/// because both lookups recurse into it and SetParent does not check for cycles.
/// </summary>
internal abstract class ColumnStyleContainer
{
    private ColumnStyleContainer parent;
    private readonly C1.C1DataExtender.ColumnStyleRuleCollection rules;

    internal ColumnStyleContainer()
    {
        this.rules = new C1.C1DataExtender.ColumnStyleRuleCollection();
    }

    public abstract C1.C1DataExtender.GlobalColumnStyleCollectionBase GetGlobalStyles();

    public virtual C1.C1DataExtender.ColumnStyleRuleCollection GetRules()
    {
        return this.rules;
    }

    public virtual ColumnStyleContainer GetParent()
    {
        return parent;
    }

    public virtual void SetParent(ColumnStyleContainer value)
    {
        parent = value;
    }

    /// <summary>
    /// A rule matched here decides the result even if its style name resolves to null; parent rules
    /// are searched only when no local rule matches.
    /// </summary>
    public virtual C1.C1DataExtender.ColumnStyleBase FindStyleForColumn(C1.C1DataExtender.IViewColumn column)
    {
        C1.C1DataExtender.ColumnStyleRule rule;
        if (column == null)
        {
            return null;
        }
        rule = this.GetRules().FindMatch(column);
        if (rule != null)
        {
            return this.FindStyleByName(rule.ColumnStyleName);
        }
        if (this.GetParent() != null)
        {
            return this.GetParent().FindStyleForColumn(column);
        }
        return null;
    }

    /// <summary>
    /// Looks the name up in this container's global styles and falls back to each parent in turn. A
    /// name for which StringHelper.c returns true yields null without any lookup.
    /// </summary>
    public virtual C1.C1DataExtender.ColumnStyleBase FindStyleByName(string name)
    {
        C1.C1DataExtender.ColumnStyleBase style;
        if (StringHelper.c(name))
        {
            return null;
        }
        style = this.GetGlobalStyles()[name];
        if (style == null && this.GetParent() != null)
        {
            style = this.GetParent().FindStyleByName(name);
        }
        return style;
    }
}
