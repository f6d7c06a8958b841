/*
 * Holds the settings for floating windows: whether closing acts on a single tab or on the whole
 * window, the border style, whether the Maximize button shows, and the allowed anchors. The
 * internal constructor and ResetDefaults set the same values that the DefaultValue attributes
 * declare, and IsDefault tests for those same four values, so all three must change together.
 * ExpandableObjectConverter lets a property grid show the object as an expandable node.
 */
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.CalviNix;



namespace C1.Win.CalviNix.Docking {
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public sealed class FloatingWindowOptions {

    /// <summary>
    /// CloseSingleTab and MaximizeBox keep the bool default of false, which matches their
    /// DefaultValue(false) attributes.
    /// </summary>
    internal FloatingWindowOptions() {
      FormBorderStyle = FormBorderStyle.FixedToolWindow;
      AllowedAnchors = AllowedAnchors.CenterCenterOnly;
    }

    [DefaultValue(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [C1.Win.CalviNix.Localization.C1Category("Behavior")]
    [C1.Win.CalviNix.Localization.C1Description("FloatingWindowOptions.CloseSingleTab", "Defines whether a single page or the floating window should be closed.")]
    public bool CloseSingleTab {
      get;
      set;
    }

    [C1.Win.CalviNix.Localization.C1Category("Appearance")]
    [C1.Win.CalviNix.Localization.C1Description("FloatingWindowOptions.FormBorderStyle", "Border style of the floating window.")]
    [DefaultValue(FormBorderStyle.FixedToolWindow)]
    public FormBorderStyle FormBorderStyle {
      get;
      set;
    }

    [C1.Win.CalviNix.Localization.C1Category("Appearance")]
    [C1.Win.CalviNix.Localization.C1Description("FloatingWindowOptions.MaximizeBox", "Specifies whether the Maximize button is displayed.")]
    [DefaultValue(false)]
    public bool MaximizeBox {
      get;
      set;
    }

    [C1.Win.CalviNix.Localization.C1Category("Appearance")]
    [C1.Win.CalviNix.Localization.C1Description("FloatingWindowOptions.AllowedAnchors", "Allowed anchors for the floating tab.")]
    [DefaultValue(AllowedAnchors.CenterCenterOnly)]
    public AllowedAnchors AllowedAnchors {
      get;
      set;
    }

    internal void ResetDefaults() {
      MaximizeBox = false;
      FormBorderStyle = FormBorderStyle.FixedToolWindow;
      CloseSingleTab = false;
      AllowedAnchors = AllowedAnchors.CenterCenterOnly;
    }

    /// <summary>
    /// Returns true only when all four properties hold their default values; a new property has to
    /// be added here and in ResetDefaults.
    /// </summary>
    internal bool IsDefault() {
      return 
        !MaximizeBox && 
        !CloseSingleTab && 
        FormBorderStyle == FormBorderStyle.FixedToolWindow && 
        AllowedAnchors == AllowedAnchors.CenterCenterOnly;
    }
  }
}
