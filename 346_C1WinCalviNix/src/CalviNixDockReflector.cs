using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// CalviNixDockReflector 
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class CalviNixDockReflector
	{
		#region Private Members
		private CalviNixDock	_dock;
		private int				_id;
		private string			_name;
		private int				_backColor;
		private Size			_size = Size.Empty;
		private C1DockingTabReflector []	_docktabRef;
		private C1DockingTabReflector []	_dragtabRef;
		#endregion

		#region Constructor
		/// <summary>
		/// Parameterless cnstructor for serialization
		/// </summary>
		public CalviNixDockReflector(){}
		
		/// <summary>
		/// This constructor will take an existing CalviNixDock and
		/// and create a set of instructions on how to recreate the
		/// floating windows with docking tabs and tab pages (but not
		/// docking tab and tab page controls).
		/// </summary>
		/// <param name="dock">The CalviNixDock that contains the 
		/// floating docking tabs and tab pages.</param>
		/// <param name="pageProperties">An array of the property names
		/// of controls that you wish to preserve in the layout for
		/// tab page controls.</param>
		internal CalviNixDockReflector(CalviNixDock dock, System.String[] pageProperties)
		{
			_dock = dock;
			C1Stack 	stack = CalviNixDock.FindAllChildren(_dock, typeof(C1DockingTab), typeof(CalviNixDock));
			// Keeps only tabs for which CheckLayoutExclude returns true. The index advances only
			// when nothing is removed, so the item that shifts into slot i is still checked.
			for(int i = 0; i < stack.Count; )
			{
				if(!C1DockingTab.CheckLayoutExclude((Control)stack[i]))
					stack.RemoveAt(i);
				else
					i++;
			}

			if(stack.Count > 0)
			{
				_docktabRef = new C1DockingTabReflector[stack.Count];
				int iCount = 0;
				foreach(C1DockingTab tmp in stack)
				{
					// Unnamed tabs get a generated name because Restore finds tabs by name. For
					// example, the third kept tab becomes RuntimeDockingTab_2.
					if(tmp.Name == "")
						tmp.Name = "RuntimeDockingTab_" + iCount.ToString();
					_docktabRef[iCount++] = new C1DockingTabReflector(tmp, pageProperties);
				}
			}
			if(_dock.TabDraggers.Count > 0)
			{
				int idx = 0;
				// The array is sized to all draggers but filled only for those whose first child
				// is a C1DockingTab. The remaining slots stay null, and Restore skips them.
				this._dragtabRef = new C1DockingTabReflector[_dock.TabDraggers.Count];
				foreach(DockingTabDragger tmp in this._dock.TabDraggers)
				{
					if(tmp.Controls.Count > 0)
						if(tmp.Controls[0] is C1DockingTab)
							this._dragtabRef[idx++] = new C1DockingTabReflector(tmp.Controls[0] as C1DockingTab, pageProperties);
				}
			}

		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Sets/gets the Id to help differentiate between multiple instances
		/// of floating docking tabs.
		/// </summary>
		public int Id
		{
			// While capturing, this reads the live dock. After XML deserialization _dock is null
			// and the stored value is returned. Name, Size and BackColor follow the same rule.
			get
			{
				if(_dock == null)
					return _id;
				return _dock.Id;
			}
			set
			{
				_id = value;
			}
		}
		/// <summary>
		/// Sets/gets the Name to help differentiate between multiple instances
		/// of floating docking tabs.
		/// </summary>
		public string Name
		{
			get
			{
				if(_dock == null)
					return _name;
				return _dock.Name;
			}
			set
			{
				_name = value;
			}
		}
		/// <summary>
		/// The size of the floating window
		/// </summary>
		public Size Size
		{
			get
			{
				if(_dock == null)
					return _size;
				return _dock.Size;
			}
			set
			{
				_size = value;
			}
		}
		/// <summary>
		/// The background color of the floating windows
		/// </summary>
		public int BackColor
		{
			get
			{
				if(_dock == null)
					return _backColor;
				// Stored as an ARGB int, which Restore turns back into a color with
				// Color.FromArgb.
				return _dock.BackColor.ToArgb();
			}
			set
			{
				_backColor = value;
			}
		}
		/// <summary>
		/// The collections of docking tabs that are located in this stack.
		/// </summary>
		[XmlArray(IsNullable=false)]
		public C1DockingTabReflector [] DockingTabs
		{
			get{return _docktabRef;}
			set{_docktabRef = value;}
		}

		/// <summary>
		/// The collections of dragging docking tabs that are located in this stack.
		/// </summary>
		[XmlArray(IsNullable=false)]
		public C1DockingTabReflector [] DragDockingTabs
		{
			get{return _dragtabRef;}
			set{_dragtabRef = value;}
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Restore the layout to the specific CalviNixDock object
		/// </summary>
		/// <param name="dock"></param>
		public void Restore(CalviNixDock dock)
		{
			// The back color is applied even when no tabs were recorded.
			dock.BackColor = Color.FromArgb(this._backColor);
			if( (this._docktabRef == null) && (this._dragtabRef == null))
				return;
			dock.SuspendLayout();
			if(this._docktabRef != null)
			{
				foreach(C1DockingTabReflector docktab in this.DockingTabs)
				{
					if(docktab != null)
						docktab.Restore(dock);
				}
			}
			// A non-positive dimension, as in Size.Empty, means no size was recorded, so the
			// current size stays.
			if( (this._size.Height > 0) && (this._size.Width > 0) )
				dock.Size = this._size;
			if(this._dragtabRef != null)
			{
				foreach(C1DockingTabReflector docktab in this.DragDockingTabs)
				{
					if(docktab != null)
						docktab.Restore(dock);
				}
			}
			// Docking tabs are restored a second time after the resize and the floating tabs. This
			// makes the parent, size and location they set the last ones applied.
			if(this._docktabRef != null)
			{
				foreach(C1DockingTabReflector docktab in this.DockingTabs)
				{
					if(docktab != null)
						docktab.Restore(dock);
				}
			}
			((ILayoutable)dock).MovedControl = null;
			dock.ResumeLayout();
		}
		#endregion
	}
}
