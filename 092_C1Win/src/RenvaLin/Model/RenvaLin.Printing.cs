// The Gantt view's print settings under the names RenvaLin.ObjectModel.cs (abs) and RenvaLin.PublicMethods.cs (printHelper) use,
// written from those callers: both are the PrintInfo that C1.Win.RenvaLin.FieldsAndConstructor.cs creates as printInfo.
using C1.Win.RenvaLin.Printing;

namespace C1.Win.RenvaLin
{
	public partial class RenvaLin
	{
		private PrintInfo abs { get { return printInfo; } }
		private PrintInfo printHelper { get { return printInfo; } }
	}
}
