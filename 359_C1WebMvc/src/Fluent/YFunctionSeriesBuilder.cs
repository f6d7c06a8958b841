/*
 * Fluent builder for YFunctionSeries: Func stores the given string on the wrapped series and
 * returns the same builder for chaining.
 */
using System;

namespace C1.Web.Mvc.Fluent
{
    public class YFunctionSeriesBuilder<T> : FunctionSeriesBuilder<T, YFunctionSeries<T>, YFunctionSeriesBuilder<T>>
    {
        public YFunctionSeriesBuilder(YFunctionSeries<T> obj) : base(obj) {}

        public YFunctionSeriesBuilder<T> Func(string value) 
        { 
            Object.Func = value;
            return this;
        }
    }
}
