using System.Collections;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// Defines methods to support the creation of a copy of a RTF object.
    /// </summary>
    public interface ICloneable
    {
        object Clone();
    }

    /// <summary>
    /// Fields that take parameters read them from split strings and write them back out as one
    /// string.
    /// </summary>
    internal interface IFieldParameters
    {
        void ReadParameters(string[] ss);
        void WriteParameters(out string s);
    }

    /// <summary>
    /// A container asks the reader whether the current token is an attribute of itself or content
    /// to be added.
    /// </summary>
    internal interface IRtfContainer : IRtfContent
    {
        bool IsAttribure(RtfReader reader);
    }

    /// <summary>
    /// Defines methods to support the management of a collection of elements.
    /// </summary>
    public interface IRtfContent : IEnumerable
    {
        /// <summary>
        /// Gets the current element in the collection.
        /// </summary>
        RtfObject Current { get; }

        /// <summary>
        /// Gets the number of elements contained in the group.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Adds an element to the group.
        /// </summary>
        /// <param name="obj">
        /// The element to add to the group.
        /// </param>
        void Add(RtfObject obj);
    }

    /// <summary>
    /// Exposes a Id propery to support the providing of List Numbering ID.
    /// </summary>
    public interface IRtfList
    {
        /// <summary>
        /// Gets the id of the list to be applied to the paragraph.
        /// </summary>
        int Id { get; }

    }

    /// <summary>
    /// Gives a table-of-contents field that can be read and replaced.
    /// </summary>
    internal interface IRtfTocField
    {
        RtfTocField TocField { get; set; }

    }
}
