// The Gantt view's print settings under the names RenvaLin.2.cs (abs) and RenvaLin.4.cs (printHelper) use,
// written from those callers: both are the PrintInfo that C1.Win.RenvaLin.2.cs creates as printInfo.
using C1.Win.RenvaLin.Printing;

namespace C1.Win.RenvaLin
{
	public partial class RenvaLin
	{
		private PrintInfo abs { get { return printInfo; } }
		private PrintInfo printHelper { get { return printInfo; } }
	}
}
