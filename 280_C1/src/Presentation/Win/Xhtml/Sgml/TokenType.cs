/*
 * Seventeen consecutive values, 0 to 16; any other int casts to no named member.
 */
namespace Presentation.Win.Xhtml.Sgml
{
	internal enum TokenType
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
		V12,
		V13,
		V14,
		V15,
		V16,
	}
}
