// Written from the callers (CodeProcessor, ProjectEx, AspNetWizardHelper; no part holds them): the language and MVC
// version of the project the wizard works on, the method and statements that the code processor finds in a file's
// lines, and the C# and Visual Basic syntax of the processor.
namespace C1.Web.Mvc.FlexViewerWizard
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>The language of a project.</summary>
    internal enum VsLanguage
    {
        CSharp,
        Vb
    }

    /// <summary>The kind of ASP.NET MVC project.</summary>
    internal enum MvcVersion
    {
        Mvc3,
        Mvc4,
        Mvc5,
        AspNetCore
    }

    /// <summary>A parameter of a method header: its type and name.</summary>
    internal class Argument
    {
        public string Type { get; set; }

        public string Name { get; set; }
    }

    /// <summary>A method found in a file's lines: its header and closing lines (-1 when not found).</summary>
    internal class Method
    {
        public Method()
        {
            Start = -1;
            End = -1;
            Arguments = new Argument[0];
        }

        public string Name { get; set; }

        public int Start { get; set; }

        public int End { get; set; }

        /// <summary>The indent of a statement inside the method's body.</summary>
        public string NestedIndent { get; set; }

        public IEnumerable<Argument> Arguments { get; set; }
    }

    /// <summary>A statement found in a file's lines: its first and last lines (-1 when not found).</summary>
    internal class Statement
    {
        public Statement()
        {
            Start = -1;
            End = -1;
        }

        public int Start { get; set; }

        public int End { get; set; }
    }

    /// <summary>The C# syntax: "using X;", "void Name(", braces.</summary>
    internal class CSharpProcessor : CodeProcessor
    {
        static readonly Regex ArgumentRegex = new Regex(@"^\s*(?:this\s+)?(?<type>.+?)\s+(?<" + ParamNameRegexGroup + @">\w+)\s*$");

        public override string FileExtension { get { return ".cs"; } }

        public override string CommentsPrefix { get { return "//"; } }

        public override string NewInstanceKeyword { get { return "new"; } }

        public override string CreateStatement(string content)
        {
            return content + ";";
        }

        public override string CreateActionArg(string content)
        {
            return content;
        }

        protected override string CreateUsingCore(string content)
        {
            return "using " + content;
        }

        protected override string CreateNoReturnMethodHeader(string startupConfigMethodName)
        {
            return "void " + startupConfigMethodName + "(";
        }

        protected override int StartScopeCount(string line)
        {
            return line.Count(c => c == '{');
        }

        protected override int EndScopeCount(string line)
        {
            return line.Count(c => c == '}');
        }

        protected override IEnumerable<Argument> GetArguments(string content)
        {
            return ParseArguments(content, ArgumentRegex);
        }

        internal static IEnumerable<Argument> ParseArguments(string content, Regex regex)
        {
            return content.Split(',').Select(p => regex.Match(p)).Where(m => m.Success)
                .Select(m => new Argument { Type = m.Groups["type"].Value.Trim(), Name = m.Groups[ParamNameRegexGroup].Value }).ToList();
        }
    }

    /// <summary>The Visual Basic syntax: "Imports X", "Sub Name(", Sub ... End Sub blocks.</summary>
    internal class VbProcessor : CodeProcessor
    {
        static readonly Regex ArgumentRegex = new Regex(@"^\s*(?:(?:ByVal|ByRef|Optional)\s+)*(?<" + ParamNameRegexGroup + @">\w+)\s+As\s+(?<type>.+?)\s*$", RegexOptions.IgnoreCase);
        static readonly Regex StartScopeRegex = new Regex(@"^\s*(?:(?:Public|Private|Protected|Friend|Shared|Overrides|Overridable|Async)\s+)*(?:Sub|Function)\s", RegexOptions.IgnoreCase);
        static readonly Regex EndScopeRegex = new Regex(@"^\s*End\s+(?:Sub|Function)\b", RegexOptions.IgnoreCase);

        public override string FileExtension { get { return ".vb"; } }

        public override string CommentsPrefix { get { return "'"; } }

        public override string NewInstanceKeyword { get { return "New"; } }

        public override string CreateStatement(string content)
        {
            return content;
        }

        public override string CreateActionArg(string content)
        {
            return "AddressOf " + content;
        }

        protected override string CreateUsingCore(string content)
        {
            return "Imports " + content;
        }

        protected override string CreateNoReturnMethodHeader(string startupConfigMethodName)
        {
            return "Sub " + startupConfigMethodName + "(";
        }

        protected override int StartScopeCount(string line)
        {
            return StartScopeRegex.IsMatch(line) ? 1 : 0;
        }

        protected override int EndScopeCount(string line)
        {
            return EndScopeRegex.IsMatch(line) ? 1 : 0;
        }

        protected override IEnumerable<Argument> GetArguments(string content)
        {
            return CSharpProcessor.ParseArguments(content, ArgumentRegex);
        }
    }
}

namespace C1.Web.Mvc.FlexViewerWizard.Localization
{
    /// <summary>The wizard's messages (written: its resources stand in no part).</summary>
    internal static class Resources
    {
        public const string FileNotFoundMessage = "The project's Web.config file is not found.";
    }
}
