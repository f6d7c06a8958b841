// In no part: the aggregate functions of the document's scripts (C1.FenleVel.DataBinding.AggregateFunctions: Sum, Avg,
// Min, Max, Count, CountDistinct, StDev, StDevP, Var, VarP, First, Last), as 017's ScriptManagerBase runs them
// over a data handler's rows or groups: reset, then each row's value, then the result. Written from it.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace C1.FenleVel.DataBinding.AggregateFunctions
{
    /// <summary>An aggregate function over a run of values.</summary>
    internal abstract class AggFuncBase
    {
        /// <summary>Starts a new run.</summary>
        public abstract void Reset();

        /// <summary>Takes the next value; a null (or DBNull) one is skipped when <paramref name="ignoreNullValues"/>.</summary>
        public void Iterate(object value, bool ignoreNullValues)
        {
            if (ignoreNullValues && IsNull(value))
                return;
            Add(value);
        }

        /// <summary>The result of the run so far.</summary>
        public abstract object GetValue();

        protected abstract void Add(object value);

        protected static bool IsNull(object value)
        {
            return value == null || value is DBNull;
        }

        /// <summary>The value as a number: a number as it is, a text that reads as one invariantly; else false.</summary>
        protected static bool TryGetNumber(object value, out double number)
        {
            if (Utils.IsNumber(value))
            {
                number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                return true;
            }
            string text = value as string;
            if (text != null)
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            number = 0;
            return false;
        }
    }

    /// <summary>The sum of the numbers (0 for none).</summary>
    internal class AggSum : AggFuncBase
    {
        private double _sum;

        public override void Reset()
        {
            _sum = 0;
        }

        protected override void Add(object value)
        {
            double number;
            if (TryGetNumber(value, out number))
                _sum += number;
        }

        public override object GetValue()
        {
            return _sum;
        }
    }

    /// <summary>The mean of the numbers (null for none).</summary>
    internal class AggAverage : AggFuncBase
    {
        private double _sum;
        private int _count;

        public override void Reset()
        {
            _sum = 0;
            _count = 0;
        }

        protected override void Add(object value)
        {
            double number;
            if (TryGetNumber(value, out number))
            {
                _sum += number;
                _count++;
            }
        }

        public override object GetValue()
        {
            return _count == 0 ? null : (object)(_sum / _count);
        }
    }

    /// <summary>The value that orders last (or first) among the values (null for none), of its own type.</summary>
    internal abstract class AggExtreme : AggFuncBase
    {
        private object _value;

        public override void Reset()
        {
            _value = null;
        }

        protected override void Add(object value)
        {
            if (IsNull(value))
                return;
            if (_value == null || Better(Utils.CompareObjects(value, _value)))
                _value = value;
        }

        public override object GetValue()
        {
            return _value;
        }

        protected abstract bool Better(int comparison);
    }

    internal class AggMax : AggExtreme
    {
        protected override bool Better(int comparison)
        {
            return comparison > 0;
        }
    }

    internal class AggMin : AggExtreme
    {
        protected override bool Better(int comparison)
        {
            return comparison < 0;
        }
    }

    /// <summary>How many values there were (with the nulls when they are not skipped).</summary>
    internal class AggCount : AggFuncBase
    {
        private int _count;

        public override void Reset()
        {
            _count = 0;
        }

        protected override void Add(object value)
        {
            _count++;
        }

        public override object GetValue()
        {
            return _count;
        }
    }

    /// <summary>How many different values there were (numbers of any type equal by value).</summary>
    internal class AggCountDistinct : AggFuncBase
    {
        private readonly HashSet<object> _values = new HashSet<object>();

        public override void Reset()
        {
            _values.Clear();
        }

        protected override void Add(object value)
        {
            double number;
            _values.Add(IsNull(value) ? DBNull.Value : Utils.IsNumber(value) && TryGetNumber(value, out number) ? number : value);
        }

        public override object GetValue()
        {
            return _values.Count;
        }
    }

    /// <summary>The spread of the numbers (Welford's running mean and sum of squared deviations): the variance
    /// of the sample (n - 1) or of the population (n), or its square root (the deviation); null where it is not
    /// defined (no values, or one for a sample's).</summary>
    internal abstract class AggSpread : AggFuncBase
    {
        private readonly bool _population;
        private readonly bool _deviation;
        private int _count;
        private double _mean;
        private double _m2;

        protected AggSpread(bool population, bool deviation)
        {
            _population = population;
            _deviation = deviation;
        }

        public override void Reset()
        {
            _count = 0;
            _mean = 0;
            _m2 = 0;
        }

        protected override void Add(object value)
        {
            double number;
            if (!TryGetNumber(value, out number))
                return;
            _count++;
            double delta = number - _mean;
            _mean += delta / _count;
            _m2 += delta * (number - _mean);
        }

        public override object GetValue()
        {
            int divisor = _population ? _count : _count - 1;
            if (divisor <= 0)
                return null;
            double variance = _m2 / divisor;
            return _deviation ? Math.Sqrt(variance) : variance;
        }
    }

    internal class AggVar : AggSpread
    {
        public AggVar() : base(false, false) { }
    }

    internal class AggVarP : AggSpread
    {
        public AggVarP() : base(true, false) { }
    }

    internal class AggStDev : AggSpread
    {
        public AggStDev() : base(false, true) { }
    }

    internal class AggStDevP : AggSpread
    {
        public AggStDevP() : base(true, true) { }
    }

    /// <summary>The first value of the run (null for none).</summary>
    internal class AggFirst : AggFuncBase
    {
        private bool _taken;
        private object _value;

        public override void Reset()
        {
            _taken = false;
            _value = null;
        }

        protected override void Add(object value)
        {
            if (_taken)
                return;
            _value = value;
            _taken = true;
        }

        public override object GetValue()
        {
            return _value;
        }
    }

    /// <summary>The last value of the run (null for none).</summary>
    internal class AggLast : AggFuncBase
    {
        private object _value;

        public override void Reset()
        {
            _value = null;
        }

        protected override void Add(object value)
        {
            _value = value;
        }

        public override object GetValue()
        {
            return _value;
        }
    }
}
