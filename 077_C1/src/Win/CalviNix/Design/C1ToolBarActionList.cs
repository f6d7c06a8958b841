/*
 * Exposes a fixed set of tool bar settings as smart-tag properties. Each property reads and writes
 * through the base action list by its property name, and a setter passes a value on only when it
 * differs from the current one.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Summary description for C1ToolBarActionList.
	/// </summary>
	/// <supportedPlatforms>
	///         <platform name="zzzWin" version="2.0.0"/>
	/// </supportedPlatforms>
	internal class C1ToolBarActionList : RootBarActionList
	{
		private C1ToolBar _bar;
		private C1ToolBarDesigner _designer;

		/// <summary>
		/// The cast throws InvalidCastException if the designer's component is not a C1ToolBar. So
		/// this list only works with designers attached to a tool bar.
		/// </summary>
		public C1ToolBarActionList( C1ToolBarDesigner designer ) : base( designer ) 
		{
			_bar = (C1ToolBar)designer.Component;
			_designer = designer;
		}

        /// <summary>
        /// Returns the base ordering unchanged.
        /// </summary>
        public override DesignerActionItemCollection  GetSortedActionItems()
		{
            return base.GetSortedActionItems();
        }

		#region Properties
		public ButtonLookFlags ButtonLookHorz
		{
			get {return (ButtonLookFlags)GetProperty("ButtonLookHorz");}
			set {
				// Comparing against the current value first means that assigning an unchanged
				// value makes no SetProperty call.
				if (value != this.ButtonLookHorz)
					this.SetProperty("ButtonLookHorz", value); 
			}
		}

		public ButtonLookFlags ButtonLookVert
		{
			get {return (ButtonLookFlags)GetProperty("ButtonLookVert");}
			set {
				if (value != this.ButtonLookVert)
					this.SetProperty("ButtonLookVert", value); 
			}
		}

		public bool CustomizeButton
		{
			get {return (bool)GetProperty("CustomizeButton");}
			set {
				if (value != this.CustomizeButton)
					this.SetProperty("CustomizeButton", value); 
			}
		}

		public int MinButtonSize
		{
			get {return (int)GetProperty("MinButtonSize");}
			set {
				if (value != this.MinButtonSize)
					this.SetProperty("MinButtonSize", value); 
			}
		}

		public bool Wrap
		{
			get {return (bool)GetProperty("Wrap");}
			set {
				if (value != this.Wrap)
					this.SetProperty("Wrap", value); 
			}
		}
		#endregion
	}
}
