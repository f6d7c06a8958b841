// An annotation's default appearance string (DA: the font resource and size set by Tf, the text colour by
// g, rg or k), as the redaction mark reads its overlay text's appearance (Annotations/RedactAnnotation.cs: the
// constructor and SetText). Written from that caller; in no part.
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace GrapeCity.Documents.Pdf.Annotations
{
    internal class DefaultAppearance
    {
        public DefaultAppearance(AnnotationBase owner)
        {
            Owner = owner;
        }

        /// <summary>The annotation whose appearance this is.</summary>
        public AnnotationBase Owner { get; }

        /// <summary>The appearance string as read (null when the entry is missing).</summary>
        public string Text { get; private set; }

        /// <summary>The font's name in the resource dictionary (Tf's first operand, without the slash).</summary>
        public string FontName { get; private set; }

        /// <summary>The font size (Tf's second operand); 0 means the size is fitted to the box.</summary>
        public float FontSize { get; private set; }

        /// <summary>The text colour (the last g, rg or k); null when the string sets none.</summary>
        public Color? ForeColor { get; private set; }

        /// <summary>
        /// Reads an appearance string: its operators are run in order over the numbers and names before them (later
        /// ones win); other operators and their operands are passed over.
        /// </summary>
        internal void SetText(string text)
        {
            Text = text;
            FontName = null;
            FontSize = 0;
            ForeColor = null;
            if (string.IsNullOrEmpty(text))
                return;
            var operands = new List<string>();
            foreach (var token in Tokens(text))
            {
                if (token[0] == '/' || char.IsDigit(token[0]) || token[0] == '.' || token[0] == '-' || token[0] == '+')
                {
                    operands.Add(token);
                    continue;
                }
                switch (token)
                {
                    case "Tf" when operands.Count >= 2 && operands[operands.Count - 2][0] == '/':
                        FontName = operands[operands.Count - 2].Substring(1);
                        FontSize = Number(operands[operands.Count - 1]);
                        break;
                    case "g" when operands.Count >= 1:
                    case "rg" when operands.Count >= 3:
                    case "k" when operands.Count >= 4:
                        int n = token == "g" ? 1 : token == "rg" ? 3 : 4;
                        var c = new float[n];
                        for (int i = 0; i < n; i++)
                            c[i] = Number(operands[operands.Count - n + i]);
                        ForeColor = AnnotationBase.ColorFromArray(c);
                        break;
                }
                operands.Clear();
            }
        }

        private static float Number(string s)
            => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;

        // whitespace separates tokens; a name's slash also starts a new one ("/Helv 12 Tf", "/F1/F2")
        private static IEnumerable<string> Tokens(string text)
        {
            var sb = new StringBuilder();
            foreach (char ch in text)
            {
                if (char.IsWhiteSpace(ch) || ch == '/')
                {
                    if (sb.Length > 0)
                        yield return sb.ToString();
                    sb.Clear();
                    if (ch == '/')
                        sb.Append(ch);
                    continue;
                }
                sb.Append(ch);
            }
            if (sb.Length > 0)
                yield return sb.ToString();
        }
    }
}
