/*
 * Text field preset with the Comb flag and a MaxLen of 10.
 */
namespace GrapeCity.Documents.Pdf.AcroForms
{
	internal class CombTextField : TextField
	{
		public CombTextField() : base()
		{
			Flags = FieldFlags.Comb;
			MaxLen = 10;
		}
	}
}
