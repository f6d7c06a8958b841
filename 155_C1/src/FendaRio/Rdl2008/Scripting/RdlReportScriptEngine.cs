/*
 * Turns the report's expressions into a Visual Basic assembly that is compiled at run time, and
 * converts expression results when the report is evaluated. BuildCodeHost wraps the report's own
 * Code text in a CodeHost class. BuildReportRuntime emits a ReportRuntime class and walks the tree
 * of IScriptHostOwner objects through BuildHost. Each owner gets a subclass of its HostType whose
 * abstract parameterless object-returning methods return its expressions. ParseExpression and
 * BuildAggregate rewrite aggregate calls inside those expressions into nested child host classes.
 * CreateReportRuntime compiles both units, instantiates ReportRuntime and gives each owner its
 * host by index, while the static Get and To helpers evaluate and convert properties, turning
 * failures into report warnings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

using System.CodeDom;
using System.CodeDom.Compiler;

using C1.FenleVel;
using C1.TalleRen;
using Microsoft.VisualBasic;

using C1.FenleVel.Localization;

namespace C1.FendaRio.Rdl2008.Scripting
{
	internal class RdlReportScriptEngine
	{
		/// <summary>
		/// Namespaces imported by both generated units, in addition to the engine namespace
		/// returned by GetNamespace.
		/// </summary>
		static readonly string[]				c_DefaultNamespaces = new string[] {"System", "Microsoft.VisualBasic"};
		/// <summary>
		/// Maps a lower-cased aggregate function name to its host base class and to the parameter
		/// kinds it accepts. For expression aggregates these are the parameters after the leading
		/// expression argument. The static constructor fills it once, and BuildAggregate reads it.
		/// </summary>
		static Dictionary<string, AggregateInfo>	s_Info								= new Dictionary<string, AggregateInfo>();

		/// <summary>
		/// Namespace of both generated units; CreateReportRuntime joins it with
		/// c_ReportRuntimeClassName to locate the compiled runtime type.
		/// </summary>
		const string							c_RuntimeNamespace		= "C1.FendaRio.Rdl2008.Scripting.Runtime";
		/// <summary>
		/// Visual Basic template for the code host unit: {0} receives the Imports lines, {1} the
		/// runtime namespace and {2} the report's Code text, which is placed verbatim inside a
		/// CodeHost class inheriting CodeHostBase.
		/// </summary>
		const string							c_CodeHostUnitText		= "{0}\r\nNamespace {1}\r\nPublic Class CodeHost\r\nInherits CodeHostBase\r\n{2}\r\nEnd Class\r\nEnd Namespace";
		const string							c_ReportRuntimeClassName = "ReportRuntime";

		/// <summary>
		/// Report that supplies the code modules, the Code text, the root of the host owner tree
		/// and the warnings list that decides whether CreateReportRuntime succeeds.
		/// </summary>
		private FendaRioReport						_owner;
		
		/// <summary>
		/// Build state for one generated host class: its declaration and constructor, into which
		/// nested aggregate classes and their AddChild calls are added.
		/// </summary>
		class HostBuildInfo
		{
			public ReportRuntimeInfo			ReportRuntimeInfo;
			public IScriptHostOwner				HostOwner;
			public CodeTypeDeclaration			Declaration;
			public CodeConstructor				Constructor;

			/// <summary>
			/// Counter for aggregates nested directly in this declaration; each id is used both in
			/// the nested class name and as its Children index, so ids must follow the order of the
			/// emitted AddChild calls.
			/// </summary>
			private int							_aggregateId;
			
			public HostBuildInfo(ReportRuntimeInfo reportRuntimeInfo, IScriptHostOwner hostOwner)
			{
				ReportRuntimeInfo		= reportRuntimeInfo;
				HostOwner				= hostOwner;
			}

			/// <summary>
			/// Returns the current id, then increments it, so successive calls yield 0, 1, 2 and so
			/// on.
			/// </summary>
			public int GetAggregateId()
			{
				return _aggregateId++;
			}
		}

		/// <summary>
		/// Pairs an owner with the zero-based position of its host in the compiled runtime's Hosts
		/// list.
		/// </summary>
		struct HostOwnerInfo
		{
			public IScriptHostOwner				HostOwner;
			public int							HostIndex;

			public HostOwnerInfo(IScriptHostOwner hostOwner, int hostIndex)
			{
				HostOwner				= hostOwner;
				HostIndex				= hostIndex;
			}
		}

		/// <summary>
		/// State shared by one CreateReportRuntime call: both compile units, the ReportRuntime
		/// declaration and constructor, and the list of owners that received a host.
		/// </summary>
		class ReportRuntimeInfo
		{
			private RdlReportScriptEngine		_owner;
			public CodeCompileUnit				CodeHostUnit;
			public CodeCompileUnit				ReportRuntimeUnit;
			public CodeNamespace				ReportRuntimeUnitNamespace;
			public CodeTypeDeclaration			ReportRuntimeDeclaration;
			public CodeConstructor				ReportRuntimeConstructor;
			/// <summary>
			/// Owners in the order their AddCodeHost calls were emitted, so each HostIndex matches
			/// the position of its host.
			/// </summary>
			public List<HostOwnerInfo>			HostOwners;

			public ReportRuntimeInfo(RdlReportScriptEngine owner)
			{
				_owner					= owner;
				HostOwners				= new List<HostOwnerInfo>();
			}

			public RdlReportScriptEngine Owner
			{
				get
				{
					return _owner;
				}
			}
		}

		/// <summary>
		/// Registers every aggregate function that SpecialFunction can match. Most take an optional
		/// scope string and an optional recursive argument. First, Last, Previous and RowNumber
		/// take only the optional string. RunningValue and Aggregate require a String-kind argument
		/// before the optional one.
		/// </summary>
		static RdlReportScriptEngine()
		{
			s_Info.Add("sum", new AggregateInfo(typeof(SumHostBase), AggregateInfo.OptString, AggregateInfo.OptRecursive));
			s_Info.Add("avg", new AggregateInfo(typeof(AvgHostBase), AggregateInfo.OptString, AggregateInfo.OptRecursive));
			s_Info.Add("max", new AggregateInfo(typeof(MaxHostBase), AggregateInfo.OptString, AggregateInfo.OptRecursive));
			s_Info.Add("min", new AggregateInfo(typeof(MinHostBase), AggregateInfo.OptString, AggregateInfo.OptRecursive));
			s_Info.Add("count", new AggregateInfo(typeof(CountHostBase), AggregateInfo.OptString, AggregateInfo.OptRecursive));
			s_Info.Add("countdistinct", new AggregateInfo(typeof(CountDistinctHostBase), AggregateInfo.OptString, AggregateInfo.OptRecursive));
			s_Info.Add("countrows", new AggregateInfo(typeof(CountRowsHostBase), AggregateInfo.OptString, AggregateInfo.OptRecursive));
			s_Info.Add("stdev", new AggregateInfo(typeof(StDevHostBase), AggregateInfo.OptString, AggregateInfo.OptRecursive));
			s_Info.Add("stdevp", new AggregateInfo(typeof(StDevPHostBase), AggregateInfo.OptString, AggregateInfo.OptRecursive));
			s_Info.Add("var", new AggregateInfo(typeof(VarHostBase), AggregateInfo.OptString, AggregateInfo.OptRecursive));
			s_Info.Add("varp", new AggregateInfo(typeof(VarPHostBase), AggregateInfo.OptString, AggregateInfo.OptRecursive));
			s_Info.Add("first", new AggregateInfo(typeof(FirstHostBase), AggregateInfo.OptString));
			s_Info.Add("last", new AggregateInfo(typeof(LastHostBase), AggregateInfo.OptString));
			s_Info.Add("previous", new AggregateInfo(typeof(PreviousHostBase), AggregateInfo.OptString));
			s_Info.Add("runningvalue", new AggregateInfo(typeof(RunningValueHostBase), AggregateInfo.String, AggregateInfo.OptString));
			s_Info.Add("rownumber", new AggregateInfo(typeof(RowNumberHostBase), AggregateInfo.OptString));
			s_Info.Add("aggregate", new AggregateInfo(typeof(CustomAggregateHostBase), AggregateInfo.String, AggregateInfo.OptString));
		}

		/// <summary>
		/// Describes one aggregate function: the base class its generated host derives from and the
		/// kinds of positional arguments it accepts.
		/// </summary>
		class AggregateInfo
		{
			public Type							HostType;
			
			/// <summary>
			/// BuildAggregate walks this array by position; arguments beyond its length are
			/// ignored.
			/// </summary>
			public Param[]						Params;
			
			public AggregateInfo(Type hostType, params Param[] pars)
			{
				HostType				= hostType;
				Params					= pars;
			}
			
			/// <summary>
			/// Shared parameter descriptors reused by every registration.
			/// </summary>
			public static readonly Param		OptString				= new Param(ParamTypeEnum.String, true);
			public static readonly Param		String					= new Param(ParamTypeEnum.String, false);
			public static readonly Param		OptRecursive			= new Param(ParamTypeEnum.AggregateRecursive, true);
			public static readonly Param		Recursive				= new Param(ParamTypeEnum.AggregateRecursive, false);
			
			/// <summary>
			/// String-kind arguments fall back to Nothing when missing, and AggregateRecursive ones
			/// fall back to Simple.
			/// </summary>
			public enum ParamTypeEnum
			{
				String,
				AggregateRecursive
			}
			
			public class Param
			{
				public ParamTypeEnum			Type;
				public bool						Optional;
				
				public Param(ParamTypeEnum type, bool optional)
				{
					Type				= type;
					Optional			= optional;
				}
			}
		}

		/// <summary>
		/// Single shared set of case-insensitive compiled regexes over Visual Basic expression
		/// text. The generation code uses SpecialFunction and Arguments, and
		/// GetReferencedParameters uses ParameterName.
		/// </summary>
		internal sealed class ReportRegularExpressions
		{
			public Regex						AggregatesDetection;
			public Regex						Arguments;
			public Regex						DataSetName;
			public Regex						DataSetsDetection;
			public Regex						DataSourceName;
			public Regex						DataSourcesDetection;
			public Regex						DynamicFieldPropertyReference;
			public Regex						DynamicFieldReference;
			public Regex						FieldDetection;
			public Regex						FieldName;
			public Regex						FieldOnly;
			public Regex						IllegalCharacterDetection;
			public Regex						InScopeOrLevel;
			public Regex						LineTerminatorDetection;
			public Regex						MeDotValueDetection;
			public Regex						MeDotValueExpression;
			public Regex						NonConstant;
			public Regex						NothingOnly;
			public Regex						PageGlobalsDetection;
			public Regex						ParameterName;
			public Regex						ParameterOnly;
			public Regex						ParametersDetection;
			public Regex						ReportItemName;
			public Regex						ReportItemsDetection;
			public Regex						RewrittenCommandText;
			public Regex						SimpleDynamicFieldReference;
			public Regex						SimpleDynamicReportItemReference;
			public Regex						SimpleDynamicVariableReference;
			public Regex						SpecialFunction;
			public Regex						StaticFieldPropertyReference;
			public Regex						StringLiteralOnly;
			public Regex						UserDetection;
			public Regex						VariableName;
			public Regex						VariablesDetection;

			private ReportRegularExpressions()
			{
				// ExplicitCapture makes only named groups capture. Singleline lets '.' cross
				// newlines, so a ' comment match runs to the end of the whole text, not just to
				// the end of its line.
				var exa = RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline;

				// Text whose first non-blank character is '=' counts as an expression, not a
				// constant.
				NonConstant = new Regex(@"^\s*=", exa);
				// Operator and punctuation characters that may appear directly before or after a
				// keyword.
				string restOfExprToken = Regex.Escape(@"-+()#,:&*/\^<=>");
				string escapedChars = Regex.Escape(@"!");
				string dot = Regex.Escape(@".");
				string separatorCharsNoPeriod = string.Format(@"[{0}{1}]", escapedChars, dot);
				// A keyword must be preceded by the start of the text, one of those characters or
				// whitespace; rightBound also accepts the end of the text, '!' and '.'.
				string leftBound = string.Format(@"(^|[{0}\s])", restOfExprToken);
				string rightBound = string.Format(@"($|[{0}{1}{2}\s])", restOfExprToken, escapedChars, dot);
				// Every detection pattern starts with two alternatives that match a double-quoted
				// literal (with "" escapes) or a ' comment as a whole, so keywords inside them
				// never fill the detected group; callers must check that group, not merely
				// Success.
				this.FieldDetection = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + "(?<detected>Fields)" + rightBound, exa);
				this.ReportItemsDetection = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + "(?<detected>ReportItems)" + rightBound, exa);
				this.ParametersDetection = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + "(?<detected>Parameters)" + rightBound, exa);
				// The character class between Globals and the member name contains both '!' and
				// '.', so Globals!PageNumber and Globals.TotalPages are both detected.
				this.PageGlobalsDetection = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + "(?<detected>(Globals" + separatorCharsNoPeriod + "PageNumber)|(Globals" + separatorCharsNoPeriod + "TotalPages))" + rightBound, exa);
				this.AggregatesDetection = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + "(?<detected>Aggregates)" + rightBound, exa);
				this.UserDetection = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + "(?<detected>User)" + rightBound, exa);
				this.DataSetsDetection = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + "(?<detected>DataSets)" + rightBound, exa);
				this.DataSourcesDetection = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + "(?<detected>DataSources)" + rightBound, exa);
				this.VariablesDetection = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + "(?<detected>Variables)" + rightBound, exa);

				this.MeDotValueDetection = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + "(?<detected>(Me" + dot + ")?Value)" + rightBound, exa);
				// The medotvalue group is quantified with '*', so this pattern can match with that
				// group empty.
				this.MeDotValueExpression = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + "(?<medotvalue>(Me" + dot + ")?Value)*" + rightBound, exa);

				string colon = Regex.Escape(@":");
				string token = Regex.Escape("#");
				// A subexpression is text between two '#' characters, consumed whole so a colon
				// inside it is not flagged.
				string subexpression = @"(" + token + @"[^" + token + "]*" + token + ")";
				string assignment = Regex.Escape(@":=");

				// A CR LF pair matches as one terminator; otherwise a single CR, LF, Unicode line
				// separator or paragraph separator matches.
				this.LineTerminatorDetection = new Regex(@"(?<detected>(\u000D\u000A)|([\u000D\u000A\u2028\u2029]))", exa);
				// Only a colon outside literals, comments, #...# spans and the := operator is
				// captured as detected.
				this.IllegalCharacterDetection = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + subexpression + "|" + assignment + "|(?<detected>" + colon + ")", exa);

				// When Identifiers is changed all reg of it have to change!
				// Current pattern does not support identifiers with @
				string Identifiers = @"[\p{Lu}\p{Ll}\p{Lt}\p{Lm}\p{Lo}\p{Nl}\p{Pc}][\p{Lu}\p{Ll}\p{Lt}\p{Lm}\p{Lo}\p{Nl}\p{Pc}\p{Nd}\p{Mn}\p{Mc}\p{Cf}]*";
				// Each reference is a collection name, '!' and a captured identifier; for example
				// Fields!Amount captures fieldname as Amount.
				string reportItemReference = @"ReportItems" + escapedChars + "(?<reportitemname>" + Identifiers + ")";
				string fieldReference = @"Fields" + escapedChars + "(?<fieldname>" + Identifiers + ")";
				string paramReference = @"Parameters" + escapedChars + "(?<parametername>" + Identifiers + ")";
				string dataSetReference = @"DataSets" + escapedChars + "(?<datasetname>" + Identifiers + ")";
				string dataSourceReference = @"DataSources" + escapedChars + "(?<datasourcename>" + Identifiers + ")";
				string variableReference = @"Variables" + escapedChars + "(?<variablename>" + Identifiers + ")";

				// Matches Fields("Amount")-style calls, optionally written with .Item, allowing
				// spaces or tabs inside the parentheses. These three patterns have no literal or
				// comment alternatives.
				this.SimpleDynamicReportItemReference = new Regex(leftBound + "(?<detected>(ReportItems(" + dot + "Item)?" + Regex.Escape(@"(") + @"[ \t]*" + Regex.Escape(@"""") + @"(?<reportitemname>" + Identifiers + ")" + Regex.Escape(@"""") + @"[ \t]*" + Regex.Escape(@")") + "))", exa);
				this.SimpleDynamicVariableReference = new Regex(leftBound + "(?<detected>(Variables(" + dot + "Item)?" + Regex.Escape(@"(") + @"[ \t]*" + Regex.Escape(@"""") + @"(?<variablename>" + Identifiers + ")" + Regex.Escape(@"""") + @"[ \t]*" + Regex.Escape(@")") + "))", exa);
				this.SimpleDynamicFieldReference = new Regex(leftBound + "(?<detected>(Fields(" + dot + "Item)?" + Regex.Escape(@"(") + @"[ \t]*" + Regex.Escape(@"""") + @"(?<fieldname>" + Identifiers + ")" + Regex.Escape(@"""") + @"[ \t]*" + Regex.Escape(@")") + "))", exa);
				// Matches only the opening Fields( or Fields.Item( of a dynamic field access; the
				// argument is not captured.
				this.DynamicFieldReference = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + "(?<detected>(Fields(" + dot + "Item)?" + Regex.Escape(@"(") + "))", exa);
				this.DynamicFieldPropertyReference = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + fieldReference + Regex.Escape(@"("), exa);
				// Captures the member after a static field reference; for example
				// Fields!Amount.IsMissing gives fieldname Amount and propertyname IsMissing.
				this.StaticFieldPropertyReference = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + fieldReference + dot + "(?<propertyname>" + Identifiers + ")", exa);

				// Whole-text patterns anchored with ^ and $: FieldOnly matches exactly
				// Fields!Name.Value with optional surrounding whitespace.
				this.FieldOnly = new Regex(@"^\s*" + fieldReference + dot + @"Value\s*$", exa);
				this.RewrittenCommandText = new Regex(@"^\s*" + dataSetReference + dot + @"RewrittenCommandText\s*$", exa);
				this.ParameterOnly = new Regex(@"^\s*" + paramReference + dot + @"Value\s*$", exa);
				// Captures the literal's content without the outer quotes; doubled quotes inside
				// it are left as "".
				this.StringLiteralOnly = new Regex("^\\s*\"(?<string>((\"\")|[^\"])*)\"\\s*$", exa);
				this.NothingOnly = new Regex(@"^\s*Nothing\s*$", exa);
				// Matches InScope( or Level(, allowing spaces before the parenthesis.
				this.InScopeOrLevel = new Regex(@"((""(("""")|[^""])*"")|('.*)|" + leftBound + ")*(InScope|Level)\\s*" + Regex.Escape(@"("), exa);
				this.ReportItemName = new Regex(leftBound + reportItemReference, exa);
				this.FieldName = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + fieldReference, exa);
				this.ParameterName = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + paramReference, exa);
				this.DataSetName = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + dataSetReference, exa);
				this.DataSourceName = new Regex(@"(""(("""")|[^""])*"")|('.*)|" + leftBound + dataSourceReference, exa);
				this.VariableName = new Regex(leftBound + variableReference, exa);

				// The prefix group keeps the boundary character so ParseExpression can copy it
				// back. A match on a literal or a comment leaves sfname empty, and the text passes
				// through unchanged. Aggregate names need a following '(' to match.
				this.SpecialFunction = new Regex(@"(""(("""")|[^""])*"")|('.*)|(?<prefix>" + leftBound + @")(?<sfname>RunningValue|RowNumber|First|Last|Previous|Sum|Avg|Max|Min|CountDistinct|Count|CountRows|StDevP|VarP|StDev|Var|Aggregate)\s*" + Regex.Escape(@"("), exa);
				string startItemToken = Regex.Escape("(");
				string endItemToken = Regex.Escape(")");
				string commaCharToken = Regex.Escape(",");
				// Tokenizer for BuildAggregateArguments: literals and comments are consumed whole,
				// so parentheses and commas inside them are never counted; otherwise the next '(',
				// ')' or ',' is matched.
				this.Arguments = new Regex(@"(""(("""")|[^""])*"")|('.*)|(?<openParen>" + startItemToken + @")|(?<closeParen>" + endItemToken + @")|(?<comma>" + commaCharToken + @")", exa);
			}

			/// <summary>
			/// Collects the name from each Parameters!Name reference in order, keeping duplicates.
			/// Matches on literals or comments yield an empty name and are skipped.
			/// </summary>
			public List<string> GetReferencedParameters(string expression)
			{
				List<string> begReferenced = new List<string>();
				MatchCollection matches = this.ParameterName.Matches(expression);
				for (int i = 0; i < matches.Count; i++)
				{
					string param = matches[i].Result("${parametername}");
					if (!string.IsNullOrEmpty(param))
					{
						begReferenced.Add(param);
					}
				}
				return begReferenced;
			}
			/// <summary>
			/// Created once, on first use of the class, which builds every regex at that point.
			/// </summary>
			public static readonly ReportRegularExpressions Instance = new ReportRegularExpressions();
		}

		/// <summary>
		/// Drops the trailing "Base" and appends the index; for example SumHostBase with index 3
		/// gives SumHost3. Any type whose name does not end in Base throws ArgumentException.
		/// </summary>
		private static string GetTypeName(Type hostType, int nameIndex)
		{
			if (hostType.Name.EndsWith("Base"))
			{
				return hostType.Name.Substring(0, hostType.Name.Length - 4) + nameIndex.ToString();
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Imported by both generated units so the generated code can name the host base classes
		/// without qualification.
		/// </summary>
		private static string GetNamespace()
		{
			return "C1.FendaRio.Rdl2008.Scripting";
		}

		internal RdlReportScriptEngine(FendaRioReport owner)
		{
			_owner					= owner;
		}

		/// <summary>
		/// Adds references to the executing assembly, which holds the host base types, to System
		/// and Microsoft.VisualBasic, and to every code module the report lists by name.
		/// </summary>
		private void InitCodeCompileUnit(CodeCompileUnit ccu)
		{
			ccu.ReferencedAssemblies.Add(Assembly.GetExecutingAssembly().Location);
			ccu.ReferencedAssemblies.Add("System.dll");
			ccu.ReferencedAssemblies.Add("Microsoft.VisualBasic.dll");
			foreach (CodeModule cm in _owner.CodeModules)
			{
				ccu.ReferencedAssemblies.Add(cm.Name);
			}
		}

		/// <summary>
		/// Splits an aggregate call's arguments starting just after its '(' (depth starts at 1),
		/// stopping at the matching ')'. For example, after "Sum(" in Sum(Fields!A.Value, "G") + 1,
		/// the top-level comma yields "Fields!A.Value" and the closing ')' yields ' "G"'. newPos
		/// then points at " + 1". Arguments keep their surrounding whitespace.
		/// </summary>
		private bool BuildAggregateArguments(HostBuildInfo hbi, int currentPos, string expression, out int newPos, out List<string> arguments)
		{
			arguments = new List<string>();
			// translate the aggregate expression..
			int parenDepth = 1;
			string arg = string.Empty;
			while ((0 < parenDepth) && currentPos < expression.Length)
			{
				Match MatchPattern = ReportRegularExpressions.Instance.Arguments.Match(expression, currentPos);
				if (!MatchPattern.Success)
				{
					// No more tokens: the rest of the text joins the current argument, and the
					// loop ends with depth still above zero.
					arg += expression.Substring(currentPos);
					currentPos = expression.Length;
				}
				else
				{
					string openParen = MatchPattern.Result("${openParen}");
					string closeParen = MatchPattern.Result("${closeParen}");
					string comma = MatchPattern.Result("${comma}");
					if (!string.IsNullOrEmpty(openParen))
					{
						++parenDepth;
						// A nested '(' raises the depth and is copied into the argument along with
						// the text before it.
						arg += expression.Substring(currentPos, MatchPattern.Index - currentPos + MatchPattern.Length);
					}
					else if (!string.IsNullOrEmpty(closeParen))
					{
						--parenDepth;
						if (0 == parenDepth)
						{
							arg += expression.Substring(currentPos, MatchPattern.Index - currentPos);
							// A blank final argument is dropped, so Count() produces no arguments,
							// whereas an argument ended by a comma is added even when blank.
							if (!string.IsNullOrWhiteSpace(arg))
							{
								arguments.Add(arg);
								arg = string.Empty;
							}
						} 
						else
						{
							arg += expression.Substring(currentPos, MatchPattern.Index - currentPos + MatchPattern.Length);
						}
					}
					else if (!string.IsNullOrEmpty(comma))
					{
						if (1 == parenDepth)
						{
							arg += expression.Substring(currentPos, MatchPattern.Index - currentPos);
							arguments.Add(arg);
							arg = string.Empty;
						}
						else
						{
							arg += expression.Substring(currentPos, MatchPattern.Index - currentPos + MatchPattern.Length);
						}
					}
					else
					{
						// A literal or comment token is copied into the argument whole.
						arg += expression.Substring(currentPos, MatchPattern.Index - currentPos + MatchPattern.Length);
					}
					currentPos = MatchPattern.Index + MatchPattern.Length;
				}
			}
			// Unbalanced parentheses add a warning for the whole expression and keep any leftover
			// text as a last argument; the false result makes ParseExpression abandon its rewrite.
			bool result = parenDepth == 0;
			if(!result)
			{
				_owner.AddWarning(hbi.HostOwner, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.InvalidAggregateExpressionParensMismatch, expression);
				if (!string.IsNullOrWhiteSpace(arg))
				{
					arguments.Add(arg);
				}
			}
			newPos					= currentPos;
			return result;
		}

		/// <summary>
		/// Turns one aggregate call into its generated host class and a call expression. currentPos
		/// is just past the call's '(', and newPos ends past its ')'. On false,
		/// aggregateCallExpression stays null.
		/// </summary>
		private bool BuildAggregate(HostBuildInfo hbi, int currentPos, string aggregateName, string expression, out int newPos, out string aggregateCallExpression)
		{
			aggregateCallExpression = null;
			List<string> arguments;
			if (!BuildAggregateArguments(hbi, currentPos, expression, out newPos, out arguments))
			{
				return false;
			}

			AggregateInfo aggInfo;
			// Lookup is case-insensitive because the key is lower-cased; SpecialFunction matches
			// names in any casing.
			if (!s_Info.TryGetValue(aggregateName.ToLower(), out aggInfo))
			{
				return false;
			}

			// Hosts derived from ExpressionAggregateHostBase take the first argument as the
			// expression evaluated per row, which becomes a GetExpressionValue override. The
			// remaining arguments are matched against Params.
			bool innerAggregateCollection				= typeof(ExpressionAggregateHostBase).IsAssignableFrom(aggInfo.HostType);
			string aggExpression						= null;
			if(innerAggregateCollection)
			{
				// first arg is expression:
				if (arguments.Count < 1)
				{
					hbi.ReportRuntimeInfo.Owner.Owner.AddWarning(hbi.HostOwner, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.InvalidAggregateArgumentCount, arguments.Count, aggregateName);
					return false;
				}
				aggExpression							= arguments[0];
				if (string.IsNullOrEmpty(aggExpression))
				{
					hbi.ReportRuntimeInfo.Owner.Owner.AddWarning(hbi.HostOwner, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.InvalidAggregateArguments, aggregateName);
					return false;
				}
				// now remove it from arg list:
				arguments.RemoveAt(0);
			}
			var exprs									= new List<object>();
			
			// Produces one text per declared parameter: a supplied argument is used verbatim, and
			// a missing optional one becomes Simple or Nothing. For example, Sum(Fields!A.Value)
			// gives ["Nothing", "Simple"].
			for (int i = 0; i < aggInfo.Params.Length; i++)
			{
				AggregateInfo.Param param						= aggInfo.Params[i];

				if (!param.Optional && i >= arguments.Count)
				{
					hbi.ReportRuntimeInfo.Owner.Owner.AddWarning(hbi.HostOwner, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.InvalidAggregateArgumentCount, arguments.Count, aggregateName);
					return false;
				}
				
				switch(param.Type)
				{
					case AggregateInfo.ParamTypeEnum.AggregateRecursive:
						// this means group
						if (i >= arguments.Count)
						{
							exprs.Add("Simple");
						}
						else
						{
							exprs.Add(arguments[i]);
						}
						break;
					default:
						if (i >= arguments.Count)
						{
							exprs.Add("Nothing");
						}
						else
						{
							exprs.Add(arguments[i]);
						}
						break;
				}
			}

			// The nested host class is added as a member of the enclosing declaration, so
			// aggregates within aggregates produce classes nested inside classes.
			var hostBuildInfo						= new HostBuildInfo(hbi.ReportRuntimeInfo, hbi.HostOwner);
			// The id comes from the enclosing class's counter, so numbering restarts at 0 inside
			// each enclosing class.
			int aggregateId							= hbi.GetAggregateId();
			hostBuildInfo.Declaration				= new CodeTypeDeclaration();
			hbi.Declaration.Members.Add(hostBuildInfo.Declaration);
			hostBuildInfo.Declaration.Name			= GetTypeName(aggInfo.HostType, aggregateId);
			hostBuildInfo.Declaration.Attributes	= MemberAttributes.Public;
			hostBuildInfo.Declaration.IsClass		= true;
			hostBuildInfo.Declaration.BaseTypes.Add(aggInfo.HostType);
			hostBuildInfo.Constructor				= new CodeConstructor();
			hostBuildInfo.Declaration.Members.Add(hostBuildInfo.Constructor);
			hostBuildInfo.Constructor.Attributes	= MemberAttributes.Public;
			if(innerAggregateCollection && aggExpression != null)
			{
				CodeMemberMethod cmm				= new CodeMemberMethod();
				hostBuildInfo.Declaration.Members.Add(cmm);
				cmm.Name							= "GetExpressionValue";
				cmm.ReturnType						= new CodeTypeReference(typeof(object));
				cmm.Attributes						= MemberAttributes.Public | MemberAttributes.Override;
				// Rewrites aggregates inside the per-row expression using the new class's build
				// info, so any inner aggregate becomes its child.
				ParseExpression(hostBuildInfo, ref aggExpression);
				CodeMethodReturnStatement cmrs		= new CodeMethodReturnStatement(new CodeSnippetExpression(aggExpression));
				cmm.Statements.Add(cmrs);
			}

			CodeMethodInvokeExpression hostInvoke	= new CodeMethodInvokeExpression();
			hostInvoke.Method						= new CodeMethodReferenceExpression();
			hostInvoke.Method.MethodName			= "AddChild";
			hostInvoke.Method.TargetObject			= new CodeThisReferenceExpression();
			hostInvoke.Parameters.Add(new CodeObjectCreateExpression(hostBuildInfo.Declaration.Name));
			// Emits Me.AddChild(New <class>()) in the enclosing constructor; children are added in
			// id order, which the Children(id) lookup below relies on.
			hbi.Constructor.Statements.Add(hostInvoke);

			// For example, a first Sum with default arguments becomes CType(Children(0), <full
			// name of SumHostBase>).GetValue(Nothing,Simple).
			StringBuilder cecb						= new StringBuilder(string.Format("CType(Children({0}), {1}).GetValue(", aggregateId, aggInfo.HostType.FullName));
			for (int i = 0; i < exprs.Count; i++)
			{
				cecb.Append(exprs[i].ToString());
				if (i < exprs.Count - 1)
				{
					cecb.Append(',');
				}
			}
			cecb.Append(')');
			aggregateCallExpression					= cecb.ToString();

			return true;
		}

		/// <summary>
		/// Replaces each aggregate call in the expression with its generated call text and copies
		/// everything else. If any BuildAggregate call fails, the method returns without assigning,
		/// so the caller keeps the original text. Nested classes already added for earlier
		/// aggregates remain in the declaration.
		/// </summary>
		private void ParseExpression(HostBuildInfo hbi, ref string expression)
		{
			StringBuilder sb					= new StringBuilder();
			int currentPos						= 0;

			while(currentPos < expression.Length)
			{
				Match match						= ReportRegularExpressions.Instance.SpecialFunction.Match(expression, currentPos);
				if(!match.Success)
				{
					sb.Append(expression.Substring(currentPos));
					break;
				}
				sb.Append(expression.Substring(currentPos, match.Index - currentPos));
				string aggregateName			= match.Result("${sfname}");
				// A literal or comment match leaves sfname empty and is copied unchanged.
				if (string.IsNullOrEmpty(aggregateName))
				{
					sb.Append(match.Value);
					currentPos					= match.Index + match.Length;
					continue;
				}
				// The match consumed the boundary character before the name, such as '+' or a
				// space, so it is written back before the call text.
				sb.Append(match.Result("${prefix}"));
				currentPos						= match.Index + match.Length;
				string aggregateCallExpression;
				// BuildAggregate moves currentPos past the call's closing ')' so scanning resumes
				// after it.
				if(!BuildAggregate(hbi, currentPos, aggregateName, expression, out currentPos, out aggregateCallExpression))
				{
					return;
				}
				sb.Append(aggregateCallExpression);
			}
			expression							= sb.ToString();
		}

		/// <summary>
		/// Generates a subclass of the owner's HostType named from nameIndex. It has a Code
		/// property that casts CodeInt to CodeHost, and an override for every public abstract
		/// instance method returning object with no parameters. Returns null when no override got
		/// an expression or an expression source is missing.
		/// </summary>
		private CodeTypeDeclaration BuildHostTypeCodeDom(ReportRuntimeInfo rri, IScriptHostOwner hostOwner, int nameIndex)
		{
			Type hostType							= hostOwner.HostType;

			HostBuildInfo hbi						= new HostBuildInfo(rri, hostOwner);
			hbi.Declaration							= new CodeTypeDeclaration();
			hbi.Declaration.Name					= GetTypeName(hostType, nameIndex);
			hbi.Declaration.Attributes				= MemberAttributes.Public;
			hbi.Declaration.IsClass					= true;
			hbi.Declaration.BaseTypes.Add(hostType);
			hbi.Constructor							= new CodeConstructor();
			hbi.Declaration.Members.Add(hbi.Constructor);
			hbi.Constructor.Attributes				= MemberAttributes.Public;

			CodeMemberProperty propCode				= new CodeMemberProperty();
			hbi.Declaration.Members.Add(propCode);
			propCode.Name							= "Code";
			propCode.Attributes						= MemberAttributes.Public;
			propCode.Type							= new CodeTypeReference("CodeHost");
			propCode.GetStatements.Add(new CodeMethodReturnStatement(new CodeSnippetExpression("CType(CodeInt, CodeHost)")));
		
			Type ownerType							= hostOwner.GetType();

			bool gotExpression						= false;
			
			foreach (MethodInfo curr in hostType.GetMethods(BindingFlags.Instance | BindingFlags.Public))
			{
				if (!curr.IsAbstract) continue;
				if (curr.ReturnType != typeof (object)) continue;
				ParameterInfo[] cpis				= curr.GetParameters();
				if (cpis != null && cpis.Length > 0) continue;

				string expression					= null;
				// Expression lookup order: a public static Get<Name>Expr on the host type;
				// otherwise a public RdlProp property of the owner with the method's name;
				// otherwise a field named with an underscore and a lower-cased first letter, so
				// method Value maps to field _value.
				string getExpr						= string.Format("Get{0}Expr", curr.Name);
				MethodInfo getExprMethod			= hostType.GetMethod(getExpr, BindingFlags.Static | BindingFlags.Public);
				if (getExprMethod == null)
				{
					PropertyInfo prop				= ownerType.GetProperty(curr.Name, BindingFlags.Public | BindingFlags.Instance);
					// An RdlProp that holds a constant rather than an expression yields null here.
					if (prop != null && typeof(RdlProp).IsAssignableFrom (prop.PropertyType ))
					{
						RdlProp rp					= prop.GetValue(hostOwner, null) as RdlProp;
						if (rp != null)
						{
							expression = rp.IsExpression ? rp.Expression : null;
						}
					}
					else
					{
						string fieldName			= "_" + Char.ToLower(curr.Name[0]) + curr.Name.Substring(1);
						System.Reflection.FieldInfo field				= ownerType.GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
						if (field != null)
						{
							RdlProp rp				= field.GetValue(hostOwner) as RdlProp;
							if (rp != null)
							{
								expression			= rp.IsExpression ? rp.Expression : null;
							}
						}
						else
						{
							// Neither a property nor a field exists: a warning is added against
							// the host type and the whole host is abandoned.
							Owner.AddWarning(hostType, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.CantGetExpression, hostType.Name, curr.Name);
							return null;
						}
					}
				}
				else
				{
					// The static method receives the owner as its only argument; a non-string
					// result becomes null.
					expression						= getExprMethod.Invoke(null, new object[] {hostOwner}) as string;
				}
				
				CodeMemberMethod cmm				= new CodeMemberMethod();
				hbi.Declaration.Members.Add(cmm);
				cmm.Name							= curr.Name;
				cmm.ReturnType						= new CodeTypeReference(curr.ReturnType);
				cmm.Attributes						= MemberAttributes.Public | MemberAttributes.Override;
				// Without an expression, the generated override throws NotImplementedException
				// when called.
				if (string.IsNullOrEmpty(expression))
				{
					cmm.Statements.Add(new CodeThrowExceptionStatement (new CodeObjectCreateExpression(typeof(NotImplementedException))));
				}
				else
				{
					ParseExpression(hbi, ref expression);

					CodeMethodReturnStatement cmrs	= new CodeMethodReturnStatement(new CodeSnippetExpression(expression));
					cmm.Statements.Add(cmrs);
					gotExpression					= true;
				}
			}

			// A class is emitted only if at least one method received an expression; otherwise the
			// owner gets no host.
			if (!gotExpression)
			{
				return null;
			}
			else 
			{
				return hbi.Declaration;
			}
		}

		/// <summary>
		/// Depth-first pre-order walk over the owner tree. The class name index is the count plus
		/// one, while HostIndex is the count before adding; for example the third hosted owner gets
		/// class suffix 3 and HostIndex 2. Owners with no HostType or no expressions are skipped,
		/// but their children are still visited.
		/// </summary>
		private void BuildHost(IScriptHostOwner hostOwner, ReportRuntimeInfo rri)
		{
			if (hostOwner.HostType != null)
			{
				CodeTypeDeclaration declaration		= BuildHostTypeCodeDom(rri, hostOwner, rri.HostOwners.Count + 1);
				if (declaration != null)
				{
					rri.ReportRuntimeDeclaration.Members.Add(declaration);
					CodeMethodInvokeExpression hostInvoke;
					hostInvoke							= new CodeMethodInvokeExpression();
					hostInvoke.Method					= new CodeMethodReferenceExpression();
					hostInvoke.Method.MethodName		= "AddCodeHost";
					hostInvoke.Method.TargetObject		= new CodeThisReferenceExpression();
					hostInvoke.Parameters.Add(new CodeObjectCreateExpression(declaration.Name));
					// AddCodeHost calls appear in the runtime constructor in the same order as the
					// HostOwners entries, which CreateReportRuntime relies on when indexing Hosts.
					rri.ReportRuntimeConstructor.Statements.Add(hostInvoke);

					rri.HostOwners.Add(new HostOwnerInfo(hostOwner, rri.HostOwners.Count));
				}
			}
			IEnumerable<IScriptHostOwner> owners		= hostOwner.GetChildren();
			if (owners != null)
			{
				foreach (IScriptHostOwner owner in owners)
				{
					if (owner != null)
						BuildHost(owner, rri);
				}
			}
		}

		/// <summary>
		/// Builds the ReportRuntime class derived from ReportRuntimeBase, with a CreateCode
		/// override that returns a new CodeHost. Its constructor is then filled by walking the host
		/// tree from the report itself. Always returns true.
		/// </summary>
		private bool BuildReportRuntime(ReportRuntimeInfo rri)
		{
			rri.ReportRuntimeUnit						= new CodeCompileUnit();
			InitCodeCompileUnit(rri.ReportRuntimeUnit);
			rri.ReportRuntimeUnitNamespace				= new CodeNamespace(c_RuntimeNamespace);
			rri.ReportRuntimeUnit.Namespaces.Add(rri.ReportRuntimeUnitNamespace);

			rri.ReportRuntimeUnitNamespace.Imports.Add(new CodeNamespaceImport(GetNamespace()));
			foreach (string ns in c_DefaultNamespaces)
			{
				rri.ReportRuntimeUnitNamespace.Imports.Add(new CodeNamespaceImport(ns));
			}

			rri.ReportRuntimeDeclaration				= new CodeTypeDeclaration();
			rri.ReportRuntimeUnitNamespace.Types.Add(rri.ReportRuntimeDeclaration);
			rri.ReportRuntimeDeclaration.Name			= c_ReportRuntimeClassName;
			rri.ReportRuntimeDeclaration.Attributes		= MemberAttributes.Public;
			rri.ReportRuntimeDeclaration.IsClass		= true;
			rri.ReportRuntimeDeclaration.BaseTypes.Add(typeof(ReportRuntimeBase));

			CodeMemberMethod createCode					= new CodeMemberMethod();
			rri.ReportRuntimeDeclaration.Members.Add(createCode);
			createCode.Name								= "CreateCode";
			createCode.ReturnType						= new CodeTypeReference(typeof(CodeHostBase));
			// Family corresponds to Protected in the generated code.
			createCode.Attributes						= MemberAttributes.Family | MemberAttributes.Override;
			CodeMethodReturnStatement cmrs				= new CodeMethodReturnStatement();
			createCode.Statements.Add(cmrs);
			cmrs.Expression								= new CodeObjectCreateExpression("CodeHost");

			rri.ReportRuntimeConstructor				= new CodeConstructor();
			rri.ReportRuntimeDeclaration.Members.Add(rri.ReportRuntimeConstructor);
			rri.ReportRuntimeConstructor.Attributes		= MemberAttributes.Public;

			BuildHost(_owner, rri);

			return true;
		}
	
		/// <summary>
		/// Produces a snippet unit whose text is the formatted template with the report's Code
		/// inserted verbatim; any syntax errors in that code surface only when CreateReportRuntime
		/// compiles. Always returns true.
		/// </summary>
		private bool BuildCodeHost(ReportRuntimeInfo rri)
		{
			rri.CodeHostUnit					= new CodeSnippetCompileUnit();
			InitCodeCompileUnit(rri.CodeHostUnit);

			StringBuilder nssb					= new StringBuilder(string.Format("Imports {0}\r\n", GetNamespace()));
			foreach (string ns in c_DefaultNamespaces)
			{
				nssb.Append(string.Format("Imports {0}\r\n", ns));
			}
			((CodeSnippetCompileUnit)rri.CodeHostUnit).Value			= string.Format(c_CodeHostUnitText, nssb, c_RuntimeNamespace, _owner.Code);

			return true;
		}

		/// <summary>
		/// A null rdlValue succeeds with 0, and a constant is converted from its Value. An
		/// expression is evaluated through the shared host after its Context is set for this call;
		/// an exception becomes a CalculateExpressionError warning. A result that cannot be
		/// converted becomes a ValueConvertError warning, and either failure returns false.
		/// </summary>
		internal static bool GetDateTimeOrDouble(object currentObject, RdlObject rdlValue, IScriptContext context, ExpressionHostBase host, int prop, out double res)
		{
			res = 0;
			if (rdlValue == null)
			{
				return true;
			}
			object val;
			if (!rdlValue.IsExpression)
			{
				val = rdlValue.Value;
			}
			else
			{
				host.Context = context;
				try
				{
					val = host.GetPropValue(prop);
				}
				catch (Exception ex)
				{
					context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.CalculateExpressionError, rdlValue.Expression, ex.Message);
					return false;
				}
			}
			if (ToDateTimeOrDouble(val, ref res))
			{
				return true;
			}
			context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.ValueConvertError, C1.FenleVel.Utils.ObjToString(val), typeof(string).Name);
			return false;
		}

		/// <summary>
		/// The default is used only when evaluation or conversion fails; a null rdlValue still
		/// returns 0.
		/// </summary>
		internal static double GetDateTimeOrDouble(object currentObject, RdlObject rdlValue, IScriptContext context, ExpressionHostBase host, int prop, double defaultValue)
		{
			double ret;
			if (GetDateTimeOrDouble(currentObject, rdlValue, context, host, prop, out ret))
			{
				return ret;
			}
			return defaultValue;
		}

		/// <summary>
		/// ToString never fails, so once a value is evaluated, only an exception from the host can
		/// make this return false.
		/// </summary>
		internal static bool GetString(object currentObject, RdlString rdlValue, IScriptContext context, ExpressionHostBase host, int prop, out string res)
		{
			res = null;
			if (rdlValue == null)
			{
				return true;
			}
			if (!rdlValue.IsExpression)
			{
				res = rdlValue.Value;
				return true;
			}

			host.Context = context;
			object val;
			try
			{
				val = host.GetPropValue(prop);
			}
			catch (Exception ex)
			{
				context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.CalculateExpressionError, rdlValue.Expression, ex.Message);
				return false;
			}
			if (ToString(val, ref res))
			{
				return true;
			}
			context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.ValueConvertError, C1.FenleVel.Utils.ObjToString(val), typeof(string).Name);
			return false;
		}

		/// <summary>
		/// Returns defaultValue only on failure; a null rdlValue yields null, not the default.
		/// </summary>
		internal static string GetString(object currentObject, RdlString rdlValue, IScriptContext context, ExpressionHostBase host, int prop, string defaultValue)
		{
			string ret;
			if (GetString(currentObject, rdlValue, context, host, prop, out ret))
			{
				return ret;
			}
			return defaultValue;
		}

		/// <summary>
		/// A null rdlValue gives Color.Transparent, while an expression that evaluates to null
		/// gives Color.Empty through ToColor.
		/// </summary>
		internal static bool GetColor(object currentObject, RdlColor rdlValue, IScriptContext context, ExpressionHostBase host, int prop, out Color res)
		{
			res = Color.Transparent;
			if (rdlValue == null)
			{
				return true;
			}
			if (!rdlValue.IsExpression)
			{
				res = rdlValue.Value;
				return true;
			}

			host.Context = context;
			object val;
			try
			{
				val = host.GetPropValue(prop);
			}
			catch (Exception ex)
			{
				context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.CalculateExpressionError, rdlValue.Expression, ex.Message);
				return false;
			}
			if (ToColor(val, ref res))
			{
				return true;
			}
			context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.ValueConvertError, C1.FenleVel.Utils.ObjToString(val), typeof(Color).Name);
			return false;
		}

		/// <summary>
		/// Falls back to defaultValue only when evaluation or parsing fails.
		/// </summary>
		internal static Color GetColor(object currentObject, RdlColor rdlValue, IScriptContext context, ExpressionHostBase host, int prop, Color defaultValue)
		{
			Color ret;
			if (GetColor(currentObject, rdlValue, context, host, prop, out ret))
			{
				return ret;
			}
			return defaultValue;
		}

		/// <summary>
		/// ToBool accepts any value, so only an exception during evaluation makes this return
		/// false.
		/// </summary>
		internal static bool GetBool(object currentObject, RdlBool rdlValue, IScriptContext context, ExpressionHostBase host, int prop, out bool res)
		{
			res = false;
			if (rdlValue == null)
			{
				return true;
			}
			if (!rdlValue.IsExpression)
			{
				res = rdlValue.Value;
				return true;
			}

			host.Context = context;
			object val;
			try
			{
				val = host.GetPropValue(prop);
			}
			catch (Exception ex)
			{
				context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.CalculateExpressionError, rdlValue.Expression, ex.Message);
				return false;
			}
			if (ToBool(val, ref res))
			{
				return true;
			}

			context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.ValueConvertError, C1.FenleVel.Utils.ObjToString(val), typeof(bool).Name);
			return false;
		}

		/// <summary>
		/// Returns defaultValue only if evaluating the expression threw.
		/// </summary>
		internal static bool GetBool(object currentObject, RdlBool rdlValue, IScriptContext context, ExpressionHostBase host, int prop, bool defaultValue)
		{
			bool ret;
			if (GetBool(currentObject, rdlValue, context, host, prop, out ret))
			{
				return ret;
			}
			return defaultValue;
		}

		/// <summary>
		/// Follows the same steps as GetString, using ToInt for conversion.
		/// </summary>
		internal static bool GetInt(object currentObject, RdlInt rdlValue, IScriptContext context, ExpressionHostBase host, int prop, out int res)
		{
			res = 0;
			if (rdlValue == null)
			{
				return true;
			}
			if (!rdlValue.IsExpression)
			{
				res = rdlValue.Value;
				return true;
			}

			host.Context = context;
			object val;
			try
			{
				val = host.GetPropValue(prop);
			}
			catch (Exception ex)
			{
				context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.CalculateExpressionError, rdlValue.Expression, ex.Message);
				return false;
			}
			if (ToInt(val, ref res))
			{
				return true;
			}
			context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.ValueConvertError, C1.FenleVel.Utils.ObjToString(val), typeof(int).Name);
			return false;
		}

		/// <summary>
		/// Returns defaultValue only when evaluation or integer conversion fails; a null rdlValue
		/// gives 0.
		/// </summary>
		internal static int GetInt(object currentObject, RdlInt rdlValue, IScriptContext context, ExpressionHostBase host, int prop, int defaultValue)
		{
			int ret;
			if (GetInt(currentObject, rdlValue, context, host, prop, out ret))
			{
				return ret;
			}
			return defaultValue;
		}

		/// <summary>
		/// Follows the same steps as GetString, using ToFloat for conversion.
		/// </summary>
		internal static bool GetFloat(object currentObject, RdlFloat rdlValue, IScriptContext context, ExpressionHostBase host, int prop, out double res)
		{
			res = 0;
			if (rdlValue == null)
			{
				return true;
			}
			if (!rdlValue.IsExpression)
			{
				res = rdlValue.Value;
				return true;
			}

			host.Context = context;
			object val;
			try
			{
				val = host.GetPropValue(prop);
			}
			catch (Exception ex)
			{
				context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.CalculateExpressionError, rdlValue.Expression, ex.Message);
				return false;
			}
			if (ToFloat(val, ref res))
			{
				return true;
			}
			context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.ValueConvertError, C1.FenleVel.Utils.ObjToString(val), typeof(int).Name);
			return false;
		}
		
		/// <summary>
		/// Returns defaultValue only on failure; a null rdlValue gives 0.
		/// </summary>
		internal static double GetFloat(object currentObject, RdlFloat rdlValue, IScriptContext context, ExpressionHostBase host, int prop, double defaultValue)
		{
			double ret;
			if (GetFloat(currentObject, rdlValue, context, host, prop, out ret))
			{
				return ret;
			}
			return defaultValue;
		}

		/// <summary>
		/// An expression that evaluates to null fails conversion, adds a warning and returns false.
		/// </summary>
		internal static bool GetEnum<T>(object currentObject, RdlEnum<T> rdlValue, IScriptContext context, ExpressionHostBase host, int prop, out T res) where T : struct
		{
			res				= default(T);
			if (rdlValue == null)
			{
				return true;
			}
			if (!rdlValue.IsExpression)
			{
				res = rdlValue.Value;
				return true;
			}
			host.Context = context;
			object val;
			try
			{
				val = host.GetPropValue(prop);
			}
			catch (Exception ex)
			{
				context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.CalculateExpressionError, rdlValue.Expression, ex.Message);
				return false;
			}
			if (ToEnum(val, ref res))
			{
				return true;
			}
			context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.ValueConvertError, C1.FenleVel.Utils.ObjToString(val), typeof(T).Name);
			return false;
		}

		/// <summary>
		/// Returns defaultValue on failure; a null rdlValue gives default(T).
		/// </summary>
		internal static T GetEnum<T>(object currentObject, RdlEnum<T> rdlValue, IScriptContext context, ExpressionHostBase host, int prop, T defaultValue) where T : struct
		{
			T ret;
			if (GetEnum<T>(currentObject, rdlValue, context, host, prop, out ret))
			{
				return ret;
			}
			return defaultValue;
		}

		/// <summary>
		/// A null rdlValue gives ReportSize.Empty; an expression that evaluates to null fails
		/// conversion.
		/// </summary>
		internal static bool GetReportSize(object currentObject, RdlSize rdlValue, IScriptContext context, ExpressionHostBase host, int prop, out ReportSize res)
		{
			res				= ReportSize.Empty;
			if (rdlValue == null)
			{
				return true;
			}
			if (!rdlValue.IsExpression)
			{
				res = rdlValue.Value;
				return true;
			}
			host.Context = context;
			object val;
			try
			{
				val = host.GetPropValue(prop);
			}
			catch (Exception ex)
			{
				context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.CalculateExpressionError, rdlValue.Expression, ex.Message);
				return false;
			}
			if (ToReportSize(val, ref res))
			{
				return true;
			}
			context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.ValueConvertError, C1.FenleVel.Utils.ObjToString(val), typeof(ReportSize).Name);
			return false;
		}

		/// <summary>
		/// Returns defaultValue only when evaluation or size parsing fails.
		/// </summary>
		internal static ReportSize GetReportSize(object currentObject, RdlSize rdlValue, IScriptContext context, ExpressionHostBase host, int prop, ReportSize defaultValue)
		{
			ReportSize ret;
			if (GetReportSize(currentObject, rdlValue, context, host, prop, out ret))
			{
				return ret;
			}
			return defaultValue;
		}

		/// <summary>
		/// No conversion is done: the evaluated value, including null, is returned as is; only an
		/// exception makes this fail.
		/// </summary>
		internal static bool GetObject(object currentObject, RdlObject rdlValue, IScriptContext context, ExpressionHostBase host, int prop, out object res)
		{
			res = null;
			if (rdlValue == null)
			{
				return true;
			}
			if (!rdlValue.IsExpression)
			{
				res = rdlValue.Value;
				return true;
			}
			host.Context = context;
			try
			{
				res = host.GetPropValue(prop);
				return true;
			}
			catch (Exception ex)
			{
				context.Report.AddWarning(currentObject, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.CalculateExpressionError, rdlValue.Expression, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Returns defaultValue only if evaluating the expression threw.
		/// </summary>
		internal static object GetObject(object currentObject, RdlObject rdlValue, IScriptContext context, ExpressionHostBase host, int prop, Object defaultValue)
		{
			object ret;
			if (GetObject(currentObject, rdlValue, context, host, prop, out ret))
			{
				return ret;
			}
			return defaultValue;
		}

		/// <summary>
		/// Never returns false. Numbers are truncated to int before the zero test, so 0.5 gives
		/// false. Other values are true only when their text equals "true" in any casing, so "yes"
		/// gives false.
		/// </summary>
		internal static bool ToBool(object value, ref bool res)
		{
			if (value == null)
			{
				res = false;
				return true;
			}
			if (value is bool)
			{
				res = (bool)value;
				return true;
			}
			if (C1.FenleVel.Utils.IsNumber(value))
			{
				res = ((int)C1.FenleVel.Utils.AsNumber(value) != 0);
				return true;
			}
			string str = value.ToString();
			res = (string.Compare(str, "true", true) == 0);
			return true;
		}

		/// <summary>
		/// Null gives Color.Empty; any non-Color value is parsed from its text.
		/// </summary>
		internal static bool ToColor(object value, ref Color res)
		{
			if (value == null)
			{
				res = Color.Empty;
				return true;
			}
			if (value is Color)
			{
				res = (Color)value;
				return true;
			}
			return GraphicsUtils.TryParseRdlColor(value.ToString(), out res);
		}

		/// <summary>
		/// Null gives 0, and numbers are truncated toward zero, so 2.9 gives 2. Other values are
		/// parsed from their text with NumberStyles.Any.
		/// </summary>
		internal static bool ToInt(object value, ref int res)
		{
			if (value == null)
			{
				res = 0;
				return true;
			}
			if (C1.FenleVel.Utils.IsNumber(value))
			{
				res = (int)C1.FenleVel.Utils.AsNumber(value);
				return true;
			}
			if (!Int32.TryParse(value.ToString(), NumberStyles.Any, C1.FenleVel.Utils.FloatFormatInfo, out res))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Null gives 0. Besides numbers and numeric text, "MinValue" and "MaxValue" in any casing
		/// map to the double extremes.
		/// </summary>
		internal static bool ToFloat(object value, ref double res)
		{
			if (value == null)
			{
				res = 0;
				return true;
			}
			if (C1.FenleVel.Utils.IsNumber(value))
			{
				res = C1.FenleVel.Utils.AsNumber(value);
				return true;
			}
			
			string str = value.ToString();
			if (string.Compare(str, "MinValue", true) == 0)
			{
				res = double.MinValue;
				return true;
			}
			if (string.Compare(str, "MaxValue", true) == 0)
			{
				res = double.MaxValue;
				return true;
			}

			if (!Double.TryParse(str, NumberStyles.Any, C1.FenleVel.Utils.FloatFormatInfo, out res))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Numbers and numeric text are kept as doubles, and DateTime values become OLE Automation
		/// dates. Text is tried as a number before a date, so "2020" stays the number 2020. Date
		/// text is parsed with the invariant culture.
		/// </summary>
		internal static bool ToDateTimeOrDouble(object value, ref double res)
		{
			if (value == null)
			{
				res = 0;
				return true;
			}
			if (C1.FenleVel.Utils.IsNumber(value))
			{
				res = C1.FenleVel.Utils.AsNumber(value);
				return true;
			}
			if (value is DateTime)
			{
				res = ((DateTime)value).ToOADate();
				return true;
			}

			string str = value.ToString();
			if (string.Compare(str, "MinValue", true) == 0)
			{
				res = double.MinValue;
				return true;
			}
			if (string.Compare(str, "MaxValue", true) == 0)
			{
				res = double.MaxValue;
				return true;
			}

			if (Double.TryParse(str, NumberStyles.Any, C1.FenleVel.Utils.FloatFormatInfo, out res))
			{
				return true;
			}
			DateTime dt;
			if (DateTime.TryParse(str, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
			{
				res = dt.ToOADate();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Null gives the current local time rather than a failure; other values are parsed from
		/// their text with the invariant culture.
		/// </summary>
		internal static bool ToDateTime(object value, ref DateTime res)
		{
			if (value == null)
			{
				res = DateTime.Now;
				return true;
			}
			if (value is DateTime)
			{
				res = (DateTime)value;
				return true;
			}
			if(!DateTime.TryParse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out res))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Always succeeds; null stays null.
		/// </summary>
		internal static bool ToString(object value, ref string res)
		{
			res = value == null ? null : value.ToString();
			return true;
		}

		/// <summary>
		/// Null fails. Other values are parsed by name, ignoring case, and Enum.Parse also accepts
		/// numeric text such as "1"; any parse exception gives false.
		/// </summary>
		internal static bool ToEnum<T>(object value, ref T res) where T : struct
		{
			if (value == null)
			{
				return false;
			}
			if (value is T)
			{
				res = (T)value;
				return true;
			}
			string val = value.ToString();
			try
			{
				res = (T)(Enum.Parse(typeof(T), val, true));
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Null fails; text is split by ReportSize.TryParse into a unit type and an amount.
		/// </summary>
		internal static bool ToReportSize(object value, ref ReportSize res)
		{
			if (value == null)
			{
				return false;
			}
			if (value is ReportSize)
			{
				res = (ReportSize)value;
				return true;
			}

			ReportSizeType type;
			double val;
			if (!ReportSize.TryParse(value.ToString(), out type, out val))
			{
				return false;
			}
			res = new ReportSize(type, val);

			return true;
		}

		/// <summary>
		/// Generates both units, compiles them in memory with the Visual Basic provider, and
		/// instantiates ReportRuntime, whose constructor runs the AddCodeHost calls. Success is
		/// judged by the warning count recorded at the start. Any warning added during generation
		/// or compilation makes the method return null. Otherwise each owner is bound to its host.
		/// </summary>
		public ReportRuntimeBase CreateReportRuntime()
		{
			int count							= _owner.Warnings.Count;
			ReportRuntimeInfo rri				= new ReportRuntimeInfo(this);
			if (!BuildCodeHost(rri) || !BuildReportRuntime(rri))
			{
				return null;
			}
			
			CompilerParameters cp				= new CompilerParameters();
			cp.GenerateInMemory					= true;
			cp.GenerateExecutable				= false;
			cp.IncludeDebugInformation			= false;
			cp.TreatWarningsAsErrors			= false;

			VBCodeProvider cp2					= new VBCodeProvider();
			CompilerResults crs					= cp2.CompileAssemblyFromDom(cp, rri.CodeHostUnit, rri.ReportRuntimeUnit);

			ReportRuntimeBase ret;

			if (crs.Errors.Count > 0)
			{
				for (int i = 0; i < crs.Errors.Count; i++)
				{
					// Only compiler errors are copied into the report's warnings; compiler
					// warnings are ignored.
					if (!crs.Errors[i].IsWarning)
						_owner.AddWarning(_owner, crs.Errors[i].ErrorText);
				}
			}
			// Warnings from generation, such as aggregate argument or expression lookup problems,
			// abort here even when compilation succeeded.
			if (_owner.Warnings.Count != count)
			{
				return null;
			}
			try
			{
				// A missing type or a constructor exception lands in the catch block below and is
				// reported as a CreateReportRuntime warning.
				ret								= (ReportRuntimeBase)Activator.CreateInstance(crs.CompiledAssembly.GetType(c_RuntimeNamespace + "." + c_ReportRuntimeClassName));
			}
			catch (Exception e)
			{
				_owner.AddWarning(_owner, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.CreateReportRuntime, e.Message);
				return null;
			}

			// HostIndex is each owner's position among the emitted AddCodeHost calls, so this
			// relies on Hosts holding the hosts in that order.
			foreach (HostOwnerInfo info in rri.HostOwners)
			{
				info.HostOwner.SetHost(ret.Hosts[info.HostIndex]);
			}

			return ret;
		}

		/// <summary>
		/// Report that owns this engine; nested aggregate building reaches it through
		/// ReportRuntimeInfo.Owner to add warnings.
		/// </summary>
		public FendaRioReport Owner
		{
			get
			{
				return _owner;
			}
		}

	}
}
