// Written from its implementers (CustomContentPresenter, ColorPickerPresenterElement) and its caller (NodeRow): an
// element that shows the value of a cell in the node's state styles. It stands in no part.
namespace C1.Win.TreeView
{
    public interface ICellContentPresenter
    {
        void SetValue(object value);

        void SetFormat(string format);
    }
}
