/*
 * Property-grid editor for chart coordinate data. EditValue loads the value's coordinate arrays
 * into a Chart2dDataEditor as ChartColumnData columns and shows it modally through the editor
 * service. On OK it writes the columns back in the same order, with index 0 for X and index 1 for
 * Y. It then marks the owning chart's serializer as changed and raises OnComponentChanged. Other
 * values are edited through their own non-public CreateEditorForm and EditorModify methods, found
 * by reflection.
 */
namespace C1.Win.DorviRo.DataEditor {
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing.Design;
	using System.Reflection;
	using System.Text;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using C1.Util.Localization;

	/// <summary>
	///    <para> Defines a modal type editor for chart coordinate data.</para>
	/// </summary>
	///    <remarks>
	///    <para> Opens a data editor dialog for <see cref='ChartCoordArray'/> and
	///       <see cref='ChartCoordHolder'/> objects, or a custom editor form supplied
	///       by the edited value.</para>
	///    </remarks>
	public class ChartCoordTypeEditor : UITypeEditor {
		/// <summary>
		/// Reassigned on every EditValue call from the provider passed in.
		/// </summary>
		private IWindowsFormsEditorService edSvc = null;
		
		/// <summary>
		///    <para>Initializes a new instance of the <see cref='ChartCoordTypeEditor'/> class.</para>
		/// </summary>
		public ChartCoordTypeEditor() {
		}

		/// <summary>
		///    <para>Return the <see cref='UITypeEditorEditStyle'/> used for the edited value.</para>
		/// </summary>
		///    <remarks>
		///    <para> Returns a modal edit style when the context has an instance, otherwise
		///       the base class style.</para>
		///    </remarks>
		/// <param name="context">
		///    <para>An <see cref='System.ComponentModel.ITypeDescriptorContext'/>
		///       object.</para>
		/// </param>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			
			if(context != null && context.Instance != null) {
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle(context);
		}

		/// <summary>
		/// Builds a column of element type t whose filter asks the coordinate array through IsHole.
		/// If the array yields no data, an empty array of t is used, so the column never holds
		/// null.
		/// </summary>
		static ChartColumnData DEC(string header, Type t, ChartCoordArray cca) {
			ChartColumnData.ValueFilter editCheck = null;
			editCheck = new ChartColumnData.ValueFilter(cca.IsHole); 
			ChartColumnData dec = new ChartColumnData(header,t, cca.Hole, editCheck);
			Array dataArray = (Array)(cca.CopyDataOut(t));
			if (dataArray==null) dataArray = System.Array.CreateInstance(t,0);
			dec.SetData(dataArray);
			
			return dec;
		}
		/// <summary>
		/// Uses the array's own DataType; the array-taking constructor reads the element type from
		/// the data itself.
		/// </summary>
		static ChartColumnData DEC(string header, ChartCoordArray cca) {
			ChartColumnData.ValueFilter editCheck = null;
			editCheck = new ChartColumnData.ValueFilter(cca.IsHole); 
			Array dataArray = (Array)(cca.CopyDataOut());
			if (dataArray==null) dataArray = System.Array.CreateInstance(cca.DataType,0);
			return new ChartColumnData(header,dataArray,cca.Hole,editCheck);
		}

		internal static void LoadArrayEditor(object o, Chart2dDataEditor e) {
			ChartCoordArray cca = (ChartCoordArray)o;
			string cname = cca.IndexName;
			e.Text = cname + LocalizationStrings.GetString(" data for ") + cca.DataParent.Label;
			// For a Z array, the dialog shows the parent's X and Y as float columns rather than
			// the Z values.
			if (cca.Axis.Equals(ChartSeriesData.Axis2.Z)) {
				ChartColumnData[] decarr = {DEC("X",typeof(float),cca.DataParent.X),DEC("Y",typeof(float),cca.DataParent.Y)};
				e.editorColumnData=decarr;
			} else {
				e.editorColumnData=DEC(cname,cca);
			}
		}
		
		internal static void SaveArrayEditor(object o, Chart2dDataEditor e) {
			ChartColumnData[] decarr = ((ChartColumnData[])e.editorColumnData);
			ChartCoordArray cca = (ChartCoordArray)o;
			if (cca.Axis.Equals(ChartSeriesData.Axis2.Z)) {
				// Writes columns 0 and 1 back to X and Y, mirroring the order LoadArrayEditor
				// built them in.
				cca.DataParent.X.CopyDataIn(decarr[0].GetData());
				cca.DataParent.Y.CopyDataIn(decarr[1].GetData());
				} else {
					cca.CopyDataIn(decarr[0].GetData());
				}
		}
		internal static void LoadHolderEditor(object o,Chart2dDataEditor e) {
			ChartCoordPoint cch = (ChartCoordPoint)o;
			
			// Each axis keeps its own data type, because this overload of DEC does not take a
			// type.
			ChartColumnData[] decarr = {DEC("X",cch.X),DEC("Y",cch.Y)};

			e.Text = LocalizationStrings.GetString("Coordinate data for ") + cch.Label;
			e.editorColumnData=decarr;
		}
		internal static void SaveHolderEditor(object o,Chart2dDataEditor e) {
			ChartColumnData[] decarr = ((ChartColumnData[])e.editorColumnData);
			ChartCoordPoint cch = (ChartCoordPoint)o;
			// The same X-then-Y column order as in LoadHolderEditor.
			cch.X.CopyDataIn(decarr[0].GetData());
			cch.Y.CopyDataIn(decarr[1].GetData());
		}

		/// <summary>
		///    <para>
		///       Overrides <see cref='System.Drawing.Design.UITypeEditor.EditValue(System.ComponentModel.ITypeDescriptorContext, IServiceProvider, Object)'/>
		///       to allow a "..." button on the properties window when this object type is selected.
		///    </para>
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			// If the context, its instance or the provider is missing, or no editor service is
			// found, the value comes back unchanged.
			if (context != null && context.Instance != null && provider != null) {
				edSvc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
				if(edSvc != null && value != null) {
					if(value is ChartCoordArray || value is ChartCoordHolder) {
						Chart2dDataEditor f = new Chart2dDataEditor(); 
						if (value is ChartCoordArray) {
							LoadArrayEditor(value,f);
						} else if (value is ChartCoordPoint) {
							LoadHolderEditor(value,f);
						}
						
						// Only OK writes back; cancelling leaves the data as it was.
						if(edSvc.ShowDialog(f) == DialogResult.OK) {
							if (value is ChartCoordArray) {
									SaveArrayEditor(value,f);
									
								ChartCoordArray cca = ((ChartCoordArray)value);
								// The chart is reached through the ChartGroup; with no group, no
								// changed flag is set.
								DorviRo c = (cca.DataParent.ChartGroup!=null)?cca.DataParent.ChartGroup._chart:null;
								if (c!=null && c._serializer!=null) {
									c._serializer.changed=true;
								}
							} else if (value is ChartCoordHolder) {
									SaveHolderEditor(value,f);
									ChartCoordPoint coord = (ChartCoordPoint)value;
									DorviRo c = (coord.ChartGroup!=null)?coord.ChartGroup._chart:null;
									if (c!=null && c._serializer!=null) {
										c._serializer.changed=true;
									}
							}
							// Tells the designer that the component changed after the data was
							// written back.
							context.OnComponentChanged();
						}
					} else {
						// Fallback for other types: without a non-public instance CreateEditorForm
						// method, nothing is shown.
						MethodInfo mi = value.GetType().GetMethod("CreateEditorForm", BindingFlags.Instance|BindingFlags.NonPublic);
						if (mi!=null) {
							Form f = (Form) mi.Invoke(value,null);
							if (f!=null && (edSvc.ShowDialog(f) == DialogResult.OK)) {
								// EditorModify is optional and receives the closed form, so the
								// value can read the edits from it.
								mi = value.GetType().GetMethod("EditorModify",BindingFlags.Instance|BindingFlags.NonPublic);
								if (mi!=null) mi.Invoke(value,new object[]{(object)f});
								context.OnComponentChanged();
							}
						}
					}
				}
			}
			// The same object is returned, because the edits are made on it in place.
			return value;
		}
	}
}
