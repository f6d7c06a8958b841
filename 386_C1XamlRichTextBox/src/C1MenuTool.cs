using C1.Xaml.RichTextBox.Documents;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.ApplicationModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using C1.Xaml;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// MenuTool inheriting this class works like a simple menu tool without being checked or unchecked.
    /// </summary>
    public abstract class C1MenuTool : C1RadialMenuItem
    {
        #region Constructor

        public C1MenuTool()
        {
            this.Click += OnClick;
            // Trimming is on by default; subclasses can turn it off in their constructors.
            this.TrimRuns = true;
        }

        #endregion

        #region Overriden methodss

        /// <summary>
        /// Applies Do to the current selection through the shared button action.
        /// </summary>
        protected virtual void OnClick(object sender, SourcedEventArgs e)
        {
            ButtonToolAction.OnButtonClick(this.RichTextBox, this.TrimRuns, this.Do);
        }

        #endregion

        #region Overriden methods

        protected abstract void Do(C1TextRange range);

        #endregion

        #region Members & Properties

        /// <summary>
        /// Gets or sets whether to trim the selection before do the action.
        /// </summary>
        protected bool TrimRuns { get; set; }

        #endregion

        #region Dependency properties

        // RichTextBox

        /// <summary>
        /// Identifies the <see cref="C1MenuTool.RichTextBox"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RichTextBoxProperty = C1RichTextTool.RegisterProperty(typeof(C1MenuTool));

        /// <summary>
        /// Gets or sets the RichTextBox that this MenuTool is associated to.
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxProperty); }
            set { SetValue(RichTextBoxProperty, value); }
        }

        #endregion
    }
}
