// The flow direction of the Android editors and of the views that hold them. No Android part declares them: written
// from their callers (C1MaskedTextView, C1DropDown), which read Default, LeftToRight and RightToLeft and hand a
// direction on to a header that has none of its own.
namespace C1.Android.Core
{
    /// <summary>The direction text flows in; Default takes the device's.</summary>
    public enum FlowDirection { Default, LeftToRight, RightToLeft }

    /// <summary>A view that has a flow direction and lays itself out in it.</summary>
    public interface IFlowDirection
    {
        FlowDirection FlowDirection { get; set; }
        void UpdateLayoutDirection(FlowDirection layoutDirection);
    }
}
