using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


#if SILVERLIGHT
#region Ref 
using C1.Silverlight.FlexGrid;
using C1.Silverlight.RichTextBox;
using C1.Silverlight.RichTextBox.Commands;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight;
using C1.Silverlight.Toolbar;
using C1.Silverlight.Toolbar.Extended;
#endregion

namespace C1.Silverlight.RichTextBox
#else
namespace C1.WPF.RichTextBox
#endif
{
    /// <summary>
    /// Represents the C1ChangeCaseTool.
    /// </summary>
	public class C1ChangeCaseTool : C1ToolbarDropDown
    {
        /// <summary>
        /// Identifies the C1ChangeCaseTool.RichTextBox dependency property.
        /// </summary>
        public static readonly DependencyProperty RichTextBoxProperty = C1RichTextTool.RegisterProperty(typeof(C1ChangeCaseTool));

        /// <summary>
        /// Initializes a new instance of the C1ChangeCaseTool.
        /// </summary>
		public C1ChangeCaseTool()
			: base()
		{
			// set default style
			DefaultStyleKey = typeof(C1ChangeCaseTool);

			// set rich text box prop
			C1RichTextTool.Initialize(this, RichTextBoxProperty);

			// set tooltip
			this.SetToolTip(Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Font_ChangeCase);

			// set content
			var menu = new C1MenuList();
			menu.Items.Add(MenuItem("Font_ChangeCase_LowerCase", r => r.ToLowercase()));
			menu.Items.Add(MenuItem("Font_ChangeCase_UpperCase", r => r.ToUppercase()));
			menu.Items.Add(MenuItem("Font_ChangeCase_CapitalizeEachWord", r => r.CapitalizeWords()));
			menu.Items.Add(MenuItem("Font_ChangeCase_ToggleCase", r => r.ToggleCase()));
			Content = menu;
		}
		
        private C1MenuItem MenuItem(string header, Action<C1.Silverlight.RichTextBox.Documents.C1TextRange> action)
        {
			var item = new C1MenuItem();
			item.SetHeader(header);
			item.Click += (s, e) =>
				{
					if (RichTextBox != null)
					{
						// Set up a history group to string the op(s) together.
						using (var group = new DocumentHistoryGroup(RichTextBox.DocumentHistory))
						{
							// Remember old selection state.
							var start = RichTextBox.SelectionStart;
							var length = RichTextBox.SelectionLength;
							var originalSelection = RichTextBox.Selection;

							// Perform the command.
							foreach (var subRange in originalSelection.EditRanges)
							{
								action(subRange);
							}

							// Restore the selection state.
							RichTextBox.Focus();
							RichTextBox.Select(start, length);
						}
					}
				};
			return item;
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
