using System;
using System.Collections.Generic;
namespace C1.ExpressionEditor.Engine
{
    ///<summary>
    /// Types of the expression item which is used by IExpressionLexer.
    ///</summary>
    [Flags]
    public enum ItemType
    {
        ///<summary>
        /// Item is not specified.
        ///</summary>
        None = 0x00,
        ///<summary>
        /// Item is a field
        ///</summary>
        Field = 0x02,
        ///<summary>
        /// Item is a constant
        ///</summary>
        Constant = 0x04,
        ///<summary>
        /// Item is an operator
        ///</summary>
        Operator = 0x08,
        ///<summary>
        /// Item is an aggregation function
        ///</summary>
        AggregateFuncs = 0x10,
        ///<summary>
        /// Item is a text function
        ///</summary>
        TextFuncs = 0x20,
        ///<summary>
        /// Item is a date time function
        ///</summary>
        DateTimeFuncs = 0x40,
        ///<summary>
        /// Item is a logical function
        ///</summary>
        LogicalFuncs = 0x80,
        ///<summary>
        /// Item is a mathematical function
        ///</summary>
        MathFuncs = 0x100,
        ///<summary>
        /// Item is a convert function
        ///</summary>
        ConvertFuncs = 0x200,
    }

    ///<summary>
    /// Interface defines based members and properties for work with expression items
    ///</summary>
    public interface IExpressionLexer
    {
        ///<summary>
        /// Returns List of ExpressionItem objects. Use Item.Text for get item value 
        ///</summary>
        List<ExpressionItem> GetExpressionItems();
        /// <summary>
        /// Adds a custom function to the expression with specified min and max argument count.
        /// </summary>
        /// <param name="function"> This is the actual function that will be executed</param>
        /// <param name="minArgsCount">Minimum number of arguments</param>
        /// <param name="maxArgsCount">Maximum number of arguments</param>
        void AddFunction(List<ExpressionItem> items, Func<List<object>, object> function, int minArgsCount, int maxArgsCount);
    }
}
