using System;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.Runtime;
using SmartAssembly.Attributes;
using C1.FenleVelClient.Scripting;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Determines the reference device display or printer resolution by which to calculate physical sizes.
    /// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum MeasurementDeviceEnum
    {
        /// <summary>
        /// Printer resolution.
        /// </summary>
		Printer,
        /// <summary>
        /// Display device.
        /// </summary>
		Screen,
    }

	/// <summary>
	/// Horizontal alignment enumeration.
	/// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum AlignHorzEnum
	{
		/// <summary>
		/// Aligned on the left edge.
		/// </summary>
        Left,
		/// <summary>
		/// Aligned at center.
		/// </summary>
        Center,
		/// <summary>
		/// Aligned on the right edge.
		/// </summary>
        Right,
		/// <summary>
		/// Justified: for paragraphs, means words are aligned on left and right margins
		/// by adjusting space width between words, except the last line of the paragraph: it's
		/// aligned on the left margin; for frames, means all text lines are aligned on left
		/// and right margins (no space adjustment performed: there may be some space on the
		/// right margin).
		/// </summary>
        Justify,
		/// <summary>
		/// Justified by characters: text is aligned on left and right margin by adjusting
		/// space between all adjacent symbols (including those belonging to one word); if
		/// paragraph ends with new line, the last line of the paragraph is aligned
		/// like Left alignment.
		/// </summary>
        JustifyChars
	}

	/// <summary>
	/// Vertical alignment enumeration.
	/// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum AlignVertEnum
	{
		/// <summary>
		/// Aligned on top.
		/// </summary>
        Top,
		/// <summary>
		/// Aligned at center.
		/// </summary>
        Center,
		/// <summary>
		/// Aligned at bottom.
		/// </summary>
        Bottom,
		/// <summary>
		/// Justified: for frames, means all text lines are aligned on top and bottom
		/// margins by adjusting space between lines (doesn't work in paragraphs)
		/// </summary>
        Justify,
		/// <summary>
		/// Justified: not supported
		/// </summary>
        JustifyChars
	}
    /// <summary>
    /// Border appearance mode.
    /// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum BordersSplitMode
	{
		/// <summary>
		/// Border is the same on all four sides.
		/// </summary>
        None,
		/// <summary>
		/// Borders are different on four sides, but their angles are square shaped.
		/// </summary>
        Square,
		/// <summary>
		/// Borders are different on four sides and their angles are round shaped.
		/// </summary>
        Round
	}

	/// <summary>
	/// Type of object which stops textrange enumeration at the point where this
	/// object rests.
	/// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum BreakEnum
	{
		/// <summary>
		/// Not a breakpoint.
		/// </summary>
        None,
		/// <summary>
		/// Page break - textrange enumeration stop point.
		/// </summary>
        Page,
		/// <summary>
		/// Break to next column - textrange enumeration stop point.
		/// </summary>
        Column,
		/// <summary>
		/// Break to next line - textrange enumeration stop point.
		/// </summary>
        Line
	}

	/// <summary>
	/// Hyperlinked state.
	/// </summary>
    [DoNotObfuscateType()]
    [Flags()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum C1HyperlinkStateEnum
	{
        /// <summary>
        /// Normal state.
        /// </summary>
		Normal = 0x00, 
        /// <summary>
        /// Selected previously state.
        /// </summary>
		Visited = 0x01, 
        /// <summary>
        /// Mouse hovering.
        /// </summary>
        Hover = 0x02,
        /// <summary>
        /// Mouse pressed down.
        /// </summary>
		Active = 0x04
	}

	/// <summary>
	/// Behavior when splitting cells that have been previously
	/// merged.
	/// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum CellSplitBehaviorEnum
	{
		/// <summary>
		/// Splitting a merged cell creates fresh new cells.
		/// </summary>
        Split,
		/// <summary>
		/// Splitting a merged cell propagates the properties
		/// of the origin anchor cell to each one of the subdivisions.
		/// </summary>
        Copy,
		/// <summary>
		/// Splitting a merged cell restores the original set of properties
		/// of each cell in the merge region it previously spanned.
		/// </summary>
        Cut
	}

	/// <summary>
	/// Defines a single-dimension area or position of a cell, excluding cell
	/// frame (border and offset area).
	/// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal enum DimensionEnum
	{
        /// <summary>
        /// Default is the first member and so has the value 0, which means an unassigned
        /// DimensionEnum field reads as Default, not Left. The other members count up implicitly
        /// from Left 1 to Height 6, so inserting a member shifts the value of every member after
        /// it.
        /// </summary>
        Default,
		/// <summary>
		/// Left side position of cell.
		/// </summary>
        Left,
		/// <summary>
		/// Top side position of cell.
		/// </summary>
        Top,
		/// <summary>
		/// Right side position of cell.
		/// </summary>
        Right,
		/// <summary>
		/// Bottom side position of cell.
		/// </summary>
        Bottom,
		/// <summary>
		/// Width of cell.
		/// </summary>
        Width,
		/// <summary>
		/// Height of cell.
		/// </summary>
        Height
	}

	/// <summary>
	/// Defines vertical or horizontal growth of cells that depends on their contents.
	/// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum FlowAlignEnum
	{
		/// <summary>
		/// Default is pinned to 0, so an unset FlowAlignEnum reads as Default rather than as a
		/// growth direction. Near, Center and Far have explicit values 1 to 3, which stay fixed if
		/// members are added elsewhere in the list.
		/// </summary>
		Default = 0,
		/// <summary>
		/// Cells grow toward up if they are vertically oriented and
		/// toward left if horizontally, if other cells are in the way.
		/// </summary>
        Near = 1,
		/// <summary>
		/// Cells grow in both vertical and horizontal directions, toward both
		/// sides, if other cells are in the way.
		/// </summary>
		Center = 2,
		/// <summary>
		/// Cells grow toward down if they are vertically oriented and
		/// toward right if horizontally, if other cells are in the way.
		/// </summary>
        Far = 3
	}

	/// <summary>
	/// Image horizontal alignment enumeration.
	/// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum ImageAlignHorzEnum
    {
		/// <summary>
		/// Aligned on the left edge.
		/// </summary>
        Left = 0,
		/// <summary>
		/// Aligned at center.
		/// </summary>
        Center = 1, 
		/// <summary>
		/// Aligned on the right edge.
		/// </summary>
        Right = 2, 
    }

	/// <summary>
	/// Image Vertical alignment enumeration.
	/// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum ImageAlignVertEnum
    {
		/// <summary>
		/// Aligned on top.
		/// </summary>
        Top = 0,
		/// <summary>
		/// Aligned at center.
		/// </summary>
        Center = 1, 
		/// <summary>
		/// Aligned at bottom.
		/// </summary>
        Bottom = 2, 
    }

	/// <summary>
	/// Document file format.
	/// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum BeldaTorFormatEnum
	{
		/// <summary>
		/// File in xml.
		/// </summary>
        C1d,
		/// <summary>
		/// File in compressed format.
		/// </summary>
        C1db
	}

	/// <summary>
	/// Structure to indicate all fields of Info that might be used.
	/// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [Flags()]
    internal enum DocumentInfoFields
	{
        /// <summary>
        /// None.
        /// </summary>
		None = 0,
        /// <summary>
        /// Title.
        /// </summary>
		Title = 0x0001,
        /// <summary>
        /// Author.
        /// </summary>
		Author = 0x0002,
        /// <summary>
        /// Operator.
        /// </summary>
		Operator = 0x0004,
        /// <summary>
        /// Manager.
        /// </summary>
		Manager = 0x0008,
        /// <summary>
        /// Company.
        /// </summary>
		Company = 0x0010,
        /// <summary>
        /// Subject.
        /// </summary>
		Subject = 0x0020,
        /// <summary>
        /// Comment.
        /// </summary>
		Comment = 0x0040,
        /// <summary>
        /// Creation Time.
        /// </summary>
		CreationTime = 0x0080,
        /// <summary>
        /// Revision time.
        /// </summary>
		RevisionTime = 0x0100,
        /// <summary>
        /// Creator.
        /// </summary>
		Creator = 0x0200,
        /// <summary>
        /// Keywords.
        /// </summary>
		Keywords = 0x0400,
        /// <summary>
        /// Producer.
        /// </summary>
		Producer = 0x0800,
        /// <summary>
        /// All.
        /// </summary>
		All = 0x0FFF
	}

	/// <summary>
	/// Type of collection change.
	/// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum EventCollectionChangeTypeEnum
	{
        /// <summary>
        /// New event handler was added to collection.
        /// </summary>
		InsertItem,
        /// <summary>
        /// Event handler changed.
        /// </summary>
		SetItem,
        /// <summary>
        /// Event handler was removed from collection.
        /// </summary>
		DeleteItem,
        /// <summary>
        /// Completely cleared.
        /// </summary>
		Reset
	}

	/// <summary>
	/// Document' busy state kinds.
	/// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum BusyStateEnum
	{
		/// <summary>
		/// Document is ready for some operation.
		/// </summary>
        Ready,
		/// <summary>
		/// Document is being generated.
		/// </summary>
        Generating,
		/// <summary>
		/// Document is being saved.
		/// </summary>
        Saving,
		/// <summary>
		/// Document is being loaded.
		/// </summary>
        Loading
	}

	/// <summary>
	/// How the document gets created.
	/// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum DocumentCreationMode
	{
		/// <summary>
		/// How the document was created is unknown.
		/// </summary>
        Unknown,
		/// <summary>
		/// Document is generated.
		/// </summary>
        Generate,
		/// <summary>
		/// Document is created between start and end of document calls.
		/// </summary>
        StartEndDoc
	}

	/// <summary>
	/// From which source the document was generated.
	/// </summary>
    [DoNotObfuscateType()]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum DocumentOriginEnum
	{
		/// <summary>
		/// C1PrintDocument itself.
		/// </summary>
        C1PrintDocument,
		/// <summary>
		/// TalleRen.
		/// </summary>
        TalleRen,
		/// <summary>
		/// Imported TalleRen.
		/// </summary>
        ImportedTalleRen,
		/// <summary>
		/// Imported RDL.
		/// </summary>
        ImportedRdl
	}
}
