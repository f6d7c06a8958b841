/*
 * Five plain int enums, each starting at zero, so a zero-initialized value of any of them reads as
 * its V0 member.
 */
namespace Presentation.Win.Xhtml.Sgml
{
	internal enum AttributeType
	{
		V0 = 0,
		V1 = 1,
		V2 = 2,
	}

	internal enum ElementType
	{
		V0,
		V1,
		V2,
		V3,
		V4,
		V5,
		V6,
		V7,
		V8,
		V9,
		V10,
		V11,
	}

	internal enum OmitMode
	{
		V0,
		V1,
		V2,
		V3,
	}

	internal enum DeclarationKind
	{
		V0,
		V1,
		V2,
		V3,
	}

	internal enum ValidationState
	{
		V0,
		V1,
		V2,
	}
}
