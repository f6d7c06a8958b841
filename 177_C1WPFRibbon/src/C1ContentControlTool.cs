using C1.CodeGeneration;
using C1.WPF.Core;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace C1.WPF.Ribbon
{
    /// <summary>
    /// A content control tool. 
    /// </summary>
    [C1Control]
    [System.Windows.Markup.ContentProperty("Content")]
    public class C1ContentControlTool : C1Tool
    {
        /// <summary>
        /// The tool holds an arbitrary object as content and does no processing of its own; how it
        /// is shown depends on the default style.
        /// </summary>
        [C1DependencyProperty]
        private object _content;

        #region Control Model

        /// <summary>
        /// Identifies the <see cref="Content"/> dependency property.
        /// </summary>
		public static readonly DependencyProperty ContentProperty =
            DependencyPropertyEx.Register("Content", (object)null, null, (C1ContentControlTool c, object o, object n) =>
            {
            }, null, false);

        /// <summary>
        /// Gets or sets the content of the tool.
        /// </summary>
        public object Content
        {
            get
            {
                return GetValue(ContentProperty);
            }
            set
            {
                SetValue(ContentProperty, value);
            }
        }
        #endregion Control Model

        #region ControlModel
        private bool IsUIInitialized { get; set; }

        static C1ContentControlTool()
		{
			// Looks up the default style under this type, so the theme must supply the template
			// that displays Content.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ContentControlTool), new FrameworkPropertyMetadata(typeof(C1ContentControlTool)));
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ContentControlTool"/> class.
        /// </summary>
        public C1ContentControlTool()
		{
			Util.Licensing.LicenseHelper.Validate(typeof(C1ContentControlTool), this);

		}

        /// <summary>	
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.	
        /// </summary>	
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // This flag is only read in Dispose, where it is cleared again.
            IsUIInitialized = true;
        }

        /// <summary>	
        /// Releases the unmanaged resources used by the <see cref="C1ContentControlTool"/> and optionally releases the managed resources.	
        /// </summary>	
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>	
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing && IsUIInitialized)
                {
                    IsUIInitialized = false;
                }
            }
            base.Dispose(disposing);
        }
        #endregion ControlModel
    }
}
