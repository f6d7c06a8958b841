using System;

namespace C1.Font.OpenType
{
    /// <summary>
    /// Reads the header from the reader's current position. The four fields are taken one after
    /// another in table order, so reordering the calls would shift every field.
    /// </summary>
    class Header : CFF
    {
        /*  Table 1 Header format
            Type        Name            Description
            Card8       major           Format major version (starting at 1)
            Card8       minor           Format minor version (starting at 0)
            Card8       hdrSize         Header size (bytes)
            OffSize     offSize         Absolute offset (0) size
         */     

        #region ** object model

        private Version Version { get; set; }

        /// <summary>
        /// hdrsize - 4
        /// </summary>
        public byte HeaderSize { get; private set; }

        /// <summary>
        /// 1,2,3,4
        /// </summary>
        private byte OffSize { get; set; }
        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="Header"/> class.
        /// 创建新的对象模型的CFF-Header
        /// </summary>
		public Header() : base(0)
		{
		}
        #endregion

        #region ** override
        /// <summary>
        /// 解析FontSourceReader对象
        /// </summary>
        /// <param name="reader">待解析reader</param>
		public override void Parser(FontSourceReader reader)
		{
            // Ver 
            byte major = reader.GetCard8(); // 应该为1
            byte minor = reader.GetCard8(); // 应该为0
            // Both bytes widen to non-negative ints, so this constructor accepts any pair read;
            // major 1 and minor 0 give 1.0.
            Version = new Version(major, minor);

            // HeaderSize
            HeaderSize = reader.GetCard8(); // 4

            // 获得OffSize
            OffSize = reader.GetOffSize();
        }
        #endregion
    }
}
