// Written from their callers (082_C1's AnchorCheckingXmlReader, XhtmlProcessor, ProcessingOptions, FlashObjectTag,
// StylePropertyStateBox, TableSelectionDesigner): the types these global-namespace classes name and no part holds.
// The Value0/Value1 names are the obfuscator's; their meaning is the callers'.

/// <summary>
/// The severity of a validation message: Value0 a warning, Value1 an error, Value2 a fatal error.
/// </summary>
internal enum Severity
{
	Value0,
	Value1,
	Value2,
}

/// <summary>
/// Reports a message of a reader with its line and position.
/// </summary>
internal delegate void StatusHandler(Severity severity, string message, int line, int position);

/// <summary>
/// The document kind the processor's settings select: Value0 strict, Value1 transitional (the editor's default).
/// </summary>
internal enum Toggle
{
	Value0,
	Value1,
}

/// <summary>
/// How a Flash movie's width or height is given: a plain number (pixels) or a percentage.
/// </summary>
internal enum SizeUnit
{
	Unspecified,
	Percentage,
}

/// <summary>
/// The state a style property's state box shows.
/// </summary>
internal enum StateBoxAlignment
{
	Default2,
	Specified,
	InheritedNotOverridden,
	InheritedOverridden,
	AmbientNotOverridden,
}

/// <summary>
/// Raised by the browser before dropped data is inserted.
/// </summary>
internal class BeforeDropEventArgs : System.EventArgs
{
}
