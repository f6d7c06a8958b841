/*
 * Two zero-based enums and a delegate type that takes an XmlDocument.
 */
namespace Presentation.Win.Xhtml
{
	using System.Xml;

	internal enum ReadMode
	{
		V0,
		V1,
	}

	internal enum WriteMode
	{
		V0,
		V1,
		V2,
	}

	internal delegate void DocumentLoadedHandler( XmlDocument document );
}
