/*
 * Supplies the smart-tag panel for a docking tab control at design time. The panel shows two
 * commands and an EnableUI switch. The commands forward to the tab's designer or to the shared
 * editor helper, and EnableUI is stored on the designer itself. The remaining properties read and
 * write the control's own properties by name through TypeDescriptor rather than assigning them
 * directly. Every setter skips the write when the new value equals the current one.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;
using C1.Util.Design;
using C1.Util.Design.Behavior;

namespace C1.Win.CalviNix.Design
{
	internal class C1DockingTabActionList : DesignerActionList
	{
		/// <summary>
		/// The control being edited; only the constructor sets it, from the designer's component.
		/// </summary>
		private C1DockingTab _dockingtab;
		private C1DockingTabDesigner _designer;

		/// <summary>
		/// Casts the designer's component to C1DockingTab, so building this list for any other
		/// component type throws InvalidCastException.
		/// </summary>
		public C1DockingTabActionList(C1DockingTabDesigner designer) : base(designer.Component)
		{
			_dockingtab = (C1DockingTab)designer.Component;
			_designer = designer;
		}

		/// <summary>
		/// Method items name their target methods by string, so AddPage and EditTabs must keep
		/// those exact names. The final false keeps both out of the designer's verb list. Only
		/// these three items appear in the panel.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			return new DesignerActionItemCollection()
            {
                new DesignerActionMethodItem(this, "AddPage", CommandStrings.Design.AddPage, "Verbs", CommandStrings.Design.AddTabPageTip, false),
                new DesignerActionMethodItem(this, "EditTabs", CommandStrings.Design.EditPages, "Verbs", CommandStrings.Design.EditTabPagesTip, false),
                new DesignerActionPropertyItem("EnableUI", CommandStrings.Design.EnableSmartDesigner, "Appearance", string.Empty)
			};
		}
		
		/// <summary>
		/// Looks the property up by name on each call and returns null when the control has no
		/// property of that name.
		/// </summary>
		private object GetProperty(string propertyName)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(_dockingtab)[propertyName];
			if(pd!=null)
				return pd.GetValue(_dockingtab);
			return null;
		}

		/// <summary>
		/// Writes through the property descriptor, the same path the property grid uses, instead of
		/// assigning the property directly. A name the control lacks is ignored without error.
		/// </summary>
		private void SetProperty(string propertyName, object value)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(_dockingtab)[propertyName];
			if(pd!=null)
				pd.SetValue(_dockingtab, value);
		}

		public void AddPage()
		{
			_designer.OnVerbAddPage(this, EventArgs.Empty);
		}

		/// <summary>
		/// Opens the collection editor for the control's TabPages property through the shared
		/// helper, on behalf of this designer.
		/// </summary>
		public void EditTabs()
		{
			BarDesignHelper.DoVerbShowEditor(_designer, Component, "TabPages");
		}


		/// <summary>
		/// Kept in the designer's _enableUI field, not on the control, so this property bypasses
		/// GetProperty and SetProperty.
		/// </summary>
		public bool EnableUI
		{
			get
			{
				return _designer._enableUI;
			}
			set
			{
				if(value!=EnableUI)
				{
					_designer._enableUI=value;
				}
			}
		}

		#region Public proeprties
		/// <summary>
		/// ImageList is compared by reference, so assigning a different list with the same images
		/// still writes.
		/// </summary>
		public ImageList ImageList
		{
			get
			{
				return (ImageList)GetProperty("ImageList");
			}
			set
			{
				if(value!=ImageList)
					SetProperty("ImageList", value);
			}
		}

		public TabAlignment Alignment
		{
			get
			{
				return (TabAlignment)GetProperty("Alignment");
			}
			set
			{
				if(value!=Alignment)						
					SetProperty("Alignment", value);
			}
		}

		public ButtonLookFlags TabLook
		{
			get
			{
				return (ButtonLookFlags)GetProperty("TabLook");				
			}
			set
			{
				if(value!=TabLook)
					SetProperty("TabLook", value);
			}
		}

		public ButtonLayoutEnum TabLayout
		{
			get
			{
				return (ButtonLayoutEnum)GetProperty("TabLayout");				
			}
			set
			{
				if(value!=TabLayout)
					SetProperty("TabLayout", value);
			}
		}


		public TabSizeModeEnum TabSizeMode
		{
			get
			{
				return(TabSizeModeEnum) GetProperty("TabSizeMode");
			}
			set
			{
				if(value!=TabSizeMode)
					SetProperty("TabSizeMode", value);
			}
		}

		public TabStyleEnum TabStyle
		{
			get
			{
				return (TabStyleEnum)GetProperty("TabStyle");				
			}
			set
			{
				if(value!=TabStyle)
					SetProperty("TabStyle", value);
			}
		}

		public bool MultiLine
		{
			get
			{
				return (bool)GetProperty("MultiLine");
			}
			set
			{
				if(value!=MultiLine)
					SetProperty("MultiLine", value);
			}
		}

		public int Indent
		{
			get
			{
				return (int)GetProperty("Indent");
			}
			set
			{
				if(value!=Indent)
					SetProperty("Indent", value);
			}
		}

		/// <summary>
		/// Typed as Point, so the control's Padding property must hold a Point for the unboxing
		/// cast to succeed. The != test compares X and Y.
		/// </summary>
		public Point Padding
		{
			get
			{
				return (Point)GetProperty("Padding");				
			}
			set
			{
				if(value!=Padding)
					SetProperty("Padding", value);
			}
		}

		public bool ShowCaption
		{
			get
			{
				return (bool)GetProperty("ShowCaption");
			}
			set
			{
				if(value!=ShowCaption)
					SetProperty("ShowCaption", value);
			}
		}

		public bool CanAutoHide
		{
			get
			{
				return (bool)GetProperty("CanAutoHide");
			}
			set
			{
				if(value!=CanAutoHide)
					SetProperty("CanAutoHide", value);
			}
		}

		public bool CanCloseTabs
		{
			get
			{
				return (bool)GetProperty("CanCloseTabs");
			}
			set
			{
				if(value!=CanCloseTabs)
					SetProperty("CanCloseTabs", value);
			}
		}

		public bool CanMoveTabs
		{
			get
			{
				return (bool)GetProperty("CanMoveTabs");
			}
			set
			{
				if(value!=CanMoveTabs)
					SetProperty("CanMoveTabs", value);
			}
		}

		public bool Animate
		{
			get
			{
				return (bool)GetProperty("Animate");
			}
			set
			{
				if(value!=Animate)
					SetProperty("Animate", value);
			}
		}

		/// <summary>
		/// Color equality also compares how the colour was made. A named colour and the same ARGB
		/// built by FromArgb count as different, so the write goes ahead.
		/// </summary>
		public Color TabAreaBackColor
		{
			get
			{
				return (Color)GetProperty("TabAreaBackColor");
			}
			set
			{
				if(value!=TabAreaBackColor)
					SetProperty("TabAreaBackColor", value);
			}
		}

		public bool ShowTabList
		{
			get
			{
				return (bool)GetProperty("ShowTabList");
			}
			set
			{
				if(value!=ShowTabList)
					SetProperty("ShowTabList", value);
			}
		}
		#endregion

	}
}
