using antlr.collections;

namespace antlr
{


	/// <summary>Strictly speaking, a visitor</summary>
	public interface ASTVisitor
	{
		void visit( AST node );
	}
	/// <summary>
	/// High-level interface to token streams, for any lexer
	/// </summary>
	public interface TokenStream
	{
		Token nextToken();
	}
}
