/*
 * Represents one entry the editor can offer or insert, such as a field, constant, operator or
 * function, with its display name, inserted syntax, arguments and localized description. Items can
 * be sorted, show a signature through Definition, and turn into expression text through
 * ToExpressionString.
 */
using System;
using System.Collections.Generic;

namespace C1.ExpressionEditor.Engine
{
    public class ExpressionItem : IComparable
    {
        public ExpressionItem(string name, string syntax, ItemType type)
        {
            this.Name = name;
            this.Syntax = syntax;
            this.ItemType = type;
            this.Arguments = new List<Argument>();

            // Constants and operators are looked up by Name and the function categories by Syntax.
            // Fields and any other type keep a null Description.
            switch (this.ItemType)
            {
                case ItemType.Constant: this.Description = Localization.RuntimeStrings.Description.GetConstant(this.Name); break;
                case ItemType.Operator: this.Description = Localization.RuntimeStrings.Description.GetOperator(this.Name); break;
                case ItemType.AggregateFuncs:
                case ItemType.TextFuncs:
                case ItemType.DateTimeFuncs:
                case ItemType.LogicalFuncs:
                case ItemType.MathFuncs:
                case ItemType.ConvertFuncs:
                    this.Description = Localization.RuntimeStrings.Description.GetFunction(this.Syntax);
                    break;
                case ItemType.Field:
                default:
                    break;
            }   
        }

        public ExpressionItem(string name, string syntax, string description, ItemType type)
        {
            this.Name = name;
            this.Syntax = syntax;
            this.ItemType = type;
            this.Arguments = new List<Argument>();
            this.Description = description;
        }

        public string Name { get; set; }
        public string Syntax { get; set; }
        public string Description { get; set; }
        public List<Argument> Arguments { get; set; }
        public bool IsMultiArguments { get; set; }
        public ItemType ItemType { get; set; }

        public string Definition
        {
            get
            {
                // Relies on enum order: any ItemType declared after Operator is shown as a call
                // with its argument list, and the rest by name alone.
                if(this.ItemType > ItemType.Operator)
                {
                    string definition = string.Empty;

                    List<Argument> args = this.Arguments;
                    int argCount = args.Count;
                    for(int i = 0; i < argCount; i++)
                    {
                        Argument arg = args[i];
                        definition += arg.Name;
                        if(i != argCount - 1)
                        {
                            definition += ", ";
                        }
                    }

                    // Repeats the last argument as an open-ended tail, so Name "Sum" with
                    // arguments x and y gives "Sum(x, y...yN)". With this flag set the list must
                    // hold at least one argument, since the last one is indexed.
                    if (this.IsMultiArguments)
                    {
                        definition += "..." + args[argCount-1].Name + "N";
                    }
                    return this.Name + "(" + definition + ")";
                }
                else
                {
                    return this.Name;
                }
            }
        }

        /// <summary>
        /// Orders by ordinal Name, then by argument count, so same-named items sort by arity. A
        /// null item sorts before this one, and an object that is not an ExpressionItem throws on
        /// the cast.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            ExpressionItem item = (ExpressionItem)obj;
            if (item == null)
            {
                return 1;
            }
            int result = string.Compare(this.Name, item.Name, StringComparison.Ordinal);
            if (result != 0)
            {
                return result;
            }
            return this.Arguments.Count.CompareTo(item.Arguments.Count);
        }

        internal string ToExpressionString()
        {
            // Fields are wrapped in square brackets and operators padded with spaces, so field
            // syntax "Price" yields "[Price]" and operator "+" yields " + ".
            string expr = this.ItemType == ItemType.Field ? "[" + this.Syntax + "]" : this.Syntax;
            return this.ItemType == ItemType.Operator ? " " + expr + " " : expr;
        }
    }
}
