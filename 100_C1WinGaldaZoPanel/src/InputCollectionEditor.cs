namespace C1.Win.GaldaZoPanel
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	/// <summary>
	/// Modal editor for an InputComponentCollection; the EditorForm reads its state through Context
	/// and DesignerHost.
	/// </summary>
	class InputCollectionEditor : UITypeEditor
	{
		#region Private members
		private ITypeDescriptorContext _context;
		private IDesignerHost _designerHost;
		#endregion

		#region Internal properties
		internal System.ComponentModel.ITypeDescriptorContext Context
		{
			get { return _context; }
		}
		internal System.ComponentModel.Design.IDesignerHost DesignerHost
		{
			get { return _designerHost; }
		}
		/// <summary>
		/// Returns a <see cref="InputComponent"/> which the <see cref="Context"/> is pointing to.
		/// Uses ./Context.Instance member.
		/// </summary>
		internal InputComponent InputComponent
		{
			get
			{
				// Valid only while EditValue has set the context; at other times Context may be
				// null.
				return (InputComponent)Context.Instance;
			}
		}

		internal System.Type[] NewItemTypes
		{
			get
			{
				return this.InputComponent.GetNewItemTypes();
			}
		}
		
		internal int DefaultNewTypeIndex
		{
			get
			{
				return this.InputComponent.GetDefaultNewItemIndex();
			}
		}

		internal string EditorFormCaption
		{
			get
			{
				object instance = _context.Instance;
				PropertyDescriptor pdItems = _context.PropertyDescriptor;
				// Reads the collection through the property descriptor; the caption is the owner's
				// property name.
				InputComponentCollection items = (InputComponentCollection)pdItems.GetValue(instance);
				return items.Owner.GetPropertyName();
			}
		}
		#endregion

		#region Public overridable methods implementing base class
		/// <summary>
		/// Overridden. Returns editor style.
		/// </summary>
		/// <param name="context">A type descriptor context.</param>
		/// <returns>A <see cref="System.Drawing.Design.UITypeEditorEditStyle"/>enumeration value.</returns>
		public override UITypeEditorEditStyle GetEditStyle(
			ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
		
		/// <summary>
		/// Overridden. Displays the collection editor form. Operation succeeds if 
		/// user selects OK button.
		/// </summary>
		/// <param name="context">Type descriptor context.</param>
		/// <param name="provider">A service provider object.</param>
		/// <param name="value">The value to be edited.</param>
		/// <returns>The new value of the object.</returns>
		public override object EditValue(
			ITypeDescriptorContext context, 
			IServiceProvider  provider, 
			object value)
		{
			// If the ComboBox's DataSource is set, display an error msg and return w/o editing:
			if (context.Instance is InputComboBox && ((InputComboBox)context.Instance).HasDataManager) {
				// Bound lists are filled from the data source, so manual edits are refused and the
				// value comes back unchanged.
				MessageBox.Show(C1.Util.Localization.C1Localizer.GetString("Unable to modify the Items collection when the DataSource property is set."), ((InputComponent)context.Instance).GetPropertyName());
				return value;
			}

			// For backward compatibility with designers that do not provide a DesignerHost for 
			// the IServiceProvider argument, gets from the InputComponent instance:
			IWindowsFormsEditorService editorService = null;
			IDesignerHost designerHost = null;
			Component component = context.Instance as Component;

			if (component == null)
			{
				return value;
			}
			if (provider != null)
			{	
				editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				designerHost = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
			}
			if (designerHost == null && component.Site != null)
			{
				designerHost = (IDesignerHost)component.Site.GetService(typeof(IDesignerHost));
			}

			// No DesignerHost, just show editor:
			EditorForm editorForm = null;
			// The previous context and host are saved and restored in finally, so a nested or
			// re-entrant EditValue call on the same editor leaves the outer state intact.
			ITypeDescriptorContext currentContext = this._context;
			IDesignerHost currentDesignerHost = this._designerHost;

			// Without a designer host no transaction can be made, so the dialog runs without undo
			// support and its changes apply directly.
			if (designerHost == null && editorService != null)
			{
				try
				{
					_context = context;
					_designerHost = null;
					editorForm = new EditorForm(this);
					editorForm.Value = value;
					if (editorService.ShowDialog(editorForm) == DialogResult.OK)
					{
						value = editorForm.GetValue();
					}
				}
				finally
				{
					if (editorForm != null) 
					{
						// Value is cleared before Dispose so the disposed form no longer holds the
						// edited collection.
						editorForm.Value = null;
						editorForm.Dispose();
					}

					_context = currentContext;
					_designerHost = currentDesignerHost;
				}

				return value;
			}

			// With no editor service there is no way to show a modal dialog, so the value comes
			// back unchanged.
			if (editorService == null)
				return value;

			// If the debugger is running during design-time, don't allow changing the repository, display
			// an error message to the user and return:
			if (InputComponentDesigner.IsDebuggerRunning(designerHost))
			{
				MessageBox.Show(C1.Util.Localization.C1Localizer.GetString("Unable to modify the Items collection while the debugger is running."), 
					((InputComponent)context.Instance).GetPropertyName());
				return value;
			}

			DesignerTransaction transaction = null;

			try
			{
				transaction = designerHost.CreateTransaction(
					string.Format(C1.Util.Localization.C1Localizer.GetString("Modify {0}.Items collection"), component.Site.Name));
			}
			catch (CheckoutException ex)
			{
				// A cancelled checkout means the user declined to edit the file, so the value
				// comes back unchanged; any other checkout failure is rethrown.
				if (ex == CheckoutException.Canceled)
					return value;

				throw ex;
			}

			try
			{
				_context = context;
				_designerHost = designerHost;

				editorForm = new EditorForm(this);
				editorForm.Value = value;
				// Committing before clearing the reference keeps the finally block from cancelling
				// it; only an OK result commits, so Cancel or closing the dialog rolls every
				// change in the editor back out of the undo stack.
				if (editorService.ShowDialog((Form)editorForm) == DialogResult.OK)
				{
					value = editorForm.GetValue();
					transaction.Commit();
					transaction = null;
				}
			}
			finally
			{
				if (editorForm != null) 
				{
					editorForm.Value = null;
					editorForm.Dispose();
				}

				_context = currentContext;
				_designerHost = currentDesignerHost;

				// Abort(cancel) the transaction if it hasn't been committed:
				if (transaction != null)
					transaction.Cancel();
			}
			
			return value;
		}
		#endregion
		
	}
}
