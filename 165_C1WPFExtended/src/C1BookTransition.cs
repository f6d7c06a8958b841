using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace C1.WPF.Extended
{
	// C1Book transition interface implemented by common transition classes
	internal abstract class C1BookTransition
    {
        // method which should ready item for flipping, rotate in optional axis degree and add render transformation into item.Transform.Children
		public abstract void Turn(C1BookItem item, bool showOuterShadows, bool showInnerShadows, Size bookSize, PageMode pageMode);
	}
}
