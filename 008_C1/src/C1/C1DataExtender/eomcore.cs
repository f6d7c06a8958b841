using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;

namespace C1.C1DataExtender
{
	#region ExpressionImplBase

	/// <summary>
	/// Base abstract class for all custom expressions.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ExpressionImplBase
	{
		/// <summary>
		/// Evaluates the expression.
		/// </summary>
		/// <returns>Return value will be boxed automatically.</returns>
		public abstract object Eval();
	}
	#endregion ExpressionImplBase

	#region EomElement
	/// <summary>
	/// Base class for all expression ObjectModel elements.
	/// </summary>
	public abstract class EomElement
	{
		/// <summary>
		/// Creates a new EomElement which is a copy of this instance.
		/// </summary>
		/// <returns>A new EomElement.</returns>
		public virtual EomElement Clone()
		{
			// MemberwiseClone is shallow; subclasses that hold child nodes or collections override
			// this to copy them.
			return (EomElement)this.MemberwiseClone();
		}
	}

	/// <summary>
	/// Represents a collection of EomElements.
	/// </summary>
	public class EomElementCollection : Collection<EomElement>
	{
		/// <summary>
		/// Creates a new collection by Cloning each item in this collection
		/// and adding the cloned item to the new collection.
		/// </summary>
		/// <returns>A new collection.</returns>
		public EomElementCollection Clone()
		{
			EomElementCollection result = new EomElementCollection();
			foreach(EomElement element in this)
			{
				result.Add(element.Clone());
			}
			return result;
		}
	}

	/// <summary>
	/// Base class for all markup expression ObjectModel elements.
	/// </summary>
	public abstract class EomMarkupElement : EomElement
	{
	}

	/// <summary>
	/// Base class for all ObjectModel elements that can be evaluated indepently to
	/// produce a value.
	/// </summary>
	public abstract class EomOperandElement : EomElement
	{
		/// <summary>Creates a shallow copy of this instance.</summary>
		/// <returns>Returns a new EomOperandElement.</returns>
		public override EomElement Clone()
		{
			// A clone starts detached and gets a parent only when assigned as Left or Right of an
			// EomOperation.
			EomOperandElement clone = (EomOperandElement)base.Clone();
			clone._parent = null;
			return clone;
		}

		System.Type _operandType;
		/// <summary>
		/// Gets or sets the type of the operand.
		/// <note type="inherit"/>
		/// </summary>
		public virtual System.Type OperandType
		{
			get{return this._operandType;}
			set{this._operandType = value;}
		}

		internal abstract bool ResolveOperandType(CompilerSettings exprHost);

		EomOperation _parent;
		/// <summary>
		/// The parent EomOpration
		/// </summary>
		public EomOperation Parent
		{
			get { return _parent; }
		}
		internal void SetParent(EomOperation parent)
		{
			_parent = parent;
		}
	}

	/// <summary>
	/// EomElement to represent an unary operator or a binary operator.
	/// </summary>
	public class EomOperatorSymbol : EomMarkupElement
	{
		///<summary/>
		public EomOperatorSymbol()
		{
		}

		///<summary/>
		public EomOperatorSymbol(EomOperatorEnum operatorSymbol):this()
		{
			this._operatorSymbol = operatorSymbol;
		}

		/// <summary>
		/// The operator represented by this instance.
		/// </summary>
		public EomOperatorEnum Operator
		{
			get{return this._operatorSymbol;}
			set{_operatorSymbol = value;}
		}
		EomOperatorEnum _operatorSymbol;

		/// <summary>
		/// The precedence of this operator's execution in an expression.
		/// </summary>
		public int Priority
		{
			get
			{
				// Higher numbers bind tighter; BuildSubExpressionTree compares these when placing
				// binary operators. Operators not listed throw NotSupportedException.
				switch(this.Operator)
				{
					case EomOperatorEnum.Or:
						return 1;
					case EomOperatorEnum.And:
						return 2;
					case EomOperatorEnum.LessThan:
					case EomOperatorEnum.LessThanOrEqual:
					case EomOperatorEnum.GreaterThan:
					case EomOperatorEnum.GreaterThanOrEqual:
					case EomOperatorEnum.Equal:
					case EomOperatorEnum.NotEqual:
						return 3;
					case EomOperatorEnum.Plus:
					case EomOperatorEnum.Minus:
						return 4;
					case EomOperatorEnum.Divide:
					case EomOperatorEnum.Multiply:
						return 5;
					case EomOperatorEnum.Not:
						return 6;
					default:
						throw new NotSupportedException();
				}
			}
		}

		/// <summary>
		/// Whether this operator is a comparison operator.
		/// </summary>
		public bool IsComparisonOperator
		{
			get
			{
				switch(this.Operator)
				{
					case EomOperatorEnum.LessThan:
					case EomOperatorEnum.LessThanOrEqual:
					case EomOperatorEnum.GreaterThan:
					case EomOperatorEnum.GreaterThanOrEqual:
					case EomOperatorEnum.Equal:
					case EomOperatorEnum.NotEqual:
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// Whether this operator is an arithmetic operator.
		/// </summary>		
		public bool IsArithmeticOperator
		{
			get
			{
				switch(this.Operator)
				{
					case EomOperatorEnum.Plus:
					case EomOperatorEnum.Minus:
					case EomOperatorEnum.Divide:
					case EomOperatorEnum.Multiply:
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// Whether this is a binary logical operator.
		/// </summary>
		public bool IsBinaryLogicalOperator
		{
			get
			{
				switch(this.Operator)
				{
					case EomOperatorEnum.Or:
					case EomOperatorEnum.And:
						return true;
					default:
						return false;
				}
			}
		}

		internal static System.Type ResolveCommonType(System.Type operand1Type, System.Type operand2Type)
		{
			// Identical types are returned as they are, numeric or not; otherwise both must be
			// numeric.
			if(operand1Type == null || operand2Type == null)
				return null;
			if(operand1Type == operand2Type)
				return operand1Type;

			int operand1Rank = GetNumericTypeRank(operand1Type);
			int operand2Rank = GetNumericTypeRank(operand2Type);
			if(operand1Rank == -1 || operand2Rank == -1)
				return null;

			// rank operand1 <= operand2
			TypeCode operand1TC, operand2TC;
			System.Type rank1stType, rank2ndType;
			// Orders the pair so that rank1stType has the lower TypeCode rank; the result is
			// always the higher-ranked type. Example: Int16 with Double gives Double.
			if(operand1Rank < operand2Rank)
			{
				rank1stType = operand1Type;
				rank2ndType = operand2Type;
			}
			else
			{
				rank1stType = operand2Type;
				rank2ndType = operand1Type;
			}
			operand1TC = Type.GetTypeCode(rank1stType);
			operand2TC = Type.GetTypeCode(rank2ndType);
			bool convertible;
			// A signed type paired with the unsigned type of the same width has no common type, so
			// SByte/Byte, Int16/UInt16, Int32/UInt32 and Int64/UInt64 return null. Int32 with
			// UInt64 gives UInt64.
			switch(operand1TC)
			{
				case TypeCode.SByte:
					convertible = 
						operand2TC != TypeCode.Byte;
					break;
				case TypeCode.Byte:
					convertible = 
						true;
					break;
				case TypeCode.Int16:
					convertible = 
						operand2TC != TypeCode.UInt16;
					break;
				case TypeCode.UInt16:
					convertible = 
						true;
					break;
				case TypeCode.Int32:
					convertible = 
						operand2TC != TypeCode.UInt32;
					break;
				case TypeCode.UInt32:
					convertible = 
						true;
					break;
				case TypeCode.Int64:
					convertible = 
						operand2TC != TypeCode.UInt64;
					break;
				case TypeCode.UInt64:
					convertible = 
						true;
					break;
				case TypeCode.Single:
					convertible = 
						true;
					break;
				case TypeCode.Double:
					convertible = 
						true;
					break;
				default:
					convertible = false;
					break;
			}
			if(!convertible)
				return null;
			return rank2ndType;
		}

		internal static bool IsNumeric(System.Type type)
		{
			return GetNumericTypeRank(type) != -1;
		}
		internal static bool IsUnsigned(System.Type type)
		{
			switch(Type.GetTypeCode(type))
			{
				case TypeCode.Byte:
				case TypeCode.UInt16:
				case TypeCode.UInt32:
				case TypeCode.UInt64:
					return true;
				default:
					return false;
			}
		}

		private static int GetNumericTypeRank(System.Type type)
		{
			// Relies on TypeCode listing SByte through Decimal contiguously. Boolean, Char,
			// DateTime, String and a null type (TypeCode.Empty) fall outside and give -1.
			int result = (int)Type.GetTypeCode(type);
			if(result < (int)TypeCode.SByte || result > (int)TypeCode.Decimal)
				return -1;
			return result;
		}
	}

	/// <summary>
	/// EomElement to represent a left bracketing parenthesis.
	/// </summary>
	public class EomLParen : EomMarkupElement
	{
	}

	/// <summary>
	/// EomElement to represent a right bracketing parenthesis.
	/// </summary>
	public class EomRParen : EomMarkupElement
	{
	}

	/// <summary>
	/// EomElement to represent a function call.
	/// </summary>
	public class EomFunctionCallSymbol : EomMarkupElement
	{
		/// <summary>Creates a shallow copy of this instance.</summary>
		/// <returns>Returns a new EomFunctionCallSymbol.</returns>
		public override EomElement Clone()
		{
			// Each parameter list is cloned so the copy shares no parameter collections with the
			// original.
			EomFunctionCallSymbol clone = (EomFunctionCallSymbol)base.Clone();
			if(this._parameters != null)
			{
				clone._parameters = new EomElementCollection[this._parameters.Length];
				for(int i = 0 ; i < this._parameters.Length ; i++)
				{
					clone._parameters[i] = this._parameters[i].Clone();
				}
			}
			return clone;
		}

		/// <summary>
		/// The name of the function to call.
		/// </summary>
		public string FunctionName
		{
			get{return this._functionName;}
			set{_functionName = NullHelper.Normalize(value);}
		}
		string _functionName = "";

		/// <summary>
		/// Whether this instance represents a standard SQL operator, not a regular function.
		/// </summary>
		public EomSpecialSqlFunctionEnum SpecialFunction
		{
			get{return this._specialFunction;}
			set{_specialFunction = value;}
		}
		EomSpecialSqlFunctionEnum _specialFunction;

		/// <summary>
		/// Array of parameter expressions presented as arrays of EomElements.
		/// </summary>
		public EomElementCollection[] Parameters
		{
			get{return this._parameters;}
			set{_parameters = value;}
		}
		EomElementCollection[] _parameters;

		/// <summary>
		/// Gets a formatstring to use with <see cref="String.Format"/> to output a special
		/// SQL function call.
		/// </summary>
		/// <param name="func">The enum value for a special function.</param>
		/// <param name="paramCount">Number of parameters the function is expected to have.</param>
		/// <returns>FormatString.</returns>
		public static string GetSpecialFunctionFormatString(
			EomSpecialSqlFunctionEnum func,
			int paramCount)
		{
			switch(func)
			{
				case EomSpecialSqlFunctionEnum.IsNotNull:
					return "{0} IS NOT NULL";
				case EomSpecialSqlFunctionEnum.IsNull:
					return "{0} IS NULL";
				case EomSpecialSqlFunctionEnum.Like:
				case EomSpecialSqlFunctionEnum.NotLike:
				{
					string opUpper = func == EomSpecialSqlFunctionEnum.Like ? "LIKE" : "NOT LIKE";
					string format = "{0} "+opUpper+" {1}";
					// ESCAPE is appended only for three parameters. Like with 3 gives "{0} LIKE
					// {1} ESCAPE {2}"; with 2 it gives "{0} LIKE {1}".
					if(paramCount == 3)
						format += " ESCAPE {2}";
					return format;
				}
				default:
					// Functions with no special SQL form return an empty string.
					return "";
			}
		}
	}

	/// <summary>
	/// EomElement to represent an operator and its operand(s).
	/// </summary>
	public class EomOperation : EomOperandElement
	{
		/// <summary>Creates a deep copy of this instance.</summary>
		/// <returns>Returns a new EomOperation.</returns>
		public override EomElement Clone()
		{
			// The base clone still holds the original's children in _left and _right. Clearing
			// them first keeps the Left and Right setters from calling SetParent(null) on those
			// children, which would detach them from the original tree.
			EomOperation clone = (EomOperation)base.Clone();
			clone._left = null;
			clone._right = null;
			clone.Left = _left == null ? null : (EomOperandElement)_left.Clone();
			clone.Right = _right == null ? null : (EomOperandElement)_right.Clone();
			// The operator symbol is copied too, so editing the clone's operator leaves the
			// original unchanged.
			clone._operator = _operator == null ? null : (EomOperatorSymbol)_operator.Clone();
			return clone;
		}

		/// <summary>Creates a new EomOperation with the given arguments.
		/// <para><paramref name="left"/> should be assigned <see langword="null"/> if
		/// <paramref name="op"/> is an unary operator.</para></summary>
		public EomOperation(
			EomOperandElement left,
			EomOperatorSymbol op,
			EomOperandElement right)
		{
			// Operands go through the setters so their Parent points here; the operator is stored
			// directly because symbols carry no parent.
			this.Left = left;
			this.Right = right;
			this._operator = op;
		}

		/// <summary>
		/// Creates a new EomOperation representing an unary operator with a right-hand
		/// operand as specified by <paramref name="right"/>.
		/// </summary>
		public EomOperation(EomOperatorSymbol op, EomOperandElement right):
			this(null, op, right)
		{
		}

		/// <summary>
		/// Creates a new EomOperation.
		/// Don't forget to assign Left or Right property properly.
		/// </summary>
		public EomOperation():this(null, null, null)
		{
		}

		/// <summary>
		/// The EomElement that represents the left-hand operand for this operation.
		/// This element will be <see langword="null"/> if this is an unary operation.
		/// </summary>
		public EomOperandElement Left
		{
			get{return this._left;}
			set
			{
				// Keeps Parent in step: the replaced child is detached and the new one attached.
				// Assigning the current child again does nothing.
				if(this._left != value)
				{
					if(this._left != null)
					{
						this._left.SetParent(null);
					}
					this._left = value;
					if(this._left != null)
					{
						this._left.SetParent(this);
					}
				}
			}
		}
		EomOperandElement _left;

		/// <summary>
		/// The EomElement that represents the right-hand operand for this operation.
		/// </summary>
		public EomOperandElement Right
		{
			get{return this._right;}
			set
			{
				if(this._right != value)
				{
					if(this._right != null)
					{
						this._right.SetParent(null);
					}
					this._right = value;
					if(this._right != null)
					{
						this._right.SetParent(this);
					}
				}
			}
		}
		EomOperandElement _right;

		/// <summary>
		/// The EomElement that represents the operator for this operation.
		/// </summary>
		public EomOperatorSymbol Operator
		{
			get{return this._operator;}
			set{this._operator = value;}
		}
		EomOperatorSymbol _operator;

		/// <summary>
		/// Whether this operation is unary.
		/// </summary>
		public bool IsUnary
		{
			// A default-constructed operation counts as unary until Left is assigned.
			get{return this.Left == null;}
		}

		internal override bool ResolveOperandType(CompilerSettings exprHost)
		{
			// Children are resolved before this node because its type is derived from theirs. The
			// first failure stops the walk.
			bool succeeded = true;
			if(Left != null)
			{
				succeeded = Left.ResolveOperandType(exprHost);
			}
			if(succeeded)
			{
				// A missing right operand or operator makes the resolve fail instead of throwing.
				succeeded = Right != null && Operator != null;
				if(succeeded)
				{
					succeeded = Right.ResolveOperandType(exprHost);
				}
			}

			if(succeeded)
			{
				if(Left == null)
				{
					// Unary operator
					switch(Operator.Operator)
					{
						// Unary + and - accept numeric operands only, and - is refused for
						// unsigned types. The result keeps the operand's type.
						case EomOperatorEnum.Plus:
						case EomOperatorEnum.Minus:
							if(!EomOperatorSymbol.IsNumeric(Right.OperandType))
								succeeded = false;
							else if(Operator.Operator == EomOperatorEnum.Minus
								&& EomOperatorSymbol.IsUnsigned(Right.OperandType))
								succeeded = false;
							break;
						case EomOperatorEnum.Not:
							// Not accepts only bool.
							succeeded = Right.OperandType == typeof(bool);
							break;
						default:
							succeeded = false;
							break;
					}
					if(succeeded)
					{
						OperandType = Right.OperandType;
					}
				}
				else
				{
					// Binary operator
					System.Type resultType = null;
					resultType = EomOperatorSymbol.ResolveCommonType(Left.OperandType, Right.OperandType);

					if(resultType == null)
					{
						if(Operator.IsComparisonOperator)
						{
							EomOperandElement unknownOperand = null;
							// With no common type, a comparison between DateTime and a string
							// constant still succeeds if the constant converts to a date in the
							// invariant culture. The constant is retyped to DateTime in place,
							// which also resets its cached conversion. A string operand that is
							// not a constant is never retyped.
							if(Left.OperandType == typeof(DateTime) && Right.OperandType == typeof(string))
							{
								unknownOperand = Right;
							}
							else if(Left.OperandType == typeof(string) && Right.OperandType == typeof(DateTime))
							{
								unknownOperand = Left;
							}
							if(unknownOperand is EomConstant)
							{
								EomConstant constantOperand = (EomConstant)unknownOperand;
								
								// This method will succeed only when the value can be converted
								// in the invariant culture.
								if(constantOperand.CanConvertToType(typeof(DateTime)))
								{
									// In DateTime expression, a constant with unknown type is
									// assumed to be a Date literal.
									constantOperand.OperandType = typeof(DateTime);
									resultType = typeof(bool);
								}
							}
						}
					}
					else
					{
						// Arithmetic needs a numeric common type, except that two strings may be
						// joined with Plus. Comparisons accept numeric, string, DateTime or bool
						// and yield bool, and And/Or accept only bool. Example: Int32 < Int64
						// finds the common type Int64 and yields bool.
						bool isArithmeticTypeResult = EomOperatorSymbol.IsNumeric(resultType);
						if(Operator.IsArithmeticOperator)
						{
							if(!isArithmeticTypeResult)
							{
								if(resultType != typeof(string) || Operator.Operator != EomOperatorEnum.Plus)
									resultType = null;
							}
						}
						else if(Operator.IsComparisonOperator)
						{
							if(!isArithmeticTypeResult && resultType != typeof(string)
								&& resultType != typeof(DateTime) && resultType != typeof(bool))
								resultType = null;
							else
								resultType = typeof(bool);
						}
						else if(Operator.IsBinaryLogicalOperator)
						{
							if(resultType != typeof(bool))
								resultType = null;
						}
						else
						{
							resultType = null;
						}
					}
					// Assigned even when null, so a failed resolve leaves OperandType null.
					OperandType = resultType;
					succeeded = this.OperandType != null;
				}
			}
			return succeeded;
		}
	}

	/// <summary>
	/// Represents a constant expression operand.
	/// </summary>
	public class EomConstant : EomOperandElement
	{
		///<summary/>
		public EomConstant(object value, System.Type targetType)
		{
			if(value == null || targetType == null)
				throw new ArgumentNullException();
			this._value = value;
			// Sets the field without the override, since no cached conversion exists yet.
			base.OperandType = targetType;
		}

		/// <summary>
		/// Raw value held by this instance.
		/// </summary>
		public object Value
		{
			get{return this._value;}
			set
			{
				if(value == null)
					throw new ArgumentNullException();
				
				// Any change drops the cached conversion, so ConvertedValue and CanConvertValue
				// are recomputed for the new value.
				if(this._value != value)
				{
					this._value = value;
					InvalidateConversion();
				}
			}
		}
		object _value;

		/// <summary>
		/// Gets or sets the operand type for this constant.
		/// <para>The effective value assigned to this property is not this value
		/// given directly but the resulting value of converting this value to
		/// the specified target type.</para>
		/// </summary>
		public override System.Type OperandType
		{
			get{return base.OperandType;}
			set
			{
				if(value == null)
					throw new ArgumentNullException(); 
				if(this.OperandType != value)
				{
					base.OperandType = value;
					InvalidateConversion();
				}
			}
		}

		/// <summary>
		/// Value of this instance converted to the specified
		/// <see cref="OperandType"/>.
		/// </summary>
		public object ConvertedValue
		{
			get
			{
				// Computed on first read and cached until Value or OperandType changes; null when
				// the conversion fails.
				EnsureConvertedValue();
				return _convertedValue;
			}
		}
		object _convertedValue;

		/// <summary>
		/// Whether this instance has <see cref="Value"/> that can be
		/// converted <see cref="OperandType"/>.
		/// </summary>
		public bool CanConvertValue
		{
			get
			{
				EnsureConvertedValue();
				// EnsureConvertedValue always fills _canConvertValue, so reading .Value does not
				// throw here.
				return _canConvertValue.Value;
			}
		}
		bool? _canConvertValue;

		/// <summary>
		/// Returns the converted <see cref="Value"/> in the specified target type,
		/// returns <see langword="null"/> if such conversion is impossible.
		/// </summary>
		public object GetConvertedValue(Type targetType)
		{
			object convertedValue;
			// Leaves the cached conversion for OperandType untouched.
			bool succeeded = TryConvertValue(targetType, out convertedValue);
			return succeeded ? convertedValue : null;
		}

		/// <summary>
		/// Returns whether <see cref="Value"/> can be converted to the specified target type.
		/// </summary>
		public bool CanConvertToType(Type targetType)
		{
			object convertedValue;
			return TryConvertValue(targetType, out convertedValue);
		}

		internal override bool ResolveOperandType(CompilerSettings exprHost)
		{
			// A constant resolves only if its value converts to its current OperandType.
			return this.CanConvertValue;
		}

		private void InvalidateConversion()
		{
			this._canConvertValue = null;
		}

		private void EnsureConvertedValue()
		{
			if(!_canConvertValue.HasValue)
			{
				_canConvertValue = TryConvertValue(this.OperandType, out this._convertedValue);
			}
		}

		private bool TryConvertValue(Type targetType, out object convertedValue)
		{
			// Works on a local copy passed by ref, so Value itself is never replaced by the
			// converted result. The invariant culture keeps the outcome independent of the
			// machine's culture settings.
			object value = this.Value;
			Exception exception = NullHelper.TryConvert(ref value, targetType, System.Globalization.CultureInfo.InvariantCulture);
			bool succeeded = exception == null;
			if(succeeded)
			{
				convertedValue = value;
			}
			else
			{
				convertedValue = null;
			}
			return succeeded;
		}
	}

	/// <summary>
	/// Represents a function call operand.
	/// </summary>
	public class EomFunctionCall : EomOperandElement
	{
		/// <summary>Creates a deep copy of this instance.</summary>
		/// <returns>Returns a new EomFunctionCall.</returns>
		public override EomElement Clone()
		{
			EomFunctionCall clone = (EomFunctionCall)base.Clone();
			// Parameters are copied deeply, while the resolved function definition is shared with
			// the original.
			clone._parameters = this._parameters.Clone();
			return clone;
		}

		/// <summary>
		/// The name of the function.
		/// </summary>
		public string FunctionName
		{
			get{return this._functionName;}
			set{this._functionName = NullHelper.Normalize(value);}
		}
		string _functionName = "";

		/// <summary>
		/// Whether this instance represents a standard SQL operator, not a regular function.
		/// </summary>
		public EomSpecialSqlFunctionEnum SpecialFunction
		{
			get{return this._specialFunction;}
			set{_specialFunction = value;}
		}
		EomSpecialSqlFunctionEnum _specialFunction;

		/// <summary>
		/// The collection of parameters for this function call.
		/// </summary>
		public EomOperandCollection Parameters
		{
			get{return this._parameters;}
		}
		EomOperandCollection _parameters = new EomOperandCollection();
		
		/// <summary>
		/// <see cref="FunctionDefinition"/> that represents the method resolved
		/// to call for this function call.
		/// </summary>
		internal FunctionDefinition ResolvedImplFunc
		{
			get{return this._resolvedImplFunc;}
		}
		FunctionDefinition _resolvedImplFunc;

		internal override bool ResolveOperandType(CompilerSettings exprHost)
		{
			Type[] types = new Type[Parameters.Count];
			for(int i = 0 ; i < Parameters.Count ; i++)
			{
				// Arguments are resolved in order and the first failure ends the call. Their types
				// then pick the function through exprHost.ResolveFunction.
				if(!Parameters[i].ResolveOperandType(exprHost))
					return false;
				types[i] = Parameters[i].OperandType;
			}
			FunctionDefinition implFunc = exprHost.ResolveFunction(FunctionName,types);
			// On failure the previous resolution and OperandType stay as they were.
			if(implFunc != null)
			{
				this._resolvedImplFunc = implFunc;
				OperandType = implFunc.GetResultType();
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Represents a read only collection of EomElements that represents a parsed expression
	/// in Object Model described as an aggregation of EomElements.
	/// </summary>
	public class EomOperandCollection : Collection<EomOperandElement>
	{
		/// <summary>
		/// Creates a new collection by Cloning each item in this collection
		/// and adding the cloned item to the new collection.
		/// </summary>
		/// <returns>A new collection.</returns>
		public EomOperandCollection Clone()
		{
			EomOperandCollection result = new EomOperandCollection();
			foreach(EomOperandElement element in this)
			{
				result.Add((EomOperandElement)element.Clone());
			}
			return result;
		}
	}

	/// <summary>
	/// Represents a DataColumn in a DataRow.
	/// </summary>
	public abstract class EomColumnRef : EomOperandElement
	{
		/// <summary>
		/// The name of the column referred to.
		/// </summary>
		/// <remarks>
		/// Empty string if not applicable.
		/// </remarks>
		public abstract string ColumnNameTarget
		{
			get;
		}
	}
	#endregion EomElement

	#region EomUtils
	/// <summary>
	/// Utility methods regarding Expression Object Model.
	/// </summary>
	public static class EomUtils
	{
		/// <summary>
		/// Builds an expression tree from a plain expression which is an <see cref="EomElementCollection"/>
		/// where parentheses are not represented as tree nodes.
		/// </summary>
		/// <param name="plainExpression"><see cref="EomElementCollection"/> that represents a plain expression.</param>
		/// <returns>The root <see cref="EomOperandElement"/> if the expression is valid; 
		/// returns <see langword="null"/> if <paramref name="plainExpression"/> is empty or <see langword="null"/>.</returns>
		public static EomOperandElement BuildExpressionTree(EomElementCollection plainExpression)
		{
			if(plainExpression == null || plainExpression.Count == 0)
				return null;
			int index = 0;
			return BuildSubExpressionTree(plainExpression, ref index);
		}
		private static EomOperandElement BuildSubExpressionTree(EomElementCollection plain, ref int index)
		{
			// Running out of input, or an empty "()", yields a null operand. The ')' is consumed
			// so the caller resumes after it.
			if(index >= plain.Count || plain[index] is EomRParen)
			{
				index++;
				return null;
			}

			EomOperandElement root = BuildBranch(plain, ref index);
			EomOperandElement leaf = root;
			for(; index < plain.Count ; )
			{
				// A ')' closes the sub-expression opened by the caller's '(' and is consumed here.
				if(plain[index] is EomRParen)
				{
					index++;
					break;
				}
				// Anything between two operands must be an operator symbol; any other element type
				// fails this cast.
				EomOperatorSymbol op = (EomOperatorSymbol)plain[index++];
				EomOperandElement nextBranch = BuildBranch(plain, ref index);
				// Climbs from the last operand past ancestors that bind tighter, stopping at the
				// first binary one whose priority is below the new operator's. The new
				// operation takes over that ancestor's right subtree; with no such ancestor it
				// becomes the root. For a+b*c the climb stops at +, giving a+(b*c); for a*b+c it
				// runs out, giving (a*b)+c.
				EomOperation newParent = leaf.Parent;
				for( ; newParent != null; newParent = newParent.Parent)
				{
					// Unary operations are climbed past whatever their priority, so a leading
					// operator applies only to its own operand: -a*b builds (-a)*b.
					if(!newParent.IsUnary && newParent.Operator.Priority < op.Priority)
						break;
				}
				EomOperation newElement = new EomOperation();
				// Cloned so the tree shares no symbol instance with the plain list.
				newElement.Operator = (EomOperatorSymbol)op.Clone();
				if(newParent == null)
				{
					newElement.Left = root;
					root = newElement;
				}
				else
				{
					EomOperandElement moved = newParent.Right;
					newParent.Right = newElement;
					newElement.Left = moved;
				}
				newElement.Right = nextBranch;
				leaf = nextBranch;
			}
			return root;
		}
		private static EomOperandElement BuildBranch(EomElementCollection plain, ref int index)
		{
			EomOperandElement branch = null;
			EomOperatorSymbol unaryOp = null;
			EomOperandElement operand = null;
			// At most one leading operator is taken as unary; it wraps the single operand that
			// follows.
			if(plain[index] is EomOperatorSymbol)
			{
				unaryOp = (EomOperatorSymbol)plain[index];
				index ++;
			}
			if(plain[index] is EomLParen)
			{
				index ++;
				operand = BuildSubExpressionTree(plain, ref index);
			}
			else if(plain[index] is EomConstant)
			{
				// Operands are cloned so that setting their Parent in the new tree leaves the
				// input list untouched.
				operand = (EomConstant)plain[index].Clone();
				index++;
			}
			else if(plain[index] is EomFunctionCallSymbol)
			{
				EomFunctionCallSymbol fcs = (EomFunctionCallSymbol)plain[index];
				EomFunctionCall funcCall = new EomFunctionCall();
				operand = funcCall;
				funcCall.FunctionName = fcs.FunctionName;
				funcCall.SpecialFunction = fcs.SpecialFunction;
				if(fcs.Parameters != null)
				{
					// Each argument is its own plain list and is built with a fresh index. The
					// call symbol takes a single element of the outer list.
					foreach(EomElementCollection param in fcs.Parameters)
					{
						EomOperandElement paramZero = BuildExpressionTree(param);
						funcCall.Parameters.Add(paramZero);
					}
				}
				index ++;
			}
			else if(plain[index] is EomColumnRef)
			{
				operand = (EomColumnRef)plain[index].Clone();
				index ++;
			}
			else
				throw new System.NotSupportedException();

			if(unaryOp == null)
				branch = operand;
			else
			{
				branch = new EomOperation(unaryOp, operand);
			}
			return branch;
		}
	}
	#endregion
}
