using System.Xml;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
{
#elif ELBELIO
namespace C1.ElbeLio.Objects
{
#else
namespace C1.C1Rtf.Objects
{
#endif
    /// <summary>The class represents an Footer RTF object. 
    /// The collection accepts text and advanced text objects (one line as paragraph).
    /// <example>
    /// <code lang="RTF">
    /// {\footer At least text footer string}
    ///</code>
    /// </example>
    /// <seealso cref="RtfObject"/>
    /// </summary>
    public class RtfFooter : RtfHeaderFooter
    {
        internal RtfFooter(RtfObject owner)
            : base(owner)
        { }

        /// <summary>
        /// Wraps the shared content in a {\footer ...} group.
        /// </summary>
        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("footer");
            base.Write(writer);
            writer.WriteEndGroup();
        }
        internal override void Read(XmlReader reader)
        { }
        internal override void Write(XmlWriter writer)
        { }
    }

}
