using System;
using System.Resources;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1List.Design
{
	/// <summary>
	/// Provides the UI for editing a collection of styles.
	/// </summary>
	public class GridStyleCollectionEditor : CollectionEditor
	{
		#region Fields

		/// <summary>
		/// The PropertyGrid of CollectionForm.
		/// </summary>
		protected PropertyGrid  m_propGrid;

		/// <summary>
		/// "Remove" button.
		/// </summary>
		private Control       remove;

		/// <summary>
		/// Flag, which indicates changing of the state of the "Remove" button.
		/// </summary>
		private bool    m_enchanged;

		#endregion

		#region ctor

		/// <summary>
		/// Initializes a new instance of GridStyleCollectionEditor.
		/// </summary>
		public GridStyleCollectionEditor(Type type): base(type)
		{
		}

		#endregion

		#region Private helper methods

		/// <summary>
		/// Iterates the controls of the CollectionForm.
		/// </summary>
		private void ScanControls(Control control)
		{
			// Walks the form's control tree recursively, since the buttons and property grid may
			// sit inside nested panels.
			foreach(Control c in control.Controls) 
			{
				if (c is IButtonControl)
				{
					switch(c.Name)
					{
						case "removeButton":
							remove        = c;
							// Subscribed before disabling, so later attempts by the base form to
							// enable Remove pass through EnableChanged.
							remove.EnabledChanged += new System.EventHandler(EnableChanged);
							// Remove starts disabled until a selection shows a non-built-in style.
							remove.Enabled          = false;
							break;
						case "upButton":
						case "downButton":
							c.Visible               = false;
							break;
					}
					// Buttons have no children worth scanning, so recursion stops here.
					continue;
				}
				if (c.Name == "propertyBrowser")
				{
					m_propGrid = (PropertyGrid)c;
					m_propGrid.SelectedObjectsChanged += new EventHandler(SelObjChanged);
				}
				ScanControls(c);
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Create an instance of the collection editor form.
		/// </summary>
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm cf = base.CreateCollectionForm();
			// The form's controls exist once the base form is created, so they can be hooked here
			// before it is shown.
			ScanControls(cf);
			return cf;
		}

		/// <summary>
		/// Indicates whether the specified style can be removed from the collection.
		/// </summary>
		protected override bool CanRemoveInstance(object value)
		{
			// A direct cast, so any non-Style value throws instead of falling through to the base
			// check.
			Style style = (Style)value;
			if (style != null)
				return !style._isBuiltIn;
			return base.CanRemoveInstance(value);
		}

		#endregion

		#region EventHandlers

		/// <summary>
		/// Handle EnabledChanged event.
		/// </summary>
		private void EnableChanged(object sender, EventArgs e)
		{
			// Set while this editor changes Enabled itself, so its own change does not re-enter
			// this handler.
			if (m_enchanged)
				return;

			if (m_propGrid != null)
			{
				Style  style = (Style) m_propGrid.SelectedObject;
				// Undoes the base form re-enabling Remove while a built-in style is selected.
				if (style != null && style._isBuiltIn)
				{
					m_enchanged  = true;
					remove.Enabled = false;
					m_enchanged  = false;
				}
			}
		}

		/// <summary>
		/// Handle SelectedObjectChanged event.
		/// </summary>
		private void SelObjChanged(object sender, EventArgs e)
		{
			bool    en = true;
			Style   style = (Style) m_propGrid.SelectedObject;
			if (style != null && (style._isBuiltIn))
				en = false;

			// Guards the change so EnableChanged treats it as this editor's own.
			m_enchanged   = true;
			remove.Enabled = en;
			m_enchanged   = false;
		}

		/// <summary>
		/// Destroys the specified instance of the object.
		/// </summary>
		protected override void DestroyInstance(object inst)
		{
			Style style     = inst as Style;
			ListBase.Frame   frame  = style._owner;
			try 
			{
				// Built-in styles can make the base removal throw ArgumentException; the style is
				// still removed from the context below.
				base.DestroyInstance (inst);
			} 
			catch (ArgumentException) 
			{ 
				// Ignore errors when removing built-in styles
			} 
			// Runs even when the base call failed, so the style context never keeps a removed
			// style name.
			frame._styleContext.RemoveStyle(style.Name);
		}
		#endregion
	}
}
