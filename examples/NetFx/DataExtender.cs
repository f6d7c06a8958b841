using System;
using System.IO;
using System.Windows.Forms;
using antlr;
using antlr.debug.misc;
using C1.C1DataExtender.Parser.ViewDefinitionLanguage;

namespace Examples
{
    /// <summary>
    /// The data extender's view definition language: a view's select statement and a calculated
    /// column's expression are parsed by the grammar's parser into trees, which are printed and then
    /// shown in the AST viewer (ASTFrame), closed again after a moment.
    /// </summary>
    public static class DataExtender
    {
        public static void Run(string[] args)
        {
            string view = args.Length > 0 ? args[0]
                : "select o.Id, c.Name, o.Total * 1.2 as Gross from Orders o inner join Customers c on o.CustId = c.Id where o.Total > 100";
            var parser = new DefinitionLanguageParser(new DefinitionLanguageLexer(new StringReader(view)));
            parser.statement();
            Console.WriteLine("view: " + view);
            Console.WriteLine("tree:" + ((BaseAST)parser.getAST()).ToStringTree());

            var expr = new DefinitionLanguageParser(new DefinitionLanguageLexer(new StringReader("IsNull([Unit Price], 0) * Quantity")));
            expr.expression_root_standalone();
            Console.WriteLine("expression tree:" + ((BaseAST)expr.getAST()).ToStringTree());

            try
            {
                new DefinitionLanguageParser(new DefinitionLanguageLexer(new StringReader("select from Orders"))).statement();
            }
            catch (RecognitionException e)
            {
                Console.WriteLine("refused: " + e.Message + " at column " + e.getColumn());
            }

            var frame = new ASTFrame("view definition", parser.getAST());
            var timer = new Timer { Interval = 1500 };
            timer.Tick += (s, e) => { timer.Stop(); frame.Close(); };
            timer.Start();
            frame.Shown += (s, e) => Console.WriteLine("ASTFrame shown: " + frame.Text);
            Application.Run(frame);
        }
    }
}
