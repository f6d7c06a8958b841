namespace C1.Android.Input
{
    /// <summary>
    /// Specifies where the drop-down panel is shown (written from its callers in C1DropDown, C1ComboBox and
    /// DropDownView; the attribute c1_dropDownDirection is cast to it in this order).
    /// </summary>
    public enum DropDownMode
    {
        /// <summary>Full screen on phones, else above or below the header as space allows.</summary>
        Default,
        /// <summary>The panel fills the screen.</summary>
        FullScreen,
        /// <summary>Above the header, below when there is no room above.</summary>
        AboveOrBelow,
        /// <summary>Below the header, above when there is no room below.</summary>
        BelowOrAbove,
        /// <summary>Always above the header.</summary>
        ForceAbove,
        /// <summary>Always below the header.</summary>
        ForceBelow,
        /// <summary>Anchored to the input; full screen where the control shows full screen.</summary>
        AnchorInput
    }
}
