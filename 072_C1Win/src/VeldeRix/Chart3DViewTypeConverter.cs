/*
 * Design-time support for the chart's 3D view settings. Chart3DViewTypeConverter reports
 * properties for expansion in a property grid. When the described instance is a Chart3DArea whose
 * parent chart is in web mode, or whose type is anything other than VeldeRix itself, it drops the
 * names in nonWebProps. Chart3DViewEditor opens the chart designer's wizard on the ChartView page
 * as a modal dialog. It returns the same value object, so edits land on the chart through the
 * wizard.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	internal class Chart3DViewTypeConverter : dorviRoTypeConverter
	{
		/// <summary>
		/// Uses case-sensitive exact matching: returns false for a name listed in nonWebProps and
		/// true for every other name.
		/// </summary>
		private bool isWebProperty( string name )
		{
			foreach (string s in nonWebProps) {
				if(s.Equals(name)) return false;
			}
			return true;
		}

		/// <summary>
		/// In web mode, or for a chart type derived from VeldeRix, the properties listed in
		/// nonWebProps are hidden. In every other case, the full property set is returned.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties( ITypeDescriptorContext context, object value, Attribute[] attrs )
		{
			if( context != null ) {
				Chart3DArea area = null;
				if( context.Instance is Chart3DArea ) {
					area = (Chart3DArea)context.Instance;
					if( area != null ) {
						if( area.ParentChart.runtimeSupport.IsWebMode || !area.ParentChart.GetType().Equals(typeof(VeldeRix)) ) {
							// Builds a new collection from the full property set, keeping only the
							// names isWebProperty accepts, so IsInteractive and PreviewMethod are
							// removed.
							PropertyDescriptorCollection c = new PropertyDescriptorCollection( null );
							PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties( value, attrs );
							foreach(PropertyDescriptor pd in pdc) {
								if( isWebProperty(pd.Name) ) {
									c.Add( pd );
								}
							}
							return c;
						}
					}
				}
			}			
			return TypeDescriptor.GetProperties(value, attrs);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		
		static string[] nonWebProps = new string[] { "IsInteractive", "PreviewMethod" };
	}

	internal class Chart3DViewEditor : System.Drawing.Design.UITypeEditor 
	{
		IWindowsFormsEditorService edSvc = null;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{ 
			if( context != null && context.Instance != null && provider != null ) {
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if ( edSvc != null ) {
					Chart3DView view = null;
					if( value is Chart3DView ) view = (Chart3DView)value;
					if( view != null && view.m_area != null && view.m_area.ParentChart != null ) {
						// Repaint is saved before the dialog and restored after it, undoing any
						// change the wizard makes to it.
						bool repaint = view.m_area.ParentChart.Repaint;
						edSvc.ShowDialog( ChartDesigner.CreateWizard(view.m_area.ParentChart, ChartDesigner.dorviRoWizard.Page.ChartView) );
						// Once the dialog closes, the grid entry being edited is collapsed.
						c1PreorderedReadOnlyCollectionEditor.CollapseGridEntry(context);
						view.m_area.ParentChart.Repaint = repaint;
					}
				}
			}
			// The original object is returned whether or not the dialog ran, so the grid never
			// receives a replacement value.
			return value;
		}

	    public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
	    {
			// Modal style applies only when there is an instance to edit; otherwise the base style
			// is used.
			if( context != null && context.Instance != null  ) {
				return System.Drawing.Design.UITypeEditorEditStyle.Modal;
			}				
			return base.GetEditStyle(context);
	    }
	}

}
