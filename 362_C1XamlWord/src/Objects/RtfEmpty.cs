using System.IO;
using System.Xml;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// Null-object placeholder: it reports IsEmpty as true, and every read and write does nothing.
    /// </summary>
    public class RtfEmpty : RtfObject
    {
        public override bool IsEmpty
        {
            get
            {
                return true;
            }
        }

        internal override void Read(RtfReader reader)
        {
        }

        internal override void Write(RtfWriter writer)
        {
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
        }

        /// <summary>
        /// Returns an empty string so an empty object adds nothing to concatenated text.
        /// </summary>
        public override string ToString()
        {
            return string.Empty;
        }
    }
}
