namespace C1.Win.GaldaZoPanel.Design
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Windows.Forms.Design;
	using C1.Win.C1SuperTooltip.Design;
	using C1.Win.Design;

	/// <summary>
	/// Provides a tooltip editor using C1SuperTooltip control.
	/// </summary>
	public class ToolTipEditor : UITypeEditor
	{
		/// <summary>
		/// Gets the editor style used by the <see cref="M:ToolTipEditor.EditValue"/> method.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <returns>Always <see cref="F:UITypeEditorEditStyle.Modal"/>.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		// Edits the specified object's value using the editor style indicated by GetEditStyle
		/// <summary>
		/// Edits the value of the specified object using the editor style indicated by GetEditStyle.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <param name="provider">An <see cref="T:System.IServiceProvider"/> that this editor can use to obtain services.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a context or a provider there is nothing to edit against, so the value is
			// handed back unchanged.
			if (context == null || provider == null)
				return value;

			// Get component reference
			InputComponent component = context.Instance as InputComponent;
			if (component == null || component.InputPanel == null)
				return value;

			// Initial values
			string propName = context.PropertyDescriptor.Name;
			string dialogTitle = 
				string.Format(Localization.Strings.Misc.XEditor, propName);

			// Get services
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			IDesignerHost designerHost = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
			// Falls back to the component's own site when the provider offers no designer host.
			if (designerHost == null && component.Site != null)
				designerHost = (IDesignerHost)component.Site.GetService(typeof(IDesignerHost));

			// With an editor service but no designer host, the dialog runs without a transaction,
			// so nothing is undoable and no change notification is raised here.
			if (designerHost == null && edSvc != null)
			{
				// No designer is specified, probably we have to use the tooltip editor
				// in non-design-time
				_inputPanel = component.InputPanel;
				// The form reads the panel and the context back through this editor, so both must
				// be set before the form is constructed.
				_context = context;

				using (ToolTipEditorForm form = new ToolTipEditorForm(this))
				{
					form.Text = dialogTitle;
					// Provide a way for the editor form to retrieve and change the
					// value being edited
					form.EditValue = value;
					if (edSvc.ShowDialog(form) == DialogResult.OK)
						value = form.EditValue;
					// Reset the value being edited (otherwise it continues being referenced)
					form.EditValue = null;
				}

				// Clearing these drops the references to the panel and the context once the dialog
				// closes.
				_inputPanel = null;
				_context = null;
				return value;
			}

			// No editor service or no designer host?
			if (edSvc == null)
				return value;

			// While the designer host is in debug mode the property is reported as frozen and the
			// value is left alone.
			if (DesignUtil.InDebugMode(designerHost))
			{
				MessageBox.Show(string.Format(Localization.Strings.Misc.PropertyFrozen, propName), dialogTitle);
				return value;
			}

			// Create design event
			DesignerTransaction transaction = null;
			// A Canceled checkout means the user declined to edit, so the value is returned
			// untouched; any other checkout failure is rethrown.
			try { transaction = designerHost.CreateTransaction(string.Format(Localization.Strings.Misc.ModifyXY, component.Site.Name, propName)); }
			catch (CheckoutException cEx) 
			{ 
				if (cEx == CheckoutException.Canceled) 
					return value; 
				throw cEx; 
			}

			ToolTipEditorForm editorForm = null;
			try
			{
				// These fields must stay set for the whole time the dialog is open, because the
				// form reads them while it is shown.
				_inputPanel = component.InputPanel;
				_context = context;
				editorForm = new ToolTipEditorForm(this);
				editorForm.Text = dialogTitle;
				// Provide a way for the editor form to retrieve and change the
				// value being edited
				editorForm.EditValue = value;

				// Conducts the "modal"
				if (edSvc.ShowDialog(editorForm) == DialogResult.OK)
				{
					value = editorForm.EditValue;
					// The transaction is committed only on OK; clearing the variable keeps the
					// finally block from cancelling it.
					transaction.Commit();
					transaction = null;
				}
			}
			finally
			{
				if (editorForm != null)
				{
					// Reset the value being edited (otherwise it continues being referenced)
					editorForm.EditValue = null;
					editorForm.Dispose();
				}
				// Cancel runs for every exit other than an OK commit, including an exception, so
				// the undo unit is rolled back.
				_inputPanel = null;
				_context = null;
				// Close active transaction
				if (transaction != null) transaction.Cancel();
			}

			// Set the new value
			return value;
		}

		#region Helper working properties

		private ITypeDescriptorContext _context;
		private GaldaZoPanel _inputPanel;

		// Internal service provider
		internal ITypeDescriptorContext Context
		{
			get { return _context; }
		}

		// Internal input panel being edited
		internal GaldaZoPanel InputPanel
		{
			get { return _inputPanel; }
		}

		#endregion

	}
}
