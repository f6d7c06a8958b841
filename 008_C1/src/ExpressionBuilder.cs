/*
 * Turns a text expression into C# source text in four stages, each reading the previous stage's
 * result. TryParse runs the ANTLR-generated lexer and parser into an AST. TryBuildElements
 * flattens the root node's children into a list of constants, column references, function calls,
 * operators and parentheses. TryBuildTree passes that list to EomUtils.BuildExpressionTree, and
 * TryGenerateCode walks the resulting tree recursively and wraps the expression in a return
 * statement. A failing stage stores null and returns false, so later stages see null and fail as
 * well. Subclasses supply column resolution, and CloneBuilder copies every stage result in depth.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using antlr;
using antlr.collections;

using C1.C1DataExtender;
using C1.C1DataExtender.Parser.ViewDefinitionLanguage;

#endregion

/// <summary>
/// .vdl parser utilities/manager
/// </summary>
internal abstract class ExpressionBuilder
{
    #region ** token types

    /// <summary>
    /// These must equal the token type ids that the generated parser assigns to AST nodes, since
    /// every builder method compares them against AST.Type; they have to be kept in step with the
    /// grammar.
    /// </summary>
    private const int TokenEomColumn = 6;
    private const int TokenEomConstantItem = 12;
    private const int TokenEomOperator = 13;
    private const int TokenEomFunctionCall = 14;
    private const int TokenEomRoot = 15;
    private const int TokenMultiply = 22;
    private const int TokenNot = 31;
    private const int TokenLparen = 34;
    private const int TokenRparen = 35;
    private const int TokenStringLiteral = 38;
    private const int TokenDateTimeLiteral = 39;
    private const int TokenDecimalLiteral = 40;
    private const int TokenIntegerLiteral = 41;
    private const int TokenTrueLiteral = 42;
    private const int TokenFalseLiteral = 43;
    private const int TokenDivide = 44;
    private const int TokenPlus = 45;
    private const int TokenMinus = 46;
    private const int TokenEqual = 47;
    private const int TokenNotEqual = 48;
    private const int TokenLessThanOrEqual = 49;
    private const int TokenLessThan = 50;
    private const int TokenGreaterThanOrEqual = 51;
    private const int TokenGreaterThan = 52;
    private const int TokenOr = 53;
    private const int TokenAnd = 54;

    #endregion

    #region ** fields

    /// <summary>
    /// One field per stage: source text, parse tree, flat element list, operand tree and generated
    /// code.
    /// </summary>
    private string _expressionText /* = null */;
    private AST _astRoot /* = null */; // AST from antlr
    private EomElementCollection _eomRoot /* = null */;
    private EomOperandElement _eomExpressionTreeRoot /* = null */;
    private string _expressionTranslated /* = null */;

    #endregion

    #region ** abstract members
    /// <summary>
    /// Called for every column node while elements are built. Returning null aborts the whole
    /// element list.
    /// </summary>
    protected abstract EomColumnRef ResolveColumnRef(AST colAst);

    #endregion

    #region CloneBuilder

    /// <summary>
    /// MemberwiseClone shares references, so CopyFrom then replaces the AST and the element
    /// structures with duplicates. This lets the clone be rebuilt without touching this builder.
    /// </summary>
    public ExpressionBuilder CloneBuilder()
    {
        ExpressionBuilder expr = (ExpressionBuilder)this.MemberwiseClone();
        expr.CopyFrom(this);
        return expr;
    }

    /// <summary>
    /// Strings are shared because they are immutable; trees and lists are duplicated, and null
    /// stays null.
    /// </summary>
    public virtual void CopyFrom(ExpressionBuilder copyFrom)
    {
        this._expressionText = copyFrom._expressionText;
        if (copyFrom._astRoot != null)
        {
            // dupList duplicates the root node together with its siblings and children.
            this._astRoot = new ASTFactory().dupList(copyFrom._astRoot);
        } else {
            this._astRoot = null;
        }
        if (copyFrom._eomRoot != null)
        {
            this._eomRoot = copyFrom._eomRoot.Clone();
        } else {
            this._eomRoot = null;
        }
        if (copyFrom._eomExpressionTreeRoot != null)
        {
            this._eomExpressionTreeRoot = (EomOperandElement)copyFrom._eomExpressionTreeRoot.Clone();
        } else {
            this._eomExpressionTreeRoot = null;
        }
        this._expressionTranslated = copyFrom._expressionTranslated;
    }

    /// <summary>
    /// ExpressionText is kept, so the stages can be run again on the same text.
    /// </summary>
    public void ClearState()
    {
        this._expressionTranslated = null;
        this._astRoot = null;
        this._eomRoot = null;
        this._eomExpressionTreeRoot = null;
        this._expressionTranslated = null;
    }
    #endregion

    public ExpressionBuilder()
    {
    }

    #region properties

    public virtual string ExpressionText
    {
        get { return this._expressionText; }
        set { this._expressionText = value; }
    }

    protected virtual AST ParseRoot
    {
        get { return this._astRoot; }
        set { this._astRoot = value; }
    }

    public virtual EomElementCollection ElementList2
    {
        get { return this._eomRoot; }
        set { this._eomRoot = value; }
    }

    public virtual EomOperandElement OperandTree2
    {
        get { return this._eomExpressionTreeRoot; }
        set { this._eomExpressionTreeRoot = value; }
    }

    public virtual string GeneratedCode2
    {
        get { return this._expressionTranslated; }
        set { this._expressionTranslated = value; }
    }

    #endregion

    #region parser methods
    /// <summary>
    /// Returns false for null or whitespace-only text, and for any exception thrown by the parser.
    /// </summary>
    protected virtual bool TryParse()
    {
        // Cleared first so a failed parse never leaves an earlier AST behind for TryBuildElements.
        this.ParseRoot = null;

        if (this.ExpressionText == null || this.ExpressionText.Trim() == "")
        {
            return false;
        }

        bool success = true;
        StringReader exprReader = new StringReader(this.ExpressionText);
        DefinitionLanguageLexer parserLexer = new DefinitionLanguageLexer(exprReader);
        DefinitionLanguageParser parser = new DefinitionLanguageParser(parserLexer);

        // expression_root_standalone is the parser entry rule for a whole expression.
        try
        {
            parser.expression_root_standalone();
        }
        catch
        {
            success = false;
        }

        if (!success)
        {
            return false;
        }

        // Only reached when parsing did not throw; the tree root comes from the parser, not from
        // the lexer.
        this.ParseRoot = parser.getAST();
        return true;
    }

    /// <summary>
    /// After a failed parse ParseRoot is null, so the list is null and this returns false.
    /// </summary>
    protected virtual bool TryBuildElements()
    {
        this.ElementList2 = BuildEomRootCollection(this.ParseRoot);

        return (this.ElementList2 != null);
    }

    /// <summary>
    /// Needs ElementList2 from TryBuildElements; the tree builder turns the flat infix list into
    /// operations.
    /// </summary>
    public virtual bool TryBuildTree()
    {
        this.OperandTree2 = EomUtils.BuildExpressionTree(this.ElementList2);

        return (this.OperandTree2 != null);
    }

    /// <summary>
    /// For example, the constants 1 and 2 joined by Plus become "return
    /// (GetNullableFromObject&lt;System.Int32&gt;(1)+GetNullableFromObject&lt;System.Int32&gt;(2));"
    /// with the helper's full namespace, assuming the constants convert to the texts 1 and 2. A
    /// failure anywhere in the tree stores null.
    /// </summary>
    public virtual bool TryGenerateCode()
    {
        string expressionBody = this.GenerateExpressionCSCode(this.OperandTree2);
        if (expressionBody != null)
        {
            this.GeneratedCode2 = "return " + expressionBody + ";";                
        } else {
            this.GeneratedCode2 = null;
        }

        return (this.GeneratedCode2 != null);
    }
    #endregion

    #region private methods
    // root: has a list of statements as children
    private EomElementCollection BuildEomRootCollection(AST root)
    {
        // Only a root-token node is accepted. A root with no children is an empty expression and
        // yields null.
        if (root == null || root.Type != TokenEomRoot)
        {
            return null;
        }

        AST ret = root.getFirstChild();

        // empty expression, can't use
        if (ret == null)
        {
            return null;
        }

        EomElementCollection eomRoot = new EomElementCollection();
        EomElement eomElement;
        // Siblings are converted in source order, so the list keeps the infix order that the tree
        // builder needs.
        for (; ret != null; ret = ret.getNextSibling())
        {
            eomElement = null;

            switch (ret.Type)
            {
                case TokenEomConstantItem:
                    eomElement = BuildEomConstant(ret);
                    break;
                case TokenEomColumn:
                    eomElement = this.ResolveColumnRef(ret);
                    break;
                case TokenEomFunctionCall:
                    eomElement = BuildEomFunctionCall(ret);
                    break;
                case TokenEomOperator:
                    eomElement = BuildEomOperator(ret);
                    break;
                case TokenLparen:
                    eomElement = new EomLParen();
                    break;
                case TokenRparen:
                    eomElement = new EomRParen();
                    break;
                // Debug.Fail only fires in debug builds; in every build an unknown node makes the
                // collection null.
                default:
                    Debug.Fail("tring to convert an unexpected .vdl syntax into EOM");
                    return null;
            }

            // A child that fails to convert discards the whole collection, so no partial list is
            // ever returned.
            if (eomElement != null)
            {
                eomRoot.Add(eomElement);
            } else {
                return null;
            }
        }

        return eomRoot;
    }

    //constant_item: EOM_CONSTANT_ITEM <attached under this ast node is the path to the constant structure>
    private EomConstant BuildEomConstant(AST itemElement)
    {
        // The literal is the first child of the constant node; its token type selects the .NET
        // type.
        if (itemElement == null || itemElement.Type != TokenEomConstantItem)
        {
            Debug.Fail("invalid AST passed to method");
            return null;
        }

        AST ret = itemElement.getFirstChild();
        
        if (ret == null)
        {
            Debug.Fail("unexpected AST error");
            return null;
        }
        
        switch (ret.Type)
        {
            // Literal text is stored unchanged. Decimal literals are typed as Double, not Decimal.
            case TokenDecimalLiteral:
                return new EomConstant(ret.getText(), typeof(System.Double));
            case TokenIntegerLiteral:
                return new EomConstant(ret.getText(), typeof(System.Int32));
            case TokenStringLiteral:
                return new EomConstant(ret.getText(), typeof(System.String));
            case TokenDateTimeLiteral:
                return new EomConstant(ret.getText(), typeof(System.DateTime));
            // Boolean literals are stored as values, since their token text is not needed.
            case TokenTrueLiteral:
                return new EomConstant(true, typeof(System.Boolean));
            case TokenFalseLiteral:
                return new EomConstant(false, typeof(System.Boolean));
            default:
                Debug.Fail("unexpected AST type detected");
                return null;
        }
    }

    //check the AST
    // function_call_def: EOM_FUNCTION_CALL ( <"args" rule_clauses_argument_list> )? ;
    private EomFunctionCallSymbol BuildEomFunctionCall(AST itemFunctionCall)
    {
        // Each argument of the call is a separate root-token child of the call node.
        if (itemFunctionCall == null || itemFunctionCall.Type != TokenEomFunctionCall)
        {
            Debug.Fail("invalid AST passed to method");   
            return null;             
        }

        AST ret = itemFunctionCall.getFirstChild();

        // The capacity counts every child, but only root-token children become parameters; others
        // are skipped.
        List<EomElementCollection> _params = new List<EomElementCollection>(itemFunctionCall.getNumberOfChildren());
        EomElementCollection curParam;

        for (; ret != null; ret = ret.getNextSibling())
        {
            // Arguments are built recursively, so nested calls and operators work inside them. One
            // failed argument makes the whole call null.
            if (ret.Type == TokenEomRoot)
            {
                curParam = this.BuildEomRootCollection(ret);
                if (curParam != null)
                {
                    _params.Add(curParam);
                } else {
                    return null;
                }
            }
        }

        EomFunctionCallSymbol fc = new EomFunctionCallSymbol();
        // The function name is the text of the call node itself, not of a child.
        fc.FunctionName = itemFunctionCall.getText();

        //take some special function into account
        switch (fc.FunctionName.ToLower())
        {
            // The names are compared after ToLower, so IsNull and ISNULL both match. Other names
            // leave SpecialFunction unchanged.
            case "isnull":
                fc.SpecialFunction = EomSpecialSqlFunctionEnum.IsNull;
                break;
            case "isnotnull":
                fc.SpecialFunction = EomSpecialSqlFunctionEnum.IsNotNull;
                break;
            case "like":
                fc.SpecialFunction = EomSpecialSqlFunctionEnum.Like;
                break;
            case "notlike":
                fc.SpecialFunction = EomSpecialSqlFunctionEnum.NotLike;
                break;
        }

        // Parameters takes an array, so the list is copied into one of exactly the right size.
        EomElementCollection[] parameters = new EomElementCollection[_params.Count];
        _params.CopyTo(parameters);
        fc.Parameters = parameters;

        return fc;
    }

    // operator_type: EOM_OPERATOR <attached child is the type of an operator>
    private EomOperatorSymbol BuildEomOperator(AST itemOperator)
    {
        if (itemOperator == null || itemOperator.Type != TokenEomOperator)
        {
            Debug.Fail("invalid AST passed to method");
            return null;
        }

        // The operator kind is carried by the first child's token type, not by the operator node
        // itself.
        AST ret = itemOperator.getFirstChild();
        if (ret == null)
        {
            Debug.Fail("unexpected error in AST");
            return null;
        }

        EomOperatorEnum opType;
        // An unknown operator token yields null, which discards the enclosing element list.
        switch (ret.Type)
        {
            case TokenMultiply:
                opType = EomOperatorEnum.Multiply;
                break;
            case TokenDivide:
                opType = EomOperatorEnum.Divide;
                break;
            case TokenPlus:
                opType = EomOperatorEnum.Plus;
                break;
            case TokenMinus:
                opType = EomOperatorEnum.Minus;
                break;
            case TokenEqual:
                opType = EomOperatorEnum.Equal;
                break;
            case TokenNotEqual:
                opType = EomOperatorEnum.NotEqual;
                break;
            case TokenLessThanOrEqual:
                opType = EomOperatorEnum.LessThanOrEqual;
                break;
            case TokenLessThan:
                opType = EomOperatorEnum.LessThan;
                break;
            case TokenGreaterThanOrEqual:
                opType = EomOperatorEnum.GreaterThanOrEqual;
                break;
            case TokenGreaterThan:
                opType = EomOperatorEnum.GreaterThan;
                break;
            case TokenOr:
                opType = EomOperatorEnum.Or;
                break;
            case TokenAnd:
                opType = EomOperatorEnum.And;
                break;
            // Not goes through the same path as binary operators; the code generator copes with
            // its missing left operand.
            case TokenNot:
                opType = EomOperatorEnum.Not;
                break;
            default:
                Debug.Fail("found unexpected operator type");
                return null;
        }

        return new EomOperatorSymbol(opType);
    }

    /// <summary>
    /// generate a csharp-code expression for an expression tree.
    /// </summary>
    /// <param name="eomTreeRoot">expression tree root</param>
    /// <returns>The CSCode. Return null if fail to.</returns>
    /// <remarks>
    /// This function is recersive.
    /// </remarks>
    private string GenerateExpressionCSCode(EomOperandElement eomTreeRoot)
    {
        // Returns null for a null tree, an unsupported node type, or any failed subexpression, and
        // callers pass that null upward.
        if (eomTreeRoot == null)
        {
            return null;
        }

        string csExpressionCode = null;

        if (eomTreeRoot is EomConstant)
        {
            EomConstant constElement = (EomConstant)eomTreeRoot;
            // Dates are emitted as a Parse call with the invariant culture, so the generated code
            // reads them the same way on any thread culture.
            if (constElement.OperandType == typeof(DateTime))
            {
                csExpressionCode = "System.DateTime.Parse(\"" + constElement.GetConvertedValue(typeof(string)) + "\", System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat)";
            }
            else if (constElement.OperandType == typeof(string))
            {
                // Strings become verbatim literals, where a quote is escaped by doubling it; the
                // text a"b becomes @"a""b".
                csExpressionCode = "@\"" + Convert.ToString(constElement.ConvertedValue).Replace("\"", "\"\"") + "\"";
            }
            else if (constElement.OperandType == typeof(bool))
            {
                csExpressionCode = ((bool)constElement.ConvertedValue) ? "true" : "false";
            } else 
            {
                // Other constants, such as Int32 and Double, use their string form directly as C#
                // literal text.
                csExpressionCode = (string)((EomConstant)eomTreeRoot).GetConvertedValue(typeof(string));
            }

            // Value-type constants are wrapped as nullables so they combine with column values,
            // which can be null. An Int32 becomes GetNullableFromObject<System.Int32>(literal).
            if (constElement.OperandType.IsValueType)
            {
                csExpressionCode = "C1.C1DataExtender.VDLExprFuncImpl.GetNullableFromObject<" + constElement.OperandType.FullName + ">(" + csExpressionCode + ")";
            }
        } else if (eomTreeRoot is EomColumnRef)
        {
            EomColumnRef colElement = (EomColumnRef)eomTreeRoot;
            // A column is read from Row by its target name, and DBNull becomes null. For a String
            // column Name this emits (Row["Name"]==System.DBNull.Value ? null :
            // (System.String)Row["Name"]).
            string rowVal = "Row[\"" + colElement.ColumnNameTarget + "\"]";
            csExpressionCode = "(" + rowVal + "==System.DBNull.Value ? null : " + ((colElement.OperandType.IsValueType) ? "C1.C1DataExtender.VDLExprFuncImpl.GetNullableFromObject<" + colElement.OperandType.FullName + ">(" + rowVal + ")" : "(" + colElement.OperandType.FullName + ")" + rowVal) + ")";
        } else if (eomTreeRoot is EomOperation)
        {
            EomOperation opElement = (EomOperation)eomTreeRoot;

            // An operation needs an operator and a right operand. Left may be null, as for Not,
            // and then only the right side is generated.
            if (opElement.Operator != null && opElement.Right != null)
            {
                bool buildSuccessful = true;
                string csCodeLeftChild = null;
                string csCodeRightChild = null;
                string csCodeOperator = null;

                if (opElement.Left != null)
                {
                    csCodeLeftChild = this.GenerateExpressionCSCode(opElement.Left);
                    buildSuccessful = (csCodeLeftChild != null);
                }

                // A failed left side stops generation before the right side is built.
                if (buildSuccessful)
                {
                    csCodeRightChild = this.GenerateExpressionCSCode(opElement.Right);
                    if (csCodeRightChild != null)
                    {
                        csCodeOperator = this.GenerateCSCodeForOperator(opElement.Operator.Operator);
                    }

                    // The operator text is null when the right side failed or the operator has no
                    // mapping, and then the result stays null.
                    if (csCodeOperator != null)
                    {
                        // A comparison against a string operand becomes String.Compare(...)
                        // compared with 0; a < b gives
                        // (System.String.Compare(a,b,IgnoreCase,Locale)<0). IgnoreCase and Locale
                        // must exist wherever the generated code is compiled.
                        if (opElement.Operator.IsComparisonOperator && opElement.Right.OperandType == typeof(string))
                        {
                            csExpressionCode = "(System.String.Compare(" + csCodeLeftChild + "," + csCodeRightChild + ",IgnoreCase,Locale)" + csCodeOperator + "0)";
                        } else 
                        { 
                            //double or decimal overriden exactly matched
                            if (csCodeLeftChild != null)
                            {
                                // C# has no implicit conversion between double or float and
                                // decimal. So when exactly one side is Decimal, the other side is
                                // cast to decimal?, and when both are Decimal nothing changes.
                                bool leftIsDecimal = opElement.Left.OperandType == typeof(System.Decimal);
                                bool rightIsDecimal = opElement.Right.OperandType == typeof(System.Decimal);
                                if (leftIsDecimal || rightIsDecimal)
                                {
                                    if (leftIsDecimal != rightIsDecimal)
                                    {
                                        if (!leftIsDecimal)
                                        {
                                            csCodeLeftChild = "(decimal?)(" + csCodeLeftChild + ")";
                                        }
                                        if (!rightIsDecimal)
                                        {
                                            csCodeRightChild = "(decimal?)(" + csCodeRightChild + ")";
                                        }
                                    }
                                } else
                                {
                                    // Only a Single mixed with a Double is adjusted: the Single
                                    // side is passed through GetSingleRoundedToDouble. A Single
                                    // mixed with Int32, for example, is left as it is.
                                    bool leftIsSingle = opElement.Left.OperandType == typeof(System.Single);
                                    bool rightIsSingle = opElement.Right.OperandType == typeof(System.Single);
                                    if ((leftIsSingle || rightIsSingle) && (leftIsSingle != rightIsSingle))
                                    {
                                        bool hasLDoubleOperand = false;
                                        bool hasRDoubleOperand = false;

                                        if (leftIsSingle)
                                        {
                                            hasRDoubleOperand = opElement.Right.OperandType == typeof(System.Double);
                                        } else
                                        {
                                            hasLDoubleOperand = opElement.Left.OperandType == typeof(System.Double);
                                        }

                                        if (hasLDoubleOperand || hasRDoubleOperand)
                                        {
                                            // Picks whichever side is the Single, which is the
                                            // side opposite the Double.
                                            string singleCSCodeTemp = "C1.C1DataExtender.VDLExprFuncImpl.GetSingleRoundedToDouble(" + ((hasLDoubleOperand) ? csCodeRightChild : csCodeLeftChild) + ")";
                                            if (hasLDoubleOperand)
                                            {
                                                csCodeRightChild = singleCSCodeTemp;
                                            } else
                                            {
                                                csCodeLeftChild = singleCSCodeTemp;
                                            }
                                        }
                                    }
                                }
                            } else
                            {
                                csCodeLeftChild = "";
                            }

                            // Every operation is parenthesised, so the tree's grouping holds
                            // whatever C# precedence is. The tree for (a+b)*c emits ((a+b)*c).
                            csExpressionCode = "(" + csCodeLeftChild + csCodeOperator + csCodeRightChild + ")";
                        }
                    }
                }
            }
        } else if (eomTreeRoot is EomFunctionCall)
        {
            // Each parameter is generated recursively in order; the first failure stops the loop
            // and leaves the result null.
            EomFunctionCall fcElement = (EomFunctionCall)eomTreeRoot;

            // legacy implemented VDLExprFuncGen must have C# implementation
            Debug.Assert(fcElement.ResolvedImplFunc != null);

            string[] par_exp = new string[fcElement.Parameters.Count];
            bool parSuccessful = true;

            for (int i = 0; i < par_exp.Length; i++)
            {
                par_exp[i] = this.GenerateExpressionCSCode(fcElement.Parameters[i]);
                if (par_exp[i] == null)
                {
                    parSuccessful = false;
                    break;
                }
            }

            if (parSuccessful)
            {
                // The call target text comes from the resolved implementation, followed by the
                // comma-joined argument code.
                csExpressionCode = fcElement.ResolvedImplFunc.CallCSImpl() + "(" + string.Join(",", par_exp) + ")";
            }
        }

        return csExpressionCode;
    }

    private string GenerateCSCodeForOperator(EomOperatorEnum opEnum)
    {
        // Or and And map to | and &, which C# defines for bool? operands with three-valued
        // results; && and || are not defined for bool?.
        switch (opEnum)
        {
            case EomOperatorEnum.Or:
                return "|";

            case EomOperatorEnum.And:
                return "&";
                
            case EomOperatorEnum.LessThan:
                return "<";

            case EomOperatorEnum.LessThanOrEqual:
                return "<=";

            case EomOperatorEnum.GreaterThan:
                return ">";

            case EomOperatorEnum.GreaterThanOrEqual:
                return ">=";

            case EomOperatorEnum.Equal:
                return "==";

            case EomOperatorEnum.NotEqual:
                return "!=";

            case EomOperatorEnum.Plus:
                return "+";

            case EomOperatorEnum.Minus:
                return "-";

            case EomOperatorEnum.Multiply:
                return "*";

            case EomOperatorEnum.Divide:
                return "/";

            case EomOperatorEnum.Not:
                return "!";

            // An unmapped operator returns null, which makes the enclosing operation fail.
            default:
                return null;
        }
    }
    #endregion
}
