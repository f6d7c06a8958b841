// Stand-in for the Windows assembly UIAutomationClient (not shipped by Mono): the pattern classes whose
// identifiers C1.Win.4.8's accessible items read, and AutomationElement.NotSupported. Each identifier
// is the one UIAutomationTypes declares, as on Windows.
using System;

namespace System.Windows.Automation
{
    public sealed class AutomationElement
    {
        private AutomationElement() { }

        public static readonly object NotSupported = new object();
    }

    public class InvokePattern { public static readonly AutomationPattern Pattern = InvokePatternIdentifiers.Pattern; }
    public class SelectionPattern { public static readonly AutomationPattern Pattern = SelectionPatternIdentifiers.Pattern; }
    public class ValuePattern { public static readonly AutomationPattern Pattern = ValuePatternIdentifiers.Pattern; }
    public class ScrollPattern { public static readonly AutomationPattern Pattern = ScrollPatternIdentifiers.Pattern; }
    public class ExpandCollapsePattern { public static readonly AutomationPattern Pattern = ExpandCollapsePatternIdentifiers.Pattern; }
    public class GridPattern { public static readonly AutomationPattern Pattern = GridPatternIdentifiers.Pattern; }
    public class GridItemPattern { public static readonly AutomationPattern Pattern = GridItemPatternIdentifiers.Pattern; }
    public class TablePattern { public static readonly AutomationPattern Pattern = TablePatternIdentifiers.Pattern; }
    public class TableItemPattern { public static readonly AutomationPattern Pattern = TableItemPatternIdentifiers.Pattern; }
    public class TogglePattern { public static readonly AutomationPattern Pattern = TogglePatternIdentifiers.Pattern; }
    public class TransformPattern { public static readonly AutomationPattern Pattern = TransformPatternIdentifiers.Pattern; }
    public class ScrollItemPattern { public static readonly AutomationPattern Pattern = ScrollItemPatternIdentifiers.Pattern; }

    public class SelectionItemPattern
    {
        public static readonly AutomationPattern Pattern = SelectionItemPatternIdentifiers.Pattern;
        public static readonly AutomationEvent ElementAddedToSelectionEvent = SelectionItemPatternIdentifiers.ElementAddedToSelectionEvent;
        public static readonly AutomationEvent ElementRemovedFromSelectionEvent = SelectionItemPatternIdentifiers.ElementRemovedFromSelectionEvent;
        public static readonly AutomationEvent ElementSelectedEvent = SelectionItemPatternIdentifiers.ElementSelectedEvent;
    }

    public class TextPattern
    {
        public static readonly AutomationPattern Pattern = TextPatternIdentifiers.Pattern;
        public static readonly AutomationTextAttribute CapStyleAttribute = TextPatternIdentifiers.CapStyleAttribute;
        public static readonly AutomationTextAttribute FontNameAttribute = TextPatternIdentifiers.FontNameAttribute;
        public static readonly AutomationTextAttribute FontSizeAttribute = TextPatternIdentifiers.FontSizeAttribute;
        public static readonly AutomationTextAttribute FontWeightAttribute = TextPatternIdentifiers.FontWeightAttribute;
        public static readonly AutomationTextAttribute HorizontalTextAlignmentAttribute = TextPatternIdentifiers.HorizontalTextAlignmentAttribute;
        public static readonly AutomationTextAttribute IsItalicAttribute = TextPatternIdentifiers.IsItalicAttribute;
        public static readonly AutomationTextAttribute IsReadOnlyAttribute = TextPatternIdentifiers.IsReadOnlyAttribute;
        public static readonly AutomationTextAttribute StrikethroughStyleAttribute = TextPatternIdentifiers.StrikethroughStyleAttribute;
        public static readonly AutomationTextAttribute UnderlineStyleAttribute = TextPatternIdentifiers.UnderlineStyleAttribute;
    }
}
