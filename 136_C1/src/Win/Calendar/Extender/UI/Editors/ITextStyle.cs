using System.Drawing;

#if EXTENDER
namespace C1.Win.Calendar.Extender.UI.Editors
#else
namespace C1.Win.Calendar.UI
#endif
{
	internal interface ITextStyle
	{
		Font Font { get; set; }
		bool ShouldSerializeFont();
		void ResetFont();
	}
}
