/*
 * Defines byte-sized codes for the kinds of token a formula can hold: operators, constants,
 * functions, names, and cell or area references. Members take consecutive values from zero, except
 * where NameX restarts the numbering.
 */
using System;

namespace C1.Silverlight.Excel.Tokens
{
    //---------------------------------------------------, 
    //  扩展的token类型
    //---------------------------------------------------,
    enum TokenType : byte
    {
        No = 0,
        Exp,
        Tbl,
        Add,
        Sub,
        Mul,
        Div,
        Power,
        Concat,
        LT,
        LE,
        EQ,
        GE,
        GT,
        NE,
        Isect,
        Union,
        Range,
        Uplus,
        Uminus,
        Percent,
        Paren,
        MissArg,
        Str,
        NatFmla,
        Attr,
        Sheet,
        EndSheet,
        Err,
        Bool,
        Int,
        Num,
        Array,
        Func,
        FuncVar,
        Name,
        Ref,
        Area,
        MemArea,
        MemErr,
        MemNoMem,
        MemFunc,
        RefErr,
        AreaErr,
        RefN,
        AreaN,
        MemAreaN,
        /// <summary>
        /// Implicitly 0x2F, the last of the run numbered consecutively from No.
        /// </summary>
        MemNoMemN,
        /// <summary>
        /// The explicit value leaves codes 0x30 to 0x38 without a member. Ref3d through AreaErr3d
        /// then continue consecutively as 0x3A to 0x3D.
        /// </summary>
        NameX = 0x39,
        Ref3d,
        Area3d,
        RefErr3d,
        AreaErr3d
    }
}
