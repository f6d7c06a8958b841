/*
 * Two enums whose members each take the values 0 to 3.
 */
namespace Presentation.Win.Xhtml.Sgml
{
	internal enum GroupType
	{
		None     = 0,
		And      = 1, 
		Or       = 2,   
		Sequence = 3,
	}

	internal enum ContentModel
	{
		V0,
		V1,
		V2,
		V3,
	}
}
