// Written from its caller (C1ViewSetDesignerBase.ShowViewSetEditor): the view set designer form stands in no part.
// Its plainest working form: the view set's properties in a property grid, with OK and Cancel.
namespace C1.C1DataExtender.Design
{
	using System.Windows.Forms;

	/// <summary>
	/// Edits a <see cref="C1DataViewSet"/> at design time.
	/// </summary>
	internal class C1ViewSetDesignerForm : Form
	{
		private readonly PropertyGrid _grid = new PropertyGrid();
		private C1DataViewSet _viewSet;

		public C1ViewSetDesignerForm()
		{
			Text = "C1DataViewSet";
			Width = 480;
			Height = 560;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			_grid.Dock = DockStyle.Fill;
			Controls.Add(_grid);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>The designer that shows the form.</summary>
		internal C1ViewSetDesignerBase Designer { get; set; }

		/// <summary>The view set being edited.</summary>
		internal C1DataViewSet ViewSet
		{
			get { return _viewSet; }
			set
			{
				_viewSet = value;
				_grid.SelectedObject = value;
			}
		}
	}
}
