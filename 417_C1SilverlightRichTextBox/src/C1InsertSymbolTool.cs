using System.Windows;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight.RichTextBox.Resources;
using C1.Silverlight.Toolbar;

namespace C1.Silverlight.RichTextBox
{
	/// <summary>
	/// The tool for inserting symbols.
	/// </summary>
	public class C1InsertSymbolTool : C1ToolbarDropDown
	{
        /// <summary>
		/// Identifies the <see cref="RichTextBox"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RichTextBoxProperty = C1RichTextTool.RegisterProperty(typeof(C1InsertSymbolTool));

        /// <summary>
        /// Gets or sets a <see cref="C1RichTextBox"/> for the tool.
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxProperty); }
            set { SetValue(RichTextBoxProperty, value); }
        }

        /// <summary>
		/// Initializes new instance of the <see cref="C1InsertSymbolTool"/> tool.
		/// </summary>
		public C1InsertSymbolTool()
			: base()
		{
			DefaultStyleKey = typeof(C1InsertSymbolTool);
			C1RichTextTool.Initialize(this, RichTextBoxProperty);
			this.SetToolTip(C1_Silverlight_RichTextBox_Toolbar.Insert_InsertSymbol);
		}

		/// <summary>
		/// Builds the visual tree for the <see cref="C1InsertSymbolTool"/> when a new template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// Content is set after the template is applied, so each new template gets a fresh
			// proxy.
			Content = new Proxy(this);
		}

        /// <summary>
        /// Replaces the selection with the chosen character as a single undo step, then closes the
        /// drop-down even when there is no editor.
        /// </summary>
        internal void OnSelectionChanged(char c)
        {
            if (RichTextBox != null)
            {
                using (new DocumentHistoryGroup(this.RichTextBox.DocumentHistory))
                {
                    RichTextBox.Selection.Text = c.ToString();
                    RichTextBox.Focus();
                }
            }
            IsDropDownOpen = false;    
        }

        /// <summary>
        /// Buffer class to connect logic to the instance of the popup content.
        /// </summary>
        public class Proxy : DependencyObject
        {
            private C1InsertSymbolTool _tool;
            /// <summary>
            /// Initializes new instance of the <see cref="C1InsertSymbolTool.Proxy"/> buffer class.
            /// </summary>
            /// <param name="tool">The owner of the content.</param>
            internal Proxy(C1InsertSymbolTool tool)
            {
                _tool = tool;
                // Fixed set of symbols offered in the popup.
                SetValue(ItemsProperty, "«»&·•†‡¶$€¢£§¥¦¤®©™≠≈±≤≥÷×∞αβΔµΩ∑Ø∠½¼¾²³‰ƒ".ToCharArray());
            }

            #region ItemsProperty
            private static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(char[]), typeof(Proxy), new PropertyMetadata(null));
            #endregion ItemsProperty

            #region SelectionProperty
            /// <summary>
            /// '\0' means that nothing is picked; the property is reset to it after each pick.
            /// </summary>
            private static readonly DependencyProperty SelectionProperty = DependencyProperty.Register("Selection", typeof(char), typeof(Proxy), new PropertyMetadata('\0', OnSelectionChanged));

            private static void OnSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs a)
            {
                try
                {
                    var self = (Proxy)d;
                    char value = (char)a.NewValue;
                    // Skipping '\0' stops the reset below from counting as another pick.
                    if (value != '\0')
                    {
                        self._tool.OnSelectionChanged(value);
                        // Resetting lets the same symbol be picked again, since setting an
                        // unchanged value raises no change callback.
                        self.SetValue(SelectionProperty, '\0');
                    }
                }
                catch (System.InvalidCastException)
                {
                }
            }
            #endregion SelectionProperty
        }
    }
}
