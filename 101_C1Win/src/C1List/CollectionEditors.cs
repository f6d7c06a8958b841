/*
 * Defines the list control's typed collections and the design-time editors that edit them. Most
 * collections wrap CollectionBase, but their own Add, Insert and RemoveAt write straight to
 * InnerList and then call the owning frame or view themselves. Data columns notify the frame's
 * Notifier and mark its layout modified, display columns reset the view's column layout, styles
 * register with the frame's StyleManager, and selected rows and columns raise selection-changed
 * events. Flags such as NotifyOwner, isCopying and autoExec are switched off around one call and
 * back on afterwards to silence those notifications. The editors subclass CollectionEditor, find
 * buttons and the property grid on the standard form by control Name, and then hide, disable or
 * hook them.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using C1.Win.C1List.Styles;
using C1.Win.C1List.Util.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.C1List
{
	/// <summary>Represents a collection of C1DataColumn objects.</summary>
	[Editor(typeof(C1.Win.C1List.Designer.GridColumnEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class C1DataColumnCollection : System.Collections.CollectionBase
	{
		internal C1DataColumnCollection() {}

		/// <summary>
		/// Frame that receives add, remove and clear notifications; it stays null for collections
		/// built with the parameterless constructor, such as the result of CloneColumns, so those
		/// collections notify nobody.
		/// </summary>
		internal ListBase.Frame Owner = null;
		#region Contructors & Internal

		internal C1DataColumnCollection(ListBase.Frame owner)
		{
			Owner = owner;
		}


		/// <summary>
		/// Each column is cloned into a new ownerless collection, so Add neither attaches the
		/// clones to a frame nor raises notifications.
		/// </summary>
		internal C1DataColumnCollection CloneColumns()
		{
			C1DataColumnCollection ret = new C1DataColumnCollection();
			foreach(C1DataColumn c in this)
			{
				ret.Add(c.Clone());
			}

			return ret;
		}

        /// <summary>
        /// When false, Add, Insert, Clear and RemoveAt skip every owner notification;
        /// SelectedColumnCollection turns it off around its calls to the base methods.
        /// </summary>
        internal bool NotifyOwner = true;

        #endregion

		#region CollectionBase Overrides
		/// <summary>
		/// Requires a non-null Owner: the column is passed to Owner.Disconnect, the frame's layout
		/// is marked Modified, and a column-added notification is raised, in that order.
		/// </summary>
		internal void AttachColumn(C1DataColumn c)
		{
			Owner.Disconnect(c);
			Owner.layoutState = LayoutEnum.Modified;
			Owner.Notifier.OnColumnAdded(c);
		}


		///<exclude/>
		protected override void OnInsert(int index, Object value)
		{
			// CollectionBase calls OnInsert only for inserts made through its IList interface, not
			// for the InnerList writes in Add and Insert; here only a column with no OwnerFrame
			// yet is attached.
			C1DataColumn c = value as C1DataColumn;
			if(Owner != null && c != null && c.OwnerFrame == null)
			{
				AttachColumn(c);
			}
		}
		#endregion
		#region Indexers
		///<exclude/>
		public C1DataColumn this[int index]
		{
			get
			{
				// An index outside 0..Count-1 yields null instead of throwing; the setter does no
				// range check and skips the OnSet hooks.
				if( index < 0 || index > base.InnerList.Count - 1 )
					return null;

				return (C1DataColumn)(base.InnerList[index]);
			}
			set
			{
				base.InnerList[index] = value;
			}
		}

		///<exclude/>
		public C1DataColumn this[string name]
		{
			get
			{
				// The first pass compares DataField and the second compares Caption, both
				// upper-cased with the invariant culture, so a DataField match wins over an
				// earlier column's Caption. Example: for columns A (DataField "id", Caption
				// "Name") and B (DataField "name"), looking up "NAME" returns B.
				foreach(C1DataColumn dc in base.InnerList)
				{
					if(dc.DataField.ToUpper(System.Globalization.CultureInfo.InvariantCulture)
						== name.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
						return dc;
				}
				foreach(C1DataColumn dc in base.InnerList)
				{
					if(dc.Caption.ToUpper(System.Globalization.CultureInfo.InvariantCulture)
						== name.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
						return dc;
				}
				// Reached only when neither pass matched.
				throw new ArgumentException(Localizer.Translate("DataField or Caption not found."));
			}
		}
		#endregion

		///<exclude/>
		public void Clear()
		{
			// The owner is told before base.Clear empties the list and runs the OnClear and
			// OnClearComplete hooks.
			if(NotifyOwner && Owner != null)
			{
				Owner.Notifier.OnColumnsCleared();
			}
			base.Clear();
		}

		internal void SetOwner(ListBase.Frame owner)
		{
			Owner = owner;
		}
		///<exclude/>
		public virtual int Add(C1DataColumn dc)
		{
			// IndexInView records the position at which the column was appended.
			int ret = base.InnerList.Add(dc);
			dc.IndexInView = ret;
            if (NotifyOwner && Owner != null)
			    AttachColumn(dc);
			return ret;
		}
		///<exclude/>
		public void RemoveAt(int index)
		{
			// The column is read before removal so the removed-column notification can carry it.
			C1DataColumn c = this[index];

			if(NotifyOwner && Owner != null)
				Owner.Notifier.OnColumnRemoved(c);

			base.RemoveAt(index);
		}

		///<exclude/>
		public virtual void Insert(int index, C1DataColumn dc)
		{
			base.InnerList.Insert(index, dc);
            if (NotifyOwner && Owner != null)
			    AttachColumn(dc);
		}

		///<exclude/>
		///<summary>Returns index of the specified <see cref="C1DataColumn"/> in the collection.</summary>
		///<param name="dc"><see cref="C1DataColumn"/> to find index of.</param>
		///<returns>Column index if the specified <see cref="C1DataColumn"/> was found in the collection, -1 otherwise.</returns>
		public int IndexOf(C1DataColumn dc)
		{
			return base.InnerList.IndexOf(dc);
		}
	}

	/// <summary>Represents a collection of C1DisplayColumn objects.</summary>
	[Editor(typeof(DisplayColumnCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class C1DisplayColumnCollection : CollectionBase
	{
		internal C1DisplayColumnCollection(){}

		#region Contructors & Internal
		private ListBase.View ownerView = null;
		internal C1DisplayColumnCollection(ListBase.View owner)
		{
			ownerView = owner;
		}
		/// <summary>
		/// While true, AddColumn skips its layout reset; the copy constructor sets it so that
		/// copying many columns does not rebuild the layout once per column.
		/// </summary>
		private bool isCopying = false;
        internal C1DisplayColumnCollection(ListBase.View view, C1DisplayColumnCollection other)
        {
            // Each source column is wrapped in a new C1DisplayColumn bound to the given view, and
            // no layout reset is issued during or after the copy.
            ownerView = view;
            isCopying = true; //prevents the layout refresh on every display column added
            for( int i = 0; i < other.Count; i++ )
            {
                AddColumn( new C1DisplayColumn( view, other[i] ) );
            }
            isCopying = false;
        }

        #endregion

		///<exclude/>
		public C1DisplayColumn this[int index]
		{
			get
			{
				if( index < 0 || index > base.InnerList.Count - 1 )
					return null;

				return (C1DisplayColumn)(base.InnerList[index]);
			}
		}
		///<exclude/>
		public C1DisplayColumn this[C1DataColumn dc]
		{
			get
			{
				foreach(C1DisplayColumn vc in base.InnerList)
				{
					// Matches by reference to the bound data column, not by name.
					if(vc.dataColumn == dc)
						return vc;
				}
				throw new ArgumentException("DataColumn not found");
			}
		}

		///<exclude/>
		public C1DisplayColumn this[string name]
		{
			get
			{
				foreach(C1DisplayColumn vc in base.InnerList)
				{
					// A single pass accepts either DataField or Caption, so the first column in
					// list order matching either one is returned, unlike the two-pass precedence
					// in C1DataColumnCollection.
					if(vc.dataColumn.DataField.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == name.ToUpper(System.Globalization.CultureInfo.InvariantCulture)
						|| vc.dataColumn.Caption.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == name.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
						return vc;
				}
				throw new ArgumentException(Localizer.Translate("DataField or Caption not found."));
			}
		}

        
		internal int AddColumn(C1DisplayColumn c)
		{
			int ret = base.InnerList.Add(c);
			// Only a visible column changes the layout, so adding a hidden column, or adding
			// during a copy, leaves the view untouched.
			if( !isCopying && ownerView != null && c != null && c.Visible )
			{
				ownerView.ResetColumnLayout();
				ownerView.AfterDisplayColsChanged();
			}
			return ret;
		}

		///<exclude/>
		public void Insert(int index, C1DisplayColumn vc)
		{
			base.InnerList.Insert(index, vc);
			// Unlike AddColumn, this path ignores isCopying.
			if(ownerView != null && vc != null && vc.Visible)
			{
				ownerView.ResetColumnLayout();
				ownerView.AfterDisplayColsChanged();
			}
		}

		///<exclude/>
		public int IndexOf(C1DisplayColumn vc)
		{
			return base.InnerList.IndexOf(vc);
		}

		///<exclude/>
		public int IndexOf(C1DataColumn dc)
		{
			// Returns the position of the first display column bound to dc, or -1 when none is.
			foreach(C1DisplayColumn vc in base.InnerList)
			{
				if(vc.dataColumn == dc)
					return base.InnerList.IndexOf(vc);
			}
			return -1;
		}


		#region CollectionBase Overrides

		///<exclude/>
		protected override void OnRemove( int index, object value )
		{
			// CollectionBase runs OnRemove before and OnRemoveComplete after an item leaves the
			// list, so a removal resets the view's layout twice.
			if(ownerView != null)
			{
				ownerView.ResetColumnLayout();
				ownerView.AfterDisplayColsChanged();
			}
		}

		///<exclude/>
		protected override void OnRemoveComplete( int index, object value )
		{
			if(ownerView != null)
			{
				ownerView.ResetColumnLayout();
				ownerView.AfterDisplayColsChanged();
			}
		}

		///<exclude/>
		protected override void OnClear( )
		{
		}

		///<exclude/>
		protected override void OnClearComplete( )
		{
			// The view receives this collection once it is empty; OnClear itself does nothing.
			if(ownerView != null)
				ownerView.displayCollectionClearedComplete(this);
		}
		#endregion
	}

	#region DesignTime Collection Editors
	/// <summary>Provides a user interface for editing collections of Style objects.</summary>
	public class GridStyleCollectionEditor : CollectionEditor
	{
		/// <summary>Create a new instance of the GridStyleCollectionEditor class.</summary>
		/// <param name="type">Type of the object to create through the collection editor.</param>
		public GridStyleCollectionEditor(System.Type type) : base(type){}

		///<exclude/>
		protected PropertyGrid m_propGrid = null;
		/// <summary>
		/// Remove button on the editor form, found by its control Name; it stays null if the form
		/// has no control with that name.
		/// </summary>
		private Control removeButton = null;
		/// <summary>
		/// Re-entrancy guard: setting removeButton.Enabled from inside the handlers raises
		/// EnabledChanged again, and this flag makes removeButton_EnabledChanged ignore that echo.
		/// </summary>
		private bool isLocked = false;
		///<exclude/>
		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
			CollectionEditor.CollectionForm cf = base.CreateCollectionForm();

			// The remove button starts disabled, up and down are hidden so style order cannot
			// change, and the property grid's selection changes are hooked to refresh the remove
			// button.
			foreach(Control ctrl in ((Control)cf).Controls)
			{
				switch(ctrl.Name)
				{
					case "removeButton":
						removeButton = ctrl;
						removeButton.Enabled = false;
						removeButton.EnabledChanged += new System.EventHandler(removeButton_EnabledChanged);
						break;
					case "upButton":
					case "downButton":
						ctrl.Visible = false;
						break;
					case "propertyBrowser":
						m_propGrid = (PropertyGrid)ctrl;
						m_propGrid.SelectedObjectsChanged += new EventHandler(m_propGrid_SelectedObjectsChanged);
						break;
				}
			}
			return cf;
		}

		///<exclude/>
		protected override  bool CanRemoveInstance(object value)
		{
			Style st = (Style)value;
			if(st != null)
			{
				// Built-in styles can never be removed from the editor.
				return !st.BuiltIn;
			}
			return base.CanRemoveInstance(value);

		}
		/// <summary>
		/// When the base form re-enables the remove button while a built-in style is selected, this
		/// handler turns it back off.
		/// </summary>
		private void removeButton_EnabledChanged(object sender, System.EventArgs e)
		{
			if(isLocked)
				return;

			if(m_propGrid != null)
			{
				Style st = (Style)m_propGrid.SelectedObject;
				if(st != null && st.BuiltIn)
				{
					isLocked = true;
					removeButton.Enabled = false;
					isLocked = false;
				}
			}
		}
		private void m_propGrid_SelectedObjectsChanged(object sender, System.EventArgs e)
		{
			// Remove stays enabled unless the single selected object is a built-in Style.
			bool enabled = true;
			Style st = (Style)m_propGrid.SelectedObject;
			if(st != null && st.BuiltIn)
			{
				enabled = false;
			}
			isLocked = true;
			removeButton.Enabled = enabled;
			isLocked = false;
		}
		///<exclude/>
		protected override void DestroyInstance(object inst)
		{
			Style st = inst as Style;
			// The owning frame is read before the base call; it must be non-null for the
			// StyleManager call below.
			ListBase.Frame gr = st.Owner;
			try
			{
				base.DestroyInstance( inst );
			}
			catch(ArgumentException)
			{
			}
			// An ArgumentException from the base destroy is swallowed, and the style's name is
			// still dropped from the frame's StyleManager.
			gr.StyleManager.RemoveStyleByName(st.Name);
		}
	}


	/// <summary>
	/// Display columns are only edited, never created or deleted, in this editor; add and remove
	/// are hidden.
	/// </summary>
	internal class DisplayColumnCollectionEditor : CollectionEditor
	{
		///<exclude/>
		public DisplayColumnCollectionEditor(System.Type type) : base(type){}
		///<exclude/>
		protected PropertyGrid m_propGrid = null;
		///<exclude/>
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm cf = base.CreateCollectionForm();
			// Items of the edited value, read once when the form is built; the up and down buttons
			// are enabled only if this array is non-empty.
			object[] items = base.GetItems(null);
			foreach(Control ctrl in ((Control)cf).Controls)
			{
				switch (ctrl.Name)
				{
					case "removeButton":
					case "addButton":
						ctrl.Visible = false;
						break;
					case "okButton":
						// OK is hooked so the edited display column's view can be refreshed.
						ctrl.Click += new EventHandler(OnOK);
						break;
					case "upButton":
					case "downButton":
						ctrl.Enabled = items.Length > 0;
						break;
					case "propertyBrowser":
						m_propGrid = (PropertyGrid)ctrl;
						break;
				}
			}
			return cf;
		}

		/// <summary>
		/// Only the view that owns the column selected when OK is pressed gets RefreshLayout and
		/// AfterDisplayColsChanged.
		/// </summary>
		private void OnOK(object sender, EventArgs e)
		{
			if(m_propGrid != null)
			{
				C1DisplayColumn dc = m_propGrid.SelectedObject as C1DisplayColumn;
				if(dc != null && dc.view != null)
				{
					dc.view.RefreshLayout();
					dc.view.AfterDisplayColsChanged();
				}
			}
		}
	}


	internal class C1DataColumnCollectionEditor : CollectionEditor
	{

		/// <summary>
		/// Frame taken from the most recent column passed to CanRemoveInstance; it stays null if no
		/// removal was checked, in which case OK does not mark the layout modified.
		/// </summary>
		private ListBase.Frame m_owner = null;
		private bool m_dirty = false;

		///<exclude/>
		public C1DataColumnCollectionEditor(System.Type type) : base(type){}


		/// <summary>
		/// Removal is always allowed; the call is used to capture the column's owning frame.
		/// </summary>
		protected override  bool CanRemoveInstance(object inst)
		{
			m_dirty = true;
			C1DataColumn dc = inst as C1DataColumn;
			if(dc != null)
				m_owner = dc.OwnerFrame;

			return true;

		}

		///<exclude/>
		protected PropertyGrid m_propGrid = null;

		///<exclude/>
		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
			CollectionEditor.CollectionForm cf = base.CreateCollectionForm();
			foreach(Control ctrl in ((Control)cf).Controls)
			{
				switch (ctrl.Name)
				{
					case "okButton":
						ctrl.Click += new EventHandler(OnOK);
						break;
					case "propertyBrowser":
						m_propGrid = (PropertyGrid)ctrl;
						break;
				}
			}
			return cf;
		}


		private void OnOK(object sender, EventArgs e)
		{
			m_dirty = true;			
			if(m_dirty && m_owner != null)
			{
				m_owner.layoutState = LayoutEnum.Modified;
			}
			// The column selected in the property grid is told it changed.
			object so = m_propGrid.SelectedObject;
			if(so is C1DataColumn)
			((C1DataColumn)so).NotifyChanged();
		}


		///<exclude/>
        protected override object CreateInstance(Type itemType)
		{
			// Creating a column marks the editor dirty, but does not set m_owner.
			object obj = base.CreateInstance(itemType);
			m_dirty = true;
			return obj;
		}
		///<exclude/>
		protected override void DestroyInstance(object inst)
		{
			C1DataColumn dc = inst as C1DataColumn;
			// The owning frame is read before the base destroy; it must be non-null because
			// OnColumnRemoved is raised on it afterwards, even if the base call threw an
			// ArgumentException.
			ListBase.Frame gr  = dc.OwnerFrame;
			try
			{
				base.DestroyInstance( inst );
			}
			catch(ArgumentException)
			{
			}
			gr.Notifier.OnColumnRemoved(dc);
		}
	}


	/// <summary>Edits a collection of C1.Win.C1List.Split objects.</summary>
	public class SplitCollectionEditor : CollectionEditor
	{
		/// <summary>Create a new instance of the SplitCollectionEditor class.</summary>
		/// <param name="type">Type of the object to create through the collection editor.</param>
		public SplitCollectionEditor(System.Type type) : base(type){}

		///<exclude/>
		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
			CollectionEditor.CollectionForm cf = base.CreateCollectionForm();
			((Control)cf).Text = Localizer.Translate("Split Collection Editor");

			foreach(Control ctrl in ((Control)cf).Controls)
			{
				// Only button controls are inspected; add, remove, up and down are hidden so
				// splits can be edited but not created, deleted or reordered.
				if(ctrl is IButtonControl)
				{
					switch (ctrl.Name)
					{
						case "addButton":
						case "removeButton":
						case "upButton":
						case "downButton":
							ctrl.Visible = false;
							break;
						default:
							break;
					}
				}
			}
			return cf;
		}
		///<exclude/>
		protected override  bool CanRemoveInstance(object value)
		{
			// The list of splits can never be changed through this editor.
			return false;
		}
	}
	#endregion
	#region C1PropImages

	///<exclude/>
	public class C1PropImagesCollection : System.Collections.CollectionBase
	{
		///<exclude/>
		internal C1PropImagesCollection()
		{
		}
		///<exclude/>
		public int Add(System.Drawing.Image m)
		{
			// Images are stored by reference; FindImageIndex returns -1 for an image not in the
			// list.
			return base.InnerList.Add(m);
		}
		///<exclude/>
		internal int FindImageIndex(System.Drawing.Image o)
		{
			return base.InnerList.IndexOf(o);
		}
		internal C1PropImagesCollection CloneImages()
		{
			// Shallow copy: the new collection holds the same Image objects, not copies of them.
			C1PropImagesCollection c = new C1PropImagesCollection();
			foreach(System.Drawing.Image it in base.InnerList)
			{
				c.Add(it);
			}
			return c;
		}
		///<exclude/>
		internal System.Drawing.Image this[int i]
		{
			get{ return (System.Drawing.Image)(base.InnerList[i]);}
			set{ base.InnerList[i] = value;}
		}

	} 
//End of C1PropImagesCollection
	internal class TextItem
	{
		internal TextItem(string str)
		{
			// Mutable text holder used as an item of TextItemCollection.
			val = str;
		}
		private string val = string.Empty;
		public string Text
		{
			get{return val;}
			set{val = value;}
		}
	}
	/// <summary>
	/// Plain list of TextItem objects; adding or replacing items notifies nobody.
	/// </summary>
	internal class TextItemCollection : System.Collections.CollectionBase
	{
		internal TextItemCollection()
		{
		}
		internal int AddItem(TextItem s)
		{
			return base.InnerList.Add(s);
		}
		internal int IndexOfItem(TextItem o)
		{
			return base.InnerList.IndexOf(o);
		}
		internal TextItem this[int i]
		{
			get{ return (TextItem)(base.InnerList[i]);}
			set{ base.InnerList[i] = value;}
		}
	} 
	#endregion C1PropImages

	/// <summary>Represents a collection of Style objects.</summary>
	[Editor(typeof(GridStyleCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class GridStyleCollection : System.Collections.CollectionBase
	{
		///<exclude/>
		internal GridStyleCollection()
		{
			styleDic = new Hashtable();
		}
		internal ListBase.Frame Owner = null;
		/// <summary>
		/// Name-to-style map backing the string indexer. Add, Insert and AttachToFrame fill it, and
		/// Hashtable.Add throws ArgumentException for a name already present.
		/// </summary>
		private Hashtable styleDic;

		#region Contructors & Internal

		///<exclude/>
		public GridStyleCollection(ListBase.Frame owner)
		{
			Owner = owner;
			styleDic = new Hashtable();

		}

		/// <summary>
		/// Rebinds every style already in the list to the frame and registers its name in styleDic.
		/// </summary>
		internal void AttachToFrame(ListBase.Frame owner)
		{
			Owner = owner;
			foreach(Style st in this)
			{
				st.AttachToFrame(Owner);
				styleDic.Add(st.Name, st);
			}
		}
		#endregion
		#region CollectionBase Overrides
		///<exclude/>
		protected override void OnInsert(int index, Object value)
		{
			Style s = value as Style;
			// Runs only for inserts made through CollectionBase's IList interface. Add and Insert
			// here write to InnerList after setting Owner, so they skip this. An ownerless style
			// joins the frame's StyleManager and gets a generated unique name if its name is
			// taken.
			if(s.Owner == null && Owner != null)
			{
				s.Owner = Owner;
				StyleContext sm = Owner.StyleManager;
				if(sm.ContainsStyle(s.Name))
				{
					s.Node.Name = sm.GenerateUniqueStyleName();
				}
				sm.AddStyle(s.Node);
			}
		}
		#endregion
		///<exclude/>
		public Style this[int index]
		{
			get
			{
				return (Style)base.InnerList[index];
			}
		}
		
		///<exclude/>
		public Style this[string name]
		{
			// Hashtable lookup: it is case-sensitive and yields null for an unknown name instead
			// of throwing.
			get{ return (Style)(styleDic[name]); }
		}

		///<exclude/>
		public int Add(Style style)
		{
			style.Owner = Owner;
			styleDic.Add(style.Name, style);
			return base.InnerList.Add(style);
		}

		///<exclude/>
		public void Insert(int index, Style style)
		{
			style.Owner = Owner;
			styleDic.Add(style.Name, style);
			base.InnerList.Insert(index, style);
		}

		///<exclude/>
		public int IndexOf(Style style)
		{
			return base.InnerList.IndexOf(style);
		}

		///<exclude/>
		public void RemoveAt(int index)
		{
			// Built-in styles throw; any other style is unregistered from the frame's StyleManager
			// before it leaves the list.
			Style st = this[index];
			if(st.BuiltIn)
				throw new ArgumentException("Can not remove built in Style");
			Owner.StyleManager.RemoveStyleByName(st.Name);
			base.RemoveAt (index);
		}
	}

	/// <summary>Represents a collection of C1DataColumn objects that are 
	/// designated selected.</summary>
	/// <see cref="C1DataColumn.Selected"/>
	public class SelectedColumnCollection : C1DataColumnCollection
	{
		internal SelectedColumnCollection(ListBase.Frame owner) : base(owner)
		{}

		internal void ClearWithoutNotify()
		{
			// Every column is unselected without raising selection events, and with NotifyOwner
			// off the inherited Clear also skips OnColumnsCleared.
			for(int i = 0; i < base.InnerList.Count; i++)
			{
				C1DataColumn dc = this[i];
				dc.isSelected = false;
			}
			NotifyOwner = false;
			base.Clear();
			NotifyOwner = true;
		}

		#region CollectionBase overrides
		///<exclude/>
		protected override void OnClear()
		{
			
		}
		#endregion

		///<exclude/>
		new public void Clear()
		{
			// Each column is unselected and announced as a selection change, then the list is
			// emptied without a columns-cleared notification. Owner must be non-null.
			for(int i = 0; i < base.InnerList.Count; i++)
			{
				C1DataColumn dc = this[i];
				dc.isSelected = false;
				Owner.Notifier.OnColumnSelectionChanged(dc);
			}
			NotifyOwner = false;
			base.Clear();
			NotifyOwner = true;
		}


		///<exclude/>
		new public void RemoveAt(int index)
		{
			this[index].isSelected = false;
			C1DataColumn dc = this[index];
			Owner.Notifier.OnColumnSelectionChanged(dc);
			// With NotifyOwner off, the inherited RemoveAt raises no column-removed event; only
			// the selection change above is reported.
			NotifyOwner = false;
			base.RemoveAt(index);
			NotifyOwner = true;
		}

		internal int AddWithoutNotify(C1DataColumn dc)
		{
			// Marks the column selected and appends it with no event.
			dc.isSelected = true;
			return base.InnerList.Add(dc);
		}

		///<exclude/>
		public override int Add(C1DataColumn dc)
		{
			// Appends straight to InnerList, so unlike the base Add it neither sets IndexInView
			// nor calls AttachColumn.
			dc.isSelected = true;
			Owner.Notifier.OnColumnSelectionChanged(dc);
			return base.InnerList.Add(dc);
		}

		///<exclude/>
		public override void Insert(int index, C1DataColumn dc)
		{
			dc.isSelected = true;
			Owner.Notifier.OnColumnSelectionChanged(dc);
			// NotifyOwner is off so the inherited Insert does not call AttachColumn on the frame.
			NotifyOwner = false;
			base.Insert(index, dc);
			NotifyOwner = true;			
		}
	}

	/// <summary>Represents a collection of integers, which represent selected rows.</summary>
	/// <seealso cref="C1List.ListBase.Frame.SelectedRows"/>
	public class SelectedRowCollection : System.Collections.CollectionBase
	{

		#region Contructors & Internal
		private ListBase.Frame owner = null;
		/// <summary>
		/// When false, the current operation raises no OnRowSelectionChanged; the *WithFlag methods
		/// set it for one call and always restore true afterwards.
		/// </summary>
		private bool autoExec = true;

		internal SelectedRowCollection(SelectedRowCollection other)
		{
			this.owner = other.owner;
			// Copies the row indices and shares the same owner frame.
			base.InnerList.AddRange(other.InnerList);
		}

		internal SelectedRowCollection(ListBase.Frame owner)
		{
			this.owner = owner;
		}

		#endregion

		#region Indexers
		///<exclude/>
		public int this[int index]
		{
			get{return (int)base.InnerList[index];}
			set
			{
				base.InnerList[index] = value;
			}
		}
		#endregion

		internal void ClearWithFlag(bool autoExec)
		{
			this.autoExec = autoExec;
			Clear();
			this.autoExec = true;
		}

		///<exclude/>
		new public void Clear()
		{
			// The row list is snapshotted first so each previously selected row can be announced
			// after the list is empty. Events are also suppressed while
			// owner.inCurrentCellChanging is set, and owner must be non-null.
			System.Collections.ArrayList l2 = (System.Collections.ArrayList)base.InnerList.Clone();
			base.Clear();
			if(!owner.inCurrentCellChanging && this.autoExec)
			{
				for(int i = 0; i < l2.Count; i++)
				{
					int j = (int)l2[i];
					owner.Notifier.OnRowSelectionChanged(j);
				}
			}
		}

		internal void RemoveAtWithFlag(int index, bool autoExec)
		{
			this.autoExec = autoExec;
			RemoveAt(index);
			this.autoExec = true;
		}

		///<exclude/>
		new public void RemoveAt(int index)
		{
			// The row number is read before removal so the event reports that row.
			int i = this[index];
			base.RemoveAt(index);
			if(!owner.inCurrentCellChanging && this.autoExec)
			{
				owner.Notifier.OnRowSelectionChanged(i);
			}
		}

		internal int AddWithFlag(int row, bool autoExec)
		{
			this.autoExec = autoExec;
			int ret = Add(row);
			this.autoExec = true;
			return ret;
		}

		///<exclude/>
		public int Add(int row)
		{
			// Returns -1 and adds nothing when there is no owner or the row lies outside
			// 0..GetRowCount()-1. Example: with 10 rows, Add(10) returns -1. Duplicate rows are
			// not checked.
			if(owner == null || row < 0 || row >= owner.GetRowCount())
				return -1;

			int ret = base.InnerList.Add(row);
			if(!owner.inCurrentCellChanging && this.autoExec)
			{
				owner.Notifier.OnRowSelectionChanged(row);
			}
			return ret;
		}

		internal void InsertWithFlag(int index, int row, bool autoExec)
		{
			this.autoExec = autoExec;
			Insert(index, row);
			this.autoExec = true;
		}

		///<exclude/>
		public void Insert(int index, int row)
		{
			// The same row-range check as Add, but an invalid row is ignored silently.
			if(owner == null || row < 0 || row >= owner.GetRowCount())
				return;

			base.InnerList.Insert(index, row);
			if(!owner.inCurrentCellChanging && this.autoExec)
			{
				owner.Notifier.OnRowSelectionChanged(row);
			}
			
		}

		internal void AddRangeItems(System.Collections.ICollection c)
		{
			// Appends without range checks or selection events.
			base.InnerList.AddRange(c);
		}

		///<exclude/>
		public int IndexOf(int row)
		{
			return base.InnerList.IndexOf(row);
		}

		///<exclude/>
		public bool Contains(int row)
		{
			return base.InnerList.Contains(row);
		}
	}

	/// <summary>Represents a collection of C1.Win.C1List.View objects.</summary>
	[Editor(typeof(SplitCollectionEditor), typeof(UITypeEditor))]
	public class SplitCollection : System.Collections.CollectionBase, IMemberTypeEncoder
	{
		#region Construction
		internal SplitCollection(){}
		/// <summary>
		/// Type-to-name table behind TypeToString and StringToType, which implement
		/// IMemberTypeEncoder; it holds three pairs.
		/// </summary>
		private static MemberTypeEncoderHelper mth = new MemberTypeEncoderHelper
			(
				new object[,]
			{
				{typeof(Split), "C1.Win.C1List.MergeView"},
				{typeof(MultiLineColumnLayout), "C1.Win.C1List.MultipleLinesView"},
				{typeof(ListBoxView), "C1.Win.C1List.ListBoxView"},
			}
			);
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string TypeToString(object o)
		{
			return mth.TypeToString(o);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.Type StringToType(string str)
		{
			return mth.StringToType(str);
		}
		internal ListBase.Frame Owner = null;
		internal SplitCollection(ListBase.Frame owner)
		{
			Owner = owner;
		}

		#endregion
		#region Indexers

		///<exclude/>
		public Split this[int index]
		{
			get{return (Split)(base.InnerList[index]);}
			set
			{
				base.InnerList[index] = value;
			}
		}

		///<exclude/>
		public Split this[string name]
		{
			get
			{
				foreach(ListBase.View v in base.InnerList)
				{
					// Exact, case-sensitive comparison of view names; an unknown name throws
					// ArgumentException.
					if(v.Name == name)
						return (Split)v;
				}
				throw new ArgumentException(Localizer.Translate("Invalid Split Name"));
			}
		}

		#endregion

		///<exclude/>
		public Split this[int row, int col]
		{
			get
			{
				// Row-major position Cols*row+col. Example: with Cols = 2, [1,0] reads item 2.
				return (Split)base.InnerList[Cols*row+col];
			}
			set
			{
				base.InnerList[Cols*row+col] = value;
			}
		}

		///<include file='CollectionEditors.doc.xml' path='Class[@name="SplitCollection"]/method[@name="RemoveAt"]/*'/>
		[System.Obsolete("This method is not allowed to call from user's code.")]
		new public void RemoveAt(int index)
		{
			// Removes the view directly and leaves Rows and Cols unchanged.
			base.RemoveAt (index);
		}

		///<exclude/>
		internal ListBase.View GetView(int r, int c)
		{
			return (ListBase.View)(base.InnerList[Cols*r+c]);
		}

		///<exclude/>
		internal int AddView(ListBase.View v)
		{
			// The view takes this collection's owner frame, and the first added view makes the
			// grid 1x1 if either dimension is zero. Later adds do not change Rows or Cols.
			v.Owner = Owner;
			if(Rows == 0 || Cols == 0)
			{
				Rows = Cols = 1;
			}
			return base.InnerList.Add(v);
		}

		///<exclude/>
		internal void InsertView(int index, ListBase.View v)
		{
			v.Owner = Owner;
			// Sets the owner like AddView but never touches Rows or Cols.
			base.InnerList.Insert(index, v);
		}

		///<exclude/>
		///<summary>this method returns the index of the specified view.</summary>
		public int IndexOf(ListBase.View v)
		{
			return base.InnerList.IndexOf(v);
		}

		///<exclude/>
		internal int Rows = 0;
		///<exclude/>
		internal int Cols = 0;
		///<exclude/>
		public int RowCount { get { return Rows; }}
		///<exclude/>
		public int ColCount { get { return Cols; }}

	}
}

namespace C1.Win.C1List.ListBase
{
	internal class ElementCollection : System.Collections.CollectionBase
	{
		internal ElementCollection()
		{
		}

		/// <summary>
		/// Deep copy: each CellState is cloned rather than shared with the source.
		/// </summary>
		internal ElementCollection(ElementCollection other)
		{
			for(int i = 0; i < other.Count; i++)
			{
				AddElement(other[i].Clone());
			}
		}

		internal CellState this[int i]
		{
			get{ return (CellState)(base.InnerList[i]);}
			set{ base.InnerList[i] = value;}
		}

		internal int AddElement(CellState element)
		{
			return base.InnerList.Add(element);
		}

		internal void InsertElement(int index, CellState element)
		{
			base.InnerList.Insert(index, element);
		}

		internal int IndexOfElement(CellState element)
		{
			return base.InnerList.IndexOf(element);
		}
	}
}
