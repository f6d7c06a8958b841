// The generated halves of these controls, which held SetCustomDefaultValues (called by each constructor), stand in no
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
}
