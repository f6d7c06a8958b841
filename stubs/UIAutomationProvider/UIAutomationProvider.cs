// Stand-in for the Windows assembly UIAutomationProvider (not shipped by Mono): the provider interfaces
// C1.Win.4.8's accessible items implement, and AutomationInteropProvider. Mono has no UI Automation
// clients, so no client listens, events go nowhere and no native provider is handed out.
using System;

namespace System.Windows.Automation.Provider
{
    [Flags]
    public enum ProviderOptions
    {
        ClientSideProvider = 1,
        ServerSideProvider = 2,
        NonClientAreaProvider = 4,
        OverrideProvider = 8,
        ProviderOwnsSetFocus = 16,
        UseComThreading = 32
    }

    public enum NavigateDirection { Parent = 0, NextSibling = 1, PreviousSibling = 2, FirstChild = 3, LastChild = 4 }

    public interface IRawElementProviderSimple
    {
        ProviderOptions ProviderOptions { get; }
        object GetPatternProvider(int patternId);
        object GetPropertyValue(int propertyId);
        IRawElementProviderSimple HostRawElementProvider { get; }
    }

    public interface IRawElementProviderFragment : IRawElementProviderSimple
    {
        IRawElementProviderFragment Navigate(NavigateDirection direction);
        int[] GetRuntimeId();
        System.Windows.Rect BoundingRectangle { get; }
        IRawElementProviderSimple[] GetEmbeddedFragmentRoots();
        void SetFocus();
        IRawElementProviderFragmentRoot FragmentRoot { get; }
    }

    public interface IRawElementProviderFragmentRoot : IRawElementProviderFragment
    {
        IRawElementProviderFragment ElementProviderFromPoint(double x, double y);
        IRawElementProviderFragment GetFocus();
    }

    public interface IInvokeProvider
    {
        void Invoke();
    }

    public interface IToggleProvider
    {
        void Toggle();
        ToggleState ToggleState { get; }
    }

    public interface IValueProvider
    {
        void SetValue(string value);
        string Value { get; }
        bool IsReadOnly { get; }
    }

    public interface IRangeValueProvider
    {
        void SetValue(double value);
        double Value { get; }
        bool IsReadOnly { get; }
        double Maximum { get; }
        double Minimum { get; }
        double LargeChange { get; }
        double SmallChange { get; }
    }

    public interface IExpandCollapseProvider
    {
        void Expand();
        void Collapse();
        ExpandCollapseState ExpandCollapseState { get; }
    }

    public interface IScrollProvider
    {
        void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount);
        void SetScrollPercent(double horizontalPercent, double verticalPercent);
        double HorizontalScrollPercent { get; }
        double VerticalScrollPercent { get; }
        double HorizontalViewSize { get; }
        double VerticalViewSize { get; }
        bool HorizontallyScrollable { get; }
        bool VerticallyScrollable { get; }
    }

    public interface IScrollItemProvider
    {
        void ScrollIntoView();
    }

    public interface ISelectionProvider
    {
        IRawElementProviderSimple[] GetSelection();
        bool CanSelectMultiple { get; }
        bool IsSelectionRequired { get; }
    }

    public interface ISelectionItemProvider
    {
        void Select();
        void AddToSelection();
        void RemoveFromSelection();
        bool IsSelected { get; }
        IRawElementProviderSimple SelectionContainer { get; }
    }

    public interface IGridProvider
    {
        IRawElementProviderSimple GetItem(int row, int column);
        int RowCount { get; }
        int ColumnCount { get; }
    }

    public interface IGridItemProvider
    {
        int Row { get; }
        int Column { get; }
        int RowSpan { get; }
        int ColumnSpan { get; }
        IRawElementProviderSimple ContainingGrid { get; }
    }

    public interface ITableProvider : IGridProvider
    {
        IRawElementProviderSimple[] GetRowHeaders();
        IRawElementProviderSimple[] GetColumnHeaders();
        RowOrColumnMajor RowOrColumnMajor { get; }
    }

    public interface ITableItemProvider : IGridItemProvider
    {
        IRawElementProviderSimple[] GetRowHeaderItems();
        IRawElementProviderSimple[] GetColumnHeaderItems();
    }

    public interface ITransformProvider
    {
        void Move(double x, double y);
        void Resize(double width, double height);
        void Rotate(double degrees);
        bool CanMove { get; }
        bool CanResize { get; }
        bool CanRotate { get; }
    }

    public interface IDockProvider
    {
        void SetDockPosition(DockPosition dockPosition);
        DockPosition DockPosition { get; }
    }

    public interface IWindowProvider
    {
        void SetVisualState(WindowVisualState state);
        void Close();
        bool WaitForInputIdle(int milliseconds);
        bool Maximizable { get; }
        bool Minimizable { get; }
        bool IsModal { get; }
        WindowVisualState VisualState { get; }
        WindowInteractionState InteractionState { get; }
        bool IsTopmost { get; }
    }

    public interface ITextProvider
    {
        ITextRangeProvider[] GetSelection();
        ITextRangeProvider[] GetVisibleRanges();
        ITextRangeProvider RangeFromChild(IRawElementProviderSimple childElement);
        ITextRangeProvider RangeFromPoint(System.Windows.Point screenLocation);
        ITextRangeProvider DocumentRange { get; }
        SupportedTextSelection SupportedTextSelection { get; }
    }

    public interface ITextRangeProvider
    {
        ITextRangeProvider Clone();
        bool Compare(ITextRangeProvider range);
        int CompareEndpoints(Text.TextPatternRangeEndpoint endpoint, ITextRangeProvider targetRange, Text.TextPatternRangeEndpoint targetEndpoint);
        void ExpandToEnclosingUnit(Text.TextUnit unit);
        ITextRangeProvider FindAttribute(int attribute, object value, bool backward);
        ITextRangeProvider FindText(string text, bool backward, bool ignoreCase);
        object GetAttributeValue(int attribute);
        double[] GetBoundingRectangles();
        IRawElementProviderSimple GetEnclosingElement();
        string GetText(int maxLength);
        int Move(Text.TextUnit unit, int count);
        int MoveEndpointByUnit(Text.TextPatternRangeEndpoint endpoint, Text.TextUnit unit, int count);
        void MoveEndpointByRange(Text.TextPatternRangeEndpoint endpoint, ITextRangeProvider targetRange, Text.TextPatternRangeEndpoint targetEndpoint);
        void Select();
        void AddToSelection();
        void RemoveFromSelection();
        void ScrollIntoView(bool alignToTop);
        IRawElementProviderSimple[] GetChildren();
    }

    public static class AutomationInteropProvider
    {
        /// <summary>
        /// No UI Automation client runs on Mono.
        /// </summary>
        public static bool ClientsAreListening
        {
            get { return false; }
        }

        /// <summary>
        /// No native host provider exists for a window on Mono.
        /// </summary>
        public static IRawElementProviderSimple HostProviderFromHandle(IntPtr hwnd)
        {
            return null;
        }

        /// <summary>
        /// Answers WM_GETOBJECT; with no client to hand the provider to, the message gets 0.
        /// </summary>
        public static IntPtr ReturnRawElementProvider(IntPtr hwnd, IntPtr wParam, IntPtr lParam, IRawElementProviderSimple el)
        {
            if (el == null)
                throw new ArgumentNullException("el");
            return IntPtr.Zero;
        }

        public static void RaiseAutomationEvent(AutomationEvent eventId, IRawElementProviderSimple provider, AutomationEventArgs e)
        {
            if (provider == null || e == null)
                throw new ArgumentNullException(provider == null ? "provider" : "e");
        }

        public static void RaiseAutomationPropertyChangedEvent(IRawElementProviderSimple element, AutomationPropertyChangedEventArgs e)
        {
            if (element == null || e == null)
                throw new ArgumentNullException(element == null ? "element" : "e");
        }

        public static void RaiseStructureChangedEvent(IRawElementProviderSimple provider, StructureChangedEventArgs e)
        {
            if (provider == null || e == null)
                throw new ArgumentNullException(provider == null ? "provider" : "e");
        }
    }
}
