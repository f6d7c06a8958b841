// Written from their callers (C1SuperLabelWizard, C1SuperTooltipWizard, C1SuperLabelEditor,
// C1SuperTooltipEditor): the bases of the design-time editor forms. Each shows the HTML text of the
// edited label or tooltip in a text box with a live preview, an image button that adds an image
// through GetNewImage and inserts its "res://" reference, and OK/Cancel.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1SuperTooltip.Design
{
	internal class HtmlEditorFormBase : Form
	{
		readonly TextBox _text = new TextBox();
		readonly C1SuperLabelBase _preview = new C1SuperLabelBase();

		protected HtmlEditorFormBase()
		{
			Text = "C1SuperTooltip Editor";
			ClientSize = new Size(520, 360);
			StartPosition = FormStartPosition.CenterParent;

			_text.Multiline = true;
			_text.ScrollBars = ScrollBars.Both;
			_text.AcceptsReturn = true;
			_text.Dock = DockStyle.Top;
			_text.Height = 170;
			_text.TextChanged += (s, e) => _preview.Text = _text.Text;

			_preview.Dock = DockStyle.Fill;

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 34;
			Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
			Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK };
			Button image = new Button() { Text = "Image..." };
			image.Click += (s, e) => InsertImage();
			buttons.Controls.AddRange(new Control[] { cancel, ok, image });
			AcceptButton = ok;
			CancelButton = cancel;

			Controls.Add(_preview);
			Controls.Add(_text);
			Controls.Add(buttons);
		}

		public ITypeDescriptorContext Context { get; set; }

		public ImageCollection Images
		{
			get { return _preview.Images; }
			set
			{
				_preview.Images.Clear();
				if (value != null)
					foreach (ImageEntry entry in value)
						_preview.Images.Add(entry);
			}
		}

		/// <summary>
		/// The HTML text being edited.
		/// </summary>
		public object EditValue
		{
			get { return _text.Text; }
			set { _text.Text = value as string ?? string.Empty; }
		}

		/// <summary>
		/// The preview that shows the text as the label or tooltip will show it.
		/// </summary>
		protected C1SuperLabelBase Preview
		{
			get { return _preview; }
		}

		/// <summary>
		/// Adds an image to the edited component's Images; null when the user cancels.
		/// </summary>
		public virtual ImageEntry GetNewImage()
		{
			return null;
		}

		/// <summary>
		/// Asks for an image file and makes an entry of it, keyed by its file name; null when the user
		/// cancels. (The wizards call it for ImageEntry.NewEntry, which the shared framework's ImageEntry lacks.)
		/// </summary>
		protected static ImageEntry NewEntry()
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = "Images|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.ico;*.emf;*.wmf|All files|*.*";
				if (dlg.ShowDialog() != DialogResult.OK)
					return null;
				return new ImageEntry(System.IO.Path.GetFileName(dlg.FileName), Image.FromFile(dlg.FileName));
			}
		}

		void InsertImage()
		{
			ImageEntry entry = GetNewImage();
			if (entry == null)
				return;
			if (_preview.Images.IndexOf(entry.Key) < 0)
				_preview.Images.Add(entry);
			_text.SelectedText = "<img src=\"res://" + entry.Key + "\">";
		}
	}

	/// <summary>
	/// Base of the editor form of C1SuperLabel.Text.
	/// </summary>
	internal class LabelBaseEditorForm : HtmlEditorFormBase
	{
		public C1SuperLabel OwnerLabel { get; set; }

		protected void InitializeLabelForm()
		{
			Text = "C1SuperLabel Editor";
			Preview.Font = OwnerLabel.Font;
			Preview.ForeColor = OwnerLabel.ForeColor;
			Preview.BackColor = OwnerLabel.BackColor;
		}
	}

	/// <summary>
	/// Base of the editor form of a C1SuperTooltip's ToolTip text.
	/// </summary>
	internal class TooltipBaseEditorForm : HtmlEditorFormBase
	{
		public C1SuperTooltip OwnerTip { get; set; }

		protected void InitializeTooltipForm()
		{
			Text = "C1SuperTooltip Editor";
			Preview.Font = OwnerTip.Font;
			Preview.ForeColor = OwnerTip.ForeColor;
			Preview.BackColor = OwnerTip.BackColor;
		}
	}
}
