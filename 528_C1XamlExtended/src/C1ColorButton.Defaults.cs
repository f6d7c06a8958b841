// Written from its caller: the C1ColorButton constructor calls SetCustomDefaultValues, which no file of 528 or 596
// declares. It hooks what nothing else hooks: a pointer release raises Tap (OnColorButtonTapped), and the pointer's
// entering and leaving set IsMouseOver, whose change updates the z-index and the visual state.
namespace C1.Xaml.Extended
{
    public partial class C1ColorButton
    {
        private void SetCustomDefaultValues()
        {
            PointerReleased += OnColorButtonTapped;
            PointerEntered += (s, e) => IsMouseOver = true;
            PointerExited += (s, e) => IsMouseOver = false;
        }
    }
}
