namespace C1.FenleVelClient
{
	/// <summary>
	/// A place in the document that a link (C1LinkTargetDocumentLocation) or an outline node can
	/// point to: the document itself, a render object, a paragraph object, a table cell, vector or
	/// group. Written from its implementers and callers, which use it as a marker only.
	/// </summary>
	internal interface IDocumentLocation
	{
	}
}

namespace C1.FenleVelClient.Scripting
{
	/// <summary>
	/// The context in which a style property of a document element is evaluated (the style owners
	/// pass it on to their parents). Written from its callers, which hand it on without calling it.
	/// </summary>
	internal interface IScriptContext
	{
	}
}
