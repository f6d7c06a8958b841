namespace C1.Win.Chart.Interaction
{
    /// <summary>
    /// A behaviour that a FlexChart attaches (144's chart sets Chart, then calls OnAttach, when one is added to its
    /// Behaviors; OnDetach, then Chart = null, when it is removed). Written from its callers (144's FlexChart and
    /// BehaviorBase, whose Chart property implements it).
    /// </summary>
    public interface IBehavior
    {
        FlexChart Chart { get; set; }

        void OnAttach();

        void OnDetach();
    }

    /// <summary>
    /// The axes a zoom or pan gesture acts on; None turns the gesture off. Written from its callers (144's
    /// ZoomBehavior and TranslateBehavior).
    /// </summary>
    public enum GestureMode
    {
        None,
        X,
        Y,
        XY
    }
}
