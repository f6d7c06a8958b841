/*
 * Declares the constants, enumerations, plain value structs, delegates and interfaces that other
 * parts of the library compile against. Apart from constant strings, it holds no executable logic.
 * The internal enums and structs outside any namespace connect through their field types: for
 * example, LicenseRecord uses FlagKind and BorderStyleKind, and the two figure-building interfaces
 * take the structs declared beside them. The public types under C1.Framework, C1.Win and the
 * accessibility namespaces are contracts for elements, drop-down hosts, views, embedded editors
 * and UI Automation providers, which implementing classes fill in. Many enums give explicit
 * numeric values, so any stored or cast integer depends on those values staying unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

/// <summary>
/// The two attributes hide this class from IntelliSense and from property grids. Because its
/// members are const, their values are copied into every assembly that references them when it is
/// compiled, so changing a value only takes effect after those callers are recompiled.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
[Browsable(false)]
internal static class ProductInfo
{
	public const string ProductNamespace = "C1.Win";
	public const string ProductTitle = "Basic Library for .NET";
}

/// <summary>
/// These are const as well, so the same rule holds: a referencing assembly keeps the old text until
/// it is rebuilt.
/// </summary>
internal static class CompanyInfo
{
	public const string CompanyName = "SOLDENIX inc.";
	public const string ProductName = "VelteNor Studio for WinForms";
	public const string CopyrightNotice = "\u00A9\uFE0F SOLDENIX inc. All rights reserved.";
}

/// <summary>
/// FullVersion and ProductVersion are literals, not computed. MajorMinor followed by VersionSuffix
/// concatenates to the same string, but editing either part leaves the two public constants
/// unchanged, so all four must be kept in step by hand.
/// </summary>
internal static class VersionInfo
{
	private const string VersionSuffix = ".20261.796";
	private const string MajorMinor = "4.8";
	internal const string FullVersion = "4.8.20261.796";
	internal const string ProductVersion = "4.8.20261.796";
}

/// <summary>
/// The values are powers of two so they can be combined. The page-break bits (1, 2) and the
/// storage-state bits (4, 8, 16) do not overlap, so one value can carry both kinds; for example,
/// PageBreakAfter | Modified is 18.
/// </summary>
[Flags]
internal enum ContentFlags
{
	None = 0,
	PageBreakBefore = 1,
	PageBreakAfter = 2,
	// the state of a localized string value in the localizer's storage: read from a file, made new, changed
	Loaded = 4,
	Created = 8,
	Modified = 16
}

/// <summary>
/// Values are implicit and follow declaration order, Text2 = 0 through Image2 = 7. Inserting or
/// reordering a member renumbers every member after it.
/// </summary>
internal enum ActionKind
{
	Text2,
	Password,
	Radio,
	Checkbox,
	Hidden,
	Submit,
	Reset,
	Image2
}

/// <summary>
/// Implicit values again, from None2 = 0 to Image = 9, so declaration order fixes the numbers.
/// </summary>
internal enum ComponentState
{
	None2,
	Decimal,
	LowerAlpha,
	UpperAlpha,
	LowerRoman,
	UpperRoman,
	Disc,
	Circle,
	Square,
	Image
}

/// <summary>
/// The unit of a CssLength (px, pt, %, pc, in, mm, cm, em, ex).
/// </summary>
internal enum ImageKind
{
	Relative = 1,
	Point = 2,
	Percent = 3,
	Pica = 4,
	Inch = 5,
	MM = 6,
	CM = 7,
	EM = 8,
	EX = 9
}

/// <summary>
/// Values are implicit from 0, and in most names the digits track the value: Code0 and Code2..Code9
/// are 0 and 2..9 with Brisaren at 1, Brisaren0..Brisaren9 are 10..19, Code20..Code99 are 20..99,
/// and Brisaren00..Brisaren15 are 100..115 (for example, Brisaren07 is 107). Adding or removing any
/// member shifts every later value.
/// </summary>
internal enum ResourceCode
{
	Code0,
	Brisaren,
	Code2,
	Code3,
	Code4,
	Code5,
	Code6,
	Code7,
	Code8,
	Code9,
	Brisaren0,
	Brisaren1,
	Brisaren2,
	Brisaren3,
	Brisaren4,
	Brisaren5,
	Brisaren6,
	Brisaren7,
	Brisaren8,
	Brisaren9,
	Code20,
	Code21,
	Code22,
	Code23,
	Code24,
	Code25,
	Code26,
	Code27,
	Code28,
	Code29,
	Code30,
	Code31,
	Code32,
	Code33,
	Code34,
	Code35,
	Code36,
	Code37,
	Code38,
	Code39,
	Code40,
	Code41,
	Code42,
	Code43,
	Code44,
	Code45,
	Code46,
	Code47,
	Code48,
	Code49,
	Code50,
	Code51,
	Code52,
	Code53,
	Code54,
	Code55,
	Code56,
	Code57,
	Code58,
	Code59,
	Code60,
	Code61,
	Code62,
	Code63,
	Code64,
	Code65,
	Code66,
	Code67,
	Code68,
	Code69,
	Code70,
	Code71,
	Code72,
	Code73,
	Code74,
	Code75,
	Code76,
	Code77,
	Code78,
	Code79,
	Code80,
	Code81,
	Code82,
	Code83,
	Code84,
	Code85,
	Code86,
	Code87,
	Code88,
	Code89,
	Code90,
	Code91,
	Code92,
	Code93,
	Code94,
	Code95,
	Code96,
	Code97,
	Code98,
	Code99,
	Brisaren00,
	Brisaren01,
	Brisaren02,
	Brisaren03,
	Brisaren04,
	Brisaren05,
	Brisaren06,
	Brisaren07,
	Brisaren08,
	Brisaren09,
	Brisaren10,
	Brisaren11,
	Brisaren12,
	Brisaren13,
	Brisaren14,
	Brisaren15
}

internal enum DockMode
{
	None = 0,
	Top = 1,
	Bottom = 2,
	Fill = 3,
	// how ElementPrintDocument fits an element on the page: to the page width, or never scaled
	FitWidth = 4,
	NeverScale = 5
}

/// <summary>
/// Which piece of a wrapped inline span an element is; the border sides between pieces are left out.
/// </summary>
internal enum ZoomMode
{
	None = 0,
	First = 1,
	Middle = 2,
	Last = 3
}

/// <summary>
/// LayoutMode.Aliased is 3 while TextMode.Aliased is 1, so casting one enum to the other by number
/// does not map members of the same name.
/// </summary>
internal enum LayoutMode
{
	Default = 0,
	ClearType = 1,
	Grayscale = 2,
	Aliased = 3
}

internal enum TextMode
{
	PerPrimitive = 0,
	Aliased = 1
}

internal enum BorderStyleKind
{
	Small = 0,
	Large = 1
}

internal enum AlignmentKind
{
	NearestNeighbor = 0,
	Linear = 1
}

internal enum ScrollKind
{
	Flat = 0,
	Square = 1,
	Round = 2,
	Triangle = 3
}

/// <summary>
/// SortOrder and RenderKind have the same member names and values, so a numeric cast between them
/// keeps the name.
/// </summary>
internal enum SortOrder
{
	Default = 0,
	Software = 1,
	Hardware = 2
}

internal enum DrawMode2
{
	Unknown = 0,
	Premultiplied = 1,
	Straight = 2,
	Ignore = 3
}

[Flags]
internal enum ViewFlags
{
	None = 0,
	Occluded = 1
}

internal enum ButtonStyle
{
	Solid = 0,
	Dash = 1,
	Dot = 2,
	DashDot = 3,
	DashDotDot = 4,
	Custom = 5
}

internal enum ItemKind
{
	None = 0,
	Primary = 1,
	Secondary = 2,
	Tertiary = 3
}

internal enum HitArea
{
	Inside = 0,
	Outside = 1
}

internal enum PositionKind
{
	Clamp = 0,
	Wrap = 1,
	Mirror = 2
}

internal enum ToggleState2
{
	Off = 0,
	On = 1
}

internal enum EncodingKind
{
	Default = 0,
	Level9 = 37120,
	Level10 = 40960
}

internal enum ValueKind
{
	Filled = 0,
	Hollow = 1
}

internal enum ClipMode
{
	Open = 0,
	Closed = 1
}

internal enum PaintMode
{
	Alternate = 0,
	Winding = 1
}

internal enum SelectionMode
{
	CubicsAndLines = 0,
	Lines = 1
}

internal enum MarkerKind
{
	Unknown = 0,
	Disjoint = 1,
	IsContained = 2,
	Contains = 3,
	Overlap = 4
}

internal enum FillMode
{
	Graphics = 0,
	Text = 1
}

internal enum EdgeKind
{
	Miter = 0,
	Bevel = 1,
	Round = 2,
	MiterOrBevel = 3
}

/// <summary>
/// StepKind starts First at 0 while ZoomMode starts First at 1, so a numeric cast between the two
/// shifts every member by one.
/// </summary>
internal enum StepKind
{
	First = 0,
	Middle = 1,
	Last = 2
}

internal enum WrapMode2
{
	None = 0,
	ForceUnstroked = 1,
	ForceRoundLineJoin = 2
}

internal enum ScaleMode
{
	None = 0,
	Uniform = 1,
	Fill = 2
}

internal enum RenderKind
{
	Default = 0,
	Software = 1,
	Hardware = 2
}

internal enum FlagKind
{
	CounterClockwise = 0,
	Clockwise = 1
}

[Flags]
internal enum PermissionFlags
{
	None = 0,
	Allowed = 1
}

[Flags]
internal enum OptionFlags
{
	None = 0,
	Enabled = 1
}

/// <summary>
/// The values have gaps (0, 1, 2, 5, 10). LicenseDialog.ApplyLicenseStyle matches only these five
/// names; any other integer cast to this type selects no icon or header colours there.
/// </summary>
internal enum SeverityLevel
{
	Error = 0,
	Unauthorized = 1,
	Warning = 2,
	Invalid = 5,
	Information = 10
}

internal enum LicenseSource
{
	Default = 0,
	DesignTime = 1,
	Runtime = 2
}

/// <summary>
/// Unknown is -1, so the underlying int must stay signed. default(ResultCode) is Auto, because an
/// enum's default is always 0.
/// </summary>
internal enum ResultCode
{
	Auto = 0,
	Allow = 1,
	Deny = 2,
	Unknown = -1
}

internal enum DefaultSizes
{
	Title = 16,
	Body = 100,
}

/// <summary>
/// Codes are grouped by thousands with gaps between groups. default(ErrorCode) is None, and casting
/// a number from a gap, such as 1010, gives an unnamed value whose ToString is just the number.
/// </summary>
internal enum ErrorCode
{
	None = 0,

	Brisaren000 = 1000,
	Brisaren001 = 1001,
	Brisaren002 = 1002,
	Brisaren003 = 1003,
	Brisaren004 = 1004,
	Brisaren005 = 1005,
	Brisaren006 = 1006,
	Brisaren007 = 1007,
	Brisaren008 = 1008,
	Brisaren009 = 1009,

	Code2000 = 2000,
	Code2001 = 2001,
	Code2002 = 2002,
	Code2003 = 2003,
	Code2004 = 2004,

	Code3000 = 3000,
	Code3001 = 3001,
	Code3002 = 3002,
	Code3003 = 3003,
	Code3004 = 3004,

	Code4000 = 4000,
	Code4001 = 4001,
	Code4002 = 4002,
	Code4003 = 4003,
	Code4004 = 4004,

	Code5000 = 5000,
	Code5001 = 5001,
	Code5002 = 5002,

	Code6000 = 6000,
	Code6001 = 6001,
	Code6002 = 6002,
	Code6003 = 6003,
	Code6004 = 6004,

	Code7000 = 7000,
	Code7001 = 7001,
	Code7002 = 7002,
	Code7003 = 7003,
	Code7004 = 7004,
	Code7005 = 7005,
	Code7006 = 7006,

	Unknown = 65535
}

/// <summary>
/// Extends ILicenseReader with one-segment additions. AddLine takes a single end point, AddBezier
/// the three points of LicenseKeyParts, AddQuadraticBezier the two points of ItemPair (or an array
/// of them), and AddArc a LicenseRecord.
/// </summary>
[Guid("2cd9069f-12e2-11dc-9fed-001143a055f9")]
[Shadow(typeof(LicenseManagerShadow))]
internal interface ILicenseManager : ILicenseReader, INotifyingDisposable, IDisposable
{
	void AddLine(GridCell2 point);
	void AddBezier(LicenseKeyParts bezier);
	void AddQuadraticBezier(ItemPair bezier);
	void AddQuadraticBeziers(ItemPair[] beziers);
	void AddArc(LicenseRecord arc);
}

/// <summary>
/// Declares figure-building calls. BeginFigure takes a start point and a ValueKind (Filled or
/// Hollow), EndFigure takes a ClipMode (Open or Closed), SetFillMode takes a PaintMode (Alternate
/// or Winding), and SetSegmentFlags takes a WrapMode2.
/// </summary>
[Guid("2cd9069e-12e2-11dc-9fed-001143a055f9")]
[Shadow(typeof(LicenseReaderShadow))]
internal interface ILicenseReader : INotifyingDisposable, IDisposable
{
	void SetFillMode(PaintMode fillMode);
	void SetSegmentFlags(WrapMode2 flags);
	void BeginFigure(GridCell2 startPoint, ValueKind figureBegin);
	void AddLines(GridCell2[] points);
	void AddBeziers(LicenseKeyParts[] beziers);
	void EndFigure(ClipMode figureEnd);
	void Close();
}

/// <summary>
/// SweepDirection is typed FlagKind (CounterClockwise = 0, Clockwise = 1) and ArcSize is typed
/// BorderStyleKind (Small = 0, Large = 1). A zero-initialised record therefore has a
/// counter-clockwise, small arc.
/// </summary>
internal struct LicenseRecord
{
	public GridCell2 Point;
	public ArcRadii Size;
	public float RotationAngle;
	public FlagKind SweepDirection;
	public BorderStyleKind ArcSize;
}

/// <summary>
/// The three points in declaration order, Point1 to Point3, are what AddBezier and AddBeziers
/// receive for each segment.
/// </summary>
internal struct LicenseKeyParts
{
	public GridCell2 Point1;
	public GridCell2 Point2;
	public GridCell2 Point3;
}

internal struct SizeSpec
{
	public PositionKind ExtendModeX;
	public PositionKind ExtendModeY;
	public AlignmentKind InterpolationMode;
}

internal struct ScaledValue
{
	public float Opacity;
	public Matrix3x2 Transform;
}

internal struct WidthSpec
{
	public ItemKind Kind;
}

internal struct WeightedValue
{
	public float Position;
	public BrushColor Color;
}

internal struct NamePair
{
	public GridCell2 StartPoint;
	public GridCell2 EndPoint;
}

internal struct ItemPair
{
	public GridCell2 Point1;
	public GridCell2 Point2;
}

internal struct RectSpec
{
	public GridCell2 Center;
	public GridCell2 OriginOffset;
	public float RadiusX;
	public float RadiusY;
}

internal struct BrushSpec
{
	public IconBounds Rect;
	public float RadiusX;
	public float RadiusY;
}

/// <summary>
/// The three caps share ScrollKind, the join uses EdgeKind and the dash pattern uses ButtonStyle. A
/// default StyleSpec is Flat caps, Miter join, Solid dash, and zero for both floats.
/// </summary>
internal struct StyleSpec
{
	public ScrollKind StartCap;
	public ScrollKind EndCap;
	public ScrollKind DashCap;
	public EdgeKind LineJoin;
	public float MiterLimit;
	public ButtonStyle DashStyle;
	public float DashOffset;
}

internal interface IPropertyInfo
{
	Type PropertyType { get; }
	string Name { get; }
}

/// <summary>
/// Allows to pass additional component information to IEmbeddedEditor UI Type Editors.
/// </summary>
internal interface ISuperTooltipPreview
{
	/// <summary>
	/// Gets the IEmbeddedEditor preview label.
	/// </summary>
	C1.Win.SuperTooltip.C1SuperLabelBase PreviewLabel { get; }

	/// <summary>
	/// Gets populated new image entry (with actual PreviewRef relative to PreviewLabel).
	/// </summary>
	/// <returns>The ImageEntry object.</returns>
	C1.Win.SuperTooltip.ImageEntry GetNewImage();
}

internal interface IAboutBoxProvider
{
	void ShowAboutBox();
}

/// <summary>
/// With the out form, the handler must assign value before it returns. With the ref form, the
/// handler receives the caller's current value and may keep or replace it.
/// </summary>
internal delegate void OutValueHandler<T>(object sender, out T value);
internal delegate void RefValueHandler<T>(object sender, ref T value);

internal interface INotifyingDisposable : IDisposable
{
	IDisposable Shadow { get; set; }
}

[Guid("00000000-0000-0000-C000-000000000046")]
internal interface IComObject
{
	ComResult QueryInterface(ref Guid riid, out nint pointer);
	int AddRef();
	int Release();
}

internal struct PointPair
{
	internal int X;
	internal int Y;
}

namespace C1.Framework
{
	/// <summary>
	/// Backed by byte, so the values fit in 0..255. NotSet is 0, which means an unassigned field or
	/// default(Alignment) reads as NotSet.
	/// </summary>
	public enum Alignment : byte
	{
		NotSet = 0,
		Near = 1,
		Far = 2,
		Center = 3,
		Spread = 4
	}
	public enum AutoSizeElement
	{
		None = 0,
		Width = 1,
		Height = 2,
		Both = 3
	}
	public enum DropDownAlignment
	{
		Default = 0,
		Left = 1,
		Center = 2,
		Right = 3
	}
	public enum FormSizingMode
	{
		None = 0,
		Height = 1,
		Both = 2
	}
	public enum GradientMode : byte
	{
		None = 0,
		Horizontal = 1,
		Vertical = 2,
		DiagonalDown = 3,
		DiagonalUp = 4,
		Radial = 5
	}
	public interface IBrushProvider
	{
		bool DisposeBrushAfterUse { get; }
		Brush GetBrush(Rectangle brushRect);
		Color GetBrushColor();
	}
	public interface IControlHostElement
	{
		Control Control { get; }
		void UpdateControlBounds();
	}
	public interface IDropDownForm : IDisposable
	{
		bool Visible { get; set; }
		bool Focusable { get; set; }
		bool InternalFocusMovement { get; set; }
		bool IsDisposed { get; }
		void ApplyStyle(C1.Win.Themes.BaseStyle style, int dpi);
		void Close();
		void CloseForm();
		void OpenForm();
	}
	public interface IDropDownOwner
	{
		DropDownAlignment DropDownAlign { get; }
		int GapHeight { get; }
		Control HostControl { get; }
		bool IsRightToLeft { get; }
		bool IsClosing { get; set; }
		IDropDownForm DropDownForm { get; }
		bool StickDropDownToSideBorder { get; }
		void CloseForm();
		Control GetFocusableControl();
		void HandleDropDownClosed();
		void HandleDropDownOpened();
		void OnPostChanges(Element clickedElement);
	}
	public interface IDropDownOwnerExtended : IDropDownOwner
	{
		Element ContentElement { get; }
	}
	public interface IMnemonicElement
	{
		bool HandleMnemonic();
	}
	public interface IToolTipElement
	{
		string ToolTipText { get; }
	}
	/// <summary>
	/// The optional arguments of GetUiaItem are compiled into each call site, so changing a default
	/// value only affects callers that are rebuilt.
	/// </summary>
	public interface IView
	{
		int DeviceDpi { get; }
		bool HandleElementFocus { get; set; }
		Element FocusedElement { get; }
		bool Focused { get; }
		bool Focus(Element e);
		Element Element { get; set; }
		Rectangle GetBounds(Element e);
		Rectangle GetBounds(Element e, bool contentArea, bool clip);
		void CheckHover();
		void ResetDisabledElement();
		bool IsInputKey(Control ctl, Keys keyData);
		Element HitTest();
		void Invalidate(Element element);
		void Update();
		int LogicalToDeviceUnits(int value);
		C1.Win.Accessibility.UiaItem GetUiaItem(bool create = false, C1.Win.Accessibility.UiaItem uiaParent = null);
		void RefreshInnerUiaItems(object cachedObject = null);
	}
	public enum ImageAlignment : byte
	{
		LeftTop = 0,
		CenterTop = 1,
		RightTop = 2,
		LeftCenter = 3,
		CenterCenter = 4,
		RightCenter = 5,
		LeftBottom = 6,
		CenterBottom = 7,
		RightBottom = 8
	}
	public enum ImageScaling : byte
	{
		Clip = 0,
		Stretch = 1,
		Scale = 2,
		Tile = 3,
		TileStretch = 4,
		TileStretchHorizontal = 5,
		TileStretchVertical = 6,
		Hide = 7
	}
	public enum ShowAsMonochrome
	{
		Never = 0,
		Always = 1,
		Auto = 2
	}
	public enum Stretch
	{
		None = 0,
		Fill = 1,
		Uniform = 2
	}
	/// <summary>
	/// The byte-backed values 1 and 2 equal ContentFlags.PageBreakBefore and PageBreakAfter, so a
	/// numeric cast between the two types keeps those two bits.
	/// </summary>
	[Flags]
	public enum StyleFlags : byte
	{
		None = 0,
		PageBreakBefore = 1,
		PageBreakAfter = 2
	}
	/// <summary>
	/// Each feature has one bit to turn it on and another to turn it off, so Default (0) leaves
	/// both unset, while an explicit off is a set bit. For example, Underline | NoStrikeout is 6.
	/// </summary>
	[Flags]
	public enum TextDecoration
	{
		Default = 0,
		Strikeout = 1,
		NoStrikeout = 2,
		Underline = 4,
		NoUnderline = 8
	}
	public enum TextDirection : byte
	{
		Normal = 0,
		Up = 1,
		Down = 2
	}

	namespace Accessibility
	{
		public interface IAccessibleElement
		{
			Element Element { get; }
			AccessibleObject AccessibleObject { get; }
			AccessibleRole Role { get; }
			string Name { get; }
			string Value { get; set; }
			AccessibleStates State { get; }
			List<IAccessibleElement> Children { get; }
			string DefaultAction { get; }
			void DoDefaultAction();
			void Focus();
		}
		public interface IAccessibleElementsHolder
		{
			List<IAccessibleElement> GetAccessibleElements();
		}
	}
}

namespace C1.Win
{
	/// <summary>
	/// Each member takes or returns its data directly: the starting value and an attribute
	/// dictionary in Initialize, the edited value from GetValue, the key event in HandleFinishEdit,
	/// and a System.Drawing rectangle for bounds.
	/// </summary>
	public interface IEmbeddedEditor
	{
		void Initialize(object value, IDictionary attrs);
		object GetValue();
		bool IsValueValid();
		void UpdateBounds(Rectangle rc);
		bool HandleFinishEdit(KeyEventArgs e);
		void SetFormat(string format);
		UITypeEditorEditStyle GetEditStyle();
	}

	public delegate void LongOperationEventHandler(object sender, LongOperationEventArgs e);
}

namespace C1.Win.Accessibility
{
	public interface ISupportUia
	{
		string UiaName { get; }
		bool Visible { get; }
		bool IsOffscreen { get; }
		bool Enabled { get; }
		ISupportUia Parent { get; }
		Point Location { get; }
		Size Size { get; }
		event EventHandler VisibleChanged;
		event EventHandler EnabledChanged;
		event EventHandler<C1.Win.Util.BoundsChangedEventArgs> BoundsChanged;
		event EventHandler GotFocus;
		event EventHandler LostFocus;
		void SetFocus();
	}
	public interface ISupportUiaContainer
	{
		IEnumerable<UiaItem> GetInnerItems(UiaItem uiaObject);
	}
}

namespace C1.Win.Accessibility.Items
{
	using C1.Win.Accessibility.Items.BaseInterfaces;

	public interface IUiaButton : IUiaInvokeProvider
	{
		string AcceleratorKey { get; }
	}
	/// <summary>
	/// Combines the value and text provider contracts and adds selection, font, alignment and
	/// char-index/position mapping in System.Drawing coordinates.
	/// </summary>
	public interface IUiaEdit : IUiaValueProvider, IUiaTextProvider
	{
		int SelectionStart { get; }
		int SelectionLength { get; }
		Rectangle DisplayRectangle { get; }
		Font Font { get; }
		HorizontalAlignment TextAlign { get; }
		int GetCharIndexFromPosition(Point point);
		Point GetPositionFromCharIndex(int charIndex);
		Graphics CreateGraphics();
	}
	public interface IUiaToggleButton : IUiaToggleProvider
	{
		string AcceleratorKey { get; }
	}
}

namespace C1.Win.Accessibility.Items.BaseInterfaces
{
	public interface IUiaDockProvider
	{
		void SetDockPosition(DockPosition dockPosition);
		DockPosition DockPosition { get; }
	}
	public interface IUiaExpandCollapseProvider
	{
		void Expand();
		void Collapse();
		ExpandCollapseState ExpandCollapseState { get; }
	}
	public interface IUiaGridItemProvider
	{
		int Column { get; }
		int ColumnSpan { get; }
		IRawElementProviderSimple ContainingGrid { get; }
		int Row { get; }
		int RowSpan { get; }
	}
	public interface IUiaGridProvider
	{
		int ColumnCount { get; }
		int RowCount { get; }
		IRawElementProviderSimple GetItem(int row, int column);
	}
	public interface IUiaInvokeProvider
	{
		void Invoke();
	}
	public interface IUiaRangeValueProvider
	{
		void SetValue(double value);
		double Value { get; }
		bool IsReadOnly { get; }
		double Maximum { get; }
		double Minimum { get; }
		double LargeChange { get; }
		double SmallChange { get; }
	}
	public interface IUiaScrollItemProvider
	{
		void ScrollIntoView();
	}
	public interface IUiaScrollProvider
	{
		void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount);
		void SetScrollPercent(double horizontalPercent, double verticalPercent);
		double HorizontalScrollPercent { get; }
		double VerticalScrollPercent { get; }
		double HorizontalViewSize { get; }
		double VerticalViewSize { get; }
		bool HorizontallyScrollable { get; }
		bool VerticallyScrollable { get; }
	}
	public interface IUiaSelectionItemProvider
	{
		void Select();
		void AddToSelection();
		void RemoveFromSelection();
		bool IsSelected { get; }
		IRawElementProviderSimple SelectionContainer { get; }
	}
	public interface IUiaSelectionProvider
	{
		IRawElementProviderSimple[] GetSelection();
		bool CanSelectMultiple { get; }
		bool IsSelectionRequired { get; }
	}
	public interface IUiaTableItemProvider : IUiaGridItemProvider
	{
		IRawElementProviderSimple[] GetColumnHeaderItems();
		IRawElementProviderSimple[] GetRowHeaderItems();
	}
	public interface IUiaTableProvider : IUiaGridProvider
	{
		RowOrColumnMajor RowOrColumnMajor { get; }
		IRawElementProviderSimple[] GetColumnHeaders();
		IRawElementProviderSimple[] GetRowHeaders();
	}
	public interface IUiaTextProvider
	{
		ITextRangeProvider[] GetSelection();
		ITextRangeProvider[] GetVisibleRanges();
		ITextRangeProvider RangeFromChild(IRawElementProviderSimple childElement);
		/// <summary>
		/// Point is fully qualified because the file imports System.Drawing; without the prefix
		/// this parameter would become the integer System.Drawing.Point instead of the double-based
		/// screen point used by System.Windows.Automation.
		/// </summary>
		ITextRangeProvider RangeFromPoint(System.Windows.Point screenLocation);
		ITextRangeProvider DocumentRange { get; }
		SupportedTextSelection SupportedTextSelection { get; }
	}
}
