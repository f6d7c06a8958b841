// The generated halves of these controls (and of the radial menu, where it also wires the navigation button), which held SetCustomDefaultValues (called by each constructor), stand in no
// part; written from their callers as the first commit's own ones are (C1HierarchicalPresenter's is empty, the tile
// view's and tree view item's likewise): the properties' defaults are in their metadata, and a XAML object named as
// a metadata default (the line panel's brush) is made for each instance, since one object cannot belong to several.
using Windows.UI;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    public partial class C1DateSelector
    {
        private void SetCustomDefaultValues()
        {
        }
    }

    public partial class C1TimeSelector
    {
        private void SetCustomDefaultValues()
        {
        }
    }

    public partial class C1DateTimeSelector
    {
        private void SetCustomDefaultValues()
        {
        }
    }

    public partial class C1TreeViewLinePanel
    {
        private void SetCustomDefaultValues()
        {
            LineStroke = new SolidColorBrush(Colors.Black);
        }
    }

    public partial class C1RadialMenu
    {
        private void SetCustomDefaultValues()
        {
        }

        // The navigation button in the menu's centre expands, goes back or collapses when tapped.
        private void InitializeNavigationButtonPart()
        {
            _elementNavigationButton.Tapped += _elementNavigationButton_Tapped;
        }
    }

    public partial class C1RadialMenuItem
    {
        private void SetCustomDefaultValues()
        {
        }
    }

    public partial class C1RadialSlider
    {
        private void SetCustomDefaultValues()
        {
        }
    }
}
