// Written from the callers: the part of C1Window that the code generator of C1.CodeGeneration wrote from its
// [C1DependencyProperty] fields (the generator stands in no part): each field's dependency property, registered with
// the field's initial value as its default and the field's OnChangedCallback as its change callback, and the
// GetValue/SetValue that the written-out accessors call.
namespace C1.Blazor.Input
{
    using C1.Blazor.Core;
    using Microsoft.AspNetCore.Components;

    public partial class C1Window
    {
        public static readonly DependencyProperty PopupHeaderProperty =
            DependencyPropertyEx.Register<C1Window, RenderFragment>(nameof(PopupHeader), default(RenderFragment), null, null);

        public static readonly DependencyProperty PopupContentProperty =
            DependencyPropertyEx.Register<C1Window, RenderFragment>(nameof(PopupContent), default(RenderFragment), null, null);

        public static readonly DependencyProperty PopupFooterProperty =
            DependencyPropertyEx.Register<C1Window, RenderFragment>(nameof(PopupFooter), default(RenderFragment), null, null);

        public static readonly DependencyProperty IsDarkOverlayProperty =
            DependencyPropertyEx.Register<C1Window, bool>(nameof(IsDarkOverlay), true, null, (c, o, n) => c.Refresh());

        public static readonly DependencyProperty IsModelessProperty =
            DependencyPropertyEx.Register<C1Window, bool>(nameof(IsModeless), false, null, (c, o, n) => c.OnIsModelessChanged());

        public static readonly DependencyProperty IsFullScreenProperty =
            DependencyPropertyEx.Register<C1Window, bool>(nameof(IsFullScreen), false, null, (c, o, n) => c.OnIsFullScreenChanged());

        public static readonly DependencyProperty IsDraggableProperty =
            DependencyPropertyEx.Register<C1Window, bool>(nameof(IsDraggable), false, null, (c, o, n) => c.OnIsDraggableChanged());

        public static readonly DependencyProperty IsResizableProperty =
            DependencyPropertyEx.Register<C1Window, bool>(nameof(IsResizable), false, null, (c, o, n) => c.OnIsResizableChanged());

        public static readonly DependencyProperty IsDialogProperty =
            DependencyPropertyEx.Register<C1Window, bool>(nameof(IsDialog), false, null, (c, o, n) => c.Refresh());

        public static readonly DependencyProperty DialogTypeProperty =
            DependencyPropertyEx.Register<C1Window, DialogType>(nameof(DialogType), DialogType.Confirm, null, (c, o, n) => c.Refresh());

        public static readonly DependencyProperty OkTextProperty =
            DependencyPropertyEx.Register<C1Window, string>(nameof(OkText), "Ok", null, (c, o, n) => c.Refresh());

        public static readonly DependencyProperty CancelTextProperty =
            DependencyPropertyEx.Register<C1Window, string>(nameof(CancelText), "Cancel", null, (c, o, n) => c.Refresh());

        public static readonly DependencyProperty TargetProperty =
            DependencyPropertyEx.Register<C1Window, string>(nameof(Target), default(string), null, (c, o, n) => c.OnTargetChanged());

        public static readonly DependencyProperty CloseTriggerProperty =
            DependencyPropertyEx.Register<C1Window, PopupTrigger>(nameof(CloseTrigger), PopupTrigger.Blur, null, (c, o, n) => c.OnCloseTriggerChanged());

        public static readonly DependencyProperty OpenTriggerProperty =
            DependencyPropertyEx.Register<C1Window, PopupTrigger>(nameof(OpenTrigger), PopupTrigger.ClickOwner, null, (c, o, n) => c.OnOpenTriggerChanged());

        public static readonly DependencyProperty PositionProperty =
            DependencyPropertyEx.Register<C1Window, PopupPosition>(nameof(Position), PopupPosition.BelowLeft, null, (c, o, n) => c.OnPositionChanged());

        public static readonly DependencyProperty OpenDelayProperty =
            DependencyPropertyEx.Register<C1Window, int>(nameof(OpenDelay), 60, null, (c, o, n) => c.OnOpenDelayChanged());

        public static readonly DependencyProperty CloseDelayProperty =
            DependencyPropertyEx.Register<C1Window, int>(nameof(CloseDelay), 60, null, (c, o, n) => c.OnCloseDelayChanged());

        public static readonly DependencyProperty GapProperty =
            DependencyPropertyEx.Register<C1Window, int>(nameof(Gap), 0, null, (c, o, n) => c.OnGapChanged());

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value);
        }
    }
}
