using System;
using System.ComponentModel;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class C1LinkTargetPage : C1LinkTarget
	{
		private const PageJumpTypeEnum c_DefaultPageJumpTypeValue = PageJumpTypeEnum.First;

		private const int c_DefaultPageNoValue = 1;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1001;

		private const int c_pidPageJumpType = 1001;

		private const int c_pidPageNo = 1002;

		[DefaultValue(PageJumpTypeEnum.First)]
		[System.Xml.Serialization.XmlAttribute("PageJumpType")]
		private PageJumpTypeEnum _pageJumpType;

		/// <summary>
		/// The initializer matches the default of 1 passed to WriteIntProp. A page number of 1 is
		/// not stored, and a reload keeps this initial value.
		/// </summary>
		[DefaultValue(1)]
		[System.Xml.Serialization.XmlAttribute("PageNo")]
		private int _pageNo = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetPage"/> class.
        /// </summary>
		public C1LinkTargetPage()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetPage"/> class.
        /// </summary>
        /// <param name="pageNo">The page no.</param>
		public C1LinkTargetPage(int pageNo) : this(PageJumpTypeEnum.Absolute, pageNo)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetPage"/> class.
        /// </summary>
        /// <param name="pageJumpType">Type of the page jump.</param>
		public C1LinkTargetPage(PageJumpTypeEnum pageJumpType)
		{
			// Only the jump type is set; _pageNo keeps its initial value of 1.
			_pageJumpType = pageJumpType;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetPage"/> class.
        /// </summary>
        /// <param name="pageJumpType">Type of the page jump.</param>
        /// <param name="pageNo">The page no.</param>
		public C1LinkTargetPage(PageJumpTypeEnum pageJumpType, int pageNo)
		{
			_pageJumpType = pageJumpType;
			_pageNo = pageNo;
		}

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // Values equal to the defaults (First, page 1) are not written. On reload the fields
            // keep their initial values, so those must match these defaults.
            writer.WriteEnumProp(c_pidPageJumpType, (long) _pageJumpType, (long) PageJumpTypeEnum.First);
            writer.WriteIntProp(c_pidPageNo, _pageNo, 1);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidPageJumpType:
                    _pageJumpType = (PageJumpTypeEnum)reader.ReadEnum();
                    break;
                case c_pidPageNo:
                    // Any int read here is stored as is, including zero or negative numbers.
                    _pageNo = reader.ReadInt();
                    break;
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }

		/// <summary>
		/// Gets the type of the page jump.
		/// </summary>
		/// <value>The type of the page jump.</value>
		public PageJumpTypeEnum PageJumpType
		{
			get
			{
				return this._pageJumpType;
			}
		}

		/// <summary>
		/// Gets the page no.
		/// </summary>
		/// <value>The page no.</value>
		public int PageNo
		{
			get
			{
				return this._pageNo;
			}
		}
	}
}
