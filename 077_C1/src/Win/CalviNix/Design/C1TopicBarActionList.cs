using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.CalviNix;
using System.Windows.Forms.Design.Behavior;
using C1.Util;
using C1.Util.Licensing;
using C1.Win.CalviNix.Design.Design;
using C1.Win.CalviNix.Localization.Design.Properties;

namespace C1.Win.CalviNix.Design
{
	#region Control designer implementation
	/// <summary>
	/// Designer action list for the C1TopicBar control.
	/// </summary>
	internal class C1TopicBarActionList : DesignerActionList
	{
		/// <summary>
		/// Edits reach the bar through its property descriptors, so the designer host sees each
		/// change and can undo it and serialize it.
		/// </summary>
		private C1TopicBar _topicbar;
		private C1TopicBarDesigner _designer;

		public C1TopicBarActionList(C1TopicBarDesigner designer)
			: base(designer.Component)
		{
			_topicbar = (C1TopicBar)designer.Component;
			_designer = designer;
		}

		/// <summary>
		/// Builds the smart-tag items anew each time the panel opens. Only AddPage, EditPages and
		/// EnableUI are shown, even though more properties and verbs are defined below.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// keep current Selected to avoid issue with Selected reset according to mouse focus part 137782
			C1TopicBarDesigner.s_selectedObj = _topicbar.Selected;
			return new DesignerActionItemCollection
				{
					new DesignerActionMethodItem(this, "AddPage", CommandStrings.Design.AddPage, "Verbs", CommandStrings.Design.AddTopicPageTip, false),
					new DesignerActionMethodItem(this, "EditPages", CommandStrings.Design.EditPages, "Verbs", CommandStrings.Design.EditTopicPagesTip, false),
					new DesignerActionPropertyItem("EnableUI", CommandStrings.Design.EnableSmartDesigner, "Appearance",
					                               string.Empty)
				};
		}

		#region Get/Set bar properties
		/// <summary>
		/// Gets value of specified property for TopicBar object
		/// </summary>
		/// <param name="propertyName">Name of the property</param>
		/// <returns>Value of specified property</returns>
		private object GetProperty(string propertyName)
		{
			// An unknown property name yields null rather than throwing. The typed wrappers below
			// unbox the result, so a null coming back into a value-type getter would throw.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(_topicbar)[propertyName];
			if (pd != null)
				return pd.GetValue(_topicbar);
			return null;
		}

		/// <summary>
		/// Sets value of specified property for TopicBar object
		/// </summary>
		/// <param name="propertyName">Name of the property</param>
		/// <param name="value">Value of specified property</param>
		private void SetProperty(string propertyName, object value)
		{
			// This set runs outside any StartTrans/EndTrans pair, unlike the page and link
			// setters.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(_topicbar)[propertyName];
			if (pd != null)
				pd.SetValue(_topicbar, value);

		}
		#endregion

		#region Get/Set page properties
		/// <summary>
		/// Gets currently selected topic page
		/// </summary>
		/// <returns>Currently selected topic page.</returns>
		private C1TopicPage SelectedPage
		{
			// Null when nothing is selected, or when the selection is a link rather than a page.
			get { return _topicbar.Selected as C1TopicPage; }
		}

		/// <summary>
		/// Gets currently selected topic link
		/// </summary>
		/// <returns>Currently selected topic link.</returns>
		private C1TopicLink SelectedLink
		{
			get { return _topicbar.Selected as C1TopicLink; }
		}

		/// <summary>
		/// Gets value of specified property for selected TopicPage object
		/// </summary>
		/// <param name="propertyName">Name of the property</param>
		/// <returns>Value of specified property</returns>
		private object GetPageProperty(string propertyName)
		{
			// With no selected page this returns null, and the int and bool page getters would
			// then throw on the unbox.
			if (SelectedPage != null)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(SelectedPage)[propertyName];
				if (pd != null)
					return pd.GetValue(SelectedPage);
			}
			return null;
		}

		/// <summary>
		/// Sets value of specified property for selected TopicPage object
		/// </summary>
		/// <param name="propertyName">Name of the property</param>
		/// <param name="value">Value of specified property</param>
		private void SetPageProperty(string propertyName, object value)
		{
			if (SelectedPage != null)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(SelectedPage)[propertyName];
				if (pd != null)
				{
					// The change is applied only when the designer opens a transaction. If
					// StartTrans fails, the value is dropped silently.
					if (_designer.StartTrans())
					{
						pd.SetValue(SelectedPage, value);
						_designer.EndTrans();
					}
				}
			}
		}

		#endregion

		#region Get/Set link properties
		/// <summary>
		/// Gets value of specified property for selected Topic Link object
		/// </summary>
		/// <param name="propertyName">Name of the property</param>
		/// <returns>Value of specified property</returns>
		private object GetLinkProperty(string propertyName)
		{
			if (SelectedLink != null)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(SelectedLink)[propertyName];
				if (pd != null)
					return pd.GetValue(SelectedLink);
			}
			return null;
		}

		/// <summary>
		/// Sets value of specified property for selected Topic Link object
		/// </summary>
		/// <param name="propertyName">Name of the property</param>
		/// <param name="value">Value of specified property</param>
		private void SetLinkProperty(string propertyName, object value)
		{
			if (SelectedLink != null)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(SelectedLink)[propertyName];
				if (pd != null)
				{
					// The same rule as for pages applies: the value is dropped when no transaction
					// can be started.
					if (_designer.StartTrans())
					{
						pd.SetValue(SelectedLink, value);
						_designer.EndTrans();
					}
				}
			}
		}
		#endregion

		#region Action verbs
		/// <summary>
		/// Adds new page to the TopicBar at design time
		/// </summary>
		public void AddPage()
		{
			_designer.OnVerbAddPage(this, EventArgs.Empty);
		}

		/// <summary>
		/// Opens Pages designer
		/// </summary>
		public void EditPages()
		{
			BarDesignHelper.EditCollection(_designer, Component, "Pages");
		}

		/// <summary>
		/// Removes current page at design time
		/// </summary>
		public void RemovePage()
		{
			_designer.OnVerbRemovePage(this, EventArgs.Empty);
		}
		#endregion

		#region Bar properties in property grid
		/// <summary>
		/// Gets or sets value that indicates to toggle to using Smart Designer
		/// </summary>
		public bool EnableUI
		{
			// This flag lives on the designer, not on the component, so it is never written
			// through a property descriptor.
			get { return _designer._enableUI; }
			set
			{
				// Each setter compares against the current value first, so assigning an equal
				// value writes nothing and creates no undo entry.
				if (value != this.EnableUI)
				{
					_designer._enableUI = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the ImageList for C1TopicBar.ImageList property
		/// </summary>
		public ImageList ImageList
		{
			get { return (ImageList)GetProperty("ImageList"); }
			set
			{
				if (value != this.ImageList)
					SetProperty("ImageList", value);
			}
		}

		/// <summary>
		/// Gets or sets the Align for C1TopicBar.Align property
		/// </summary>
		public HorizontalAlignment Align
		{
			get { return (HorizontalAlignment)GetProperty("Align"); }
			set
			{
				if (value != this.Align)
					SetProperty("Align", value);
			}
		}

		/// <summary>
		/// Sets/Gets the collapse/expand animation.
		/// </summary>
		public C1AnimationEnum Animation
		{
			get { return (C1AnimationEnum)GetProperty("Animation"); }
			set
			{
				if (value != this.Animation)
					SetProperty("Animation", value);
			}
		}

		/// <summary>
		/// Sets/Gets the ShowToolTips property.
		/// </summary>
		public bool ShowToolTips
		{
			get { return (bool)GetProperty("ShowToolTips"); }
			set
			{
				if (value != this.ShowToolTips)
					SetProperty("ShowToolTips", value);
			}
		}

		#endregion

		#region Page properties in property grid
		/// <summary>
		/// Gets or sets the Text for C1TopicPage.Text property
		/// </summary>
		public string PageText
		{
			get { return (string)GetPageProperty("Text"); }
			set
			{
				if (value != this.PageText)
					SetPageProperty("Text", value);
			}
		}

		/// <summary>
		/// Gets or sets the ImageIndex for C1TopicPage.ImageIndex property
		/// </summary>
		[Editor(typeof(TopicPageImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public int PageImageIndex
		{
			get { return (int)GetPageProperty("ImageIndex"); }
			set
			{
				if (value != this.PageImageIndex)
					SetPageProperty("ImageIndex", value);
			}
		}

		/// <summary>
		/// Gets or sets the ToolTipText for C1TopicPage.ToolTipText property
		/// </summary>
		public string PageToolTip
		{
			get { return (string)GetPageProperty("ToolTipText"); }
			set
			{
				if (value != this.PageToolTip)
					SetPageProperty("ToolTipText", value);
			}
		}

		/// <summary>
		/// Gets or sets the SpecialStyle for C1TopicPage.SpecialStyle property
		/// </summary>
		public bool SpecialStyle
		{
			get { return (bool)GetPageProperty("SpecialStyle"); }
			set
			{
				if (value != this.SpecialStyle)
					SetPageProperty("SpecialStyle", value);
			}
		}

		/// <summary>
		/// Gets or sets the WrapText for C1TopicPage.WrapText property
		/// </summary>
		public bool WrapText
		{
			get { return (bool)GetPageProperty("WrapText"); }
			set
			{
				if (value != this.WrapText)
					SetPageProperty("WrapText", value);
			}
		}

		/// <summary>
		/// Gets or sets the Collapsed C1TopicPage.Collapsed property
		/// </summary>
		public bool Collapsed
		{
			get { return (bool)GetPageProperty("Collapsed"); }
			set
			{
				if (value != this.Collapsed)
					SetPageProperty("Collapsed", value);
			}
		}

		/// <summary>
		/// Gets or sets the PageAlign for C1TopicPage.PageAlign property
		/// </summary>
		public HorizontalAlignment PageAlign
		{
			// This maps to the page's own "Align" property, not to the bar's property of the same
			// name.
			get { return (HorizontalAlignment)GetPageProperty("Align"); }
			set
			{
				if (value != this.PageAlign)
					SetPageProperty("Align", value);
			}
		}

		/// <summary>
		/// Gets or sets the ImageList for C1TopicPage.ImageList property
		/// </summary>
		public ImageList PageImageList
		{
			get { return (ImageList)GetPageProperty("ImageList"); }
			set
			{
				if (value != this.PageImageList)
					SetPageProperty("ImageList", value);
			}
		}
		#endregion

		#region Action verbs
		/// <summary>
		/// Adds new Link to the selected TopicPage at design time
		/// </summary>
		public void AddLink()
		{
			_designer.OnVerbAddLink(this, EventArgs.Empty);
		}

		/// <summary>
		/// Opens Links designer
		/// </summary>
		public void EditLinks()
		{
			// Passes SelectedPage, which is null when no page is selected.
			BarDesignHelper.EditCollection(_designer, SelectedPage, "Links");
		}
		#endregion

		#region Link properties in property grid
		/// <summary>
		/// Gets or sets the Text for C1TopicLink.Text property
		/// </summary>
		public string LinkText
		{
			get { return (string)GetLinkProperty("Text"); }
			set
			{
				if (value != this.LinkText)
					SetLinkProperty("Text", value);
			}
		}

		/// <summary>
		/// Gets or sets the ToolTipText for C1TopicLink.ToolTipText property
		/// </summary>		
		public string LinkToolTip
		{
			get { return (string)GetLinkProperty("ToolTipText"); }
			set
			{
				if (value != this.LinkToolTip)
					SetLinkProperty("ToolTipText", value);
			}
		}

		/// <summary>
		/// Removes current link at design time
		/// </summary>
		public void RemoveLink()
		{
			_designer.OnVerbRemoveLink(this, EventArgs.Empty);
		}

		/// <summary>
		/// Gets or sets the ImageIndex for C1TopicLink.ImageIndex property
		/// </summary>
		[Editor(typeof(TopicLinkImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public int LinkImageIndex
		{
			get { return (int)GetLinkProperty("ImageIndex"); }
			set
			{
				if (value != this.LinkImageIndex)
					SetLinkProperty("ImageIndex", value);
			}
		}
		#endregion
	}
	#endregion
}
