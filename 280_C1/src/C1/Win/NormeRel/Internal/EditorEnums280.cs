// Written from their callers (280_C1's DragNotifyArgs, ElementPainterBase and its painters, MarkupEditArgs,
// SpinEditor/SpinEventArgs, PreviewRenderer, StyleExplorerControls, FlashObjectHandler): enumerations that no part
// holds. Where the callers use two names for one value (a letter left by the obfuscator beside the real name, or two
// spellings of one button), the second name is an alias of the first.
namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// The kind of a drag notification; c is none (a DragNotifyArgs made without arguments).
	/// </summary>
	internal enum DragEventKind
	{
		c,
		Enter,
		Over,
		Leave,
		Drop,
		DragEnter = Enter,
		DragOver = Over,
		DragLeave = Leave,
		DragDrop = Drop,
	}

	/// <summary>
	/// The z-order of a painter, as HTMLPAINT_ZORDER values (0 none ... 4 below content ... 7 above content, 8 window
	/// top); the painter hands it on as HTML_PAINTER_INFO.lZOrder.
	/// </summary>
	internal enum HtmlDefaults
	{
		a = 0,
		b = 1,
		c = 2,
		d = 3,
		e = 4,
		f = 5,
		g = 6,
		h = 7,
		i = 8,
	}

	/// <summary>
	/// The user action behind a markup change (a is none: the change came from no cut, paste or drop).
	/// </summary>
	internal enum EditOperation
	{
		None,
		Cut,
		Paste,
		Drop,
		Undefined,
		a = None,
	}

	/// <summary>
	/// The button pressed on a spin editor.
	/// </summary>
	internal enum SpinDirection
	{
		Up,
		Down,
		UpButton = Up,
		DownButton = Down,
	}

	/// <summary>
	/// The element kind a style rule is previewed on.
	/// </summary>
	internal enum PreviewRuleStyle
	{
		None,
		Default,
		Font,
		Block,
		Inline,
		List,
		Table,
		TableHeader,
		TableFooter,
		TableRow,
		TableCell,
	}

	/// <summary>
	/// The state a style property's state box shows: set here, inherited, or restored to the inherited value.
	/// </summary>
	internal enum ValidationState
	{
		None,
		Unmodified,
		Modified,
		Inherited,
		LocalRestoreInheritedValue,
		InheritedRestoreInheritedValue,
		Normal2 = None,
	}

	/// <summary>
	/// The unit of a Flash movie's width or height: pixels or per cent of the container.
	/// </summary>
	internal enum LengthUnit
	{
		Pixel,
		Percent,
	}
}
