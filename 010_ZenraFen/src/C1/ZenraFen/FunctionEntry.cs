/*
 * Describes one formula function's signature: its item type, return class, argument count, the
 * class expected for each argument, and whether it is variadic. Constructors either store a given
 * class array or build one by repeating a single class. Static Empty and Special return fixed
 * entries, which IsUnknown and IsSpecial recognise by item type alone.
 */
using System;
using C1.ZenraFen.Tokens;

namespace C1.ZenraFen
{
    internal struct FunctionEntry
    {
        public bool IsVariadic;
        public FuncItemType ItemType;
        public int ArgCount;
        public PtgClass ReturnType;
        public PtgClass[] ArgTypes;

        /// <summary>
        /// Non-variadic shortcut that fills every argument slot with the same argType.
        /// </summary>
        public FunctionEntry(FuncItemType itemType, string name, PtgClass returnType, int argCount, PtgClass argType) : this(itemType, name, false, returnType, argCount, argType)
        {
        }

        public FunctionEntry(FuncItemType itemType, string name, PtgClass returnType, int argCount, params PtgClass[] argTypes) : this(itemType, name, false, returnType, argCount, argTypes)
        {
        }

        public FunctionEntry(FuncItemType itemType, string name, bool isVariadic, PtgClass returnType, int argCount, PtgClass argType)
        {
            this.ItemType = itemType;
            this.IsVariadic = isVariadic;
            this.ArgCount = argCount;
            this.ReturnType = returnType;
            this.ArgTypes = null;
            if (argCount != 0)
            {
                // The array length uses the absolute value, so an argCount of -3 still gives three
                // slots while ArgCount keeps -3. Zero leaves ArgTypes null.
                int count = System.Math.Abs(argCount);
                this.ArgTypes = new PtgClass[count];
                for (int i = 0; i < count; i++)
                {
                    this.ArgTypes[i] = argType;
                }
            }
        }

        public FunctionEntry(FuncItemType itemType, string name, bool isVariadic, PtgClass returnType, int argCount, PtgClass[] argTypes)
        {
            this.ItemType = itemType;
            this.IsVariadic = isVariadic;
            this.ArgCount = argCount;
            this.ReturnType = returnType;
            // The caller's array reference is kept as is, so later edits to that array show
            // through this entry.
            this.ArgTypes = argTypes;
        }

        public static FunctionEntry Empty
        {
            get
            {
                // With a count of zero, ArgTypes stays null.
                return new FunctionEntry(FuncItemType.UNKNOWN, null, true, PtgClass.None, 0, PtgClass.None);
            }
        }

        public static FunctionEntry Special
        {
            get
            {
                // Three Reference arguments and a Reference result.
                return new FunctionEntry(FuncItemType.SPECIAL, "SPECIAL", true, PtgClass.Reference, 3, PtgClass.Reference);
            }
        }

        public bool IsUnknown
        {
            get
            {
                return this.ItemType == FuncItemType.UNKNOWN;
            }
        }

        public bool IsSpecial
        {
            get
            {
                return this.ItemType == FuncItemType.SPECIAL;
            }
        }
    }
}
