/*
 * Designer for a menu bar host. At Initialize it switches the component into customize mode. It
 * implements IBarDesigner so bar-editing helpers can find the links container, which is the popup
 * form of the bar's PopupMenuController. It also provides selection through the selection service
 * and the change service, and it disables the designer context menu.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
	internal class CalviNixMenuDesigner : CalviNixDesigner, IBarDesigner, IInheritanceInfo
	{	
		private IBarHost _bar = null;
		private IComponentChangeService _componentChangeService = null;

		public CalviNixMenuDesigner() 
		{
		}
		#region Designer Override Methods

		public override void Initialize(IComponent component) 
		{
			// always call the base 
			base.Initialize(component);

			_componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			
			if (component != null) 
			{
				_bar = component as IBarHost;
				// Customize mode is turned on for the whole design session; this designer never
				// switches it off.
				_bar.CustomizeMode = true;				
			}
		}

		protected override void Dispose(bool disposing) 
		{
			base.Dispose (disposing);
		}

		#endregion

		// helper methods and methods-related objects

		private MenuPopup MenuPopupForm
		{
			get
			{
				// Casts BarAddIn to PopupMenuController and returns its popup form, where the
				// menu's links are shown.
				return ((PopupMenuController)_bar.BarAddIn).PopupForm;
			}
		}

		#region IBarDesigner interface

		/// <summary>
		/// Reports false, and ShowContextMenu below does nothing, so no designer context menu is
		/// shown for this menu.
		/// </summary>
		bool IBarDesigner.CanShowContextMenu
		{
			get
			{
				return false;
			}
		}

		void IBarDesigner.ShowContextMenu(int x, int y)
		{
			
		}

		bool IBarDesigner.BarHasPrimarySelection
		{
			get
			{
				// True when any link of this bar is selected.
				return BarDesignerUtil.IsAnyLinkSelected(base.Component as IBarHost);
			}
		}

		void IBarDesigner.Select()
		{
			BarDesignerUtil.SelectComponent(base.Component);
		}

		void IBarDesigner.Select(object o)
		{
			// When the selection service is unavailable, nothing is selected.
			ISelectionService srvSelSrv = GetService(typeof(ISelectionService)) as ISelectionService;
			
			if (srvSelSrv != null)
				srvSelSrv.SetSelectedComponents(new object[]{o}, SelectionTypes.Replace);
		}

		/// <summary>
		/// This designer only stores the flag; other bar-designer code reads it.
		/// </summary>
		bool IBarDesigner.SuppressRefresh
		{
			get
			{
				return _suppressRefresh;
			}
			set
			{
				_suppressRefresh = value;
			}
		}

		Control IBarDesigner.LinksContainer
		{
			get
			{
				return MenuPopupForm;
			}
		}

		void IBarDesigner.LinkCollectionChanged()
		{
		}

		System.ComponentModel.Design.IComponentChangeService IBarDesigner.ComponentChangeService
		{
			get
			{
				return _componentChangeService;
			}
		}
		#endregion
	}
}
