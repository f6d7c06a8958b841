// Stand-in for the Windows assembly UIAutomationTypes (not shipped by Mono): the identifiers, enums and
// event argument classes that C1.Win.4.8 uses, with the identifier numbers UI Automation gives them.
using System;
using System.Collections.Generic;

namespace System.Windows.Automation
{
    // thrown by a provider asked to act on an element that is not enabled (the grid's focused cell)
    public class ElementNotEnabledException : InvalidOperationException
    {
        public ElementNotEnabledException() : base("The element is not enabled.") { }
    }

    public class AutomationIdentifier : IComparable
    {
        internal AutomationIdentifier(int id, string programmaticName)
        {
            Id = id;
            ProgrammaticName = programmaticName;
        }

        public int Id { get; }

        public string ProgrammaticName { get; }

        public int CompareTo(object obj)
        {
            return Id.CompareTo(((AutomationIdentifier)obj).Id);
        }
    }

    public class AutomationProperty : AutomationIdentifier
    {
        internal AutomationProperty(int id, string name) : base(id, name) { }
    }

    public class AutomationPattern : AutomationIdentifier
    {
        internal AutomationPattern(int id, string name) : base(id, name) { }
    }

    public class AutomationEvent : AutomationIdentifier
    {
        internal AutomationEvent(int id, string name) : base(id, name) { }
    }

    public class AutomationTextAttribute : AutomationIdentifier
    {
        private static readonly Dictionary<int, AutomationTextAttribute> s_byId = new Dictionary<int, AutomationTextAttribute>();

        internal AutomationTextAttribute(int id, string name) : base(id, name)
        {
            s_byId[id] = this;
        }

        public static AutomationTextAttribute LookupById(int id)
        {
            AutomationTextAttribute a;
            return s_byId.TryGetValue(id, out a) ? a : null;
        }
    }

    public class ControlType : AutomationIdentifier
    {
        private ControlType(int id, string name) : base(id, name) { }

        public static readonly ControlType Button = new ControlType(50000, "ControlType.Button");
        public static readonly ControlType Calendar = new ControlType(50001, "ControlType.Calendar");
        public static readonly ControlType CheckBox = new ControlType(50002, "ControlType.CheckBox");
        public static readonly ControlType ComboBox = new ControlType(50003, "ControlType.ComboBox");
        public static readonly ControlType Edit = new ControlType(50004, "ControlType.Edit");
        public static readonly ControlType Image = new ControlType(50006, "ControlType.Image");
        public static readonly ControlType ListItem = new ControlType(50007, "ControlType.ListItem");
        public static readonly ControlType List = new ControlType(50008, "ControlType.List");
        public static readonly ControlType Menu = new ControlType(50009, "ControlType.Menu");
        public static readonly ControlType MenuItem = new ControlType(50011, "ControlType.MenuItem");
        public static readonly ControlType ProgressBar = new ControlType(50012, "ControlType.ProgressBar");
        public static readonly ControlType RadioButton = new ControlType(50013, "ControlType.RadioButton");
        public static readonly ControlType ScrollBar = new ControlType(50014, "ControlType.ScrollBar");
        public static readonly ControlType Slider = new ControlType(50015, "ControlType.Slider");
        public static readonly ControlType Spinner = new ControlType(50016, "ControlType.Spinner");
        public static readonly ControlType Tab = new ControlType(50018, "ControlType.Tab");
        public static readonly ControlType TabItem = new ControlType(50019, "ControlType.TabItem");
        public static readonly ControlType Text = new ControlType(50020, "ControlType.Text");
        public static readonly ControlType ToolBar = new ControlType(50021, "ControlType.ToolBar");
        public static readonly ControlType ToolTip = new ControlType(50022, "ControlType.ToolTip");
        public static readonly ControlType Tree = new ControlType(50023, "ControlType.Tree");
        public static readonly ControlType TreeItem = new ControlType(50024, "ControlType.TreeItem");
        public static readonly ControlType Group = new ControlType(50026, "ControlType.Group");
        public static readonly ControlType Thumb = new ControlType(50027, "ControlType.Thumb");
        public static readonly ControlType DataGrid = new ControlType(50028, "ControlType.DataGrid");
        public static readonly ControlType DataItem = new ControlType(50029, "ControlType.DataItem");
        public static readonly ControlType SplitButton = new ControlType(50031, "ControlType.SplitButton");
        public static readonly ControlType Window = new ControlType(50032, "ControlType.Window");
        public static readonly ControlType Pane = new ControlType(50033, "ControlType.Pane");
        public static readonly ControlType Header = new ControlType(50034, "ControlType.Header");
        public static readonly ControlType HeaderItem = new ControlType(50035, "ControlType.HeaderItem");
        public static readonly ControlType Table = new ControlType(50036, "ControlType.Table");
        public static readonly ControlType TitleBar = new ControlType(50037, "ControlType.TitleBar");
        public static readonly ControlType Separator = new ControlType(50038, "ControlType.Separator");
    }

    public static class AutomationElementIdentifiers
    {
        public static readonly AutomationProperty BoundingRectangleProperty = new AutomationProperty(30001, "AutomationElementIdentifiers.BoundingRectangleProperty");
        public static readonly AutomationProperty ControlTypeProperty = new AutomationProperty(30003, "AutomationElementIdentifiers.ControlTypeProperty");
        public static readonly AutomationProperty NameProperty = new AutomationProperty(30005, "AutomationElementIdentifiers.NameProperty");
        public static readonly AutomationProperty AcceleratorKeyProperty = new AutomationProperty(30006, "AutomationElementIdentifiers.AcceleratorKeyProperty");
        public static readonly AutomationProperty IsKeyboardFocusableProperty = new AutomationProperty(30009, "AutomationElementIdentifiers.IsKeyboardFocusableProperty");
        public static readonly AutomationProperty IsEnabledProperty = new AutomationProperty(30010, "AutomationElementIdentifiers.IsEnabledProperty");
        public static readonly AutomationProperty IsControlElementProperty = new AutomationProperty(30016, "AutomationElementIdentifiers.IsControlElementProperty");
        public static readonly AutomationProperty IsContentElementProperty = new AutomationProperty(30017, "AutomationElementIdentifiers.IsContentElementProperty");
        public static readonly AutomationProperty IsOffscreenProperty = new AutomationProperty(30022, "AutomationElementIdentifiers.IsOffscreenProperty");
        public static readonly AutomationProperty IsTogglePatternAvailableProperty = new AutomationProperty(30041, "AutomationElementIdentifiers.IsTogglePatternAvailableProperty");
        public static readonly AutomationEvent AutomationFocusChangedEvent = new AutomationEvent(20005, "AutomationElementIdentifiers.AutomationFocusChangedEvent");
    }

    public static class InvokePatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10000, "InvokePatternIdentifiers.Pattern");
        public static readonly AutomationEvent InvokedEvent = new AutomationEvent(20009, "InvokePatternIdentifiers.InvokedEvent");
    }

    public static class SelectionPatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10001, "SelectionPatternIdentifiers.Pattern");
    }

    public static class ValuePatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10002, "ValuePatternIdentifiers.Pattern");
        public static readonly AutomationProperty ValueProperty = new AutomationProperty(30045, "ValuePatternIdentifiers.ValueProperty");
    }

    public static class RangeValuePatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10003, "RangeValuePatternIdentifiers.Pattern");
    }

    public static class ScrollPatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10004, "ScrollPatternIdentifiers.Pattern");
    }

    public static class ExpandCollapsePatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10005, "ExpandCollapsePatternIdentifiers.Pattern");
        public static readonly AutomationProperty ExpandCollapseStateProperty = new AutomationProperty(30070, "ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty");
    }

    public static class GridPatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10006, "GridPatternIdentifiers.Pattern");
    }

    public static class GridItemPatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10007, "GridItemPatternIdentifiers.Pattern");
    }

    public static class WindowPatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10009, "WindowPatternIdentifiers.Pattern");
    }

    public static class SelectionItemPatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10010, "SelectionItemPatternIdentifiers.Pattern");
        public static readonly AutomationEvent ElementAddedToSelectionEvent = new AutomationEvent(20010, "SelectionItemPatternIdentifiers.ElementAddedToSelectionEvent");
        public static readonly AutomationEvent ElementRemovedFromSelectionEvent = new AutomationEvent(20011, "SelectionItemPatternIdentifiers.ElementRemovedFromSelectionEvent");
        public static readonly AutomationEvent ElementSelectedEvent = new AutomationEvent(20012, "SelectionItemPatternIdentifiers.ElementSelectedEvent");
    }

    public static class DockPatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10011, "DockPatternIdentifiers.Pattern");
    }

    public static class TablePatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10012, "TablePatternIdentifiers.Pattern");
    }

    public static class TableItemPatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10013, "TableItemPatternIdentifiers.Pattern");
    }

    public static class TextPatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10014, "TextPatternIdentifiers.Pattern");
        public static readonly AutomationTextAttribute CapStyleAttribute = new AutomationTextAttribute(40003, "TextPatternIdentifiers.CapStyleAttribute");
        public static readonly AutomationTextAttribute FontNameAttribute = new AutomationTextAttribute(40005, "TextPatternIdentifiers.FontNameAttribute");
        public static readonly AutomationTextAttribute FontSizeAttribute = new AutomationTextAttribute(40006, "TextPatternIdentifiers.FontSizeAttribute");
        public static readonly AutomationTextAttribute FontWeightAttribute = new AutomationTextAttribute(40007, "TextPatternIdentifiers.FontWeightAttribute");
        public static readonly AutomationTextAttribute HorizontalTextAlignmentAttribute = new AutomationTextAttribute(40009, "TextPatternIdentifiers.HorizontalTextAlignmentAttribute");
        public static readonly AutomationTextAttribute IsItalicAttribute = new AutomationTextAttribute(40014, "TextPatternIdentifiers.IsItalicAttribute");
        public static readonly AutomationTextAttribute IsReadOnlyAttribute = new AutomationTextAttribute(40015, "TextPatternIdentifiers.IsReadOnlyAttribute");
        public static readonly AutomationTextAttribute StrikethroughStyleAttribute = new AutomationTextAttribute(40026, "TextPatternIdentifiers.StrikethroughStyleAttribute");
        public static readonly AutomationTextAttribute UnderlineStyleAttribute = new AutomationTextAttribute(40030, "TextPatternIdentifiers.UnderlineStyleAttribute");
    }

    public static class TogglePatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10015, "TogglePatternIdentifiers.Pattern");
        public static readonly AutomationProperty ToggleStateProperty = new AutomationProperty(30086, "TogglePatternIdentifiers.ToggleStateProperty");
    }

    public static class TransformPatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10016, "TransformPatternIdentifiers.Pattern");
    }

    public static class ScrollItemPatternIdentifiers
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern(10017, "ScrollItemPatternIdentifiers.Pattern");
    }

    public class AutomationEventArgs : EventArgs
    {
        public AutomationEventArgs(AutomationEvent eventId)
        {
            EventId = eventId;
        }

        public AutomationEvent EventId { get; }
    }

    public sealed class AutomationPropertyChangedEventArgs : AutomationEventArgs
    {
        public AutomationPropertyChangedEventArgs(AutomationProperty property, object oldValue, object newValue)
            : base(null)
        {
            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public AutomationProperty Property { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public sealed class StructureChangedEventArgs : AutomationEventArgs
    {
        private readonly int[] _runtimeId;

        public StructureChangedEventArgs(StructureChangeType structureChangeType, int[] runtimeId)
            : base(null)
        {
            StructureChangeType = structureChangeType;
            _runtimeId = runtimeId;
        }

        public StructureChangeType StructureChangeType { get; }

        public int[] GetRuntimeId()
        {
            return (int[])_runtimeId?.Clone();
        }
    }

    public enum ExpandCollapseState { Collapsed, Expanded, PartiallyExpanded, LeafNode }
    public enum ToggleState { Off, On, Indeterminate }
    public enum ScrollAmount { LargeDecrement, SmallDecrement, NoAmount, LargeIncrement, SmallIncrement }
    [Flags]
    public enum SupportedTextSelection { None = 0, Single = 1, Multiple = 2 }
    public enum DockPosition { Top, Left, Bottom, Right, Fill, None }
    public enum RowOrColumnMajor { RowMajor, ColumnMajor, Indeterminate }
    public enum WindowInteractionState { Running, Closing, ReadyForUserInteraction, BlockedByModalWindow, NotResponding }
    public enum WindowVisualState { Normal, Maximized, Minimized }
    public enum StructureChangeType { ChildAdded, ChildRemoved, ChildrenInvalidated, ChildrenBulkAdded, ChildrenBulkRemoved, ChildrenReordered }
}

namespace System.Windows.Automation.Text
{
    public enum TextPatternRangeEndpoint { Start, End }
    public enum TextUnit { Character, Format, Word, Line, Paragraph, Page, Document }
    public enum CapStyle { Other = -1, None = 0, SmallCap = 1, AllCap = 2, AllPetiteCaps = 3, PetiteCaps = 4, Unicase = 5, Titling = 6 }
    public enum TextDecorationLineStyle
    {
        Other = -1, None = 0, Single = 1, WordsOnly = 2, Double = 3, Dot = 4, Dash = 5, DashDot = 6, DashDotDot = 7,
        Wavy = 8, ThickSingle = 9, DoubleWavy = 11, ThickWavy = 12, LongDash = 13, ThickDash = 14, ThickDashDot = 15,
        ThickDashDotDot = 16, ThickDot = 17, ThickLongDash = 18
    }
}
