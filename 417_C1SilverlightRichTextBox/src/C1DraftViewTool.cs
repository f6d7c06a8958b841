using C1.Silverlight.RichTextBox.Resources;

namespace C1.Silverlight.RichTextBox
{
	/// <summary>
	/// Toggle button whose checked state means Draft view and whose unchecked state means Print
	/// view.
	/// </summary>
	public class C1DraftViewTool : C1ToggleButtonTool<TextViewMode?>
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public C1DraftViewTool()
		{
			DefaultStyleKey = typeof(C1DraftViewTool);
            this.SetToolTip(C1_Silverlight_RichTextBox_Toolbar.View_Draft);
		}

		/// <summary>
		/// Sets the view mode of the rich text box.
		/// </summary>
        /// <param name="range">Range on which the check is performed.</param>
        /// <param name="value">Value to be set.</param>
        protected override void SetValue(Documents.C1TextRange range, TextViewMode? value)
        {
            // The value is never null, because the only values used are CheckedValue and
            // UnCheckedValue.
            RichTextBox.ViewMode = value.Value;
            // Resets the page view mode each time the view mode is switched.
            RichTextBox.PageViewMode = default(PageViewMode);
        }

		/// <summary>
		/// Gets the view mode of the rich text box.
		/// </summary>
        /// <param name="range">Range on which the check is performed.</param>
        /// <returns>The current view mode.</returns>
        protected override TextViewMode? GetValue(Documents.C1TextRange range)
        {
            return RichTextBox.ViewMode;
        }

		/// <summary>
		/// Gets the value used when the tool is checked.
		/// </summary>
		protected override TextViewMode? CheckedValue
		{
			get { return TextViewMode.Draft; }
		}

		/// <summary>
		/// Gets the value used when the tool is unchecked.
		/// </summary>
		protected override TextViewMode? UnCheckedValue
		{
			get { return TextViewMode.Print; }
		}
	}
}
