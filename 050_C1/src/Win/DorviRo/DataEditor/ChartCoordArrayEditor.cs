/*
 * A property-grid editor that opens a modal Chart2dDataEditor for chart coordinate data and writes
 * the edits back in place. For a ChartCoordArray or a coordinate holder, EditValue fills the form
 * with editorColumn objects through a setup method, shows it, and on OK copies the columns back
 * through the matching modify method. It then marks the chart's wizard as changed. Any other value
 * must supply non-public CreateEditorForm and EditorModify methods, which are found and called by
 * reflection. The modify methods read editorColumnData in the order the setup methods wrote it: X
 * at index 0, Y at index 1.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Localization;
namespace C1.Win.DorviRo.DataEditor
{
	/// <summary>Provides an editor for this property.</summary>
	public class ChartCoordTypeEditor : UITypeEditor
	{
		/// <summary>Default editor service for UI type editors.</summary>
		private IWindowsFormsEditorService edSvc = null;

		/// <summary>Default constructor.</summary>
		public ChartCoordTypeEditor() : base()
		{
		}

		/// <summary>Gets the editor style used by the EditValue method for this editor.</summary>
		/// <param name="context">A type descriptor context that provides information about the context of the property.</param>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// The modal style is used only when there is an instance being edited; otherwise the
			// base style is returned.
			if (context != null && context.Instance != null) 
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle(context);
		}
		
		/// <summary>
		/// Asks the array for its data converted to the requested type. A null result becomes an
		/// empty array of that type, so the column never holds null.
		/// </summary>
		private static editorColumn newEditorColumnFromType(string name, Type type, ChartCoordArray cca)
		{
			editorColumn.holeChecker isChartHole = null;

			isChartHole = new editorColumn.holeChecker( cca.IsHole );

			editorColumn ec = new editorColumn(name, type,
				cca.Hole,
				isChartHole);

			object dataOut = cca.CopyDataOut(type);
			if (dataOut == null)
			{
				dataOut = Array.CreateInstance(type, 0);
			}

			ec.DataArray = (Array)dataOut;

			return ec;
		}

		/// <summary>
		/// Keeps the array's own element type and uses the data-based constructor, which throws if
		/// the copied data is not an array.
		/// </summary>
		private static editorColumn newEditorColumnFromArray(string name, ChartCoordArray cca)
		{
			editorColumn.holeChecker isChartHole = null;

			isChartHole = new editorColumn.holeChecker( cca.IsHole );

			object dataOut = cca.CopyDataOut();
			if (dataOut == null)
			{
				dataOut = Array.CreateInstance(cca.DataType, 0);
			}

			return new editorColumn(name, dataOut,
				cca.Hole,
				isChartHole);
		}
		//make dialog etc.
		internal static void setupFromChartCoordArray(object value, Chart2dDataEditor frm)
		{
			ChartCoordArray cca = (ChartCoordArray)value;
			string indName = cca.IndexName;

			frm.Text = indName + C1Localizer.GetString(" data for ") + cca.m_holder.Label;

			// Point data is edited as two float columns taken from the holder's X and Y arrays.
			// Any other index gets one column titled with the index name.
			if (cca.m_arrayIndex.Equals(ChartCoordData._arrayIndexEnum.PointData))
			{
				editorColumn[] ec = new editorColumn[2] {
														newEditorColumnFromType("X", typeof(float), cca.m_holder.X),
														newEditorColumnFromType("Y", typeof(float), cca.m_holder.Y)
													};

				frm.editorColumnData = ec;									
			}
			else
			{
				frm.editorColumnData = newEditorColumnFromArray(indName, cca);
			}
		}

		internal static void modifyChartCoordArray(object value, Chart2dDataEditor frm)
		{
			editorColumn[] ec = (editorColumn[])frm.editorColumnData;

			ChartCoordArray cca = (ChartCoordArray)value;

			// For point data the edits go into the holder's X and Y arrays, not into cca itself.
			if (cca.m_arrayIndex.Equals(ChartCoordData._arrayIndexEnum.PointData))
			{
				cca.m_holder.X.CopyDataIn(ec[0].DataArray);
				cca.m_holder.Y.CopyDataIn(ec[1].DataArray);
			}
			else
				cca.CopyDataIn(ec[0].DataArray);
		}

		internal static void setupFromChartCoordHolder(object value, Chart2dDataEditor frm)
		{
			iChartCoordHolder iccH = (iChartCoordHolder)value;

			// Each column keeps the native type of its holder's array, unlike the float conversion
			// used for point data.
			editorColumn[] ec = new editorColumn[2] 
								{
									newEditorColumnFromArray("X", iccH.X),
									newEditorColumnFromArray("Y", iccH.Y)
								};

			frm.Text = C1Localizer.GetString("Coordinate data for ") + iccH.Label;
			frm.editorColumnData = ec;			
		}

		internal static void modifyChartCoordHolder(object value, Chart2dDataEditor frm)
		{
			editorColumn[] ec = (editorColumn[])frm.editorColumnData;
			iChartCoordHolder iccH = (iChartCoordHolder)value;
			iccH.X.CopyDataIn(ec[0].DataArray);
			iccH.Y.CopyDataIn(ec[1].DataArray);

		}

		/// <summary>Edits the specified value using the editor style indicated by the GetEditStyle method.</summary>
		/// <param name="context">A type descriptor context that provides information about the context of the property.</param>
		/// <param name="provider">An object that provides services.</param>
		/// <param name="value">The object to edit.</param>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				// The service is kept in the edSvc field and requested again on each edit.
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc != null && value != null)
				{       
					if (value is ChartCoordArray || value is ChartCoordHolder)
					{
						Chart2dDataEditor frm = new Chart2dDataEditor();

						// Setup dispatches on the iChartCoordHolder interface even though the
						// guard above tests the ChartCoordHolder class.
						if (value is ChartCoordArray)
							setupFromChartCoordArray(value, frm);
						else if (value is iChartCoordHolder)
							setupFromChartCoordHolder(value, frm);

						// Only OK commits. On Cancel the edited copies in the form's columns are
						// dropped and the value stays untouched.
						if (edSvc.ShowDialog(frm) == DialogResult.OK)
						{
							if (value is ChartCoordArray)
							{
								modifyChartCoordArray(value, frm);
								ChartCoordArray cca = (ChartCoordArray)value;

								// The wizard is flagged only when the chart can be reached through
								// the holder's ChartGroup.
								DorviRo chart = cca.m_holder.ChartGroup != null ? cca.m_holder.ChartGroup._chart : null;
								if (chart != null && chart.m_wiz != null)
									chart.m_wiz.changed = true;
							}
							else if (value is ChartCoordHolder)
							{
								modifyChartCoordHolder(value, frm);
								iChartCoordHolder cch = (iChartCoordHolder)value;

								DorviRo chart = cch.ChartGroup != null ? cch.ChartGroup._chart : null;
								if (chart != null && chart.m_wiz != null)
									chart.m_wiz.changed = true;
							}

							// Raises the component-changed notification so the designer sees the
							// in-place edit. The same object is returned below.
							context.OnComponentChanged();
						}
					}
					else
					{
						// Fallback for other value types: a parameterless non-public instance
						// method builds the form. If it is missing or returns null, nothing is
						// shown.
						MethodInfo ciFormMethod = value.GetType().GetMethod("CreateEditorForm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
						if (ciFormMethod != null)
						{
							Form frm = (Form)ciFormMethod.Invoke(value, null);
							if (frm != null)
							{
								if (edSvc.ShowDialog(frm) == DialogResult.OK)
								{
									ciFormMethod = value.GetType().GetMethod("EditorModify", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
									if (ciFormMethod != null)
									{
										ciFormMethod.Invoke(value, new object[] {frm});
									}
									
									// The change notification is raised even when no EditorModify
									// method exists.
									context.OnComponentChanged();
								}
							}
						}				
					}
				}
			}		   
			return value;
		}
	}

	/// <summary>The class encapsulates one column in editor.</summary>
	internal class editorColumn
	{
		/// <summary>Class constructor based on data.</summary>
		/// <param name="title">Title of the column.</param>
		/// <param name="dataArray">ChartDataArray object.</param>
		internal editorColumn(string title, object dataArray, object hole, holeChecker isHole)
		{
			// The column type is the array's element type. Any non-array value throws.
			m_title = title;
			m_dataArray = dataArray;
			m_type = m_dataArray.GetType();
			if  (m_type.IsArray)
				m_type = m_type.GetElementType();
			else
				throw new Exception(C1.Util.Localization.C1Localizer.GetString("DataEditor:  dataArray is not an array"));

			m_isHole = isHole;
			m_hole = hole;
		}
		/// <summary>Class constructor not based on data.</summary>
		/// <param name="title">Title of the column.</param>
		/// <param name="type">.NET data type of the column.</param>
		internal editorColumn(string title, Type type, object hole, holeChecker isHole)
		{
			// Either an element type or an array type may be passed, and the column starts with an
			// empty array of that element type.
			m_title = title;
			m_type = type;
			if  (m_type.IsArray)
				m_type = m_type.GetElementType();
			m_dataArray = Array.CreateInstance(m_type, 0);

			m_isHole = isHole;
			m_hole = hole;
		}

		/// <summary>
		/// Tests whether a value is the owner's hole, meaning a missing-data marker.
		/// </summary>
		internal delegate bool holeChecker(object o);
		private string m_title = "";
		private object m_dataArray;
		private object m_hole;
		private Type m_type;
		private holeChecker m_isHole;

		internal string Title { get { return m_title; } }
		/// <summary>
		/// DataType is fixed at construction; assigning DataArray later does not update it.
		/// </summary>
		internal System.Type DataType { get { return m_type; } }

		internal object Hole { get { return m_hole; } set { m_hole = value; } }

		internal bool IsHole(object value) { return m_isHole(value); }

		internal Array DataArray { 
			get { return (Array)m_dataArray; }
			set { m_dataArray = value; }
		}
	}
}
