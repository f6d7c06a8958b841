using System.IO;
using System.Linq;
using System.Windows.Forms;
using antlr;
using antlr.collections;
using antlr.debug.misc;
using C1.C1DataExtender;
using C1.C1DataExtender.Parser.ViewDefinitionLanguage;
using Xunit;

namespace NetFx.Tests
{
    public class DataExtenderTests
    {
        static DefinitionLanguageParser Parser(string text)
        {
            return new DefinitionLanguageParser(new DefinitionLanguageLexer(new StringReader(text)));
        }

        static string Tree(AST t)
        {
            return ((BaseAST)t).ToStringTree().Trim();
        }

        [Fact]
        public void ViewDefinitionParsesToTheSelectTree()
        {
            var p = Parser("select o.Id, [Order Date] as D from Orders o inner join Customers c on o.CustId = c.Id where o.Total > 10");
            p.statement();
            AST root = p.getAST();
            Assert.Equal(DefinitionLanguageParser.SELECT_STATEMENT, root.Type);
            string tree = Tree(root);
            Assert.StartsWith("( SELECT_STATEMENT ( select ( COLUMN_DEF", tree);
            Assert.Contains("Order Date", tree);
            Assert.Contains("JOIN_DEF", tree);
            Assert.Contains("( COLUMN_DEF Order Date D )", tree);
            Assert.EndsWith("( WHERE ( 93;104 ( COLUMN_DEF Total o ) ( OPERATION > ) ( CONST 10 ) ) ) )", tree);
            var kids = new[] { root.getFirstChild(), root.getFirstChild().getNextSibling() };
            Assert.Equal(new[] { DefinitionLanguageParser.SELECT, DefinitionLanguageParser.FROM }, kids.Select(k => k.Type));
        }

        [Fact]
        public void ExpressionNodeCarriesItsSourceSpan()
        {
            // SelectStatement cuts the expression's text back out of the statement with these positions
            const string text = "select a from T where  a + 2 * b >= 7 ";
            var p = Parser(text);
            p.statement();
            AST where = root(p).getFirstChild().getNextSibling().getNextSibling();
            string[] span = where.getFirstChild().getText().Split(';');
            int start = int.Parse(span[0]), end = int.Parse(span[1]);
            Assert.Equal("a + 2 * b >= 7", text.Substring(start, end - start + 1).Trim());
        }

        static AST root(DefinitionLanguageParser p) { return p.getAST(); }

        [Fact]
        public void BadSyntaxAndTrailingTextAreRefused()
        {
            Assert.ThrowsAny<RecognitionException>(() => Parser("select from T").statement());
            Assert.ThrowsAny<RecognitionException>(() => Parser("select a from T where a = 1 x").statement());
            Assert.ThrowsAny<ANTLRException>(() => Parser("a = 'open").expression_root_standalone());
            var ok = Parser("IsNull([Unit Price], 0) * 1.5 <> 'it''s'");
            ok.expression_root_standalone();
            AST call = ok.getAST().getFirstChild();
            Assert.Equal(DefinitionLanguageParser.FUNCTION_CALL, call.Type);
            Assert.Equal("IsNull", call.getText());
            Assert.Equal(2, call.getNumberOfChildren());
            Assert.EndsWith("( OPERATION <> ) ( CONST 'it''s' ) )", Tree(ok.getAST()));
        }

        [Fact]
        public void AstFrameShowsTheTreeAndLoadsChildrenOnExpand()
        {
            var p = Parser("select a, b from T");
            p.statement();
            using (var frame = new ASTFrame("view", p.getAST()))
            {
                var tree = frame.Controls.OfType<JTreeASTPanel>().Single().Controls.OfType<TreeView>().Single();
                TreeNode node = tree.Nodes[0];
                Assert.Equal("SELECT_STATEMENT", node.Text);
                node.Expand();
                Assert.Equal(new[] { "select", "from" }, node.Nodes.Cast<TreeNode>().Select(n => n.Text));
                node.Nodes[0].Expand();
                Assert.Equal(2, node.Nodes[0].Nodes.Count);
            }
        }

        // the column references that ViewModelColumnResolver makes from its view model, here from a fixed type
        class Column : EomColumnRef
        {
            public string Name;
            public override string ColumnNameTarget { get { return Name; } }
            internal override bool ResolveOperandType(CompilerSettings exprHost) { OperandType = typeof(int); return true; }
        }

        class Builder : ExpressionBuilder
        {
            protected override EomColumnRef ResolveColumnRef(AST colAst)
            {
                return new Column { Name = colAst.getFirstChild().getText() };
            }

            public bool Build(string text)
            {
                ExpressionText = text;
                return TryParse() && TryBuildElements() && TryBuildTree();
            }
        }

        [Fact]
        public void ExpressionBuildsTypesAndGeneratesCode()
        {
            var b = new Builder();
            Assert.True(b.Build("Qty * 2 + 1 > 10 and not IsNull(Qty)"));
            Assert.True(b.OperandTree2.ResolveOperandType(CompilerSettings.GetDefault()));
            Assert.Equal(typeof(bool), b.OperandTree2.OperandType);
            Assert.True(b.TryGenerateCode());
            Assert.StartsWith("return ", b.GeneratedCode2);
            Assert.Contains("C1.C1DataExtender.VDLExprFuncImpl.IsNull(", b.GeneratedCode2);
            Assert.Contains("Row[\"Qty\"]", b.GeneratedCode2);

            Assert.False(b.Build("Qty +"));
            Assert.False(b.Build("  "));
            Assert.True(b.Build("NoSuchFunction(Qty)"));
            Assert.False(b.OperandTree2.ResolveOperandType(CompilerSettings.GetDefault()));
        }
    }
}
