using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace C1.Win.Accessibility.Items.BaseInterfaces
{
    // Interfaces through which the Uia items reach the element they represent.
    // Written from their callers (UiaPane, UiaHeader, UiaHeaderItem, UiaThumb, UiaToolBar, UiaSplitButton, UiaWindow).

    public interface IUiaTransformProvider
    {
        bool CanMove { get; }
        bool CanResize { get; }
        bool CanRotate { get; }
        void Move(double x, double y);
        void Resize(double width, double height);
        void Rotate(double degrees);
    }

    public interface IUiaSplitButton
    {
        ExpandCollapseState ExpandCollapseState { get; }
        void InvokeExt(UiaItem item);
        void ExpandExt(UiaItem item);
        void CollapseExt(UiaItem item);
    }

    public interface IUiaWindowProvider
    {
        WindowInteractionState InteractionState { get; }
        bool IsModal { get; }
        bool IsTopmost { get; }
        bool Maximizable { get; }
        bool Minimizable { get; }
        WindowVisualState VisualState { get; }
        void Close();
        void SetVisualState(WindowVisualState state);
        bool WaitForInputIdle(int milliseconds);
    }
}
