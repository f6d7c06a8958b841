using System;
using System.Collections.Generic;
using System.Text;

internal class SupplementRenderer : Gs1EncoderBase
{
    /// <summary>
    /// One table entry: Length counts the whole element including the prefix, so "01" with 16 means
    /// two prefix digits and fourteen data characters; variable-length entries use 0 and
    /// IsFixedLength false.
    /// </summary>
    private class Gs1Element
    {
        public string Prefix;

        public int Length;

        public bool IsFixedLength;

        public Gs1Element(string prefix, int length, bool isFixedLength)
        {
            this.Prefix = prefix;
            this.Length = length;
            this.IsFixedLength = isFixedLength;
        }
    }

    /// <summary>
    /// Filled once by the static constructor; FindElement returns the first entry whose prefix
    /// matches, so list order decides between overlapping prefixes.
    /// </summary>
    private static List<Gs1Element> elements;

    /// <summary>
    /// Casts base.Context to Gs1Settings; the cast throws InvalidCastException if the context is
    /// another type.
    /// </summary>
    public Gs1Settings Gs1Options
    {
        get
        {
            return (Gs1Settings)base.Context;
        }
    }

    static SupplementRenderer()
    {
        elements = new List<Gs1Element>();
        // Four-character prefixes come first, ahead of the three- and two-character ones.
        elements.Add(new Gs1Element("8001", 18, true));
        elements.Add(new Gs1Element("8002", 0, false));
        elements.Add(new Gs1Element("8003", 0, false));
        elements.Add(new Gs1Element("8004", 0, false));
        elements.Add(new Gs1Element("8005", 10, true));
        elements.Add(new Gs1Element("8100", 10, true));
        elements.Add(new Gs1Element("8101", 14, true));
        elements.Add(new Gs1Element("8102", 6, true));
        elements.Add(new Gs1Element("240", 0, false));
        elements.Add(new Gs1Element("250", 0, false));
        // Each AddVariants call adds nine four-character prefixes, for example "3100" to "3108",
        // all fixed at ten characters.
        AddVariants("310", 10, true);
        AddVariants("311", 10, true);
        AddVariants("312", 10, true);
        AddVariants("313", 10, true);
        AddVariants("314", 10, true);
        AddVariants("315", 10, true);
        AddVariants("316", 10, true);
        AddVariants("320", 10, true);
        AddVariants("321", 10, true);
        AddVariants("322", 10, true);
        AddVariants("323", 10, true);
        AddVariants("324", 10, true);
        AddVariants("325", 10, true);
        AddVariants("326", 10, true);
        AddVariants("327", 10, true);
        AddVariants("328", 10, true);
        AddVariants("329", 10, true);
        AddVariants("330", 10, true);
        AddVariants("331", 10, true);
        AddVariants("332", 10, true);
        AddVariants("333", 10, true);
        AddVariants("334", 10, true);
        AddVariants("335", 10, true);
        AddVariants("336", 10, true);
        AddVariants("340", 10, true);
        AddVariants("341", 10, true);
        AddVariants("342", 10, true);
        AddVariants("343", 10, true);
        AddVariants("344", 10, true);
        AddVariants("345", 10, true);
        AddVariants("346", 10, true);
        AddVariants("347", 10, true);
        AddVariants("348", 10, true);
        AddVariants("349", 10, true);
        AddVariants("350", 10, true);
        AddVariants("351", 10, true);
        AddVariants("352", 10, true);
        AddVariants("353", 10, true);
        AddVariants("354", 10, true);
        AddVariants("355", 10, true);
        AddVariants("356", 10, true);
        AddVariants("360", 10, true);
        AddVariants("361", 10, true);
        AddVariants("362", 10, true);
        AddVariants("363", 10, true);
        AddVariants("364", 10, true);
        AddVariants("365", 10, true);
        AddVariants("366", 10, true);
        AddVariants("367", 10, true);
        AddVariants("368", 10, true);
        AddVariants("369", 10, true);
        elements.Add(new Gs1Element("400", 0, false));
        elements.Add(new Gs1Element("410", 16, true));
        elements.Add(new Gs1Element("411", 16, true));
        elements.Add(new Gs1Element("412", 16, true));
        elements.Add(new Gs1Element("420", 0, false));
        elements.Add(new Gs1Element("421", 0, false));
        elements.Add(new Gs1Element("00", 20, true));
        elements.Add(new Gs1Element("01", 16, true));
        elements.Add(new Gs1Element("02", 16, true));
        elements.Add(new Gs1Element("03", 16, true));
        elements.Add(new Gs1Element("04", 18, true));
        elements.Add(new Gs1Element("11", 8, true));
        elements.Add(new Gs1Element("13", 8, true));
        elements.Add(new Gs1Element("15", 8, true));
        elements.Add(new Gs1Element("17", 8, true));
        elements.Add(new Gs1Element("20", 4, true));
        elements.Add(new Gs1Element("231", 4, true));
        elements.Add(new Gs1Element("232", 5, true));
        elements.Add(new Gs1Element("233", 6, true));
        elements.Add(new Gs1Element("234", 7, true));
        elements.Add(new Gs1Element("235", 8, true));
        elements.Add(new Gs1Element("236", 9, true));
        elements.Add(new Gs1Element("237", 10, true));
        elements.Add(new Gs1Element("238", 11, true));
        elements.Add(new Gs1Element("239", 12, true));
        elements.Add(new Gs1Element("10", 0, false));
        elements.Add(new Gs1Element("21", 8, true));
        elements.Add(new Gs1Element("22", 0, false));
        elements.Add(new Gs1Element("30", 0, false));
        elements.Add(new Gs1Element("37", 0, false));
        elements.Add(new Gs1Element("90", 0, false));
        elements.Add(new Gs1Element("91", 0, false));
        elements.Add(new Gs1Element("92", 0, false));
        elements.Add(new Gs1Element("93", 0, false));
        elements.Add(new Gs1Element("94", 0, false));
        elements.Add(new Gs1Element("95", 0, false));
        elements.Add(new Gs1Element("96", 0, false));
        elements.Add(new Gs1Element("97", 0, false));
        elements.Add(new Gs1Element("98", 0, false));
        elements.Add(new Gs1Element("99", 0, false));
    }

    public SupplementRenderer(BarcodeRenderer renderer)
        : base(renderer)
    {
    }

    /// <summary>
    /// The loop runs i from 0 to 8, so prefix "310" yields "3100" through "3108" and no variant
    /// ending in 9.
    /// </summary>
    private static void AddVariants(string prefix, int length, bool isFixedLength)
    {
        for (int i = 0; i < 9; i++)
        {
            string variant = string.Format("{0}{1}", new object[]
            {
                prefix,
                i
            });

            elements.Add(new Gs1Element(variant, length, isFixedLength));
        }
    }

    /// <summary>
    /// Returns null when no prefix matches, which includes the empty string.
    /// </summary>
    private static Gs1Element FindElement(string data)
    {
        foreach (Gs1Element element in elements)
        {
            if (data.StartsWith(element.Prefix))
            {
                return element;
            }
        }

        return null;
    }

    private string ParseBracketed(string text)
    {
        // Text that does not start with '(' fails even if it contains brackets later; TryParse
        // only calls this for text holding a bracket, so text[0] exists.
        if (text[0] != '(')
        {
            return null;
        }

        StringBuilder result = new StringBuilder();
        result.Append('\u00CA');
        bool closed = false;
        for (int i = 1; i < text.Length; i++)
        {
            switch (text[i])
            {
                case '(':
                    if (!closed)
                    {
                        return null;
                    }

                    closed = false;
                    result.Append('\u00CA');
                    continue;
                case ')':
                    if (closed)
                    {
                        return null;
                    }

                    closed = true;
                    continue;
            }

            result.Append(text[i]);
        }

        return result.ToString();
    }

    private string ParseSeparated(string text)
    {
        string[] parts = text.Split(new char[]
        {
            '\u00CA',
            'f'
        });

        StringBuilder result = new StringBuilder();
        string[] segments = parts;
        for (int i = 0; i < segments.Length; i++)
        {
            string segment = segments[i];
            SupplementRenderer.Gs1Element element = SupplementRenderer.FindElement(segment);
            if (element == null)
            {
                result.Append(segment);
            }
            else
            {
                // A fixed-length element whose segment length differs from its Length makes the
                // whole parse fail and return null. Variable-length elements are not length-checked.
                if (element.IsFixedLength && element.Length != segment.Length)
                {
                    return null;
                }

                result.Append(string.Format("({0}){1}", element.Prefix, segment.Substring(element.Prefix.Length)));
            }
        }

        return result.ToString();
    }

    /// <summary>
    /// Consumes the text from the front, one known element at a time. A fixed-length element takes
    /// exactly Length characters, and the loop continues on the rest. A variable-length element, an
    /// unknown prefix, or a fixed element longer than what remains takes everything left and ends
    /// the loop. Each element adds "(prefix)data" to display and the separator plus its raw
    /// characters to encoded, so "0112345678901234" followed by "10ABC" gives display
    /// "(01)12345678901234(10)ABC".
    /// </summary>
    private void SplitRaw(string text, out string display, out string encoded)
    {
        StringBuilder displayText = new StringBuilder();
        StringBuilder encodedText = new StringBuilder();
        while (text.Length > 0)
        {
            SupplementRenderer.Gs1Element element = SupplementRenderer.FindElement(text);
            // With no known prefix the remainder appears in display without brackets.
            if (element == null)
            {
                displayText.Append(text);
                encodedText.Append('\u00CA');
                encodedText.Append(text);
                break;
            }


            if (element.IsFixedLength)
            {
                // A fixed-length element that is too short is not rejected: the remaining
                // characters are formatted and encoded as they stand.
                if (element.Length > text.Length)
                {
                    displayText.Append(string.Format("({0}){1}", element.Prefix, text.Substring(element.Prefix.Length)));
                    encodedText.Append('\u00CA');
                    encodedText.Append(text);
                    break;
                }

                displayText.Append(string.Format("({0}){1}", element.Prefix, text.Substring(element.Prefix.Length, element.Length - element.Prefix.Length)));
                encodedText.Append('\u00CA');
                encodedText.Append(text.Substring(0, element.Length));
                text = text.Substring(element.Length);
            }
            else
            {
                displayText.Append(string.Format("({0}){1}", element.Prefix, text.Substring(element.Prefix.Length)));
                encodedText.Append('\u00CA');
                encodedText.Append(text);
                break;
            }
        }

        display = displayText.ToString();
        encoded = encodedText.ToString();
    }

    /// <summary>
    /// Brackets take priority over separators, so text containing both goes to ParseBracketed. In
    /// the first two branches the input is kept as one output and the other output is derived from
    /// it, and success means the derived string is non-empty. The raw branch always succeeds, and
    /// empty text yields two empty strings.
    /// </summary>
    private bool TryParse(string text, out string display, out string encoded)
    {
        if (text.IndexOfAny(new char[]
        {
            '(',
            ')'
        }) != -1)
        {
            display = text;
            encoded = this.ParseBracketed(text);
            return !string.IsNullOrEmpty(encoded);
        }

        if (text.IndexOfAny(new char[]
        {
            '\u00CA',
            'f'
        }) != -1)
        {
            encoded = text;
            display = this.ParseSeparated(text);
            return !string.IsNullOrEmpty(display);
        }

        this.SplitRaw(text, out display, out encoded);
        return true;
    }

    /// <summary>
    /// Each call returns a new Gs1Settings as the layout.
    /// </summary>
    protected internal override BarcodeModel CreateLayout()
    {
        return new Gs1Settings();
    }

    /// <summary>
    /// Parses the whole text on every call; ToEncodedData repeats the same parse to get the other
    /// result.
    /// </summary>
    protected override string ToDisplayText(string text)
    {
        string display;
        string encoded;
        if (this.TryParse(text, out display, out encoded))
        {
            return display;
        }

        return null;
    }

    protected override string ToEncodedData(string text)
    {
        string display;
        string encoded;
        if (this.TryParse(text, out display, out encoded))
        {
            return encoded;
        }

        return null;
    }
}
