using System;

#if EXTENDER
namespace C1.Win.Calendar.Extender.UI
#else
namespace C1.Win.Calendar.UI
#endif
{
	internal interface IDatePicker
	{
		bool IsEditing { get; }
		void FinishEdit(bool cancel);
		event EventHandler EndEdit;
		DateTime GetCurrentMonth();
	}
}
