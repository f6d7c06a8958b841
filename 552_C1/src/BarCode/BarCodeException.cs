/*
 * Exception raised by the barcode code, carrying an EnumErrorCode alongside its message. The
 * internal constructor that takes a code builds the message through the private ErrorMessage
 * struct. ErrorMessage asks Strings.GetError for the text and supplies an "Error_" plus enum-name
 * fallback. The Message property then prefers that text over the base message. The public
 * constructors leave the code at its default 0, which matches no enum member.
 */
using System;
using C1.Xaml.BarCode;

namespace C1.BarCode
{
    /// <summary>
    /// Barcodeの例外クラス
    /// </summary>
    public class BarCodeException : ApplicationException
    {
        /// <summary>
        /// ErrorMessage
        /// </summary>
        internal string m_Message;
        /// <summary>
        /// ErrorCode
        /// </summary>
        internal EnumErrorCode m_ErrorCode;

        #region Exception override
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BarCodeException()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BarCodeException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BarCodeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        #endregion //Exception oveeride

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal BarCodeException(EnumErrorCode code)
            : this()
        {
            this.m_ErrorCode = code;

            // The message is resolved once here and kept in m_Message, so later reads of Message
            // do not look it up again.
            ErrorMessage msg = new ErrorMessage(code);
            this.m_Message = msg.Message;
        }

        /// <summary>
        /// Message
        /// </summary>
        public override string Message
        {
            get
            {
                // m_Message is set only by the code constructor, so exceptions from the public
                // constructors report the message passed to Exception.
                return (this.m_Message == null) ? base.Message : this.m_Message;
            }
        }


        /// <summary>
        /// ErrorCode
        /// </summary>
        public EnumErrorCode ErrorCode
        {
            get
            {
                return this.m_ErrorCode;
            }
        }

        /// <summary>
        /// Error Code
        /// </summary>
        public enum EnumErrorCode
        {

            /// <summary>
            /// 値が設定されていません
            /// </summary>
            NotHaveValue = 1,
            /// <summary>
            /// Bitmapに変換する際、Strideプロパティの値が
            /// エラーを起こしました
            /// </summary>
            ConvertBitmapStrideError,
            /// <summary>
            /// 値が不正です
            /// </summary>
            ValueError,

            /// <summary>
            /// 二進数以外の値が指定されました
            /// </summary>
            BadValue = 5,
            /// <summary>
            /// Members without an initializer continue from the previous value, so TooBigValue
            /// through OverConnection are 6 to 10. The explicit 11, 15, 27 and 28 match that count,
            /// and 4 has no member.
            /// </summary>
            TooBigValue,
            NoMoreGroup,
            ParameterError,
            NoMoreConnection,
            OverConnection,

            Code49GroupNo = 11,
            PDF417ErrorLevel,
            PDF417Col,
            PDF417Row,

            QRCodeModel1Version = 15,
            QRCodeModel2Version,
            QRCodeConnectionNo,
            RSSExpandedStackedCount,
            DataMatrixStructureNumber,
            DataMatrixFileIdentifier,
            InvalidStructureNumberDM,
            MicroPDF417SegmentIndex,
            MicroPDF417SegmentCount,
            MicroPDF417SegmentIndexCount,
            MicroPDF417FileID,
            MicroPDF417CompactionMode,

            IncorrectBrisaren28Selector = 27,

            IncorrectDataLength = 28,
            /// <summary>
            /// A to Lの変換で内部エラー
            /// </summary>
            InternalErrorAtoL = 100,


            /// <summary>
            /// PDF417でコード変換中エラー
            /// </summary>
            InternalErrorPDF417CodeConv = 101,
        }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        private struct ErrorMessage
        {
            /// <summary>
            /// Code
            /// </summary>
            public readonly EnumErrorCode Code;

            /// <summary>
            /// Message
            /// </summary>
            public readonly string Message;


            /// <summary>
            /// for Construct
            /// </summary>
            /// <param name="cd">error code</param>
            public ErrorMessage(EnumErrorCode cd)
            {
                this.Code = cd;
                // The fallback, for example "Error_NotHaveValue", is built from the enum member
                // name and passed to Strings.GetError as its default text.
                this.Message = "Error_" + cd.ToString();


                this.Message = Strings.GetError(cd, this.Message);

            }
        }
    }
}
