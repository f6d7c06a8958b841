using System;
using System.Collections.Generic;
using System.Net;
using C1.Xaml.Document;
using C1.Xaml.Document.Export;
using Windows.Foundation;
using Xunit;

// What the UWP FlexViewer (422) calls of the document model (572_GrapeCity, C1.UWP.Document, src/C1/Xaml/Document/DocumentModel.cs):
// following a page link runs its action through the document source, and a found text is scrolled to by its bounds.
public class FlexViewerDocumentModelTests
{
    // The action a link carries (a report's script or drill-through is one).
    class ShowPageAction : BeldaTorAction
    {
        public int Page;
        internal override C1.Xaml.Document.Serialization.IC1PropsTable GetPropsTable() => null;
    }

    class OtherAction : BeldaTorAction
    {
        internal override C1.Xaml.Document.Serialization.IC1PropsTable GetPropsTable() => null;
    }

    // A document source that executes ShowPageAction (the kind of document decides what its actions do).
    class ActionSource : BeldaTorSource
    {
        public BeldaTorSourceBusyState StateDuringAction;
        internal override C1BookmarkPosition InternalExecuteAction(BeldaTorAction action, IExecutionContext context)
        {
            StateDuringAction = BusyState;
            if (action is ShowPageAction a)
                return new C1BookmarkPosition(a.Page, new Rect(0, 0, 10, 10));
            return base.InternalExecuteAction(action, context);
        }
        internal override void InternalClearContent() { }
        internal override void InternalGenerate(IExecutionContext context) { }
        internal override C1BookmarkPosition InternalExecuteCustomAction(CustomAction action, IExecutionContext context) => null;
        internal override void InternalValidateParameters(List<ParameterValidationError> errors, IExecutionContext context) { }
        internal override void InternalExport(Exporter exporter, IExecutionContext context) { }
        internal override C1Page InternalGetPage(int pageIndex, IExecutionContext context) => null;
        internal override C1BookmarkPosition InternalGetLinkTargetPosition(C1LinkTargetBase linkTarget, IExecutionContext context) => null;
        internal override void InternalPrint(C1PrintOptions options, IExecutionContext context) { }
        internal override BeldaTorSourceContext GetContext() => null;
        internal override void SetContext(BeldaTorSourceContext context) { }
        public override BeldaTorSourceFeatures Features => null;
        public override string DocumentName => "test";
        public override BeldaTor Document => null;
        public override C1PageSettings PageSettings { get; set; }
        public override NetworkCredential Credential { get; set; }
    }

    [Fact]
    public void APageLinksActionRunsThroughTheSourceAndAnActionItCannotRunIsAnError()
    {
        var source = new ActionSource();
        var completed = new List<ExecuteActionCompletedEventArgs>();
        source.ExecuteActionCompleted += (s, e) => completed.Add(e);

        // the pane's OpenLinkTarget: the link's action, executed, gives the position to go to
        var action = new ShowPageAction { Page = 3 };
        C1LinkTargetBase link = new C1LinkTargetPage(action, 1, new Rect(5, 5, 20, 20));
        var position = source.ExecuteAction(link.DocumentAction);
        Assert.Equal(3, position.PageIndex);
        Assert.Equal(BeldaTorSourceBusyState.Generating, source.StateDuringAction);
        Assert.Equal(BeldaTorSourceBusyState.Idle, source.BusyState);
        Assert.Same(link.DocumentAction, completed[0].Action);
        Assert.Equal(3, completed[0].Position.PageIndex);
        Assert.Null(completed[0].Error);

        // two page links are the same link only with the same action, page and bounds
        Assert.Equal(link, new C1LinkTargetPage(action, 1, new Rect(5, 5, 20, 20)));
        Assert.NotEqual(link, new C1LinkTargetPage(new ShowPageAction { Page = 3 }, 1, new Rect(5, 5, 20, 20)));

        // an action the source does not execute: an error, told to the viewer and logged; the source is ready again
        Assert.Throws<NotSupportedException>(() => source.ExecuteAction(new OtherAction()));
        Assert.IsType<NotSupportedException>(completed[1].Error);
        Assert.Single(source.Log);
        Assert.Equal(BeldaTorSourceBusyState.Ready, source.BusyState);
        Assert.Throws<ArgumentNullException>(() => source.ExecuteAction(null));
    }

    // A text position at a character's box on the page (document units).
    class CharPosition : BeldaTorTextPosition
    {
        readonly Rect _r;
        public CharPosition(double x, double y, double w, double h) { _r = new Rect(x, y, w, h); }
        public override Rect GetVisualPosition() => _r;
    }

    class Found : C1FoundPosition
    {
        readonly BeldaTorTextPosition _start, _end;
        public Found(BeldaTorTextPosition start, BeldaTorTextPosition end) { _start = start; _end = end; }
        public override C1Page GetPage() => null;
        public override BeldaTorTextPosition GetStart() => _start;
        public override BeldaTorTextPosition GetEnd() => _end;
        public override string NearText => "";
        public override int PositionInNearText => 0;
    }

    [Fact]
    public void AFoundTextsBoundsRunFromTheStartCaretToTheEndCaret()
    {
        // the caret stands at the character's left edge, from its top to its bottom (the selection grippers' place)
        var start = new CharPosition(10, 20, 6, 12);
        Assert.Equal(new Point(10, 20), start.PageCoords.Min);
        Assert.Equal(new Point(10, 32), start.PageCoords.Max);

        // on one line: from the first character's left edge to the caret after the last one
        Assert.Equal(new Rect(10, 20, 30, 12), new Found(start, new CharPosition(40, 20, 6, 12)).GetBounds());
        // over two lines: the box around both carets
        Assert.Equal(new Rect(4, 20, 6, 26), new Found(start, new CharPosition(4, 34, 6, 12)).GetBounds());
    }
}
