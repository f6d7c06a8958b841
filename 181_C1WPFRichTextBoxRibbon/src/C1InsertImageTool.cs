using System.Windows;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
	/// <summary>
	/// Represents a tool that provides a button that shows a dialog to insert pictures.
	/// </summary>
	public class C1InsertImageTool : RichTextBoxButtonTool, IImageTool
	{
		#region Ctors

		/// <summary>
		/// Creates a new instance of the <see cref="C1InsertImageTool"/> class.
		/// </summary>
		public C1InsertImageTool()
		{
			// Style lookup uses this exact type rather than the base tool's style.
			DefaultStyleKey = typeof(C1InsertImageTool);
			this.UpdateLabel();
		}

		#endregion

		#region implemented abstract members of ButtonTool

		/// <summary>
		/// Update the label of C1InsertImageTool when RichTextBox language changed 
		/// </summary>
		public override void UpdateLabel()
		{
			// The button label is the short picture text, while the description uses the longer
			// insert-image text.
			Label = Ribbon.Resources.Resources.Tools_Picture;
			Description = Ribbon.Resources.Resources.Insert_InsertImage;
		}

		/// <summary>
		/// Get or set if the user can insert image by URL.
		/// </summary>
		public bool CanUserInsertUrl
		{
			// Defaults to true. The open image dialog is bound to this value, so changing it
			// updates the dialog.
			get { return (bool)GetValue(CanUserInsertUrlProperty); }
			set { this.SetValue(CanUserInsertUrlProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="CanUserInsertUrl"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CanUserInsertUrlProperty =
			DependencyProperty.Register("CanUserInsertUrl", typeof(bool), typeof(C1InsertImageTool), new PropertyMetadata(true));

		/// <summary>
		/// Get or set if the user can insert image by file.
		/// </summary>
		public bool CanUserInsertFile
		{
			// Defaults to true. The open image dialog is bound to this value, so changing it
			// updates the dialog.
			get { return (bool)GetValue(CanUserInsertFileProperty); }
			set { this.SetValue(CanUserInsertFileProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="CanUserInsertFile"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CanUserInsertFileProperty =
			DependencyProperty.Register("CanUserInsertFile", typeof(bool), typeof(C1InsertImageTool), new PropertyMetadata(true));
		#endregion

		/// <summary>
		/// Shows a dialog allowing the user to insert a picture.
		/// </summary>
		protected override void OnClick()
		{
			// Passed as IImageTool for the bindings. The action also casts it to UIElement as the
			// owner of error boxes.
			C1InsertImageAction.Do(RichTextBox, this);
		}

		/// <summary>
		/// Does nothing; the picture is inserted through the dialog shown by <see cref="OnClick"/>.
		/// </summary>
		protected override void Do(C1TextRange range)
		{
		}
	}
}
