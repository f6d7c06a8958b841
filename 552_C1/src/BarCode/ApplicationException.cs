/*
 * Base exception for the barcode library's application-side errors; its three constructors only
 * forward to the matching Exception constructors.
 */
using System;
using C1.Xaml.BarCode;

namespace C1.BarCode
{
    /// <summary>
    /// Application端の例外の基底クラス
    /// </summary>
    public class ApplicationException : Exception
    {
        public ApplicationException()
            : base()
        {
        }
        public ApplicationException(string str)
            : base(str)
        {
        }
        public ApplicationException(string str, Exception e)
            : base(str, e)
        {
        }
    }
}
