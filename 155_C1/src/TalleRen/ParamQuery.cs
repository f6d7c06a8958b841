// In no part: a report's query with a PARAMETERS clause (C1.TalleRen.ParamQuery), as the report's data source
// (017's DataSource: the record source and the filter, asked for before the data opens) and the report
// (018's TalleRen.GetParameters/SetParameters) use it:
//   PARAMETERS [Start Date] DateTime 1/1/1994, [Country] Text 'UK' "UK|USA"; SELECT ... WHERE d > [Start Date]
// Each declaration is a name, a type, a default value and a list of choices (155's ReportParameter reads them);
// the parameters are asked for in 155's ReportParameterDialog (the report's InitializeParametersDialog event
// first), then each [Name] of the statement is replaced by its value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace C1.TalleRen
{
    internal class ParamQuery
    {
        private const string Keyword = "PARAMETERS";

        private readonly string _query;
        private readonly List<string[]> _declarations = new List<string[]>();
        private readonly string _statement;

        public ParamQuery(string query)
        {
            _query = query ?? string.Empty;
            _statement = _query;
            string text = _query.TrimStart();
            if (text.Length <= Keyword.Length || !text.StartsWith(Keyword, StringComparison.OrdinalIgnoreCase)
                || !char.IsWhiteSpace(text[Keyword.Length]))
                return;
            int end = IndexOutside(text, ';', Keyword.Length);
            if (end < 0)
                return;
            foreach (string declaration in SplitOutside(text.Substring(Keyword.Length, end - Keyword.Length), ','))
            {
                string[] tokens = Tokens(declaration);
                if (tokens.Length > 0)
                    _declarations.Add(tokens);
            }
            _statement = text.Substring(end + 1).TrimStart();
        }

        /// <summary>Whether the query declares parameters.</summary>
        public bool HasParameters
        {
            get { return _declarations.Count > 0; }
        }

        /// <summary>The declared parameters, with their default values.</summary>
        public List<ReportParameter> GetParameters()
        {
            var result = new List<ReportParameter>();
            foreach (string[] tokens in _declarations)
                result.Add(new ReportParameter(string.Join("\t", tokens)));
            return result;
        }

        /// <summary>The query with the declared defaults replaced by the values of the parameters of the same
        /// names (the others kept).</summary>
        public string SetParameters(TalleRen report, List<ReportParameter> parameters)
        {
            if (!HasParameters)
                return _query;
            var sb = new StringBuilder(Keyword);
            for (int i = 0; i < _declarations.Count; i++)
            {
                string[] tokens = (string[])_declarations[i].Clone();
                ReportParameter given = Find(parameters, C1.TalleRen.Util.Misc.Unbracket(tokens[0]));
                if (given != null)
                {
                    if (tokens.Length < 3)
                        Array.Resize(ref tokens, 3);
                    if (tokens[1] == null)
                        tokens[1] = "Text";
                    tokens[2] = Quote(given.StringValue);
                }
                sb.Append(i == 0 ? " " : ", ").Append(string.Join(" ", tokens));
            }
            return sb.Append("; ").Append(_statement).ToString();
        }

        /// <summary>The statement with the parameters' values in it: asked for in the parameters dialog unless
        /// <paramref name="quiet"/> (the defaults then); null when the dialog is cancelled.</summary>
        public string PromptParameters(TalleRen report, bool quiet)
        {
            if (!HasParameters)
                return _query;
            var parms = new ArrayList(GetParameters());
            if (!quiet)
            {
                using (var dialog = new ReportParameterDialog(parms))
                {
                    var e = new DialogEventArgs(dialog);
                    if (report != null)
                        report.OnInitializeParametersDialog(e);
                    if (e.ShowDialog && dialog.ShowDialog() != DialogResult.OK)
                        return null;
                    foreach (ReportParameter parm in parms)
                    {
                        parm.UpdateValueFromControl();
                        parm.Ctl = null;
                    }
                }
            }
            string statement = _statement;
            foreach (ReportParameter parm in parms)
                statement = ReplaceName(statement, parm.Name, SqlValue(parm));
            return statement;
        }

        private static ReportParameter Find(List<ReportParameter> parameters, string name)
        {
            if (parameters != null)
                foreach (ReportParameter p in parameters)
                    if (string.Compare(p.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                        return p;
            return null;
        }

        /// <summary>A value as the statement takes it: text in single quotes, a date between #s, a number or a
        /// yes/no as it reads invariantly.</summary>
        private static string SqlValue(ReportParameter parm)
        {
            object value = parm.Value;
            if (value == null)
                return "Null";
            if (value is DateTime)
                return "#" + ((DateTime)value).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
            if (value is bool)
                return (bool)value ? "True" : "False";
            if (value is double || value is float || value is int)
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            return "'" + value.ToString().Replace("'", "''") + "'";
        }

        /// <summary>Replaces each [name] (case ignored) outside quotes.</summary>
        private static string ReplaceName(string statement, string name, string value)
        {
            string target = "[" + name + "]";
            var sb = new StringBuilder();
            char quote = '\0';
            for (int i = 0; i < statement.Length; i++)
            {
                char c = statement[i];
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                }
                else if (c == '\'' || c == '"')
                    quote = c;
                else if (c == '[' && string.Compare(statement, i, target, 0, target.Length, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    sb.Append(value);
                    i += target.Length - 1;
                    continue;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        private static string Quote(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\"", "'") + "\"";
        }

        /// <summary>The index of <paramref name="separator"/> from <paramref name="start"/> outside brackets and
        /// quotes, or -1.</summary>
        private static int IndexOutside(string text, char separator, int start)
        {
            return IndexOutside(text, c => c == separator, start);
        }

        private static int IndexOutside(string text, Func<char, bool> isSeparator, int start)
        {
            char close = '\0';
            for (int i = start; i < text.Length; i++)
            {
                char c = text[i];
                if (close != '\0')
                {
                    if (c == close)
                        close = '\0';
                }
                else if (c == '[')
                    close = ']';
                else if (c == '"' || c == '\'')
                    close = c;
                else if (isSeparator(c))
                    return i;
            }
            return -1;
        }

        private static List<string> SplitOutside(string text, char separator)
        {
            var parts = new List<string>();
            int start = 0;
            for (int end; (end = IndexOutside(text, separator, start)) >= 0; start = end + 1)
                parts.Add(text.Substring(start, end - start));
            parts.Add(text.Substring(start));
            return parts;
        }

        /// <summary>A declaration's tokens: parts between white space outside brackets and quotes.</summary>
        private static string[] Tokens(string declaration)
        {
            var tokens = new List<string>();
            string text = declaration.Trim();
            int start = 0;
            while (start < text.Length)
            {
                int end = IndexOutside(text, char.IsWhiteSpace, start);
                if (end < 0)
                    end = text.Length;
                tokens.Add(text.Substring(start, end - start));
                start = end;
                while (start < text.Length && char.IsWhiteSpace(text[start]))
                    start++;
            }
            return tokens.ToArray();
        }
    }
}
