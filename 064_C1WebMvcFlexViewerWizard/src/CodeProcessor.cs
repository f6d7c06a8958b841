/*
 * Holds language-neutral helpers for reading and writing project source lines; C# and VB
 * subclasses supply the syntax through the abstract members, and Create picks one by language.
 * FindMethod locates a method by its generated header and finds its closing line by counting scope
 * openers and closers. FindUseProvidersStatements then walks that method's body, collecting each
 * statement that contains a prefix and ending each one where its parentheses balance. The static
 * GetNestedIndent derives the indentation for inserted lines.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace C1.Web.Mvc.FlexViewerWizard
{
    internal abstract class CodeProcessor
    {
        public const string ParamNameRegexGroup = "paramName";
        /// <summary>
        /// Puts a line's leading whitespace in the indent group; because .* matches anything, the
        /// match always succeeds.
        /// </summary>
        private static readonly Regex IndentRegex = new Regex(@"(?<" + IndentGroupName + @">\s*)(.*)");
        private const string IndentGroupName = "indent";
        /// <summary>
        /// Matches the text between the first "(" and the last ")" on a line, so "Sub
        /// Configuration(app As IAppBuilder)" yields "app As IAppBuilder".
        /// </summary>
        private static readonly Regex ArgumentsContentRegex = new Regex(@"(?<=.*\()(.*)(?=\))");

        public abstract string FileExtension { get; }
        public abstract string CommentsPrefix { get; }

        public string CreateUsing(string content)
        {
            return CreateStatement(CreateUsingCore(content));
        }

        /// <summary>
        /// The header line is the first line containing the no-return header text, and its
        /// arguments come from the text in its parentheses. scopeBalance stays -1 until a line
        /// opens a scope, so a header with its opener on the next line still works. End is the line
        /// where openers minus closers nets to zero; if the header also holds the opener, a closer
        /// three lines later gives End = Start + 3.
        /// </summary>
        public Method FindMethod(string methodName, IList<string> lines)
        {
            var method = new Method { Name = methodName };
            string startLine = CreateNoReturnMethodHeader(methodName);
            int scopeBalance = -1;
            for (int i = 0, count = lines.Count; i < count; i++)
            {
                string line = lines[i];
                if (method.Start == -1 && line.Contains(startLine))
                {
                    var strMatch = ArgumentsContentRegex.Match(line);
                    if (strMatch != null && !string.IsNullOrEmpty(strMatch.Value))
                    {
                        method.Arguments = GetArguments(strMatch.Value);
                    }
                    method.Start = i;
                }

                if (method.Start != -1)
                {
                    int startCount = StartScopeCount(line);
                    if (scopeBalance != -1 || startCount != 0)
                    {
                        if (scopeBalance == -1)
                        {
                            scopeBalance = 0;
                        }

                        scopeBalance += StartScopeCount(line);
                        scopeBalance -= EndScopeCount(line);

                        if (scopeBalance == 0)
                        {
                            // NestedIndent is the closing line's indent plus one level, which
                            // gives the indent for statements inside the body.
                            method.NestedIndent = GetNestedIndent(line, 1);
                            method.End = i;
                            break;
                        }
                    }
                }
            }

            return method;
        }

        /// <summary>
        /// Searches only between the method's first and last lines, starting again after each found
        /// statement's End. The loop stops at the first search that yields no complete statement.
        /// </summary>
        public IList<Statement> FindUseProvidersStatements(string prefix, IList<string> lines, Method method)
        {
            var statements = new List<Statement>();

            // get final statement
            int start = method.Start + 1;
            int end = method.End - 1;
            var statement = FindUseProvidersStatement(prefix, lines, start, end);
            while (statement != null && statement.Start != -1 && statement.End != -1)
            {
                statements.Add(statement);
                start = statement.End + 1;
                statement = FindUseProvidersStatement(prefix, lines, start, end);
            }

            return statements;
        }

        /// <summary>
        /// Comment lines are skipped. Start is the first line containing prefix, and End is the
        /// line where "(" and ")" counts since Start balance out, so a call spread over several
        /// lines is captured whole. For example, "app.UseX(a," followed by "b);" gives a balance of
        /// 1 and then 0, so End is the second line.
        /// </summary>
        public Statement FindUseProvidersStatement(string prefix, IList<string> lines, int startIndex, int endIndex)
        {
            var statement = new Statement();
            int scopeBalance = -1;
            for (int i = startIndex; i <= endIndex; i++)
            {
                string line = lines[i];
                if (line.TrimStart().StartsWith(CommentsPrefix))
                {
                    continue;
                }

                if (statement.Start == -1 && line.Contains(prefix))
                {
                    statement.Start = i;
                }

                if (statement.Start != -1)
                {
                    int startCount = StartParenthesesCount(line);
                    if (scopeBalance != -1 || startCount != 0)
                    {
                        if (scopeBalance == -1)
                        {
                            scopeBalance = 0;
                        }

                        scopeBalance += StartParenthesesCount(line);
                        scopeBalance -= EndParenthesesCount(line);

                        if (scopeBalance == 0)
                        {
                            statement.End = i;
                            break;
                        }
                    }
                }
            }

            return statement;
        }

        public abstract string CreateStatement(string content);
        public abstract string CreateActionArg(string content);
        protected abstract string CreateUsingCore(string content);
        protected abstract string CreateNoReturnMethodHeader(string startupConfigMethodName);
        public abstract string NewInstanceKeyword { get; }
        protected abstract int EndScopeCount(string line);
        protected abstract int StartScopeCount(string line);
        protected abstract IEnumerable<Argument> GetArguments(string content);

        private int StartParenthesesCount(string line)
        {
            return line.Count(c => c == '(');
        }

        private int EndParenthesesCount(string line)
        {
            return line.Count(c => c == ')');
        }

        /// <summary>
        /// Keeps the line's leading whitespace and prepends nestedLevel tabs when that whitespace
        /// is empty or starts with a tab, and otherwise 4 spaces per level. For example, 8 spaces
        /// at level 1 give 12 spaces.
        /// </summary>
        public static string GetNestedIndent(string line, int nestedLevel = 0)
        {
            string indent = IndentRegex.Match(line).Groups[IndentGroupName].Value;
            if (string.IsNullOrEmpty(indent) || indent[0] == '\t')
            {
                return new string('\t', nestedLevel) + indent;
            }
            return new string(' ', nestedLevel * 4) + indent;
        }

        protected CodeProcessor()
        {
        }

        /// <summary>
        /// Any language other than Vb gets the C# processor.
        /// </summary>
        public static CodeProcessor Create(VsLanguage vsLanguage)
        {
            return vsLanguage == VsLanguage.Vb ? (CodeProcessor)new VbProcessor() : new CSharpProcessor();
        }
    }
}
