using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace C1.FenleVelClient
{
	/// <summary>
	/// A length given as an expression over numbers and other lengths ("parent.width/2",
	/// "100%parent", "max(10mm, prev.height)"). The operator classes stand in 109_C1's
	/// LengthExp.Operators.cs (OpAdd "+", OpSubtract "-", OpMultiply "*", OpDivide "/", OpPercent "%", OpUnaryMinus unary "-", OpUnaryPlus unary "+");
	/// this part, written from the callers (the length parser, Unit, the shapes, the binary writer),
	/// holds the elements, kept in postfix order, the shared operator instances, the functions and
	/// the parser.
	/// </summary>
	internal partial class LengthExp : LengthBase
	{
		#region operator bases
		/// <summary>An operator: its symbol, its priority and how many operands it takes (its arity).</summary>
		public abstract class Operator
		{
			public abstract string Symbol();
			public abstract int Priority();
			public virtual int Arity()
			{
				return 2;
			}
			public override string ToString()
			{
				return Symbol();
			}
		}

		/// <summary>Holds the marker interface of the arithmetic operators.</summary>
		public class Operations
		{
			public interface IOperation
			{
			}
		}

		/// <summary>The brackets a sub-expression stood in, kept so that the text form round-trips.</summary>
		private sealed class OpBracket : Operator
		{
			public override string Symbol() { return "()"; }
			public override int Priority() { return 0; }
			public override int Arity() { return 1; }
		}

		/// <summary>An argument left empty in a function call.</summary>
		private sealed class OpEmptyArg : Operator
		{
			public override string Symbol() { return ""; }
			public override int Priority() { return 0; }
			public override int Arity() { return 0; }
		}

		/// <summary>A function a call names (min, max).</summary>
		public sealed class Function
		{
			private readonly string _name;
			internal Function(string name) { _name = name; }
			public string Name { get { return _name; } }
		}

		/// <summary>A call of a function with its number of operands.</summary>
		public sealed class OpFunction : Operator
		{
			private readonly Function _function;
			private readonly int _operandCount;
			public OpFunction(Function function, int operandCount)
			{
				_function = function;
				_operandCount = operandCount;
			}
			public Function FunctionAlg { get { return _function; } }
			public int OperandCount { get { return _operandCount; } }
			public override string Symbol() { return _function.Name; }
			public override int Priority() { return 9; }
			public override int Arity() { return _operandCount; }
			public override bool Equals(object obj)
			{
				OpFunction f = obj as OpFunction;
				return f != null && f._function == _function && f._operandCount == _operandCount;
			}
			public override int GetHashCode()
			{
				return _function.GetHashCode() ^ _operandCount;
			}
		}
		#endregion

		public static readonly Operator Add = new OpAdd();
		public static readonly Operator Sub = new OpSubtract();
		public static readonly Operator Mul = new OpMultiply();
		public static readonly Operator Div = new OpDivide();
		public static readonly Operator Percent = new OpPercent();
		public static readonly Operator UnMinus = new OpUnaryMinus();
		public static readonly Operator UnPlus = new OpUnaryPlus();
		public static readonly Operator Bracket = new OpBracket();
		public static readonly Operator EmptyArg = new OpEmptyArg();
		public static readonly Function Min = new Function("min");
		public static readonly Function Max = new Function("max");

		#region Predefined
		public sealed class Predefined
		{
			static LengthExp s_HorzCenter = new LengthExp(new object[] { 50.0, LengthRef.Predefined.SelfWidth, Percent });
			static LengthExp s_VertCenter = new LengthExp(new object[] { 50.0, LengthRef.Predefined.SelfHeight, Percent });

			/// <summary>The middle of the object's width.</summary>
			public static LengthExp HorzCenter { get { return s_HorzCenter; } }
			/// <summary>The middle of the object's height.</summary>
			public static LengthExp VertCenter { get { return s_VertCenter; } }
		}
		#endregion

		private object[] _elements;

		internal LengthExp()
		{
		}

		/// <summary>The elements in postfix order: numbers (double), lengths (LengthBase, Unit) and operators (Operator).</summary>
		public LengthExp(object[] elements)
		{
			_elements = elements;
		}

		public object[] Elements
		{
			get { return _elements; }
		}

		/// <summary>An expression over an auto length depends on it.</summary>
		internal override bool DependsOnAuto
		{
			get
			{
				foreach (object e in _elements)
				{
					LengthBase length = e is Unit ? ((Unit)e).AsUnit : e as LengthBase;
					if (length != null && (length is LengthAuto || length.DependsOnAuto))
						return true;
				}
				return false;
			}
		}

		internal static LengthExp Create(object[] elements)
		{
			return new LengthExp(elements);
		}

		public override bool Equals(object obj)
		{
			LengthExp other = obj as LengthExp;
			if (other == null)
				return false;
			if (other._elements.Length != _elements.Length)
				return false;
			for (int i = 0; i < _elements.Length; i++)
				if (!object.Equals(_elements[i], other._elements[i]))
					return false;
			return true;
		}

		public override int GetHashCode()
		{
			int hash = _elements.Length;
			foreach (object e in _elements)
				hash = hash * 31 + (e == null ? 0 : e.GetHashCode());
			return hash;
		}

		/// <summary>The infix text form, which the parser reads back.</summary>
		public override string ToString()
		{
			Stack<string> stack = new Stack<string>();
			foreach (object e in _elements)
			{
				Operator op = e as Operator;
				if (op == null)
					stack.Push(e is double ? ((double)e).ToString(Utils.FloatFormatInfo) : e.ToString());
				else if (op == Bracket)
					stack.Push("(" + stack.Pop() + ")");
				else if (op == EmptyArg)
					stack.Push(string.Empty);
				else if (op is OpFunction)
				{
					string[] args = new string[op.Arity()];
					for (int i = args.Length - 1; i >= 0; i--)
						args[i] = stack.Pop();
					stack.Push(op.Symbol() + "(" + string.Join(",", args) + ")");
				}
				else if (op.Arity() == 1)
					stack.Push(op.Symbol() + stack.Pop());
				else
				{
					string right = stack.Pop();
					stack.Push(stack.Pop() + op.Symbol() + right);
				}
			}
			return stack.Count == 1 ? stack.Pop() : string.Empty;
		}

		#region Parser
		/// <summary>Reads the text form of an expression into its postfix elements.</summary>
		public static class Parser
		{
			public const string SpecialChars = "+-*/%";

			public static bool Parse(string s, out object[] exp, out string error)
			{
				exp = null;
				error = null;
				List<object> output = new List<object>();
				Stack<object> ops = new Stack<object>();      // Operator, "(" or a Function
				Stack<int> argCounts = new Stack<int>();
				bool expectOperand = true;
				int i = 0;
				while (i < s.Length)
				{
					char ch = s[i];
					if (char.IsWhiteSpace(ch))
					{
						i++;
						continue;
					}
					if (ch == '(')
					{
						ops.Push("(");
						i++;
						expectOperand = true;
						continue;
					}
					if (ch == ')' || ch == ',')
					{
						while (ops.Count > 0 && !(ops.Peek() is string))
							output.Add(ops.Pop());
						if (ops.Count == 0)
						{
							error = string.Format("unbalanced '{0}' at {1}", ch, i);
							return false;
						}
						if (expectOperand)
							output.Add(EmptyArg);
						if (ch == ',')
						{
							if (argCounts.Count == 0)
							{
								error = string.Format("',' outside a function at {0}", i);
								return false;
							}
							argCounts.Push(argCounts.Pop() + 1);
							expectOperand = true;
						}
						else
						{
							ops.Pop();
							if (ops.Count > 0 && ops.Peek() is Function)
								output.Add(new OpFunction((Function)ops.Pop(), argCounts.Pop()));
							else
								output.Add(Bracket);
							expectOperand = false;
						}
						i++;
						continue;
					}
					if (SpecialChars.IndexOf(ch) >= 0)
					{
						Operator op;
						if (expectOperand)
						{
							if (ch == '-') op = UnMinus;
							else if (ch == '+') op = UnPlus;
							else
							{
								error = string.Format("operand expected at {0}", i);
								return false;
							}
						}
						else
							op = ch == '+' ? Add : ch == '-' ? Sub : ch == '*' ? Mul : ch == '/' ? Div : Percent;
						// unary operators bind to what follows; binary ones are left-associative
						while (op.Arity() == 2 && ops.Count > 0 && ops.Peek() is Operator && ((Operator)ops.Peek()).Priority() >= op.Priority())
							output.Add(ops.Pop());
						ops.Push(op);
						i++;
						expectOperand = true;
						continue;
					}
					// an operand: a number (with its unit, if any) or a reference or function name
					int start = i;
					while (i < s.Length && SpecialChars.IndexOf(s[i]) < 0 && s[i] != '(' && s[i] != ')' && s[i] != ',' && !char.IsWhiteSpace(s[i]))
						i++;
					string word = s.Substring(start, i - start);
					if (!expectOperand)
					{
						error = string.Format("operator expected at {0}", start);
						return false;
					}
					string lower = word.ToLowerInvariant();
					if ((lower == "min" || lower == "max") && i < s.Length && s[i] == '(')
					{
						ops.Push(lower == "min" ? Min : Max);
						argCounts.Push(1);
						continue;
					}
					double number;
					if (double.TryParse(word, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out number))
						output.Add(number);
					else
					{
						try
						{
							output.Add(LengthBase.Parse(word));
						}
						catch (Exception e)
						{
							error = e.Message;
							return false;
						}
					}
					expectOperand = false;
				}
				while (ops.Count > 0)
				{
					object op = ops.Pop();
					if (!(op is Operator))
					{
						error = "unbalanced '('";
						return false;
					}
					output.Add(op);
				}
				if (output.Count == 0 || expectOperand)
				{
					error = "incomplete expression";
					return false;
				}
				exp = output.ToArray();
				return true;
			}
		}
		#endregion
	}
}
