/*
 * Evaluates per-row column calculations and the typed arithmetic behind aggregates.
 * ExpressionValue wraps one value and normalizes each supported input type into Int64, Decimal,
 * Double, DateTime, TimeSpan or String, so that accumulators such as sums, counts, sums of squares
 * and variance can run on mixed inputs, with DBNull standing for a missing value. Calculations are
 * described as FieldCalculationInfo entries. FieldCalculatorCollection stores them, Rebuild turns
 * each into a FieldCalculator sharing one RowValidator, and Recalculate prepares each calculator
 * and collects the columns it reads. Through ICalculationContext the validator then asks each
 * calculator to test its condition and write the computed value for a row, either directly or as a
 * change action when FireEvent is set.
 */
#region NameSpace

using System;
using System.Collections;
using System.ComponentModel;

using System.Xml.Serialization;

using C1.Util.Localization;
#endregion

namespace C1.Data
{
	#region class ExpressionValue
	/// <summary>
	/// Holds one mutable value plus flags recording which normalized kind it is. Arithmetic methods
	/// update the value in place, pick their branch from this instance's flags, and convert the
	/// other operand to match.
	/// </summary>
	internal class ExpressionValue
	{

		/// <summary>
		/// Normalized type of m_var, e.g. Int64 for any integral or Boolean input. Assign compares
		/// against it to decide whether to run type setup again.
		/// </summary>
		private Type m_type;
		/// <summary>
		/// Supplies the format provider for every Convert call here, so it must be non-null
		/// whenever a conversion runs.
		/// </summary>
		private TypedExpression m_nm = null;
		//Data types
		private bool m_int = false;
		private bool m_date = false;
		private bool m_decimal = false;
		private bool m_float = false;
		private bool m_string = false;
		private bool m_ts = false;

		/// <summary>
		/// Current value, or Convert.DBNull when null or missing; Assign never leaves it null.
		/// </summary>
		private object m_var;
		//Constructors
		internal ExpressionValue(Object var,Type type,TypedExpression nm)
		{
			m_nm = nm;
			Assign(var,type);
		}
		internal ExpressionValue(Object var,TypedExpression nm)
		{
			m_nm = nm;
			Assign(var);
		}


		//Methods
		internal void Assign(Object var)
		{
			// Takes the type from the value itself, so var must not be null here.
			Assign(var,var.GetType());
		}

		internal void Assign(Object var,Type type)
		{
			// Null is stored as DBNull before the type is examined; the var != null tests below
			// then skip conversion for it.
			m_var = (var == null)? Convert.DBNull: var;
			// Type setup and conversion run only when the requested type differs from the current
			// normalized type; passing the already normalized type stores the value as given.
			// Example: on a fresh instance Assign(5, typeof(Int32)) sets m_type to Int64 and
			// converts 5 to 5L.
			if(m_type != type )
				switch(type.FullName) //set up data types
				{
					// A DBNull type leaves m_type and every flag as they were.
					case "System.DBNull":
						m_var = Convert.DBNull;
						break;
						// integral values are all converted to Int64
					case "System.Boolean":
					case "System.Byte":
					case "System.Char":
					case "System.Int16":
					case "System.Int32":
					case "System.Int64":
					case "System.SByte":
					case "System.UInt16":
					case "System.UInt32":
					case "System.UInt64":
						// Boolean and Char land here too: true becomes 1 and a Char becomes its
						// numeric code.
						m_type = typeof(Int64); 
						if(var != null && m_var.GetType() != m_type)
							m_var = Convert.ToInt64(m_var,m_nm.GetFormatProvider());
						m_int = true;
						break;
					case "System.TimeSpan":
						m_type = typeof(TimeSpan);
						if(var != null && m_var.GetType() != m_type)
						{
							// An Int64 source is read as a tick count; anything else is parsed
							// from its string form, so "01:30:00" gives 90 minutes.
							if(m_var.GetType() == typeof(Int64) )
								m_var = TimeSpan.FromTicks((Int64)m_var);
							else
								m_var = TimeSpan.Parse(m_var.ToString());
						}
						m_ts = true;
						break;
					case "System.DateTime":
						m_type = typeof(DateTime); 
						if(var != null && m_var.GetType() != m_type)
							m_var = Convert.ToDateTime(m_var,m_nm.GetFormatProvider());
						m_date = true;
						break;
					case "System.Decimal":
						m_type = typeof(Decimal); 
						if(var != null && m_var.GetType() != m_type)
							m_var = Convert.ToDecimal(m_var,m_nm.GetFormatProvider());
						m_decimal = true;
						break;
					case "System.Double":
					case "System.Single":
						// Single widens to Double, so float and double inputs share one branch.
						m_type = typeof(Double); 
						if(var != null && m_var.GetType() != m_type)
							m_var = Convert.ToDouble(m_var,m_nm.GetFormatProvider());
						m_float = true;
						break;
					case "System.String":
						m_type = typeof(String); 
						if(var != null && m_var.GetType() != m_type)
							m_var = Convert.ToString(m_var,m_nm.GetFormatProvider());
						m_string = true;
						break;
					default:
						// Any other type, such as Guid, throws, which also makes construction fail
						// for an unsupported type.
						throw new ExpressionException(Messages.AggregationTypeError + type.FullName);
				}
		}

		/// <summary>
		/// Maps an aggregate kind and input type to the result type without touching data; a DBNull
		/// probe value is built only to read the normalized flags. For kinds b, g and h an Int32
		/// input yields Int64, Decimal and Decimal, while a Single input yields Double for all
		/// three. Kinds c, d, e and unlisted kinds keep the input type, and f yields Int32. An
		/// unsupported input type throws for b, g and h.
		/// </summary>
		internal static Type GetResultType(AggregateKind oper,Type type,TypedExpression nm)
		{
			switch(oper)
			{
				case AggregateKind.b:
				case AggregateKind.g:
				case AggregateKind.h:
					ExpressionValue evar = new ExpressionValue(null,type,nm);
					if(oper == AggregateKind.g 
						|| oper == AggregateKind.h )
						if( evar.m_int || evar.m_decimal || evar.m_ts)
							return typeof(Decimal);
						else
							return typeof(Double);
					return evar.m_type;
				case AggregateKind.c:
				case AggregateKind.d:
				case AggregateKind.e:
					return type;
				case AggregateKind.f:
					return typeof(Int32);
				default:
					return type;
			}
		}

		//Operations
		internal void Add2(ExpressionValue eVar)
		{
			Object var1 = eVar.m_var;
			// A TimeSpan added to a numeric total is reduced to its tick count first, so one
			// second adds 10,000,000.
			if(!m_ts && eVar.m_ts)
				var1 = ((TimeSpan)var1).Ticks;

			// The first addition into a DBNull total keeps the total's own type, so a Decimal sum
			// that first receives an integer stays Decimal.
			if(m_var == Convert.DBNull)
				Assign(var1,m_type);
			else
			if (this.m_int) this.m_var = Convert.ToInt64(m_var,m_nm.GetFormatProvider()) + Convert.ToInt64(var1,m_nm.GetFormatProvider()); 
			else if (this.m_decimal) this.m_var = Convert.ToDecimal(m_var,m_nm.GetFormatProvider()) + Convert.ToDecimal(var1,m_nm.GetFormatProvider()); 
			else if (this.m_float) this.m_var = Convert.ToDouble(m_var,m_nm.GetFormatProvider()) + Convert.ToDouble(var1,m_nm.GetFormatProvider()); 
			else if(m_ts && eVar.m_ts) this.m_var = ((TimeSpan)m_var).Add((TimeSpan)var1);
			else throw new ExpressionException(Messages.AdditionTypeError + m_var.GetType().FullName); 
		}

		/// <summary>
		/// Mirrors Add2, except that a DBNull total starts at 0 and the subtraction is then
		/// applied, so subtracting 4 from an empty integer total gives -4.
		/// </summary>
		internal void Subtract2(ExpressionValue eVar) 
		{
			Object var1 = eVar.m_var;
			if(!m_ts && eVar.m_ts)
				var1 = ((TimeSpan)var1).Ticks;

			if(m_var == Convert.DBNull)
				this.m_var = 0;
			if (this.m_int) this.m_var = Convert.ToInt64(m_var,m_nm.GetFormatProvider()) - Convert.ToInt64(var1,m_nm.GetFormatProvider()); 
			else if (this.m_decimal) this.m_var = Convert.ToDecimal(m_var,m_nm.GetFormatProvider()) - Convert.ToDecimal(var1,m_nm.GetFormatProvider()); 
			else if (this.m_float) this.m_var = Convert.ToDouble(m_var,m_nm.GetFormatProvider()) - Convert.ToDouble(var1,m_nm.GetFormatProvider()); 
			else if(m_ts && eVar.m_ts) this.m_var = ((TimeSpan)m_var).Subtract((TimeSpan)var1);
			else throw new ExpressionException(Messages.SubtractionTypeError + m_var.GetType().FullName); 
		}

		/// <summary>
		/// Adds the square of eVar's value to this total, the sum-of-squares part of a variance; a
		/// DBNull total starts at 0. Example: total 5 plus value 3 gives 14. TimeSpan inputs are
		/// squared as tick counts.
		/// </summary>
		internal void AccumulateSquare(ExpressionValue eVar) 
		{
			if(this.m_var == Convert.DBNull)
				this.m_var = 0;
			Object var1 = eVar.m_var;
			if(eVar.m_ts)
				var1 = ((TimeSpan)var1).Ticks;
			if (this.m_int) this.m_var = Convert.ToInt64(m_var,m_nm.GetFormatProvider()) + Convert.ToInt64(var1,m_nm.GetFormatProvider()) * Convert.ToInt64(var1,m_nm.GetFormatProvider());
			else if (this.m_decimal) this.m_var = Convert.ToDecimal(m_var,m_nm.GetFormatProvider()) + Convert.ToDecimal(var1,m_nm.GetFormatProvider()) * Convert.ToDecimal(var1,m_nm.GetFormatProvider());
			else if (this.m_float) this.m_var = Convert.ToDouble(m_var,m_nm.GetFormatProvider()) + Convert.ToDouble(var1,m_nm.GetFormatProvider()) * Convert.ToDouble(var1,m_nm.GetFormatProvider()) ;
			else if(m_ts && eVar.m_ts) this.m_var = ((TimeSpan)m_var).Add(TimeSpan.FromTicks((Int64)var1 * (Int64)var1));
			else throw new ExpressionException(Messages.AdditionTypeError + m_var.GetType().FullName); 
		}

		/// <summary>
		/// Adds one, the counting step; a DBNull total becomes 1 in the total's own type.
		/// </summary>
		internal void Increment() 
		{
			if(this.m_var == Convert.DBNull)
				Assign(1,m_type);
			else			
				if(this.m_int) this.m_var = (Int64)Convert.ToInt64(m_var,m_nm.GetFormatProvider()) + 1; 
			else if(this.m_decimal) this.m_var = Convert.ToDecimal(m_var,m_nm.GetFormatProvider()) + 1; 
				else if(this.m_float) this.m_var = Convert.ToDouble(m_var,m_nm.GetFormatProvider()) + 1;  
				else throw new ExpressionException(Messages.AdditionTypeError + m_var.GetType().FullName); 
		}

		/// <summary>
		/// Subtracts one; a DBNull total becomes -1 in the total's own type.
		/// </summary>
		internal void Decrement() 
		{
			if(this.m_var == Convert.DBNull)
				Assign(-1,m_type);
			else
				if(this.m_int) this.m_var = (Int64)Convert.ToInt64(m_var,m_nm.GetFormatProvider()) - 1; 
			else if(this.m_decimal) this.m_var = Convert.ToDecimal(m_var,m_nm.GetFormatProvider()) - 1; 
				else if(this.m_float) this.m_var = Convert.ToDouble(m_var,m_nm.GetFormatProvider()) - 1;  
				else throw new ExpressionException(Messages.SubtractionTypeError + m_var.GetType().FullName); 
		}

		/// <summary>
		/// DBNull on either side makes the product DBNull, unlike Add2, which treats an empty total
		/// as a starting point. A TimeSpan factor enters as ticks, and a TimeSpan total has its
		/// ticks scaled, so 2 seconds times 3 gives 6 seconds.
		/// </summary>
		internal void Multiply(ExpressionValue eVar) 
		{
			if(this.m_var == Convert.DBNull || eVar.m_var == Convert.DBNull)
				this.m_var = Convert.DBNull;
			else
			{
				Object var1 = eVar.m_var;
				if(eVar.m_ts)
					var1 = ((TimeSpan)var1).Ticks;
				if (this.m_int) this.m_var = Convert.ToInt64(m_var,m_nm.GetFormatProvider()) * Convert.ToInt64(var1,m_nm.GetFormatProvider()); 
				else if (this.m_decimal) this.m_var = Convert.ToDecimal(m_var,m_nm.GetFormatProvider()) * Convert.ToDecimal(var1,m_nm.GetFormatProvider()); 
				else if (this.m_float) this.m_var = Convert.ToDouble(m_var,m_nm.GetFormatProvider()) * Convert.ToDouble(var1,m_nm.GetFormatProvider());
				else if (this.m_ts) this.m_var = TimeSpan.FromTicks(((TimeSpan)m_var).Ticks * Convert.ToInt64(var1,m_nm.GetFormatProvider()) );
				else throw new ExpressionException(Messages.MultiplicationTypeError + m_var.GetType().FullName); 
			}
		}

		/// <summary>
		/// Same DBNull rule as Multiply. The integer branch truncates, so 7 divided by 2 gives 3. A
		/// zero Int64 or Decimal divisor throws DivideByZeroException, while Double gives infinity
		/// or NaN.
		/// </summary>
		internal void Divide(ExpressionValue eVar) 
		{
			if(this.m_var == Convert.DBNull || eVar.m_var == Convert.DBNull)
				this.m_var = Convert.DBNull;
			else
			{
				Object var1 = eVar.m_var;
				if(eVar.m_ts)
					var1 = ((TimeSpan)var1).Ticks;
				if (this.m_int) this.m_var = Convert.ToInt64(m_var,m_nm.GetFormatProvider()) / Convert.ToInt64(var1,m_nm.GetFormatProvider()); 
				else if (this.m_decimal) this.m_var = Convert.ToDecimal(m_var,m_nm.GetFormatProvider()) / Convert.ToDecimal(var1,m_nm.GetFormatProvider()); 
				else if (this.m_float) this.m_var = Convert.ToDouble(m_var,m_nm.GetFormatProvider()) / Convert.ToDouble(var1,m_nm.GetFormatProvider());
				else if (this.m_ts) this.m_var = TimeSpan.FromTicks(((TimeSpan)m_var).Ticks / Convert.ToInt64(var1,m_nm.GetFormatProvider()) );
				else 
					throw new ExpressionException(Messages.DivisionTypeError + m_var.GetType().FullName); 
			}
		}

		/// <summary>
		/// Orders DBNull before every value and equal to another DBNull. Otherwise the branch is
		/// chosen by this value's kind and the other value is passed to CompareTo as stored, so
		/// both sides should hold the same normalized type.
		/// </summary>
		internal Int32 CompareTo2(ExpressionValue eVar) 
		{

			if(m_var == Convert.DBNull)
				if(eVar.m_var == Convert.DBNull)
					return 0;
				else
					return -1;
			else if(eVar.m_var == Convert.DBNull)
			{
				if(m_var != Convert.DBNull)
					return 1;
				else
					return 0;
			}
			
			if (m_int) return Convert.ToInt64(m_var,m_nm.GetFormatProvider()).CompareTo(eVar.m_var);  
			else if (m_date) return Convert.ToDateTime(m_var,m_nm.GetFormatProvider()).CompareTo(eVar.m_var); 
			else if (m_decimal)  return Convert.ToDecimal(m_var,m_nm.GetFormatProvider()).CompareTo(eVar.m_var); 
			else if (m_float)  return Convert.ToDouble(m_var,m_nm.GetFormatProvider()).CompareTo(eVar.m_var); 
			else if (m_string) return Convert.ToString(m_var,m_nm.GetFormatProvider()).CompareTo(eVar.m_var); 
			else if (m_ts && eVar.m_ts) return TimeSpan.Compare((TimeSpan)m_var,(TimeSpan)eVar.m_var); 
			else throw new ExpressionException(Messages.ComparisonTypeError + m_var.GetType().FullName); 
		}

		/// <summary>
		/// Copies eVar's value, converting it to this instance's normalized type.
		/// </summary>
		internal void Set(ExpressionValue eVar) 
		{
			Assign(eVar.m_var,m_type);
		}

		/// <summary>
		/// Turns this sum of squares into the sample variance, with eVar as the count n and eVar1
		/// as the plain sum: (sumSq - sum*sum/n) / (n - 1). Example: values 1, 2, 3 give sumSq 14,
		/// sum 6 and n 3, so 14 - 36/3 = 2 and 2/2 = 1. Any DBNull input makes the result DBNull.
		/// </summary>
		internal void UpdateVariance(ExpressionValue eVar, ExpressionValue eVar1) 
		{
			if(this.m_var == Convert.DBNull || eVar.m_var == Convert.DBNull || eVar1.m_var == Convert.DBNull)
				this.m_var = Convert.DBNull;
			else
			{
				// The sum is copied into this total's type so that the squaring and division take
				// the same branch as the subtraction.
				ExpressionValue T = new ExpressionValue(eVar1.m_var,m_type,m_nm);
				T.Multiply(T);
				T.Divide(eVar);
				Subtract2(T);
				ExpressionValue N = new ExpressionValue(eVar.m_var,m_nm);
				// A count of 1 leaves a divisor of zero, which Divide handles by the rules given
				// there.
				N.Decrement();
				// The branch follows this total's flags, so with an integral total the division
				// truncates, e.g. 5 over 2 gives 2.
				Divide(N);
			}
		}
		/// <summary>
		/// Replaces the value with its square root, computed in Double and cast back, so the
		/// integral branch truncates and 10 becomes 3. DBNull stays DBNull. A TimeSpan value
		/// becomes an Int64 square root of its ticks.
		/// </summary>
		internal void SquareRoot()
		{
			if(m_var == Convert.DBNull)
				return;
			if(m_int) m_var = (Int64)Math.Sqrt(Convert.ToDouble(m_var,m_nm.GetFormatProvider()));
			else if(m_decimal) m_var = (decimal)Math.Sqrt(Convert.ToDouble(m_var,m_nm.GetFormatProvider()));
				else if(m_float) m_var = (double)Math.Sqrt(Convert.ToDouble(m_var,m_nm.GetFormatProvider()));
					else if(this.m_ts) m_var = (Int64)Math.Sqrt( ((TimeSpan)m_var).Ticks );
						else throw new ExpressionException(Messages.SquareRootTypeError + m_var.GetType().FullName); 
		}

		internal Object Value
		{
			get{ return m_var;}
		}

	}
	#endregion
}
#region Imports
namespace C1.Data{
using System;
using System.Collections;
#endregion
/// <summary>
/// Base for calculators that a RowValidator drives row by row. The constructor registers the new
/// instance with the validator, and the ICalculationContext members forward row queries either to
/// the validator or to the subclass's CheckCondition and ApplyRow.
/// </summary>
internal abstract class CalculatorBase: ICalculationContext
{
	protected RowValidator rowManager;
	/// <summary>
	/// Columns the calculator writes, refilled by subclasses in Calculate.
	/// </summary>
	protected ArrayList fieldSources=new ArrayList();
	/// <summary>
	/// Columns read by the expressions, filled through AddSource.
	/// </summary>
	protected ArrayList dependencies = new ArrayList();
	internal CalculatorBase(RowValidator t)
	{
		rowManager = t;
		// Registration happens in the base constructor, so the subclass constructor body has not
		// yet run when the validator receives this instance.
		rowManager.AddValidator(this);	
	}

	internal abstract void Calculate();
	internal abstract bool CheckCondition(Int32 iRow);
	internal abstract bool ApplyRow(Int32 iRow);
	/// <summary>
	/// Records a column this calculation reads and registers the tables returned by col.GetOwner() and
	/// col.TargetRowset() with the row validator.
	/// </summary>
	internal void AddSource(EntityItem col)
	{
		dependencies.Add(col);
		rowManager.AddTable(col.GetOwner());
		rowManager.AddTable(col.TargetRowset());		
	}

	bool ICalculationContext.IsRowSelected(Int32 iRow)
	{
		return rowManager.ValidateRow(iRow);
	}
	/// <summary>
	/// A row counts as visible only when its condition holds and ApplyRow reports success. ApplyRow
	/// is not called for rows that fail the condition, so values are written only for rows that
	/// pass.
	/// </summary>
	bool ICalculationContext.IsRowVisible(Int32 iRow)
	{
		if(this.CheckCondition(iRow))
		if(this.ApplyRow(iRow)) 
			return true;
		return false;
	}

	void ICalculationContext.SelectRow(Int32 iRow)
	{
		rowManager.ClearRowState(iRow);
	}
	Int32 ICalculationContext.GetRowCount()
	{ 
		return rowManager.GetColumnIndex();
	}

    /// <summary>
    /// The validator's table, against which the expressions are compiled and into whose rows values
    /// are written.
    /// </summary>
    internal RowsetBase Table() { return rowManager.GetTable(); }
}
#region class ExpressionCalculator
/// <summary>
/// Calculator that writes the value of one compiled expression into one column, optionally guarded
/// by a boolean condition expression.
/// </summary>
internal class ExpressionCalculator: CalculatorBase
{
	protected EntityItem	source;
	protected CompiledExpression	valueExpression;
	protected CompiledExpression	conditionExpression;

	/// <summary>
	/// e is the value expression and e1 the optional condition; a null e1 means every row
	/// qualifies.
	/// </summary>
	internal ExpressionCalculator(EntityItem col,TypedExpression e,TypedExpression e1,RowValidator tree):base(tree)
	{
		source = col;
		valueExpression = new CompiledExpression(e,rowManager.GetTable());
		if(e1!=null)
			conditionExpression = new CompiledExpression(e1,rowManager.GetTable());

		source.a(this);
	}

	/// <summary>
	/// Must run before rows are applied: it prepares both expressions, then rebuilds the source
	/// lists from the column nodes they contain. The lists are cleared first so that repeated calls
	/// don't collect the same column twice.
	/// </summary>
	internal override void Calculate()
	{
		valueExpression.Prepare();
		if(conditionExpression != null)
			conditionExpression.Prepare();
		fieldSources.Clear();
		fieldSources.Add(source);
		dependencies.Clear();
		foreach(ExpressionNode nd in valueExpression.GetNodes())
			if(nd is ColumnNode)
				this.AddSource((((ColumnNode)nd).GetField()));
		if(conditionExpression != null)
		foreach(ExpressionNode nd in conditionExpression.GetNodes())
			if(nd is ColumnNode)			
				this.AddSource((((ColumnNode)nd).GetField()));
	}
	internal override bool CheckCondition(Int32 iRow)
	{
		// Without a condition expression every row passes.
		if(conditionExpression == null)
			return true;
        return conditionExpression.Evaluate(iRow);
	}

//default the result into the calculating column passed to the constructor
	internal override bool ApplyRow(Int32 iRow)
	{
        Object val = valueExpression.GetValue(iRow);
		// The value goes into the item at the same row index of the validator's table.
		source.SetValue(iRow, val, this.Table(), (DataItem)Table().GetItems()[iRow], source, false);
		return true; // always continue
	}

    }
	#endregion
	#region Public: Definition 
	/// <summary>
	/// Type used to specify Column expression calculations
	/// </summary>
	public class FieldCalculationInfo
	{
		/// <summary>
		/// Both strings default to empty. FieldCalculator treats an empty Condition as no condition
		/// and types Expression to the target column's data type.
		/// </summary>
		string m_expr = "";
		string m_cond = "";
        /// <summary>
        /// When true, FieldCalculator routes changes through change actions instead of writing
        /// values directly.
        /// </summary>
        bool m_doFire;
		[DefaultValue("")]
		[XmlAttribute]
		public string Expression
		{
			get { return m_expr;}
			set{ m_expr = value;  }
		}
		[DefaultValue("")]
		[XmlAttribute]
		public string Condition
		{
			get { return m_cond;}
			set{ m_cond = value;  }
		}
        [XmlAttribute]
        [DefaultValue(false)]
        public bool FireEvent
        {
            get { return m_doFire; }
            set { m_doFire = value; }
        }
    }
	/// <remarks>
	/// A collection of <see cref="FieldCalculationInfo">FieldCalculationInfo</see> objects that 
	/// represents calculations on a C1DataColumn. 
	/// </remarks>
	public class FieldCalculationCollection : CollectionBase
	{
		/// <value>The calculation at the specified index</value>
		/// <param name="index">the integer index</param>
		public FieldCalculationInfo this[int index] 
		{
			get {return (FieldCalculationInfo)List[index];}
		}

		//Add...
		/// <summary>
		/// Adds a new <see cref="FieldCalculationInfo">FieldCalculationInfo</see> object to the 
		/// end of the collection. 
		/// </summary>
		/// <param name="calculation">The calculation to add.</param>
		public void Add(FieldCalculationInfo calculation)
		{List.Add(calculation);}
        
		//Insert...
		/// <summary>
		/// Insert a new <see cref="FieldCalculationInfo">FieldCalculationInfo</see> at the insertion 
		/// point specified by the zero based index.
		/// </summary>
		/// <param name="index">The zero based insertion point.</param>
		/// <param name="calculation">The calculation to add.</param>
		public void Insert(int index, FieldCalculationInfo calculation)
		{ List.Insert(index, calculation);  }

		//Remove
		/// <summary>
		/// Remove a <see cref="FieldCalculationInfo">FieldCalculationInfo</see> from
		/// the collection.
		/// </summary>
		/// <param name="calculation">The <see cref="FieldCalculationInfo">FieldCalculationInfo</see> to remove.</param>
		public void Remove(FieldCalculationInfo calculation)
		{List.Remove(calculation);}

		//Contains
		/// <summary>
		/// Gets a value determining if the specified calculation is in the collection.
		/// </summary>
		/// <param name="calculation">The calculation to verify.</param>
		/// <returns>True if the calculation is in the collection, False if it is not.</returns>
		public bool Contains(FieldCalculationInfo calculation)
		{
			// If value is not of type FieldCalculationInfo, this will return false.
			return IndexOf(calculation) >= 0;
		}

		//IndexOf
		/// <summary>
		/// Gets the zero based numerical index of the specified 
		/// <see cref="FieldCalculationInfo">FieldCalculationInfo</see> in the collection.
		/// </summary>
		/// <param name="calculation">The <see cref="FieldCalculationInfo">calculation</see> to get the index for.</param>
		/// <returns>The integer index of the specified <see cref="FieldCalculationInfo">calculation</see>.</returns>
		public int IndexOf(FieldCalculationInfo calculation)
		{
			// List.IndexOf gives -1 when the item is absent, which Contains relies on.
			return List.IndexOf(calculation);
		}
		//CopyTo
		/// <summary>
		/// Copies the elements of this collection to a 
		/// <see cref="FieldCalculationInfo">FieldCalculationInfo</see> array.
		/// </summary>
		/// <param name="array">
		/// An array of type <see cref="FieldCalculationInfo">FieldCalculationInfo</see> 
		/// that receives the items.
		/// </param>
		/// <param name="index">The index in the array to start the copy at.</param>
		public void CopyTo(FieldCalculationInfo[] array, int index)
		{
			List.CopyTo(array, index);
		}
	}
	#endregion

	#region class FieldCalculator
/// <summary>
/// Calculator built from a FieldCalculationInfo: the expression is typed to the column's data type
/// and a non-empty condition to bool.
/// </summary>
internal class FieldCalculator: ExpressionCalculator
{
	internal bool FireEvent;
    internal FieldCalculator(EntityItem col,RowValidator tree,FieldCalculationInfo info):base(col,
        new TypedExpression(info.Expression,col.GetDataType()),
        info.Condition.Length==0?null:new TypedExpression(info.Condition,typeof(bool)),
        tree)
    {
        FireEvent = info.FireEvent; 
        // Validation is switched off on the validator passed in, which FieldCalculatorCollection
        // shares among all its calculators.
        if(FireEvent)
            rowManager.SetValidationEnabled(false); 
    }
	internal override bool ApplyRow(Int32 iRow)
	{
        Object val = valueExpression.GetValue(iRow);
        // With FireEvent set, the new value goes through a FieldChangeAction, and only when it
        // differs from the current value, so unchanged rows produce no action. Otherwise the value
        // is written directly, as in the base class.
        if (FireEvent)
        {
            if (!val.Equals(source.GetValueAt(iRow, false, DataRowVersionEnum.Current, false, true)))
            { // if value is different from current value
                // Here the item comes from the column's owner, while the direct branch uses the
                // validator's table.
                DataItem di = (DataItem)source.GetOwner().GetItems()[iRow];
                DataAction ei = new FieldChangeAction(di, source.GetIndex(), val, ChangeReason.Request); 
                ei.Execute(); 
            }
        }
        else
        {
            source.SetValue(iRow, val, this.Table(), (DataItem)Table().GetItems()[iRow], source, false);
        }
		return true; // always continue
	}
}
	#endregion
	#region class FieldCalculatorCollection
	/// <summary>
	/// Keeps calculation definitions apart from the calculators built from them. AddCalculation
	/// only records a definition, Rebuild creates one FieldCalculator per definition, and
	/// Recalculate prepares them, so a definition added after the last Rebuild has no effect until
	/// Rebuild runs again.
	/// </summary>
	internal class FieldCalculatorCollection : CollectionBase
	{
		EntityItem m_parent;
		protected RowValidator rowManager;

		/// <summary>
		/// Definitions in the order they were added; Rebuild creates calculators in this order.
		/// </summary>
		ArrayList m_s = new ArrayList();
		internal FieldCalculatorCollection(EntityItem col)
		{
			m_parent = col;
			// One validator over the column's owner table, shared by every calculator this
			// collection builds.
			rowManager = new RowValidator(col.GetOwner());
		}

		internal void Rebuild()
		{
			// Existing calculators are dropped before the list is refilled, so a repeated Rebuild
			// does not duplicate them.
			Clear();
			foreach(FieldCalculationInfo inf in m_s)
				List.Add(new FieldCalculator(m_parent, rowManager, inf));
		}
		internal void Recalculate()
		{
			foreach(FieldCalculator o in List)
				o.Calculate();
		}
		/// <summary>
		/// Add a new <see cref="FieldCalculationInfo">FieldCalculationInfo</see> to the collection.
		/// </summary>
		/// <param name="value">The <see cref="FieldCalculationInfo">calculation</see> to add.</param>
		public void AddCalculation(FieldCalculationInfo value)
		{ m_s.Add(value); }
	}		
	#endregion

    #region class Const
    /// <summary>
    /// Define a class to hold the constants
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CommonConst
    {
        /// <summary>
        /// Define the Constants
        /// </summary>
        public CommonConst()
        {
        }
        #region strConnectingString
        /// <summary>
        /// These display strings are resolved through ResourceLocalizer once, when the class's
        /// static fields are initialized, so later culture changes do not alter them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly string strTablesOwnedByUser = ResourceLocalizer.GetStringOrSelf("Tables owned by the user");
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly string strTablesAccessedByUser = ResourceLocalizer.GetStringOrSelf("Tables accessible to but not owned by the user");
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly string strAliases = ResourceLocalizer.GetStringOrSelf("Aliases");
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly string strTables = ResourceLocalizer.GetStringOrSelf("Tables");
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly string strViews = ResourceLocalizer.GetStringOrSelf("Views");
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly string strSynonyms = ResourceLocalizer.GetStringOrSelf("Synonyms");
        /// <summary>
        /// OLE DB provider fragments for the start of connection strings.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly string strJetProvider = "Provider=Microsoft.Jet.OLEDB.4.0;";
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly string strSqlServerProvider = "Provider=SQLOLEDB.1;";
        public static readonly string strSqlServerCeProvider = "Provider=Microsoft.SQLSERVER.CE.OLEDB.3.5;";
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly string strOracleProvider = "Provider=MSDAORA.1";
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly string StrAliasPrefix = "table";
        #endregion

        #region strLastIdential
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly string strLastIdentitySelectCmdCaption = ResourceLocalizer.GetStringOrSelf("IdentityColumnLastValueSelect property");
        #endregion
    }
    #endregion
}
