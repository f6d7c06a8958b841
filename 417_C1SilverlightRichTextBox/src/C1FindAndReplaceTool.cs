using System.Windows;
using C1.Silverlight.RichTextBox.Resources;
using C1.Silverlight.Toolbar;

namespace C1.Silverlight.RichTextBox
{
    /// <summary>
    /// Drop-down that hosts the find-and-replace content bound to the current editor.
    /// </summary>
    public class C1FindAndReplaceTool : C1ToolbarDropDown, IUpdateableTool
    {
        /// <summary>
        /// Identifies the <see cref="RichTextBox"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RichTextBoxProperty = C1RichTextTool.RegisterProperty(typeof(C1FindAndReplaceTool));

        /// <summary>
        /// Remembers the editor that the current Proxy was built for, so Update rebuilds only when
        /// the editor changes.
        /// </summary>
        private C1RichTextBox _oldRichTextBox;

        /// <summary>
        /// Initializes new instance of the <see cref="C1FindAndReplaceTool"/> tool.
        /// </summary>
        public C1FindAndReplaceTool()
        {
            DefaultStyleKey = typeof(C1FindAndReplaceTool);
            C1RichTextTool.Initialize(this, RichTextBoxProperty);
            this.SetToolTip(C1_Silverlight_RichTextBox_Toolbar.Tools_FindAndReplace);
        }

        /// <summary>
        /// Gets or sets a <see cref="C1RichTextBox"/> for the tool.
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxProperty); }
            set { SetValue(RichTextBoxProperty, value); }
        }

        /// <summary>
        /// Invalidates the state of the tool.
        /// </summary>
        public void Update()
        {
            if (_oldRichTextBox != RichTextBox)
            {
                // A new Proxy replaces the popup content so that the popup logic targets the newly
                // assigned editor.
                Content = new Proxy { DropDown = this, RichTextBox = RichTextBox };
                _oldRichTextBox = RichTextBox;
            }
        }

        /// <summary>
        /// Buffer class to connect logic to the instance of the popup content.
        /// </summary>
        public class Proxy
        {
            /// <summary>
            /// Gets or sets drop-down this proxy object belongs to.
            /// </summary>
            public C1DropDown DropDown { get; set; }

            /// <summary>
            /// Gets or sets <see cref="C1RichTextBox"/> this proxy object belongs to.
            /// </summary>
            public C1RichTextBox RichTextBox { get; set; }
        }
    }
}
