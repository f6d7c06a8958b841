// The parts of the antlr (version 2) parser runtime that the generated DefinitionLanguageParser,
// DefinitionLanguageTreeParser, ASTFrame and AstTreeNode call. No registry serves this runtime for
// .NET, and this part already holds pieces of it (TokenStream, TokenRingBuffer, the debug
// interfaces), so the rest is written here from those callers.
using System;
using System.Collections.Generic;
using antlr.collections;

namespace antlr.collections
{
	/// <summary>A node of an abstract syntax tree: a token type, a text, a first child and a next sibling.</summary>
	public interface AST
	{
		int Type { get; set; }
		int getType();
		void setType(int type);
		string getText();
		void setText(string text);
		AST getFirstChild();
		void setFirstChild(AST c);
		AST getNextSibling();
		void setNextSibling(AST n);
		void addChild(AST c);
		int getNumberOfChildren();
		void initialize(int t, string txt);
		void initialize(IToken tok);
		void initialize(AST t);
	}
}

namespace antlr.collections.impl
{
	/// <summary>A set of token types, one bit per type, as the generated token sets give it.</summary>
	public class BitSet
	{
		protected long[] dataBits;

		public BitSet(long[] bits) { dataBits = bits; }

		public bool member(int el)
		{
			int n = el >> 6;
			return el >= 0 && n < dataBits.Length && (dataBits[n] & (1L << (el & 63))) != 0;
		}
	}

	/// <summary>The nodes handed to ASTFactory.make: the root first, then its children.</summary>
	public class ASTArray
	{
		public int size = 0;
		public AST[] array;

		public ASTArray(int capacity) { array = new AST[capacity]; }

		public ASTArray add(AST node)
		{
			array[size++] = node;
			return this;
		}
	}
}

namespace antlr
{
	using antlr.collections.impl;

	public interface IToken
	{
		int Type { get; set; }
		int getType();
		void setType(int type);
		int getColumn();
		void setColumn(int c);
		int getLine();
		void setLine(int l);
		string getText();
		void setText(string t);
	}

	/// <summary>A token: its type, its text and where it starts (line and column count from 1).</summary>
	public class Token : IToken
	{
		public const int EOF_TYPE = 1;
		public const int INVALID_TYPE = 0;
		public const int NULL_TREE_LOOKAHEAD = 3;
		public static readonly Token badToken = new Token(INVALID_TYPE, "<no text>");

		int type;
		string text;
		int line;
		int col;

		public Token() : this(INVALID_TYPE, null) { }

		public Token(int t, string txt)
		{
			type = t;
			text = txt;
		}

		public int Type { get { return type; } set { type = value; } }
		public int getType() { return type; }
		public void setType(int t) { type = t; }
		public int getColumn() { return col; }
		public void setColumn(int c) { col = c; }
		public int getLine() { return line; }
		public void setLine(int l) { line = l; }
		public virtual string getText() { return text; }
		public virtual void setText(string t) { text = t; }

		public override string ToString()
		{
			return "[\"" + getText() + "\",<" + type + ">,line=" + line + ",col=" + col + "]";
		}
	}

	public class CommonToken : Token
	{
		public CommonToken() { }
		public CommonToken(int t, string txt) : base(t, txt) { }
	}

	public abstract class BaseAST : AST
	{
		protected BaseAST down;
		protected BaseAST right;

		public abstract int Type { get; set; }
		public int getType() { return Type; }
		public void setType(int type) { Type = type; }
		public abstract string getText();
		public abstract void setText(string text);
		public abstract void initialize(int t, string txt);
		public abstract void initialize(IToken tok);
		public abstract void initialize(AST t);

		public AST getFirstChild() { return down; }
		public void setFirstChild(AST c) { down = (BaseAST)c; }
		public AST getNextSibling() { return right; }
		public void setNextSibling(AST n) { right = (BaseAST)n; }

		public void addChild(AST node)
		{
			if (node == null)
				return;
			if (down == null)
			{
				down = (BaseAST)node;
				return;
			}
			BaseAST t = down;
			while (t.right != null)
				t = t.right;
			t.right = (BaseAST)node;
		}

		public int getNumberOfChildren()
		{
			int n = 0;
			for (AST t = down; t != null; t = t.getNextSibling())
				n++;
			return n;
		}

		public override string ToString() { return getText(); }

		/// <summary>The tree in LISP form: " ( root child ... )" for a node with children.</summary>
		public virtual string ToStringTree()
		{
			string ts = down != null ? " ( " + ToString() : " " + ToString();
			for (BaseAST t = down; t != null; t = t.right)
				ts += t.ToStringTree();
			return down != null ? ts + " )" : ts;
		}
	}

	public class CommonAST : BaseAST
	{
		int ttype = Token.INVALID_TYPE;
		string text;

		public CommonAST() { }
		public CommonAST(IToken tok) { initialize(tok); }

		public override int Type { get { return ttype; } set { ttype = value; } }
		public override string getText() { return text; }
		public override void setText(string text) { this.text = text; }

		public override void initialize(int t, string txt)
		{
			Type = t;
			setText(txt);
		}

		public override void initialize(IToken tok) { initialize(tok.Type, tok.getText()); }
		public override void initialize(AST t) { initialize(t.Type, t.getText()); }
	}

	/// <summary>Makes the tree nodes; node types above the maximum are refused.</summary>
	public class ASTFactory
	{
		int maxNodeType = -1;

		public void setMaxNodeType(int max) { maxNodeType = max; }

		public virtual AST create() { return new CommonAST(); }

		public virtual AST create(int type, string txt)
		{
			if (maxNodeType >= 0 && type > maxNodeType)
				throw new ArgumentOutOfRangeException("type", type, "no node type " + type);
			AST t = create();
			t.initialize(type, txt);
			return t;
		}

		public virtual AST create(IToken tok)
		{
			if (tok == null)
				return null;
			return create(tok.Type, tok.getText());
		}

		public virtual AST create(AST tr)
		{
			if (tr == null)
				return null;
			return create(tr.Type, tr.getText());
		}

		/// <summary>A copy of the tree t and of all its next siblings.</summary>
		public virtual AST dupList(AST t)
		{
			AST result = dupTree(t);
			AST nt = result;
			while (t != null)
			{
				t = t.getNextSibling();
				nt.setNextSibling(dupTree(t));
				nt = nt.getNextSibling();
			}
			return result;
		}

		/// <summary>A copy of the node t with copies of its children.</summary>
		public virtual AST dupTree(AST t)
		{
			AST result = create(t);
			if (t != null)
				result.setFirstChild(dupList(t.getFirstChild()));
			return result;
		}

		/// <summary>Appends child to the current tree: under the root, or as the next of its last child.</summary>
		public virtual void addASTChild(ASTPair currentAST, AST child)
		{
			if (child == null)
				return;
			if (currentAST.root == null)
				currentAST.root = child;
			else if (currentAST.child == null)
				currentAST.root.setFirstChild(child);
			else
				currentAST.child.setNextSibling(child);
			currentAST.child = child;
			currentAST.advanceChildToEnd();
		}

		/// <summary>A tree whose root is the first node and whose children are the others; null ones are skipped.</summary>
		public virtual AST make(params AST[] nodes)
		{
			if (nodes == null || nodes.Length == 0)
				return null;
			AST root = nodes[0];
			AST tail = null;
			if (root != null)
				root.setFirstChild(null);
			for (int i = 1; i < nodes.Length; i++)
			{
				if (nodes[i] == null)
					continue;
				if (root == null)
					root = tail = nodes[i];
				else if (tail == null)
				{
					root.setFirstChild(nodes[i]);
					tail = root.getFirstChild();
				}
				else
				{
					tail.setNextSibling(nodes[i]);
					tail = tail.getNextSibling();
				}
				while (tail.getNextSibling() != null)
					tail = tail.getNextSibling();
			}
			return root;
		}

		public virtual AST make(ASTArray nodes)
		{
			AST[] a = new AST[nodes.size];
			Array.Copy(nodes.array, a, nodes.size);
			return make(a);
		}
	}

	/// <summary>The tree a rule builds: its root and its last child so far.</summary>
	public class ASTPair
	{
		public AST root;
		public AST child;

		public void advanceChildToEnd()
		{
			if (child != null)
				while (child.getNextSibling() != null)
					child = child.getNextSibling();
		}
	}

	/// <summary>Tokens read ahead from a TokenStream, with marks to rewind to for syntactic predicates.</summary>
	public class TokenBuffer
	{
		protected internal TokenStream input;
		int nMarkers = 0;
		int markerOffset = 0;
		int numToConsume = 0;
		readonly TokenRingBuffer queue = new TokenRingBuffer(8);

		public TokenBuffer(TokenStream input) { this.input = input; }

		public virtual void consume() { numToConsume++; }

		void syncConsume()
		{
			while (numToConsume > 0)
			{
				if (nMarkers > 0)
					markerOffset++;
				else
					queue.RemoveFirst();
				numToConsume--;
			}
		}

		void fill(int amount)
		{
			syncConsume();
			while (queue.Count < amount + markerOffset)
				queue.Append(input.nextToken());
		}

		public virtual int LA(int i)
		{
			fill(i);
			return queue.ElementAt(markerOffset + i - 1).Type;
		}

		public virtual IToken LT(int i)
		{
			fill(i);
			return queue.ElementAt(markerOffset + i - 1);
		}

		public virtual int mark()
		{
			syncConsume();
			nMarkers++;
			return markerOffset;
		}

		public virtual void rewind(int mark)
		{
			syncConsume();
			markerOffset = mark;
			nMarkers--;
		}
	}

	public class ParserSharedInputState
	{
		protected internal TokenBuffer input;
		public int guessing = 0;
		protected internal string filename;
	}

	public class ANTLRException : Exception
	{
		public ANTLRException() { }
		public ANTLRException(string s) : base(s) { }
	}

	public class RecognitionException : ANTLRException
	{
		public string fileName;
		public int line = -1;
		public int column = -1;

		public RecognitionException() : base("parsing error") { }
		public RecognitionException(string s) : base(s) { }

		public RecognitionException(string s, string fileName, int line, int column) : base(s)
		{
			this.fileName = fileName;
			this.line = line;
			this.column = column;
		}

		public virtual string getFilename() { return fileName; }
		public virtual int getLine() { return line; }
		public virtual int getColumn() { return column; }
	}

	public class NoViableAltException : RecognitionException
	{
		public IToken token;
		public AST node;

		public NoViableAltException(IToken t, string fileName)
			: base("unexpected token: " + t.getText(), fileName, t.getLine(), t.getColumn())
		{
			token = t;
		}

		public NoViableAltException(AST t) : base("unexpected AST node: " + t) { node = t; }
	}

	public class MismatchedTokenException : RecognitionException
	{
		public IToken token;
		public int expecting;

		public MismatchedTokenException(string[] tokenNames, IToken token, int expecting, bool matchNot, string fileName)
			: base("expecting " + (expecting >= 0 && expecting < tokenNames.Length ? tokenNames[expecting] : expecting.ToString())
				+ ", found '" + token.getText() + "'", fileName, token.getLine(), token.getColumn())
		{
			this.token = token;
			this.expecting = expecting;
		}

		public MismatchedTokenException(string[] tokenNames, AST node, int expecting, bool matchNot)
			: base("expecting " + (expecting >= 0 && expecting < tokenNames.Length ? tokenNames[expecting] : expecting.ToString())
				+ ", found '" + node + "'")
		{
			this.expecting = expecting;
		}
	}

	public class SemanticException : RecognitionException
	{
		public SemanticException(string s) : base(s) { }
	}

	public class TokenStreamException : ANTLRException
	{
		public TokenStreamException(string s) : base(s) { }
	}

	public class TokenStreamIOException : TokenStreamException
	{
		public TokenStreamIOException(Exception e) : base(e.Message) { }
	}

	public class TokenStreamRecognitionException : TokenStreamException
	{
		public RecognitionException recog;
		public TokenStreamRecognitionException(RecognitionException re) : base(re.Message) { recog = re; }
	}

	/// <summary>What every parser shares: the token names, the tree factory, the last rule's tree and error reports.</summary>
	public abstract class Parser
	{
		protected internal ParserSharedInputState inputState;
		protected internal string[] tokenNames;
		protected internal AST returnAST;
		protected internal ASTFactory astFactory = new ASTFactory();

		public virtual AST getAST() { return returnAST; }
		public virtual string getFilename() { return inputState.filename; }
		public virtual void setFilename(string f) { inputState.filename = f; }
		public virtual string[] getTokenNames() { return tokenNames; }
		public virtual ASTFactory getASTFactory() { return astFactory; }

		public abstract int LA(int i);
		public abstract IToken LT(int i);
		public abstract void consume();

		public virtual int mark() { return inputState.input.mark(); }
		public virtual void rewind(int pos) { inputState.input.rewind(pos); }

		public virtual void match(int t)
		{
			if (LA(1) != t)
				throw new MismatchedTokenException(tokenNames, LT(1), t, false, getFilename());
			consume();
		}

		public virtual void reportError(RecognitionException ex) { Console.Error.WriteLine(ex.Message); }
	}

	/// <summary>A parser that looks k tokens ahead in a TokenBuffer.</summary>
	public class LLkParser : Parser
	{
		internal int k;

		public LLkParser(int k_) { k = k_; }

		public LLkParser(ParserSharedInputState state, int k_)
		{
			k = k_;
			inputState = state;
		}

		public LLkParser(TokenBuffer tokenBuf, int k_) : this(new ParserSharedInputState(), k_)
		{
			inputState.input = tokenBuf;
		}

		public LLkParser(TokenStream lexer, int k_) : this(new TokenBuffer(lexer), k_) { }

		public override void consume() { inputState.input.consume(); }
		public override int LA(int i) { return inputState.input.LA(i); }
		public override IToken LT(int i) { return inputState.input.LT(i); }
	}

	/// <summary>Walks a tree made by a parser; a rule leaves the node to go on from in retTree_.</summary>
	public class TreeParser
	{
		public static readonly AST ASTNULL = new CommonAST();
		protected internal AST retTree_;
		protected internal string[] tokenNames;
		protected internal AST returnAST;
		protected internal ASTFactory astFactory = new ASTFactory();
		protected internal int guessing = 0;

		public virtual AST getAST() { return returnAST; }

		protected internal virtual void match(AST t, int ttype)
		{
			if (t == null || t == ASTNULL || t.Type != ttype)
				throw new MismatchedTokenException(tokenNames, t, ttype, false);
		}

		public virtual void reportError(RecognitionException ex) { Console.Error.WriteLine(ex.Message); }
	}
}
