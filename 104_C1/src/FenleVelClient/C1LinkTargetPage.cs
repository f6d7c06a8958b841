/*
 * Represents a link target that jumps to a page. It holds a jump kind and a page number, with
 * defaults First and page 1. Both values are saved through native serialization, where the writer
 * receives their defaults, and as XML attributes whose DefaultValue attributes use the same
 * constants.
 */
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
    [DoNotObfuscate]
    internal class C1LinkTargetPage : C1LinkTarget
    {
        /// <summary>
        /// These constants serve three purposes: they initialise the fields, they supply the
        /// DefaultValue attributes, and they are passed to the writer. All three therefore agree.
        /// </summary>
        private const PageJumpTypeEnum kPageJumpTypeDef = PageJumpTypeEnum.First;
        private const int kPageNoDef = 1;

        [XmlAttribute("PageJumpType")]
        [DefaultValue(kPageJumpTypeDef)]
        private PageJumpTypeEnum _pageJumpType = kPageJumpTypeDef;
        [DefaultValue(kPageNoDef)]
        [XmlAttribute("PageNo")]
        private int _pageNo = kPageNoDef;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 1001;
        const int pidPageJumpType = c_pidFirst;
        const int pidPageNo = 1002;

        public C1LinkTargetPage()
            : base()
        {
        }
        /// <summary>
        /// A page number on its own means an absolute jump. For example, new C1LinkTargetPage(5)
        /// gives Absolute with page 5.
        /// </summary>
        public C1LinkTargetPage(int pageNo)
            : this(PageJumpTypeEnum.Absolute, pageNo)
        {
        }
        /// <summary>
        /// Only the jump kind is set here, so _pageNo keeps its default of 1.
        /// </summary>
        public C1LinkTargetPage(PageJumpTypeEnum pageJumpType)
        {
            _pageJumpType = pageJumpType;
        }
        public C1LinkTargetPage(PageJumpTypeEnum pageJumpType, int pageNo)
        {
            _pageJumpType = pageJumpType;
            _pageNo = pageNo;
        }

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // The enum is widened to long for the writer, and its default goes with it. On load,
            // ReadEnum's result is cast back to PageJumpTypeEnum.
            writer.WriteEnumProp(pidPageJumpType, (long)_pageJumpType, (long)kPageJumpTypeDef);
            writer.WriteIntProp(pidPageNo, _pageNo, kPageNoDef);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            int pid = reader.PropId;
            switch (pid)
            {
                case pidPageJumpType:
                    _pageJumpType = (PageJumpTypeEnum)reader.ReadEnum();
                    break;
                case pidPageNo:
                    // If this id is not read, _pageNo keeps its initialised default of 1.
                    _pageNo = reader.ReadInt();
                    break;
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }

        public PageJumpTypeEnum PageJumpType
        {
            get { return _pageJumpType; }
        }

        public int PageNo
        {
            get { return _pageNo; }
        }
    }
}
