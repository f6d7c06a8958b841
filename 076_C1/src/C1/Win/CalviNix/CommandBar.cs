using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System.Runtime;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix
{
	///<summary>
	///Specifies how a toolbar is displayed.
	///</summary>
	public enum ToolBarStyleEnum
	{
		///<summary>
		///Display a toolbar as normal.
		///</summary>
		Default = 0,
		///<summary>
		///Display a toolbar with only a drop down menu.
		///</summary>
		DropDownMenu = 1,
		HorizontalToolBar = 2,
	}
}

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Every bar designer also reports how its component is inherited, because this contract
	/// extends IInheritanceInfo.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IBarDesigner : IInheritanceInfo
	{
		bool CanShowContextMenu { get; }
		/// <summary>
		/// The coordinates are passed through as given. Callers can check CanShowContextMenu first.
		/// </summary>
		void ShowContextMenu(int x, int y);
		bool BarHasPrimarySelection { get; }
		void Select();
		void Select(Object o);
		bool SuppressRefresh { get; set; }
		void LinkCollectionChanged();
		Control LinksContainer { get; }
		IComponentChangeService ComponentChangeService { get; }
	}

	public interface IInheritanceInfo
	{
		/// <summary>
		/// Uses the standard component-model attribute, so designers can tell inherited components
		/// apart from ones declared locally.
		/// </summary>
		System.ComponentModel.InheritanceAttribute InheritanceAttribute { get; } 
	}
}
