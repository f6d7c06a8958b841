/*
 * Holds two design-time helpers for MisaVia. MisaViaDesigner renders a live preview through the
 * control's own RenderControl, adds MisaViaActionList to the smart-tag lists and can open the
 * create-data-source dialog. DataSourceReaderHelper works from one control on a page. It finds
 * data source controls by ID and reaches each one's designer through its site and IDesignerHost.
 * From that designer it opens the configure dialog, refreshes the schema, and lists view names and
 * field schemas. The member and field lookups return an empty array instead of null when a step
 * finds nothing.
 */
namespace C1.Web.UI.Design
{
	#region Using
	using System;
	using System.Collections.Generic;
    
	using System.Web;
	using System.Web.Configuration;
	using System.Web.UI;
	using System.Web.UI.Design;
	using System.Web.UI.WebControls;
	using System.IO;
	using System.Text;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Reflection;

	using C1.Web.UI;
	using C1.Web.UI.Design.Localization;
	using C1.Web.UI.Controls.MisaVia;
	using C1.Web.UI.Controls.MisaVia;
	using System.ComponentModel.Design;
	using System.Web.UI.Design.WebControls;
	using System.ComponentModel;
	using System.Collections;
	#endregion

	/// <summary>
	/// Design-time designer for MisaVia: renders a live preview, adds the schedule smart-tag
	/// panel and can open the create-data-source dialog.
	/// </summary>
	[SupportsPreviewControl(true)]
	internal class MisaViaDesigner : ControlDesigner
	{
		internal MisaViaDesigner()
		{
		}

		/// <summary>
		/// Shows the standard create-data-source dialog for IDataSource types and returns whatever
		/// ID string the dialog sets in its out parameter.
		/// </summary>
		internal string CreateNewDataSource()
		{
			string str = null;
			BaseDataBoundControlDesigner.ShowCreateDataSourceDialog(this, typeof(IDataSource), true, out str);
			return str;
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Base lists come first and the MisaVia list last, and a new MisaViaActionList is
				// made on every read.
				DesignerActionListCollection collection = new DesignerActionListCollection();
				collection.AddRange(base.ActionLists);
				collection.Add(new MisaViaActionList(this));
				return collection;
			}
		}
		
		public override string GetDesignTimeHtml()
		{
			var cal = this.Component as MisaVia;

            // Before rendering, schedule data is saved to the local file whenever the data storage
            // reports that it needs saving, so a preview refresh can also write that file.
            if (cal.DataStorage.IsNeedSaveDataToFile())
                cal.SaveScheduleDataToLocalFile();


			StringBuilder sb = new StringBuilder();
			StringWriter sw = new StringWriter(sb);
			HtmlTextWriter w = new HtmlTextWriter(sw);
			// isNoScript holds the earlier Visible value. Visible is forced to true so that a
			// hidden control still renders markup for the preview, and it is then restored so the
			// page's setting is unchanged.
			bool isNoScript = cal.Visible;
			cal.Visible = true;
			cal.RenderControl(w);
			cal.Visible = isNoScript;
			string result = sb.ToString();
			return result;
		}
		


		/// <summary>
		/// Returns true for null, for any type not listed, and for a listed value that is empty or
		/// NotSet (Color.Empty, Unit.Empty, an empty string, or BorderStyle, HorizontalAlign or
		/// VerticalAlign.NotSet). A FontInfo always counts as set. Example: Unit.Pixel(10) gives
		/// false, and an int 5 gives true.
		/// </summary>
		internal static bool IsValueEmptyOrNotSupported(object aValue)
		{
			if (null != (aValue))
			{
				if (aValue is FontInfo)
				{
					return false;//required for Style Builder dialog
				}
				if (aValue is System.Drawing.Color)
				{
					return (System.Drawing.Color)aValue == System.Drawing.Color.Empty;
				}
				if (aValue is Unit)
				{
					return (Unit)aValue == Unit.Empty;
				}
				if (aValue is string)
				{
					return (string)aValue == string.Empty;
				}
				if (aValue is BorderStyle)
				{
					return ((BorderStyle)aValue) == BorderStyle.NotSet;
				}
				if (aValue is HorizontalAlign)
				{
					return ((HorizontalAlign)aValue) == HorizontalAlign.NotSet;
				}
				if (aValue is VerticalAlign)
				{
					return ((VerticalAlign)aValue) == VerticalAlign.NotSet;
				}
			}
			return true;
		}

		
	}

	/// <summary>
	/// A data source designer is taken from the designer itself when it is a DataSourceDesigner,
	/// otherwise from a data-bound designer's view through GetDesignerDataSourceView. When the
	/// control has no IComponent, site or host, the methods that use this chain do nothing or
	/// return an empty result.
	/// </summary>
	internal class DataSourceReaderHelper
	{
		private Control _WebControl2;

		internal DataSourceReaderHelper(Control c)	
		{
			_WebControl2 = c;
		}

		internal string ShowCreateAndConfigureDataSourceDialog()
		{
			// If FindControlDesigner finds no designer, no dialog opens and the empty string is
			// returned.
			ControlDesigner cbDesigner =
				C1.Web.UI.Controls.GaldaZo.C1DesignerWorker.FindControlDesigner(_WebControl2);
			
			string id = "";

			if(cbDesigner != null)
				BaseDataBoundControlDesigner.ShowCreateDataSourceDialog(cbDesigner, typeof(IDataSource), true, out id);

			return id;
		}

		internal void ShowConfigureDialog(Control dataSourceControl)
		{
			if(dataSourceControl != null)
			{		
				IComponent component = dataSourceControl as IComponent;
				if (component != null)
				{
					ISite site = component.Site;
					if (site != null)
					{
						IDesignerHost host = 
							(IDesignerHost)site.GetService(typeof(IDesignerHost));
			
						if (host != null)
						{			
							IDesigner designer = host.GetDesigner(component);
							IDataSourceDesigner dataSourceDesigner = null;
							if ((designer != null) && (designer is DataSourceDesigner))
							{
								dataSourceDesigner = (DataSourceDesigner)designer;
							}
							if (dataSourceDesigner == null)
							{
								DesignerDataSourceView ddsv = 
									GetDesignerDataSourceView(designer);
								if (ddsv != null)
								{
									dataSourceDesigner = ddsv.DataSourceDesigner;
								}
							}
							if (dataSourceDesigner != null)
							{
								// Configure runs only when the designer allows it; otherwise the
								// call has no effect.
								if (dataSourceDesigner.CanConfigure)
								{
									dataSourceDesigner.Configure();
								}					
							}
						}					 
					}
				}		
			}
		}

		/// <summary>
		/// Depth-first search that checks each control's ID before going into its children. The
		/// first match in tree order wins, so a match inside the first child's subtree is found
		/// before a later sibling with the same ID.
		/// </summary>
		private static Control SearchControlById2(ControlCollection controls, string aId)
		{
			for(int i=0;i<controls.Count;i++)
			{
				if (controls[i].ID == aId)
				{
					return controls[i];
				}
				else
				{
					if (controls[i].Controls.Count > 0)
					{
						Control ctrl = SearchControlById2(controls[i].Controls, aId);
						if (ctrl != null) 
						{
							return ctrl;
						}
					}
				}
			}
			return null;
		}


		/// <summary>
		/// Tries the control itself, then Page.FindControl, then a walk of the whole page tree,
		/// because FindControl looks only within the page's naming container. With no Page the
		/// result is null.
		/// </summary>
		private static Control SearchControlById(Control control, string aId)
		{	
			if(control.ID == aId)
			{
				return control;
			}
			else
			{
				Control rezControl = null;
				if (control.Page != null)
				{
					rezControl = control.Page.FindControl(aId);
					if (rezControl == null)
					{
						rezControl = SearchControlById2(control.Page.Controls, aId);
					}
				}
				return rezControl;
			}
		}

		private void PrepareDesignerDataSourceViewSchema(Control dataSourceControl)
		{
			if(dataSourceControl != null)
			{		
				IComponent component = dataSourceControl as IComponent;
				if (component != null)
				{
					ISite site = component.Site;
					if (site != null)
					{
						IDesignerHost host = 
							(IDesignerHost)site.GetService(typeof(IDesignerHost));
			
						if (host != null)
						{			
							IDesigner designer = host.GetDesigner(component);
							IDataSourceDesigner dataSourceDesigner = null;
							if ((designer != null) && (designer is DataSourceDesigner))
							{
								dataSourceDesigner = (DataSourceDesigner)designer;
							}
							if (dataSourceDesigner == null)
							{
								DesignerDataSourceView ddsv = 
									GetDesignerDataSourceView(designer);
								if (ddsv != null)
								{
									dataSourceDesigner = ddsv.DataSourceDesigner;
								}
							}
							if (dataSourceDesigner != null)
							{
								if (dataSourceDesigner.CanRefreshSchema)
								{									
									// RefreshSchema(true) asks for a silent refresh.
									// GetAvailableMembers calls this first, so the view names it
									// reads match the current schema.
									dataSourceDesigner.RefreshSchema(true);
								}					
							}
						}					 
					}
				}		
			}
		}		


		internal void ShowConfigureDialog(string sDataSourceId)
		{		
			Control control = SearchControlById(_WebControl2, sDataSourceId);
			ShowConfigureDialog(control);
		}

		internal string[] GetAvailableDataSourcesIds()
		{
			List<string> resultList = new List<string>();
			// Only the tree under _WebControl2.Page is walked. The IDs are sorted with
			// Comparer.Default, which compares strings by the current culture.
			ControlCollection controls = _WebControl2.Page.Controls;
			FillAvailableDataSourcesIdsList(ref resultList, controls);
			string[] resultArr = resultList.ToArray();
			Array.Sort((Array)resultArr, (IComparer)Comparer.Default);
			return resultArr;			
		}

		internal string[] GetAvailableMembers(Control dataSourceControl)
		{
			string[] availableMembers = null;
			if(dataSourceControl != null)
			{
				PrepareDesignerDataSourceViewSchema(dataSourceControl);

				IComponent component = dataSourceControl as IComponent;
				if (component != null)
				{
					ISite site = component.Site;
					if (site != null)
					{
						IDesignerHost host = 
							(IDesignerHost)site.GetService(typeof(IDesignerHost));
			
						if (host != null)
						{			
							IDesigner designer = host.GetDesigner(component);

							IDataSourceDesigner dataSourceDesigner = null;
							if ((designer != null) && (designer is DataSourceDesigner))
							{
								dataSourceDesigner = (DataSourceDesigner)designer;
							}
							if (dataSourceDesigner == null)
							{
								DesignerDataSourceView ddsv = 
									GetDesignerDataSourceView(designer);
								if (ddsv != null)
								{
									dataSourceDesigner = ddsv.DataSourceDesigner;
								}
							}
							if (dataSourceDesigner != null)
							{
								string[] viewNames = dataSourceDesigner.GetViewNames();
								if (viewNames != null)
								{
									// View names are copied, so the sort at the end reorders this
									// copy and not the array the designer returned.
									availableMembers = new string[viewNames.Length];
									viewNames.CopyTo(availableMembers, 0);
								}
							}							

							// Fallback for designers that yield no view names. The members come
							// from the provider's selected data source through
							// DesignTimeData.GetDataMembers.
							if ((availableMembers == null) && (designer != null) && (designer is IDataSourceProvider))
							{
								IDataSourceProvider provider = designer as IDataSourceProvider;
								object dataSource = null;
								if (provider != null)
								{
									dataSource = provider.GetSelectedDataSource();
								}
								if (dataSource != null)
								{
									availableMembers = DesignTimeData.GetDataMembers(dataSource);
								}
							}
						}					 
					}
				}		
			}
			
			// When no step finds anything, the result is an empty array, still sorted, instead of
			// null.
			if (availableMembers == null)
			{
				availableMembers = new string[0];
			}
			
			Array.Sort((Array)availableMembers, 
				(IComparer)Comparer.Default);

			return availableMembers;
		}

		internal string[] GetAvailableMembers(string sDataSourceId)
		{
			if(sDataSourceId==null) sDataSourceId="";
			Control control = SearchControlById(_WebControl2, sDataSourceId);
			return GetAvailableMembers(control);
			
		}
		
		internal IDataSourceFieldSchema[] GetAvailableFields(Control dataSourceControl, string aViewName)
		{			
			// A null view name becomes the empty string before it is passed to GetView.
			if(aViewName==null) aViewName="";
			IDataSourceFieldSchema[] fields = null;
			if(dataSourceControl != null)
			{
               
				IComponent component = dataSourceControl as IComponent;
				if (component != null)
				{
					ISite site = component.Site;
					if (site != null)
					{
						IDesignerHost host = 
							(IDesignerHost)site.GetService(typeof(IDesignerHost));
			
						if (host != null)
						{			
							IDesigner designer = host.GetDesigner(component);

							IDataSourceDesigner dataSourceDesigner = null;
							if ((designer != null) && (designer is DataSourceDesigner))
							{
								dataSourceDesigner = (DataSourceDesigner)designer;
							}
							if (dataSourceDesigner == null)
							{
								DesignerDataSourceView ddsv = 
									GetDesignerDataSourceView(designer);
								if (ddsv != null)
								{
									dataSourceDesigner = ddsv.DataSourceDesigner;
								}
							}
							if(dataSourceDesigner != null)
							{
								// Fields are copied from the named view's schema. A null view or
								// schema leaves fields null, and the result is then empty.
								DesignerDataSourceView dsv = 
									dataSourceDesigner.GetView(aViewName);
								if (dsv != null)
								{
									if (dsv.Schema != null)
									{
										IDataSourceFieldSchema[] dsFields = dsv.Schema.GetFields();
										if(dsFields != null)
										{
											fields = new IDataSourceFieldSchema[dsFields.Length];
											dsFields.CopyTo(fields, 0);
										}
									}
								}
							}							

							if ((fields == null) && (designer != null) && (designer is IDataSourceProvider))
							{
								IDataSourceProvider provider = designer as IDataSourceProvider;
								object dataSource = null;
								if (provider != null)
								{
									dataSource = provider.GetSelectedDataSource();
								}
							}
						}					 
					}
				}		
			}
			
			// Unlike the member list, the fields keep the schema's order and are not sorted.
			if (fields == null)
			{
				fields = new IDataSourceFieldSchema[0];
			}

			return fields;
		}

		internal IDataSourceFieldSchema[] GetAvailableFields(string sDataSourceId, string aViewName)
		{
			if(sDataSourceId==null) sDataSourceId="";
			Control control = SearchControlById(_WebControl2, sDataSourceId);
			return GetAvailableFields(control,aViewName);
		}
		
		/// <summary>
		/// Tries three designer kinds in order and returns the first match's DesignerView. Any
		/// other designer, or null, yields null.
		/// </summary>
		private DesignerDataSourceView GetDesignerDataSourceView(IDesigner dataBoundControlDesigner)
		{
			DataBoundControlDesigner dataBoundZentaToer = dataBoundControlDesigner as DataBoundControlDesigner;
			if (dataBoundZentaToer != null)
			{
				return dataBoundZentaToer.DesignerView;
			}
			BaseDataListDesigner bdListDesigner = dataBoundControlDesigner as BaseDataListDesigner;
			if (bdListDesigner != null)
			{
				return bdListDesigner.DesignerView;
			}
			RepeaterDesigner repeaterDesigner = dataBoundControlDesigner as RepeaterDesigner;
			if (repeaterDesigner != null)
			{
				return repeaterDesigner.DesignerView;
			}
			return null;
		}

        /// <summary>
        /// Adds each DataSourceControl's ID once and skips duplicates. The children of a data
        /// source control are not searched, while any other control with children is searched
        /// recursively.
        /// </summary>
        private void FillAvailableDataSourcesIdsList(ref List<string> list, ControlCollection controls)
		{
			for (int i = 0; i < controls.Count; i++)
			{
				if (controls[i] is DataSourceControl)
				{
					Control ctrl = controls[i];
					if (!list.Contains((ctrl.ID)))
					{
						list.Add(ctrl.ID);
					}
				}
				else
				{
					if (controls[i].Controls.Count > 0)
					{
						FillAvailableDataSourcesIdsList(ref list,controls[i].Controls);
					}
				}
			}
		}
	}
}
