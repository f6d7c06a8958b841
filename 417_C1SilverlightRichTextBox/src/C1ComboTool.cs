using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


#if SILVERLIGHT
using C1.Silverlight.FlexGrid;
using C1.Silverlight.RichTextBox;
using C1.Silverlight.RichTextBox.Commands;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight;
using C1.Silverlight.Toolbar;
using C1.Silverlight.Toolbar.Extended;
namespace C1.Silverlight.RichTextBox
#else
namespace C1.WPF.RichTextBox
#endif
{
    /// <summary>
    /// Represents a C1ComboTool.
    /// </summary>
    /// <typeparam name="T">The combo-tool type.</typeparam>
    public abstract class C1ComboTool<T> : C1ComboBox, IUpdateableTool
    {
        /// <summary>
        /// Identifies the C1ComboTool.RichTextBox dependency property.
        /// </summary>
        public static readonly DependencyProperty RichTextBoxProperty = C1RichTextTool.RegisterProperty(typeof(C1ComboTool<T>));
        private bool _ignoreEdit;

        /// <summary>
        /// Initializes a new instance of the C1ComboTool&lt;
        /// T&gt; class.
        /// </summary>
        public C1ComboTool()
        {
            C1RichTextTool.Initialize(this, RichTextBoxProperty);
            Loaded += OnLoaded;
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, so any earlier handler is removed first.
            SelectedItemChanged -= OnSelectedItemChanged;
            SelectedItemChanged += OnSelectedItemChanged; 
        }

        /// <summary>
        /// Sets the specified range value.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <param name="value">The value.</param>
        protected abstract void SetValue(C1TextRange range, T value);

        /// <summary>
        /// Gets the specified range value.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <returns>Returns the value</returns>
        protected abstract T GetValue(C1TextRange range);

        /// <summary>
        /// Selects the value
        /// </summary>
        /// <param name="value">The value</param>
        protected abstract void SelectValue(T value);

		void SetSelectedValue(bool needsFocus = true)
		{
			var item = (T)SelectedItem;
			if (!_ignoreEdit && item != null && RichTextBox != null)
			{
				// Set up a history group to string the op(s) together.
				using (var group = new DocumentHistoryGroup(RichTextBox.DocumentHistory))
				{
					var range = RichTextBox.Selection;
					range.TrimRuns();
					RichTextBox.Selection = range;

                    // handle each subrange (for table cell runs)
					foreach (var subRange in range.EditRanges)
					{
						SetValue(subRange, item);
					}

					if (needsFocus)
					{
						RichTextBox.Focus();
					}
				}
			}
		}

        /// <summary>
        /// Sets the specified range with selected item.
        /// </summary>
		protected override void OnEditCompleted()
		{
			base.OnEditCompleted();

            SetSelectedValue();
		}

        void OnSelectedItemChanged(object sender, PropertyChangedEventArgs<object> e)
        {
            // Set it without checking the edit location.
            SetSelectedValue(false);
        }

        /// <summary>
        /// Updates this tool.
        /// </summary>
        public void Update()
        {
            _ignoreEdit = true;
            SelectValue(GetValue(RichTextBox.Selection)); 
            _ignoreEdit = false;
        }

        /// <summary>
        /// Gets or sets the rich text box.
        /// </summary>
        /// <value>The rich text box.</value>
        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxProperty); }
            set { SetValue(RichTextBoxProperty, value); }
        }
    }
}
