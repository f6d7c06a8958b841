// Written from its caller: C1CheckList.OnApplyTemplate calls OnAfterApplyTemplate once the template's parts are found,
// and no file of the part declares it. It hooks the list's handlers that nothing else hooks (pointer, keys, selection,
// item changes, the inherited SelectionMode) and shows the caption's first state.
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Input
{
    public partial class C1CheckList
    {
        private long _selectionModeCallbackToken = -1;

        private void OnAfterApplyTemplate()
        {
            // The template may be applied again: unhook first so each handler runs once.
            PointerPressed -= CheckList_PointerPressed;
            PointerPressed += CheckList_PointerPressed;
            KeyDown -= CheckList_KeyDown;
            KeyDown += CheckList_KeyDown;
            SelectionChanged -= CheckList_SelectionChanged;
            SelectionChanged += CheckList_SelectionChanged;
            Items.VectorChanged -= C1CheckList_CollectionChanged;
            Items.VectorChanged += C1CheckList_CollectionChanged;
            if (_selectionModeCallbackToken < 0)
            {
                _selectionModeCallbackToken = RegisterPropertyChangedCallback(ListBox.SelectionModeProperty, SelectionModeChanged);
            }
            UpdateCaptionState();
        }
    }
}
