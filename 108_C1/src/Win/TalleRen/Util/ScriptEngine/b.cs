using System;
using System.Globalization;
		
namespace C1.Win.TalleRen.Util.ScriptEngine
{
	// ** ScriptExpression class

	internal class ScriptExpression
	{
		internal Token token;

		internal ScriptExpression()
		{
		}
		internal ScriptExpression(Token tk)
		{
			this.token = tk;
		}

		public virtual object Evaluate()
		{
			if (token.category != TokenCategory.Literal)
			{
				throw new ArgumentException("Bad expression.");
			}
			return token.value;
		}

        public override string ToString()
		{
			return token.value.ToString();
		}

		// convert values to doubles for passing them to functions
		internal static double ToDouble(object arg)
		{
			if (arg is string)
			{
				string val = (string)arg;
				// The strings "true" and "false" match regardless of case and follow the -1 for
				// true, 0 for false convention.
				if (String.Compare(val, "true", true, Culture) == 0) return -1;
				if (String.Compare(val, "false", true, Culture) == 0) return 0;
			}
			if (arg is double) return (double)arg;
			if (arg is int) return (int)arg;
			if (arg is bool) return ((bool)arg == false) ? 0 : -1;
			if (arg == null || arg == DBNull.Value) return 0;
			// Other values are parsed from their text, so "1,234.5" gives 1234.5 under
			// NumberStyles.Any.
			return Double.Parse(arg.ToString(), NumberStyles.Any, Culture);
		}
		internal static CultureInfo Culture = CultureInfo.InvariantCulture;
	}

	  // ** UnaryExpression

	internal class UnaryExpression : ScriptExpression
	{
		internal ScriptExpression operand;

		internal UnaryExpression( Token tk, ScriptExpression operand ) : base(tk)
		{
			this.operand = operand;
		}

		// unary plus, minus or not
		public override object Evaluate() 
		{
			// get the operand's value
			object val = operand.Evaluate();

			// compute value
			switch (token.kind) 
			{
				case ScriptToken.Plus: return (double)ToDouble(val);
				case ScriptToken.Minus: return -ToDouble(val);
				case ScriptToken.Not: 
					if (val is bool)
					{
						return !(bool)val;
					}
					else 
					{
						// Non-boolean values get a bitwise complement, so Not 5 gives -6 and Not 0
						// gives -1.
						return ~Convert.ToInt32(val);
					}
				default:
					throw new ArgumentException("Bad expression.");
			}
		}
	}
}
