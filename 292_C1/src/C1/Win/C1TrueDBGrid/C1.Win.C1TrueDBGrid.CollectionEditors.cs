using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Data;
using System.Windows.Forms;
using System.Security;
using System.Resources;

using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid
{
	internal class C1DataColumnCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		#region (protected) properties
		protected PropertyGrid _propertyGrid = null;
		#endregion
		#region fields
		Frame _parent;
		bool _modified;
		#endregion

		#region constructors

		public C1DataColumnCollectionEditor(Type type) : base(type)
		{
		}
		#endregion
		#region (protected overriden) methods
		/// <summary>
		/// Any removal marks the layout as modified and remembers the owning frame, so the OK
		/// handler can flag the layout later.
		/// </summary>
		protected override bool CanRemoveInstance(object value)
		{
			_modified = true;
			C1DataColumn col = value as C1DataColumn;
			if (col != null)
			{
				_parent = col.OwnerFrame;
			}
			return true;
		}

		// Customize the collection form to set a casaul text
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
			form.Text = C1Localizer.GetString("C1DataColumnCollection Editor");
			// Controls are matched by their designer names; if a name is not found, that hook is
			// silently skipped.
			foreach (Control c in form.Controls)
			{
				switch (c.Name)
				{
					case "okButton":
						// Update the column collection after ok button is pressed to
						// make sure that it is refreshed in design-time
						c.Click += new EventHandler(okButton_Click);
						break;
					case "propertyBrowser":
						_propertyGrid = (PropertyGrid)c;
						break;
				}

			}
			return form;
		}

		// Updates the column index after the ok button is pressed
		protected void okButton_Click(object sender, EventArgs e)
		{
			// The layout is flagged only if something was added or removed and a column's frame
			// was seen.
			if (_modified && _parent != null)
			{
				_parent.LayoutStatus = LayoutEnum.Modified;
			}

			// This assumes the form came from CreateCollectionForm, which captured the property
			// grid.
			object selobj = _propertyGrid.SelectedObject;
			if (selobj is C1DataColumn)
			{
				((C1DataColumn)selobj).RecalcIndices();
			}
		}

		protected override Object CreateInstance(Type itemType)
		{
			Object item = base.CreateInstance(itemType);
			_modified = true;
			return item;
		}

		protected override void DestroyInstance(object col)
		{
			C1DataColumn collection = col as C1DataColumn;
			// OwnerFrame is read before the base call so the frame is still known after the column
			// has been destroyed.
			Frame kgb = collection.OwnerFrame;
			// An ArgumentException from the base destroy is swallowed, so the column is always
			// removed from the column manager afterwards.
			try
			{
				base.DestroyInstance(col);
			}
			catch(System.ArgumentException)
			{
			}
			kgb.ColumnManager.RemoveColumn(collection);
		}
		#endregion
	}

	internal class C1GroupedColumnCollectionEditor : C1DataColumnCollectionEditor
	{
		#region constructors
		public C1GroupedColumnCollectionEditor(Type type) : base(type)
		{
		}
		#endregion
		#region private methods
		/// <summary>
		/// The search recurses because the buttons sit inside nested panels rather than directly on
		/// the form.
		/// </summary>
		private void HideAllColEdButtons(Control.ControlCollection ctrls)
		{
			for(var i=0; i<ctrls.Count; i++)
			{
				Control ctlr = ctrls[i];

				// recursivly hide also if sub_ctrls too
				if (ctlr.Controls.Count > 0)
				{
					HideAllColEdButtons(ctlr.Controls);
				}

				if(ctlr is IButtonControl)
				{
					switch (ctlr.Name)
					{
						case "addButton":
						case "helpButton":
							ctlr.Visible = false;
							break;
						default:
							break;
					}
				}
			}
		}
		#endregion

		#region ovveriden methods
		// Customize the collection form
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
			// Hide the buttons we don't want
			HideAllColEdButtons(form.Controls);
			return form;
		}
		protected override void DestroyInstance(object col)
		{
			C1DataColumn co = col as C1DataColumn;
			Frame kgb = co.OwnerFrame;

			// rebuild the indices to reflect the new situation
			kgb.ColumnManager.RemoveColumn(co, false);

			// make sure that this column is not sorted
			co.SortDirection = SortDirEnum.None;
			((C1TrueDBGrid)kgb).RefreshColumns();
		}

		#endregion
	}

	/// <summary>
	/// Custom collection editor for Splits collection editor in C1TrueDBGrid
	/// </summary>
	public class SplitCollectionEditor: CollectionEditor
	{
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="type"></param>
		public SplitCollectionEditor(Type type) : base(type)
		{
		}
		#endregion

		#region private methods
		private void HideAllEdButtons(Control.ControlCollection ctrls)
		{
			for(var i=0; i<ctrls.Count; i++)
			{
				Control ctlr = ctrls[i];

				// recursive hide also if sub_ctrls
				if (ctlr.Controls.Count > 0)
				{
					HideAllEdButtons(ctlr.Controls);
				}

				if(ctlr is IButtonControl)
				{
					switch (ctlr.Name)
					{
						case "addButton":
						case "removeButton":
						case "upButton":
						case "downButton":
							ctlr.Visible = false;
							break;
						default:
							break;
					}
				}
			}
		}
		#endregion

		#region Ovveriden methos
		/// <summary>
		/// Customizes the collection form: sets its caption, blocks Delete and Insert in the list and hides the editing buttons.
		/// </summary>
		/// <returns></returns>
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
			// KeyPreview lets the form see keys before the focused list does.
			form.KeyPreview = true;
			form.KeyDown +=new KeyEventHandler(OnArrow);
			form.Text = C1Localizer.GetString("SplitCollection Editor");
			// Hide the buttons that add, remove or move splits
			this.HideAllEdButtons(form.Controls);
			return form;
		}
		#endregion
		private void OnArrow(object sender, KeyEventArgs e)
		{
			// Delete and Insert are swallowed only while a list has focus, since otherwise they
			// would add or remove splits with the buttons hidden.
			if (e.KeyData == Keys.Delete || e.KeyData == Keys.Insert )
			{
				Form f = sender as Form;
				if (f.ActiveControl is ListControl)
					e.Handled = true;
			}
		}
	}
}
