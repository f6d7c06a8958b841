/*
 * Holds typed scalar values for row expressions and aggregates, and drives per-row field
 * calculations that write computed results back into a rowset. ExpressionValue stores one value as
 * DBNull or as a widened type (long, double, decimal, TimeSpan, DateTime or string), and its
 * arithmetic methods change that value in place using the evaluator's culture. CalculationBase
 * registers itself with an ItemStateTracker and answers the tracker's IRowValidator calls.
 * ExpressionCalculation and FieldCalculation evaluate a compiled expression per row, with an
 * optional boolean condition. FieldCalculationList turns serializable FieldCalculationInfo
 * definitions into FieldCalculation objects that all share one tracker.
 */
using System;
using System.Data;

namespace C1.Data
{
/// <summary>
/// A mutable accumulator: callers create it with a target type and then call Add2, Increment,
/// AddSquare and the other methods repeatedly. Type dispatch is done with the is* flags set by
/// AssignTyped, not by inspecting the stored object.
/// </summary>
internal class ExpressionValue
{
    /// <summary>
    /// Stays null until AssignTyped receives a non-null type other than DBNull. Otherwise it is
    /// always one of six widened types, never the narrower type that was passed in.
    /// </summary>
    private System.Type valueType = null;
    private EvaluatorBase evaluator;
    /// <summary>
    /// The is* flags are only ever set, never cleared, so they reflect every type this instance has
    /// been given. Methods test them in a fixed order: integer, then decimal, then double, then
    /// TimeSpan.
    /// </summary>
    private bool isInteger = false;
    private bool isDateTime = false;
    private bool isDecimal = false;
    private bool isDouble = false;
    private bool isString = false;
    private bool isTimeSpan = false;

    /// <summary>
    /// Holds either System.Convert.DBNull or a boxed value of valueType. It never holds null,
    /// because AssignTyped maps null to DBNull.
    /// </summary>
    private object value = null;
    internal ExpressionValue(object newValue, System.Type type, EvaluatorBase evaluator)
    {
        this.evaluator = evaluator;
        this.AssignTyped(newValue,type);
    }

    /// <summary>
    /// The value's runtime type decides the stored type, so a boxed int becomes a long accumulator.
    /// </summary>
    internal ExpressionValue(object newValue, EvaluatorBase evaluator)
    {
        this.evaluator = evaluator;
        this.Assign(newValue);
    }

    /// <summary>
    /// newValue must not be null, because its type is read from the value itself. Pass a type to
    /// AssignTyped to store an empty value.
    /// </summary>
    internal void Assign(object newValue)
    {
        this.AssignTyped(newValue,newValue.GetType());
    }

    /// <summary>
    /// Stores newValue, converted to the widened form of type, and sets the matching flag. A null
    /// type leaves valueType and the flags unchanged and stores newValue as given.
    /// </summary>
    internal void AssignTyped(object newValue, System.Type type)
    {
        this.value = (newValue == null ? System.Convert.DBNull : newValue);
        // Conversion and flag setting happen whenever a type is given, so assigning the same type
        // again still converts newValue to the stored valueType.
        if(type != null)
        {
            switch(type.FullName)
            {
                // A DBNull type always stores DBNull, whatever newValue was, and sets no flag.
                case "System.DBNull":
                {
                    this.value = System.Convert.DBNull;
                    break;
                }
                

                // Every integral type and Boolean widen to long. For example, an Int32 column
                // given the string "42" stores 42L, and true stores 1L.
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
                {
                    this.valueType = typeof(long);
                    if(newValue != null && this.value.GetType() != this.valueType)
                    {
                        this.value = System.Convert.ToInt64(this.value,this.evaluator.Culture());
                    }
                    
                    this.isInteger = true;
                    break;
                }
                

                // TimeSpan accepts three inputs. An existing TimeSpan is kept, a long is read as
                // ticks (600000000L becomes one minute), and anything else is converted with
                // ToString and TimeSpan.Parse. Unlike the other cases, that parse does not use the
                // evaluator's culture.
                case "System.TimeSpan":
                {
                    this.valueType = typeof(TimeSpan);
                    if(newValue == null || this.value.GetType() == this.valueType)
                    {
                    }
                    
                    else if(this.value.GetType() != typeof(long))
                    {
                        this.value = TimeSpan.Parse(this.value.ToString());
                    }
                    
                    else
                    {
                        this.value = TimeSpan.FromTicks((long)this.value);
                    }
                    
                    this.isTimeSpan = true;
                    break;
                }
                

                case "System.DateTime":
                {
                    this.valueType = typeof(DateTime);
                    if(newValue != null && this.value.GetType() != this.valueType)
                    {
                        this.value = System.Convert.ToDateTime(this.value,this.evaluator.Culture());
                    }
                    
                    this.isDateTime = true;
                    break;
                }
                

                case "System.Decimal":
                {
                    this.valueType = typeof(decimal);
                    if(newValue != null && this.value.GetType() != this.valueType)
                    {
                        this.value = System.Convert.ToDecimal(this.value,this.evaluator.Culture());
                    }
                    
                    this.isDecimal = true;
                    break;
                }
                

                // Single widens to double, so single-precision columns are accumulated in double
                // precision.
                case "System.Double":
                case "System.Single":
                {
                    this.valueType = typeof(double);
                    if(newValue != null && this.value.GetType() != this.valueType)
                    {
                        this.value = System.Convert.ToDouble(this.value,this.evaluator.Culture());
                    }
                    
                    this.isDouble = true;
                    break;
                }
                

                case "System.String":
                {
                    this.valueType = typeof(String);
                    if(newValue != null && this.value.GetType() != this.valueType)
                    {
                        this.value = System.Convert.ToString(this.value,this.evaluator.Culture());
                    }
                    
                    this.isString = true;
                    break;
                }
                

                // Any other type, such as Guid or byte[], raises ExpressionException naming the
                // type's full name.
                default:
                {
                    throw new ExpressionException(ResourceStrings.AggregationTypeNotSupportedMessage + type.FullName);
                }
            }
        }
        
    }

    /// <summary>
    /// Predicts the result type of an aggregate without computing it. It builds a probe holding
    /// DBNull only to read the flags and valueType that AssignTyped would set. A type outside the
    /// supported list throws here, just as AssignTyped does.
    /// </summary>
    internal static System.Type ResultType(ValueKind kind, System.Type type, EvaluatorBase evaluator)
    {
        ExpressionValue probe;
        switch(kind)
        {
            case ValueKind.Option2:
            case ValueKind.Option7:
            case ValueKind.Option8:
            {
                probe = new ExpressionValue(null,type,evaluator);
                // For Option7 and Option8, integer, decimal and TimeSpan inputs give decimal, and
                // everything else gives double. For example, Int32 gives decimal and Single gives
                // double. A DBNull type sets no flag, so it falls through to double.
                if(kind == ValueKind.Option7 || kind == ValueKind.Option8)
                {
                    if(probe.isInteger || probe.isDecimal || probe.isTimeSpan)
                    {
                        return typeof(decimal);
                    }
                    
                    else
                    {
                        return typeof(double);
                    }
                }
                
                // For Option2 the widened storage type is returned, so Int16 gives long. A DBNull
                // input gives null.
                return probe.valueType;
            }
            

            case ValueKind.Option3:
            case ValueKind.Option4:
            case ValueKind.Option5:
            {
                return type;
            }
            

            case ValueKind.Option6:
            {
                return typeof(int);
            }
            

            default:
            {
                return type;
            }
        }
    }

    /// <summary>
    /// Adds other into this value in this value's type. When this value is not a TimeSpan, a
    /// TimeSpan operand is first reduced to its tick count. For example, a long total of 5 plus a
    /// TimeSpan of 3 ticks gives 8L.
    /// </summary>
    internal void Add2(ExpressionValue other)
    {
        var operand = other.Value;
        if(!this.isTimeSpan && other.isTimeSpan)
        {
            operand = ((TimeSpan)operand).Ticks;
        }
        
        // An empty accumulator takes the operand's value in its own type, so a Decimal sum that
        // first receives an integer stays Decimal.
        if(this.value == System.Convert.DBNull)
        {
            this.AssignTyped(operand,this.valueType);
        }
        
        else if(this.isInteger)
        {
            // The integer branch is tested before the TimeSpan branch, so an accumulator that has
            // been assigned both types adds as long.
            this.value = System.Convert.ToInt64(this.value,this.evaluator.Culture()) + System.Convert.ToInt64(operand,this.evaluator.Culture());
        }
        
        else if(this.isDecimal)
        {
            this.value = System.Convert.ToDecimal(this.value,this.evaluator.Culture()) + System.Convert.ToDecimal(operand,this.evaluator.Culture());
        }
        
        else if(this.isDouble)
        {
            this.value = System.Convert.ToDouble(this.value,this.evaluator.Culture()) + System.Convert.ToDouble(operand,this.evaluator.Culture());
        }
        
        else if(this.isTimeSpan && other.isTimeSpan)
        {
            this.value = ((TimeSpan)this.value).Add((TimeSpan)operand);
        }
        
        else
        {
            throw new ExpressionException(ResourceStrings.AdditionTypeNotSupportedMessage + this.value.GetType().FullName);
        }
        
    }

    /// <summary>
    /// Mirrors Add2, but an empty accumulator counts as zero instead of adopting the operand. The
    /// first subtraction from DBNull therefore gives the negated operand: a long accumulator minus
    /// 4 gives -4L.
    /// </summary>
    internal void Subtract2(ExpressionValue other)
    {
        var operand = other.Value;
        if(!this.isTimeSpan && other.isTimeSpan)
        {
            operand = ((TimeSpan)operand).Ticks;
        }
        
        if(this.value == System.Convert.DBNull)
        {
            this.value =  0;
        }
        
        if(this.isInteger)
        {
            this.value = System.Convert.ToInt64(this.value,this.evaluator.Culture()) - System.Convert.ToInt64(operand,this.evaluator.Culture());
        }
        
        else if(this.isDecimal)
        {
            this.value = System.Convert.ToDecimal(this.value,this.evaluator.Culture()) - System.Convert.ToDecimal(operand,this.evaluator.Culture());
        }
        
        else if(this.isDouble)
        {
            this.value = System.Convert.ToDouble(this.value,this.evaluator.Culture()) - System.Convert.ToDouble(operand,this.evaluator.Culture());
        }
        
        else if(this.isTimeSpan && other.isTimeSpan)
        {
            this.value = ((TimeSpan)this.value).Subtract((TimeSpan)operand);
        }
        
        else
        {
            throw new ExpressionException(ResourceStrings.SubtractionTypeNotSupportedMessage + this.value.GetType().FullName);
        }
        
    }

    /// <summary>
    /// Adds the square of other's value. TimeSpan operands are squared as tick counts. For example,
    /// a long total of 10 with operand 3 gives 19L, and an empty total starts at zero, so the first
    /// call stores just the square.
    /// </summary>
    internal void AddSquare(ExpressionValue other)
    {
        if(this.value == System.Convert.DBNull)
        {
            this.value = 0;
        }
        
        var operand = other.Value;
        if(other.isTimeSpan)
        {
            operand = ((TimeSpan)operand).Ticks;
        }
        
        if(this.isInteger)
        {
            this.value = System.Convert.ToInt64(this.value,this.evaluator.Culture()) + System.Convert.ToInt64(operand,this.evaluator.Culture()) * System.Convert.ToInt64(operand,this.evaluator.Culture());
        }
        
        else if(this.isDecimal)
        {
            this.value = System.Convert.ToDecimal(this.value,this.evaluator.Culture()) + System.Convert.ToDecimal(operand,this.evaluator.Culture()) * System.Convert.ToDecimal(operand,this.evaluator.Culture());
        }
        
        else if(this.isDouble)
        {
            this.value = System.Convert.ToDouble(this.value,this.evaluator.Culture()) + System.Convert.ToDouble(operand,this.evaluator.Culture()) * System.Convert.ToDouble(operand,this.evaluator.Culture());
        }
        
        else if(this.isTimeSpan && other.isTimeSpan)
        {
            // The TimeSpan branch squares the tick count and adds that many ticks. Squaring a
            // large tick count can exceed the long range.
            this.value = ((TimeSpan)this.value).Add(TimeSpan.FromTicks((long)operand * (long)operand));
        }
        
        else
        {
            throw new ExpressionException(ResourceStrings.AdditionTypeNotSupportedMessage + this.value.GetType().FullName);
        }
        
    }

    /// <summary>
    /// An empty value becomes 1 in valueType. Otherwise 1 is added in the current numeric type, so
    /// three calls starting from DBNull leave 3L in an integer counter. TimeSpan, DateTime and
    /// string values throw.
    /// </summary>
    internal void Increment()
    {
        if(this.value == System.Convert.DBNull)
        {
            this.AssignTyped(1,this.valueType);
        }
        
        else if(this.isInteger)
        {
            this.value = System.Convert.ToInt64(this.value,this.evaluator.Culture()) + 1L;
        }
        
        else if(this.isDecimal)
        {
            this.value = System.Convert.ToDecimal(this.value,this.evaluator.Culture()) + 1M;
        }
        
        else if(this.isDouble)
        {
            this.value = System.Convert.ToDouble(this.value,this.evaluator.Culture()) + 1.0d;
        }
        
        else
        {
            throw new ExpressionException(ResourceStrings.AdditionTypeNotSupportedMessage + this.value.GetType().FullName);
        }
        
    }

    /// <summary>
    /// An empty value becomes -1 rather than being left empty. Accumulate relies on this to turn a
    /// count into count minus one.
    /// </summary>
    internal void Decrement()
    {
        if(this.value == System.Convert.DBNull)
        {
            this.AssignTyped(-1,this.valueType);
        }
        
        else if(this.isInteger)
        {
            this.value = System.Convert.ToInt64(this.value,this.evaluator.Culture()) - 1L;
        }
        
        else if(this.isDecimal)
        {
            this.value = System.Convert.ToDecimal(this.value,this.evaluator.Culture()) - 1M;
        }
        
        else if(this.isDouble)
        {
            this.value = System.Convert.ToDouble(this.value,this.evaluator.Culture()) - 1.0d;
        }
        
        else
        {
            throw new ExpressionException(ResourceStrings.SubtractionTypeNotSupportedMessage + this.value.GetType().FullName);
        }
        
    }

    /// <summary>
    /// DBNull on either side makes the product DBNull. A TimeSpan on the left is scaled by the
    /// operand's numeric value: two minutes times 3 gives six minutes. A TimeSpan on the right
    /// contributes its tick count.
    /// </summary>
    internal void Multiply(ExpressionValue other)
    {
        if(this.value == System.Convert.DBNull || other.Value == System.Convert.DBNull)
        {
            this.value = (System.Convert.DBNull);
        }
        
        else
        {
            var operand = other.Value;
            if(other.isTimeSpan)
            {
                operand = ((TimeSpan)operand).Ticks;
            }
            
            if(this.isInteger)
            {
                this.value = System.Convert.ToInt64(this.value,this.evaluator.Culture()) * System.Convert.ToInt64(operand,this.evaluator.Culture());
            }
            
            else if(this.isDecimal)
            {
                this.value = System.Convert.ToDecimal(this.value,this.evaluator.Culture()) * System.Convert.ToDecimal(operand,this.evaluator.Culture());
            }
            
            else if(this.isDouble)
            {
                this.value = System.Convert.ToDouble(this.value,this.evaluator.Culture()) * (double)System.Convert.ToDouble(operand,this.evaluator.Culture());
            }
            
            else if(this.isTimeSpan)
            {
                this.value = TimeSpan.FromTicks(((TimeSpan)this.value).Ticks * System.Convert.ToInt64(operand,this.evaluator.Culture()));
            }
            
            else
            {
                throw new ExpressionException(ResourceStrings.MultiplicationTypeNotSupportedMessage + this.value.GetType().FullName);
            }
            
        }
        
    }

    /// <summary>
    /// Follows Multiply's DBNull and TimeSpan rules. Integer division truncates, so 7L / 2 gives
    /// 3L. A zero divisor throws DivideByZeroException for long and decimal, and for double it
    /// gives infinity or NaN.
    /// </summary>
    internal void Divide(ExpressionValue other)
    {
        if(this.value == System.Convert.DBNull || other.Value == System.Convert.DBNull)
        {
            this.value = System.Convert.DBNull;
        }
        
        else
        {
            var operand = other.Value;
            if(other.isTimeSpan)
            {
                operand = ((TimeSpan)operand).Ticks;
            }
            
            if(this.isInteger)
            {
                this.value = System.Convert.ToInt64(this.value,this.evaluator.Culture()) / System.Convert.ToInt64(operand,this.evaluator.Culture());
            }
            
            else if(this.isDecimal)
            {
                this.value = System.Convert.ToDecimal(this.value,this.evaluator.Culture()) / System.Convert.ToDecimal(operand,this.evaluator.Culture());
            }
            
            else if(this.isDouble)
            {
                this.value = System.Convert.ToDouble(this.value,this.evaluator.Culture()) / System.Convert.ToDouble(operand,this.evaluator.Culture());
            }
            
            else if(this.isTimeSpan)
            {
                this.value = TimeSpan.FromTicks(((TimeSpan)this.value).Ticks / System.Convert.ToInt64(operand,this.evaluator.Culture()));
            }
            
            else
            {
                throw new ExpressionException(ResourceStrings.DivisionTypeNotSupportedMessage + this.value.GetType().FullName);
            }
            
        }
        
    }

    /// <summary>
    /// Orders DBNull before every other value and treats two DBNulls as equal. For non-null values
    /// the left side is converted to its flagged type and compared by that type's
    /// CompareTo(object). That method accepts only the same boxed type, so other must already hold
    /// the matching widened type.
    /// </summary>
    internal int CompareTo2(ExpressionValue other)
    {
        if(this.value == System.Convert.DBNull)
        {
            if(other.Value != System.Convert.DBNull)
            {
                return -1;
            }
            
            return 0;
        }
        
        else if(other.Value == System.Convert.DBNull)
        {
            if(this.value != System.Convert.DBNull)
            {
                return 1;
            }
            
            return 0;
        }
        
        if(this.isInteger)
        {
            return System.Convert.ToInt64(this.value,this.evaluator.Culture()).CompareTo(other.Value);
        }
        
        else if(this.isDateTime)
        {
            return System.Convert.ToDateTime(this.value,this.evaluator.Culture()).CompareTo(other.Value);
        }
        
        else if(this.isDecimal)
        {
            return System.Convert.ToDecimal(this.value,this.evaluator.Culture()).CompareTo(other.Value);
        }
        
        else if(this.isDouble)
        {
            return System.Convert.ToDouble(this.value,this.evaluator.Culture()).CompareTo(other.Value);
        }
        
        else if(this.isString)
        {
            // The string branch uses String.CompareTo, which compares by current-culture rules
            // rather than the evaluator's culture.
            return System.Convert.ToString(this.value,this.evaluator.Culture()).CompareTo(other.Value);
        }
        
        else if(this.isTimeSpan && other.isTimeSpan)
        {
            return TimeSpan.Compare((TimeSpan)this.value,(TimeSpan)other.Value);
        }
        
        else
        {
            throw new ExpressionException(ResourceStrings.ComparisonTypeNotSupportedMessage + this.value.GetType().FullName);
        }
        
    }

    /// <summary>
    /// Copies other's value but converts it to this instance's type, so a decimal accumulator stays
    /// decimal after taking a long.
    /// </summary>
    internal void AssignFrom(ExpressionValue other)
    {
        this.AssignTyped(other.Value,this.valueType);
    }

    /// <summary>
    /// Called on a sum of squares, with count and sum supplied by the caller, it replaces that sum
    /// with (sumOfSquares - sum*sum/count) / (count - 1). For example, for the values 1, 2 and 3:
    /// 14 - 36/3 = 2, and 2 divided by 2 gives 1. In the integer type each division truncates.
    /// </summary>
    internal void Accumulate(ExpressionValue count, ExpressionValue sum)
    {
        if(this.value == System.Convert.DBNull || count.Value == System.Convert.DBNull || sum.Value == System.Convert.DBNull)
        {
            this.value = System.Convert.DBNull;
        }
        
        else
        {
            // The squared sum is built in this value's type, so its divisions follow the same
            // integer, decimal or double rules.
            var squared = new ExpressionValue(sum.Value,this.valueType,this.evaluator);
            squared.Multiply(squared);
            squared.Divide(count);
            this.Subtract2(squared);
            // The divisor is typed from count's own runtime value, and Decrement then lowers it by
            // one. A count of 1 makes the divisor zero.
            var divisor = new ExpressionValue(count.Value,this.evaluator);
            divisor.Decrement();
            this.Divide(divisor);
        }
        
    }

    /// <summary>
    /// Replaces the value with its square root, calculated in double and then cast back to the
    /// value's type. An integer 10 becomes 3L, and a decimal passes through double precision.
    /// DBNull stays as it is.
    /// </summary>
    internal void SquareRoot()
    {
        if(this.value == System.Convert.DBNull)
        {
            
        }
        
        else if(this.isInteger)
        {
            this.value = (long)System.Math.Sqrt(System.Convert.ToDouble(this.value,this.evaluator.Culture()));
        }
        
        else if(this.isDecimal)
        {
            this.value = (decimal)(double)System.Math.Sqrt(System.Convert.ToDouble(this.value,this.evaluator.Culture()));
        }
        
        else if(this.isDouble)
        {
            this.value = (double)System.Math.Sqrt(System.Convert.ToDouble(this.value,this.evaluator.Culture()));
        }
        
        else if(this.isTimeSpan)
        {
            // For a TimeSpan, the root of the tick count is stored as a long rather than as a
            // TimeSpan.
            this.value = (long)System.Math.Sqrt((double)(((TimeSpan)this.value).Ticks));
        }
        
        else
        {
            throw new ExpressionException(ResourceStrings.SquareRootTypeNotSupportedMessage + this.value.GetType().FullName);
        }
        
    }

    internal object Value
    {
        get
        {
            return this.value;
        }
        
    }
}

/// <summary>
/// Ties a calculation to an ItemStateTracker. The constructor adds this object as a rule on the
/// tracker, and the tracker then calls back through the IRowValidator methods. Subclasses supply
/// the per-row work in IsPending and IsAllowed, and GetCount prepares the field lists.
/// </summary>
internal abstract class CalculationBase : IRowValidator
{
    protected ItemStateTracker source;
    internal abstract void GetCount();
    internal abstract bool IsPending(int row);
    internal abstract bool IsAllowed(int row);
    /// <summary>
    /// calculatedFields holds the fields this calculation writes. registeredFields holds the fields
    /// it reads, filled by Register.
    /// </summary>
    protected System.Collections.ArrayList calculatedFields = new System.Collections.ArrayList();
    protected System.Collections.ArrayList registeredFields = new System.Collections.ArrayList();
    internal CalculationBase(ItemStateTracker tracker)
    {
        this.source = tracker;
        this.source.AddRule(this);
    }

    /// <summary>
    /// Records a field the calculation reads, and tells the tracker about both the field's rowset
    /// and its owner table. The ArrayList keeps duplicates, so a column used in both the expression
    /// and the condition appears twice.
    /// </summary>
    internal void Register(RowsetField field)
    {
        this.registeredFields.Add(field);
        this.source.AddDependentTable(field.Rowset());
        this.source.AddDependentTable(field.Owner());
    }

    bool IRowValidator.IsAllowed(int row)
    {
        return this.source.ValidateRow(row);
    }

    /// <summary>
    /// Calls the subclass's IsPending and then its IsAllowed, so a row is calculated only when its
    /// condition holds. Short-circuit evaluation keeps IsAllowed, which writes the result, from
    /// running otherwise.
    /// </summary>
    bool IRowValidator.IsPending(int row)
    {
        if(this.IsPending(row) && this.IsAllowed(row))
        {
            return true;
        }
        
        return false;
    }

    void IRowValidator.Reset(int row)
    {
        this.source.ResetRow(row);
    }

    int IRowValidator.GetCount()
    {
        return this.source.GetColumnIndex();
    }

    internal RowsetBase Table
    {
        get
        {
            return this.source.GetTable();
        }
    }
}

/// <summary>
/// Evaluates one expression for each row and stores the result in calcField. An optional boolean
/// expression decides which rows are calculated.
/// </summary>
internal class ExpressionCalculation : CalculationBase
{
    protected RowsetField calcField;
    protected RowExpression expression;
    protected RowExpression conditionBinding = null;
    internal ExpressionCalculation(RowsetField field, EvaluatorBase expressionEvaluator, EvaluatorBase conditionEvaluator, ItemStateTracker tracker) : 
            base(tracker)
    {
        this.calcField = field;
        this.expression = new RowExpression(expressionEvaluator,this.source.GetTable());
        if(conditionEvaluator != null)
        {
            this.conditionBinding = new RowExpression(conditionEvaluator,this.source.GetTable());
        }
        
        // Adding itself as a validator on the target field links the field to this calculation.
        this.calcField.AddValidator(this);
    }

    /// <summary>
    /// Compiles both expressions, then rebuilds both field lists from scratch. Clearing the lists
    /// first means repeated calls do not pile up entries. Only ColumnValueBinding entries are
    /// registered as inputs.
    /// </summary>
    internal override void GetCount()
    {
        this.expression.Compile();
        if(this.conditionBinding != null)
        {
            this.conditionBinding.Compile();
        }
        
        this.calculatedFields.Clear();
        this.calculatedFields.Add(this.calcField);
        this.registeredFields.Clear();
        foreach(ColumnBinding binding in this.expression.Bindings())
        {
            if(binding is ColumnValueBinding)
            {
                this.Register(((ColumnValueBinding)binding).Column());
            }
            
        }
        
        if(this.conditionBinding != null)
        {
            foreach(ColumnBinding binding in this.conditionBinding.Bindings())
            {
                if(binding is ColumnValueBinding)
                {
                    this.Register(((ColumnValueBinding)binding).Column());
                }
                
            }
        }
        
    }

    /// <summary>
    /// With no condition, every row is pending. Otherwise the condition expression is evaluated for
    /// that row.
    /// </summary>
    internal override bool IsPending(int row)
    {
        if(this.conditionBinding == null)
        {
            return true;
        }
        
        return this.conditionBinding.EvaluateBool(row);
    }

    /// <summary>
    /// Evaluates the expression and writes the result into calcField for the row, using the item at
    /// the same index in the tracker's table. Always returns true.
    /// </summary>
    internal override bool IsAllowed(int row)
    {
        var result = this.expression.Evaluate(row);
        this.calcField.SetValue(row,result,this.Table,(DataItem)this.Table.GetItems()[row],this.calcField,false);
        return true;
    }
}

/// <summary>
/// The XML-serializable definition of one calculation: the expression text, an optional condition,
/// and whether changes go through a row action. Each DefaultValue attribute matches its field's
/// initial value, so XmlSerializer omits properties left at their defaults.
/// </summary>
public class FieldCalculationInfo
{
    [System.ComponentModel.DefaultValue("")][System.Xml.Serialization.XmlAttribute]
    public string Expression
    {
        get
        {
            return this.expression;
        }
        
        set
        {
            this.expression = value;
        }
    }

    private string expression = "";
    /// <summary>
    /// An empty string means the calculation has no condition. FieldCalculation reads Length on
    /// this value, so it must not be null.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.DefaultValue("")]
    public string Condition
    {
        get
        {
            return this.condition;
        }
        
        set
        {
            this.condition = value;
        }
    }

    private string condition = "";
    /// <summary>
    /// When true, FieldCalculation applies each changed result through a FieldChangeAction and
    /// disables the shared tracker, instead of writing values directly.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.DefaultValue(false)]
    public bool FireEvent
    {
        get
        {
            return this.fireEvent;
        }
        
        set
        {
            this.fireEvent = value;
        }
    }

    private bool fireEvent = false;
    public FieldCalculationInfo()
    {
    }
}

/// <summary>
/// A typed wrapper over CollectionBase for FieldCalculationInfo items. FieldCalculationInfo does
/// not override Equals, so Remove, IndexOf and Contains match by reference.
/// </summary>
public class FieldCalculationCollection : System.Collections.CollectionBase
{
    public FieldCalculationInfo this[int index]
    {
        get
        {
            return (FieldCalculationInfo)List[index];
        }
        
    }

    public void Add(FieldCalculationInfo calculation)
    {
        List.Add(calculation);
    }

    public void Insert(int index, FieldCalculationInfo calculation)
    {
        List.Insert(index,calculation);
    }

    public void Remove(FieldCalculationInfo calculation)
    {
        List.Remove(calculation);
    }

    public int IndexOf(FieldCalculationInfo calculation)
    {
        return List.IndexOf(calculation);
    }

    public bool Contains(FieldCalculationInfo calculation)
    {
        return IndexOf(calculation) >= 0;
    }

    public void CopyTo(FieldCalculationInfo[] array, int index)
    {
        List.CopyTo(array,index);
    }

}

/// <summary>
/// Builds its expression from a FieldCalculationInfo, typing the main expression with the field's
/// type and the condition as bool. An empty condition string gives no condition at all.
/// </summary>
internal class FieldCalculation : ExpressionCalculation
{
    internal bool fireEvent;
    internal FieldCalculation(RowsetField field, ItemStateTracker tracker, FieldCalculationInfo info) : 
            base(field,new TableExpression(info.Expression,field.FieldType()),info.Condition.Length == 0 ? null : new TableExpression(info.Condition,typeof(bool)),tracker)
    {
        this.fireEvent = info.FireEvent;
        if(this.fireEvent)
        {
            // In event mode the shared tracker is switched off with SetEnabled(false). This
            // affects every calculation built on the same tracker.
            this.source.SetEnabled(false);
        }
        
    }

    /// <summary>
    /// In event mode the result is compared with the field's current value, and a FieldChangeAction
    /// begins only when the two differ. Recomputing an unchanged value therefore starts no action.
    /// Without event mode the value is written directly, as in the base class.
    /// </summary>
    internal override bool IsAllowed(int row)
    {
        var result = this.expression.Evaluate(row);
        if(this.fireEvent)
        {
            if(!result.Equals(this.calcField.GetValueAt(row,false,DataRowVersionEnum.Current,false,true)))
            {
                // The item is taken from the field's own rowset here, while the direct-write
                // branch uses the tracker's table.
                var item = (DataItem)this.calcField.Rowset().GetItems()[row];
                RowAction action = new FieldChangeAction(item,this.calcField.Ordinal(),result,ResizeMode.Option4);
                action.Begin();
            }
            
        }
        
        else
        {
            this.calcField.SetValue(row,result,this.Table,(DataItem)this.Table.GetItems()[row],this.calcField,false);
        }
        
        return true;
    }
}

/// <summary>
/// Keeps the raw definitions separate from the built calculations. The expected order is
/// AddDefinition for each definition, then Rebuild, then RecalculateAll.
/// </summary>
internal class FieldCalculationList : System.Collections.CollectionBase
{
    private RowsetField field;
    protected ItemStateTracker source;
    private System.Collections.ArrayList definitions = new System.Collections.ArrayList();
    internal FieldCalculationList(RowsetField field)
    {
        this.field = field;
        // One tracker is created per field and shared by every FieldCalculation that Rebuild
        // makes.
        this.source = new ItemStateTracker(field.Rowset());
    }

    /// <summary>
    /// Discards the current calculations and creates one FieldCalculation per stored definition, in
    /// the order the definitions were added.
    /// </summary>
    internal void Rebuild()
    {
        this.Clear();
        foreach(FieldCalculationInfo definition in this.definitions)
        {
            List.Add(new FieldCalculation(this.field,this.source,definition));
        }
        
    }

    /// <summary>
    /// Compiles each calculation and registers its input columns through GetCount. Calculations
    /// added by Rebuild do nothing until this runs.
    /// </summary>
    internal void RecalculateAll()
    {
        foreach(FieldCalculation calculation in List)
        {
            calculation.GetCount();
        }
        
    }

    /// <summary>
    /// Only stores the definition. No calculation exists for it until the next Rebuild.
    /// </summary>
    public void AddDefinition(FieldCalculationInfo definition)
    {
        this.definitions.Add(definition);
    }
}

/// <summary>
/// Shared string constants for table-browsing captions, connection strings and identity queries,
/// hidden from editor IntelliSense by EditorBrowsable(Never).
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class CommonConst
{
    /// <summary>
    /// The localized captions are looked up once, when the class is initialized, so a later change
    /// of language does not update them.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly string strTablesOwnedByUser = C1.Util.Localization.LocalizationStrings.GetString("Tables owned by the user");

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly string strTablesAccessedByUser = C1.Util.Localization.LocalizationStrings.GetString("Tables accessible to but not owned by the user");

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly string strAliases = C1.Util.Localization.LocalizationStrings.GetString("Aliases") ,
    strTables = C1.Util.Localization.LocalizationStrings.GetString("Tables") ,
    strViews = C1.Util.Localization.LocalizationStrings.GetString("Views") ,
    strSynonyms = C1.Util.Localization.LocalizationStrings.GetString("Synonyms") ;
    /// <summary>
    /// Provider fragments meant to be prefixed to OLE DB connection strings. The strings with a
    /// trailing semicolon can be followed directly by further key/value pairs.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly string strJetProvider = "Provider=Microsoft.Jet.OLEDB.4.0;",
    strSqlServerProvider = "Provider=SQLOLEDB.1;";
    public static readonly string strSqlServerCeProvider = "Provider=Microsoft.SQLSERVER.CE.OLEDB.3.5;";
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly string strOracleProvider = "Provider=MSDAORA.1";
    /// <summary>
    /// The fixed prefix used for generated table aliases.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly string StrAliasPrefix = "table";

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static readonly string strLastIdentitySelectCmdCaption = C1.Util.Localization.LocalizationStrings.GetString("IdentityColumnLastValueSelect property");
}

}
