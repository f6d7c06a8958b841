using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using System.Windows.Forms;
using C1.FenleVelClient.Scripting;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	#region Enums

	/// <summary>
	/// Defines align of an image horizontally.
	/// </summary>
	[DoNotObfuscateType]
	internal enum ImageAlignHorzEnum
	{
		/// <summary>
		/// Left alignment.
		/// </summary>
		Left,

		/// <summary>
		/// Center alignment.
		/// </summary>
		Center,

		/// <summary>
		/// Right alignment.
		/// </summary>
		Right,
	}

	/// <summary>
	/// Defines align of an image vertically.
	/// </summary>
	[DoNotObfuscateType]
	internal enum ImageAlignVertEnum
	{
		/// <summary>
		/// Top alignment.
		/// </summary>
		Top,

		/// <summary>
		/// Center alignment.
		/// </summary>
		Center,

		/// <summary>
		/// Bottom alignment.
		/// </summary>
		Bottom,
	}


	#region AlignHorzEnum/AlignVertEnum

	/// <summary>
	/// Defines horizontal alignment of contents.
	/// </summary>
	[DoNotObfuscateType]
	internal enum AlignHorzEnum
	{
		/// <summary>
		/// Contents are left aligned.
		/// </summary>
		Left,

		/// <summary>
		/// Contents are center aligned.
		/// </summary>
		Center,

		/// <summary>
		/// Contents are right aligned.
		/// </summary>
		Right,

		/// <summary>
		/// Contents are justified.
		/// </summary>
		Justify,

		/// <summary>
		/// Contents are justified by chars.
		/// </summary>
		JustifyChars,
	}

	/// <summary>
	/// Defines vertical alignment of contents.
	/// </summary>
	[DoNotObfuscateType]
	internal enum AlignVertEnum
	{
		/// <summary>
		/// Contents are aligned to top.
		/// </summary>
		Top,

		/// <summary>
		/// Contents are center aligned.
		/// </summary>
		Center,

		/// <summary>
		/// Contents are aligned to bottom.
		/// </summary>
		Bottom,

		/// <summary>
		/// Contents are justified.
		/// </summary>
		Justify,

		/// <summary>
		/// Contents are justified by chars.
		/// </summary>
		JustifyChars,
	}
	#endregion

	#region BordersSplitMode

	/// <summary>
	/// Spacifies split mode of borders.
	/// </summary>
	[DoNotObfuscateType]
	internal enum BordersSplitMode
	{
		/// <summary>
		/// Borders are split to None.
		/// </summary>
		None,

		/// <summary>
		/// Borders are split normally.
		/// </summary>
		Square,

		/// <summary>
		/// Borders get rounded on split.
		/// </summary>
		Round,
	}
	#endregion

	#region BreakEnum

	/// <summary>
	/// Specifies the way how break works.
	/// </summary>
	[DoNotObfuscateType]
	internal enum BreakEnum
	{
		/// <summary>
		/// No break.
		/// </summary>
		None,

		/// <summary>
		/// Page break.
		/// </summary>
		Page,

		/// <summary>
		/// Column break.
		/// </summary>
		Column,

		/// <summary>
		/// Line break.
		/// </summary>
		Line,
	}
	#endregion

	#region BeldaTorFormatEnum

	/// <summary>
	/// Specifies format of a document saved.
	/// </summary>
	[DoNotObfuscateType]
	internal enum BeldaTorFormatEnum
	{
		/// <summary>
		/// The structure is saved as a whole, so does data in document fields, images resources, etc.
		/// </summary>
		C1d,

		/// <summary>
		/// The structure is saved as a whole but the images are placed separately in the "Images" folder
		/// </summary>
		C1db,
	}
	#endregion

	#region PageBreakBehaviorEnum

	/// <summary>
	/// Specifies how pages can be broken
	/// on some element (TableRow).
	/// </summary>
	[DoNotObfuscateType]
	internal enum PageBreakBehaviorEnum
	{
		/// <summary>
		/// Default behavior: pages can't be broken inside.
		/// </summary>
		Default,
		/// <summary>
		/// The soft page break can be inserted before this element:
		/// pages can be broken inside the parent element.
		/// </summary>
		MustBreak,
		/// <summary>
		/// The soft page break can be inserted before this element:
		/// pages can be broken inside the parent element.
		/// The page break MAY but may NOT occur IF the previos page
		/// has empty space.
		/// </summary>
		PreferredBreak,
		/// <summary>
		/// Obsolete, use PreferredBreak instead.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Obsolete("Use PreferredBreak instead")]
		PrefferedBreak = PreferredBreak,
		/// <summary>
		/// No row can be broken inside; the page should be broken before this element
		/// (hard break) or after this element (soft break).
		/// </summary>
		NoBreak,
	}
	#endregion

	#region DocumentOriginEnum

	/// <summary>
	/// Defnes the document origin.
	/// </summary>
	[DoNotObfuscateType]
	internal enum DocumentOriginEnum
	{
		/// <summary>
		/// The document is C1PrintDocument.
		/// </summary>
		C1PrintDocument,

		/// <summary>
		/// The document was exported from TalleRen.
		/// </summary>
		TalleRen,

		/// <summary>
		/// The document was imported from TalleRen and saved as BeldaTor by documenter.
		/// </summary>
		ImportedTalleRen,

		/// <summary>
		/// The document was imported from RDL file.
		/// </summary>
		ImportedRdl,
	}
	#endregion

	#region DocumentInfoFields

	/// <summary>
	/// Specifies the document info fields.
	/// </summary>
	[DoNotObfuscateType]
	[Flags]
	internal enum DocumentInfoFields
	{
		/// <summary>
		/// No info fields are used.
		/// </summary>
		None = 0,
		/// <summary>
		/// Title is used.
		/// </summary>
		Title = 0x1,

		/// <summary>
		/// Author is used.
		/// </summary>
		Author = 0x2,

		/// <summary>
		/// Operator is used.
		/// </summary>
		Operator = 0x4,

		/// <summary>
		/// Manager is used.
		/// </summary>
		Manager = 0x8,

		/// <summary>
		/// Company is used.
		/// </summary>
		Company = 0x10,

		/// <summary>
		/// Subject is used.
		/// </summary>
		Subject = 0x20,

		/// <summary>
		/// Comment is used.
		/// </summary>
		Comment = 0x40,

		/// <summary>
		/// CreationTime is used.
		/// </summary>
		CreationTime = 0x80,

		/// <summary>
		/// RevisionTime is used.
		/// </summary>
		RevisionTime = 0x100,

		/// <summary>
		/// Creator is used.
		/// </summary>
		Creator = 0x200,

		/// <summary>
		/// Keywords is used.
		/// </summary>
		Keywords = 0x400,

		/// <summary>
		/// Producer is used.
		/// </summary>
		Producer = 0x800,

		/// <summary>
		/// All fields are used.
		/// </summary>
		All = 15 + 0xff0,
	}
	#endregion

	#region BusyStateEnum

	/// <summary>
	/// Defines state of component (should be deprecated soon).
	/// </summary>
	[DoNotObfuscateType]
	internal enum BusyStateEnum
	{
		/// <summary>
		/// Component is ready.
		/// </summary>
		Ready,

		/// <summary>
		/// Component is in generating state.
		/// </summary>
		Generating,

		/// <summary>
		/// Component is in saving state.
		/// </summary>
		Saving,

		/// <summary>
		/// Component is in loading state.
		/// </summary>
		Loading,
	}
	#endregion

	#region C1HyperlinkStateEnum

	/// <summary>
	/// Defines hyperlink state.
	/// </summary>
	[Flags]
	[DoNotObfuscateType]
	internal enum C1HyperlinkStateEnum
	{
		/// <summary>
		/// The normal state.
		/// </summary>
		Normal			= 0,

		/// <summary>
		/// The state is "visited".
		/// </summary>
		Visited			= 1,

		/// <summary>
		/// Mouse cursor hovers the hyperlink.
		/// </summary>
		Hover			= 2,

		/// <summary>
		/// The state is "active".
		/// </summary>
		Active			= 4,
	}
	#endregion

	#region CellSplitBehaviorEnum

	/// <summary>
	/// Specifies behavior of a cell on split. Not supported.
	/// </summary>
	[DoNotObfuscateType]
	internal enum CellSplitBehaviorEnum
	{
		/// <summary>
		/// The cell is split normally.
		/// </summary>
		Split,

		/// <summary>
		/// The cell is copied.
		/// </summary>
		Copy,

		/// <summary>
		/// The cell is to be removed from the source table.
		/// </summary>
		Cut,
	}

	#endregion

	#region EventCollectionChangeTypeEnum

	/// <summary>
	/// Specified kind of modification that caused the CollectionChange event.
	/// </summary>
	[DoNotObfuscateType]
	internal enum EventCollectionChangeTypeEnum
	{
		/// <summary>
		/// An element has been inserted.
		/// </summary>
		InsertItem,

		/// <summary>
		/// An element has been replaced.
		/// </summary>
		SetItem,

		/// <summary>
		/// An element has been deleted.
		/// </summary>
		DeleteItem,

		/// <summary>
		/// The collection changed as a whole, not at a single index.
		/// </summary>
		Reset,
	}
	#endregion

	/// <summary>
	/// Default is 0, so an uninitialized value means "no specific dimension". The sides and sizes
	/// follow as 1 through 6.
	/// </summary>
	[DoNotObfuscateType]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal enum DimensionEnum
	{
		Default			= 0,

		Left,

		Top,

		Right,

		Bottom,

		Width,

		Height,
	}

	#region DocumentCreationMode

	/// <summary>
	/// Unknown is 0 and is the value of an unset field.
	/// </summary>
	[DoNotObfuscateType]
	internal enum DocumentCreationMode
	{
		Unknown,

		Generate,

		StartEndDoc,
	}
	#endregion

	#region FlowAlignEnum

	/// <summary>
	/// Default is 0 and is distinct from Near, so "not specified" can be told apart from an
	/// explicit near alignment.
	/// </summary>
	[DoNotObfuscateType]
	internal enum FlowAlignEnum
	{
		Default,

		Near,

		Center,

		Far,
    }
	#endregion

	#region PageDirectionEnum

	/// <summary>
	/// Default is 0 and is distinct from both explicit directions.
	/// </summary>
	[DoNotObfuscateType]
	internal enum PageDirectionEnum
	{
		Default,

		Vertical,

		Horizontal,
    }
	#endregion

	#region MeasurementDeviceEnum

	/// <summary>
	/// Printer is 0 and is the value when nothing is set.
	/// </summary>
	[DoNotObfuscateType]
	internal enum MeasurementDeviceEnum
	{
		Printer,

		Screen,
    }
	#endregion

	#endregion Enums

	#region IImageAlign interface

	/// <summary>
	/// Each setting has a value, a Reset method and a Has flag, and the Has flag tells an
	/// explicitly set value from an inherited one. The Expr strings hold the same settings as
	/// expressions for XML.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DoNotObfuscateType]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	internal interface IImageAlign
	{
		ImageAlignHorzEnum AlignHorz { get; set; }
		void ResetAlignHorz();
		bool HasAlignHorz { get; }
		ImageAlignVertEnum AlignVert { get; set; }
		void ResetAlignVert();
		bool HasAlignVert { get; }
		bool StretchHorz { get; set; }
		void ResetStretchHorz();
		bool HasStretchHorz { get; }
		bool StretchVert { get; set; }
		void ResetStretchVert();
		bool HasStretchVert { get; }
		bool KeepAspectRatio { get; set; }
		void ResetKeepAspectRatio();
		bool HasKeepAspectRatio { get; }
		bool TileHorz { get; set; }
		void ResetTileHorz();
		bool HasTileHorz { get; }
		bool TileVert { get; set; }
		void ResetTileVert();
		bool HasTileVert { get; }
		bool BestFit { get; set; }
		void ResetAll();

		// Xml expression support
		string AlignHorzExpr { get; set; }
		string AlignVertExpr { get; set; }
		string StretchHorzExpr { get; set; }
		string StretchVertExpr { get; set; }
		string KeepAspectRatioExpr { get; set; }
		string TileHorzExpr { get; set; }
		string TileVertExpr { get; set; }
	}
	#endregion

	#region IStyleOwner interface

	/// <summary>
	/// Style values are resolved either through the owner chain (ambient) or locally (non-ambient).
	/// AmbientParent is null at the root of the chain.
	/// </summary>
	[DoNotObfuscateType]
	internal interface IStyleOwner
	{
		object GetAmbientPropValue(int propKey, IScriptContext context);
		object GetNonAmbientPropValue(int propKey, IScriptContext context);

		IStyleOwner AmbientParent { get;}
		bool HasStyle { get;}
		Style Style { get;}
		Dictionary Dictionary { get;}
		object GetProp(int propKey, IScriptContext context);
	}
	#endregion

	#region IShadow interface

	/// <summary>
	/// Same Value, Reset and Has pattern as IImageAlign, with Expr strings for XML expressions.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DoNotObfuscateType]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	internal interface IShadow
	{
		float Transparency { get; set; }
		void ResetTransparency();
		bool HasTransparency { get; }
		float Size { get; set; }
		void ResetSize();
		bool HasSize { get; }
		Unit Distance { get; set; }
		void ResetDistance();
		bool HasDistance { get; }
		float Angle { get; set; }
		void ResetAngle();
		bool HasAngle { get; }
		Color Color { get; set; }
		void ResetColor();
		bool HasColor { get; }
		void ResetAll();

		// Xml expression support
		string TransparencyExpr { get; set; }
		string SizeExpr { get; set; }
		string DistanceExpr { get; set; }
		string AngleExpr { get; set; }
		string ColorExpr { get; set; }
	}
	#endregion

	#region IOffsets interface

	/// <summary>
	/// All is write-only because the four sides may differ, so there is no single value to read
	/// back.
	/// </summary>
	[DoNotObfuscateType]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IOffsets
	{
		Unit Left { get; set; }
		void ResetLeft();
		bool HasLeft { get; }
		Unit Top { get; set; }
		void ResetTop();
		bool HasTop { get; }
		Unit Right { get; set; }
		void ResetRight();
		bool HasRight { get; }
		Unit Bottom { get; set; }
		void ResetBottom();
		bool HasBottom { get; }
		Unit All { set; }
		void ResetAll();

		// Xml expression support
		string LeftExpr { get; set; }
		string TopExpr { get; set; }
		string RightExpr { get; set; }
		string BottomExpr { get; set; }
	}
	#endregion

	#region IGridLines interface

	/// <summary>
	/// Vert and Horz are the inner lines, separate from the four outer edges. All sets every line
	/// at once.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[DoNotObfuscateType]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IGridLines
	{
		LineDef Left { get; set; }
		void ResetLeft();
		bool HasLeft { get; }
		LineDef Top { get; set; }
		void ResetTop();
		bool HasTop { get; }
		LineDef Right { get; set; }
		void ResetRight();
		bool HasRight { get; }
		LineDef Bottom { get; set; }
		void ResetBottom();
		bool HasBottom { get; }
		LineDef Vert { get; set; }
		void ResetVert();
		bool HasVert { get; }
		LineDef Horz { get; set; }
		void ResetHorz();
		bool HasHorz { get; }
		LineDef All { set; }
		void ResetAll();

		// Xml expression support
		string LeftExpr { get; set; }
		string TopExpr { get; set; }
		string RightExpr { get; set; }
		string BottomExpr { get; set; }
		string VertExpr { get; set; }
		string HorzExpr { get; set; }
	}
	#endregion

	#region IBorders interface

	/// <summary>
	/// IsRound reports whether the corner radii produce rounded borders.
	/// </summary>
	[DoNotObfuscateType]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IBorders
	{
		LineDef Left { get; set; }
		void ResetLeft();
		bool HasLeft { get; }
		LineDef Top { get; set; }
		void ResetTop();
		bool HasTop { get; }
		LineDef Right { get; set; }
		void ResetRight();
		bool HasRight { get; }
		LineDef Bottom { get; set; }
		void ResetBottom();
		bool HasBottom { get; }
		Unit RadiusX { get; set; }
		void ResetRadiusX();
		bool HasRadiusX { get; }
		Unit RadiusY { get; set; }
		void ResetRadiusY();
		bool HasRadiusY { get; }
		void ResetAll();
		LineDef All { set; }
		bool IsRound { get; }

		// Xml expression support
		string LeftExpr { get; set; }
		string TopExpr { get; set; }
		string RightExpr { get; set; }
		string BottomExpr { get; set; }
		string RadiusXExpr { get; set; }
		string RadiusYExpr { get; set; }
	}
	#endregion

	#region ICollectionOwner interface

	/// <summary>
	/// Each change has a before and an after call. The before call runs while the collection still
	/// holds the old state.
	/// </summary>
	[DoNotObfuscate]
	internal interface ICollectionOwner
	{
		void OnClear(object sender);
		void OnClearComplete(object sender);
		void OnInsert(object sender, int index, object item);
		void OnInsertComplete(object sender, int index, object item);
		void OnRemove(object sender, int index, object item);
		void OnRemoveComplete(object sender, int index, object item);
		void OnSet(object sender, int index, object oldValue, object newValue);
		void OnSetComplete(object sender, int index, object oldValue, object newValue);
	}
	#endregion

	#region IOwnedCollectionItem interface

	/// <summary>
	/// Owner is settable so that an item can be reattached when it moves between collections.
	/// </summary>
	[DoNotObfuscate]
	internal interface IOwnedCollectionItem
	{
		object Owner { get; set;}
	}
	#endregion

	#region IDictionaryItemLinkOwner interface

	[DoNotObfuscate]
	internal interface IDictionaryItemLinkOwner
	{
		Dictionary Dictionary { get; }
	}
	#endregion

	#region IRenderObjectContainer

	/// <summary>
	/// The indexer runs from 0 to RenderObjectCount - 1. CheckRenderObjectName validates a new name
	/// against the other objects in the container.
	/// </summary>
	internal interface IRenderObjectContainer
	{
		RenderObject RenderObject { get; }
		int RenderObjectCount { get; }
		RenderObject this[int index] { get; }
		int IndexOfRenderObject(RenderObject ro);
		void CheckRenderObjectName(RenderObject ro, string newName);
	}
	#endregion

	[DoNotObfuscate]
	internal delegate void EventCollectionChangeEventHandler(object sender, EventCollectionChangeEventArgs e);

	#region IC1Printable/IC1FormatVersionProvider

	/// <summary>
	/// The printable content comes in two forms, a rendered image and a serialized tree stream.
	/// </summary>
	internal interface IC1Printable
	{
		Image C1PrintableGetImage();
		Stream C1PrintableGetTree();
	}

	/// <summary>
	/// Hidden from the editor because it exists for serialization, not for users.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IC1FormatVersionProvider
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		C1FormatVersion GetFormatVersion();
	}
	#endregion

	#region LongOperationEventHandler

	internal delegate void LongOperationEventHandler(object sender, LongOperationEventArgs e);
	#endregion
}
