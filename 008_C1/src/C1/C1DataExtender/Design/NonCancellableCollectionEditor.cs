// NonCancellableCollectionEditor, moved here out of C1DataViewCollectionEditor.cs: the lookup item list editor
// derives from it without the view collection editor beside it.
namespace C1.C1DataExtender.Design
{
    using System;

    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    using System.ComponentModel;
    using System.ComponentModel.Design;

    using System.Collections;
    using System.Collections.Generic;

	/// <summary>
	/// Collection editor whose changes cannot be cancelled once items have been modified.
	/// </summary>
	public class NonCancellableCollectionEditor : CollectionEditor
	{
		IList    editList = null;
		bool     dirty = false;
		IComponentChangeService changeService = null;
		ListBox  listBox = null;

		public NonCancellableCollectionEditor(Type type) : base(type)
		{

		}

		/// <summary>
		/// Override. Defines permitted run-time changes in the collection.
		/// </summary>
		protected virtual bool AllowAddRemove
		{
			get  { return false;  }
		}

		/// <summary>
		/// Override. Defines editor ability of reordering collection items.
		/// </summary>
		protected virtual bool AllowReorder 
		{
			get { return false; }
		}

		/// <summary>
		/// Redefines base editor implementation. 
		/// Gets the IComponentChangeService service and sets a handler for the ComponentChanged
		/// event. Returns value to be EditValue's caller.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a context for the editing operation.</param>
		/// <param name="provider">An IServiceProvider that this editor can use to obtain services.</param>
		/// <param name="value">An object being edited. </param>
		/// <returns>The new value of the object. If the value of the object hasn't changed, this should return the same object it was passed.</returns>
		public override object EditValue(ITypeDescriptorContext context,
			IServiceProvider provider,
			object          value)
		{
			// The dirty flag is reset per edit, and ComponentChanged is watched only while the
			// dialog is open; the finally block unsubscribes even if the dialog throws.
			object result = value;
			editList   = value as IList;
			dirty      = false;

			changeService = (IComponentChangeService) GetService(typeof(IComponentChangeService));
			if(changeService != null)
				changeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
		
			try
			{
				result = base.EditValue(context, provider,value);
			}
			finally
			{
				if(changeService != null)
					changeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
			}

			return result;
		}

		/// <summary>
		/// Override. Creates a new form to show the current collection items 
		/// and provide complete access to the forms output.
		/// </summary>
		/// <returns>A new CollectionForm to provide as the UI for this editor.</returns>
		protected override CollectionForm	CreateCollectionForm() 
		{
			CollectionForm collectionForm = base.CreateCollectionForm();
			// KeyPreview lets the form see Insert and Delete before the list box does, so
			// FormKeyDownEH can swallow them.
			collectionForm.KeyPreview = true;
			collectionForm.Closing += new System.ComponentModel.CancelEventHandler( FormClosing );
			
			// disable 'Cancel' button 
			SetFormButtonEnabledState(collectionForm,"cancelButton", false);	
	
			// disable buttons if necessary
			if(!AllowAddRemove)
			{
				SetFormButtonEnabledState(collectionForm, "addButton", true);
				SetFormButtonEnabledState(collectionForm, "removeButton", true);
			}
			if(!AllowReorder)
			{
				SetFormButtonEnabledState(collectionForm, "downButton", true);
				SetFormButtonEnabledState(collectionForm, "upButton", true);
			}

			// handle form's keydown events to disable changes of collection items
			collectionForm.KeyDown += new KeyEventHandler(FormKeyDownEH);

			listBox = null;
			
			// The list box and buttons are private fields of the framework's CollectionForm, found
			// by name. When a name is not found, that step does nothing and listBox stays null.
			System.Reflection.FieldInfo field = collectionForm.GetType().GetField( "listbox", 
				System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance);
			if(field != null)
				listBox = field.GetValue(collectionForm) as ListBox;

			return collectionForm;
		}

		/// <summary>
		/// Current collection being edited.
		/// </summary>
		protected IList EditList 
		{ get { return editList; } }

		/// <summary>
		/// Returns the dirty state of editing collection. 
		/// The state is set every time collection items have been changed.
		/// </summary>
		protected bool IsDirty 
		{ get { return dirty; } }

		/// <summary>
		/// Handle the ComponentChanged event to determine whether a change resulted  
		/// from an element that is being edited.
		/// </summary>
		private void OnComponentChanged(
			object sender,
			ComponentChangedEventArgs ce )
		{
			// Once dirty, the flag stays set for the rest of the edit. Membership is tested by
			// reference against the list passed to EditValue.
			if(IsDirty || EditList == null  )
				return;

			foreach(object el in EditList)
				if(el == ce.Component)
				{
					dirty = true;
					break;
				}
		}

		/// <summary>
		/// Form's closing event handler to reject collection editing if necessary.
		/// </summary>
		/// <param name="sender">Form (collection editor) which closing event has been raised</param>
		/// <param name="e">Cancel event arguments</param>
		private void FormClosing(
			object sender,
			System.ComponentModel.CancelEventArgs e)
		{
			CollectionForm form = sender as CollectionForm;
			// After any item changes, every close other than OK is refused, so the dialog can only
			// be left with OK.
			if(IsDirty && form.DialogResult != DialogResult.OK)
				e.Cancel = true;
		}


		/// <summary>
		///	Set button's properties in accordance with the editor rules
		/// </summary>
		/// <param name="form">A form holding button</param>
		/// <param name="buttonName">Button name.</param>
		/// <param name="forever">Whether the button can never be enabled</param>
		private Button SetFormButtonEnabledState(
			CollectionForm form,
			string buttonName,
			bool forever)
		{
		  if(form == null)
		    return null;

			Type editorFormType = form.GetType();
			System.Reflection.FieldInfo button_field = editorFormType.GetField(buttonName, 
				System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.Instance);
			if (button_field != null)
			{
				Button button = button_field.GetValue(form) as Button;
				if(button != null)
				{
					button.Enabled = false;
					if(forever)
						button.EnabledChanged += new EventHandler(ButtonEnabledChanged);
				}
				return button;
			}
			return null;
		}

		/// <summary>
		/// Ensure that a button (which enabling must be denied forever) cannot be enabled.
		/// </summary>
		private void ButtonEnabledChanged(object sender, EventArgs e)
		{
			Control control = sender as Control;
			if(control != null && control.Enabled)
				control.Enabled = false;
		}	
	
		/// <summary>
		/// KeyDown form handler
		/// </summary>
		public void FormKeyDownEH(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Ensure that the Delete and Insert key presses are not accepted for list box control
			CollectionForm form = sender as CollectionForm;
			if((!AllowAddRemove) 
				&& (form != null) 
				&& (form.ActiveControl != null) 
				&& ( form.ActiveControl == (Control) listBox ) )
			{
				// Only the bare keys are blocked; combinations with modifiers change KeyData and
				// pass through.
				if(e.KeyData == Keys.Insert || e.KeyData == Keys.Delete)
					e.Handled = true;
			}
		}
	}
}
