/*
 * Supplies the smart-tag panel for a single docking tab page at design time. Its only listed
 * command adds a page through the page's designer. Its properties read and write the page's own
 * properties by name through TypeDescriptor and skip the write when the value is unchanged.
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
	internal class C1DockingTabPageActionList : DesignerActionList
	{
		private C1DockingTabPage _page;
		private C1DockingTabPageDesigner _designer;

		/// <summary>
		/// Casts the designer's component to C1DockingTabPage; the page designer is kept so AddPage
		/// can call it.
		/// </summary>
		public C1DockingTabPageActionList(C1DockingTabPageDesigner designer) : base(designer.Component)
		{
            _page = (C1DockingTabPage)designer.Component;
			_designer = designer;
		}

		/// <summary>
		/// The method item finds AddPage by name, so renaming that method breaks the panel entry.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			return new DesignerActionItemCollection()
            {
                new DesignerActionMethodItem(this, "AddPage", CommandStrings.Design.AddPage, "Verbs", CommandStrings.Design.AddTabPageTip, false)
			};
		}
		
		/// <summary>
		/// Returns null when the page has no property of that name; SetProperty likewise ignores an
		/// unknown name.
		/// </summary>
		private object GetProperty(string propertyName)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(_page)[propertyName];
			if(pd!=null)
				return pd.GetValue(_page);
			return null;
		}

		private void SetProperty(string propertyName, object value)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(_page)[propertyName];
			if(pd!=null)
				pd.SetValue(_page, value);
		}

		public void AddPage()
		{
			_designer.OnVerbAddPage(this, EventArgs.Empty);
		}	

		#region Public proeprties
		/// <summary>
		/// String != compares contents, so retyping the same text writes nothing, and null is
		/// compared without error.
		/// </summary>
		public string Text
		{
			get
			{
				return (string)GetProperty("Text");
			}
			set
			{
				if(value!=Text)
					SetProperty("Text", value);
			}
		}

		public string CaptionText
		{
			get
			{
				return (string)GetProperty("CaptionText");
			}
			set
			{
				if(value!=CaptionText)
					SetProperty("CaptionText", value);
			}
		}

		public Color TabBackColor
		{
			get
			{
				return (Color)GetProperty("TabBackColor");
			}
			set
			{
				if(value!=TabBackColor)
					SetProperty("TabBackColor", value);
			}
		}

		public Color TabBackColorSelected
		{
			get
			{
				return (Color)GetProperty("TabBackColorSelected");
			}
			set
			{
				if(value!=TabBackColorSelected)
					SetProperty("TabBackColorSelected", value);
			}
		}

		public Color TabForeColorSelected
		{
			get
			{
				return (Color)GetProperty("TabForeColorSelected");
			}
			set
			{
				if(value!=TabForeColorSelected)
					SetProperty("TabForeColorSelected", value);
			}
		}
		#endregion

	}
}
