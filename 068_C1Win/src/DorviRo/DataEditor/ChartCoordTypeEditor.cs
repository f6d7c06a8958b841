using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.ComponentModel;

namespace C1.Win.DorviRo.DataEditor
{
	#region CoordTypeEditor

    /// <summary>
    /// Chart coordinate editor
    /// </summary>
    public class ChartCoordTypeEditor : UITypeEditor
    {
        /// <summary>
        /// Windows forms editor service
        /// </summary>
        private IWindowsFormsEditorService editorService = null;

        /// <summary>
        /// Constructors
        /// </summary>
        public ChartCoordTypeEditor()
            : base()
        {
        }

        #region UITypeEditor Overrides
        
        /// <summary>
        /// Get Edit style
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns>EditStyle</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // A modal dialog needs an instance to edit; without one the base style is used, which
            // offers no editor.
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.Modal;
            }

            return base.GetEditStyle(context);
        }

        #region EditValue

        /// <summary>
        /// Create editor column
        /// </summary>
        /// <param name="name">Column name</param>
        /// <param name="type">Column type</param>
        /// <param name="coords">Coordinate array</param>
        /// <returns>Editor column</returns>
        static private ChartSeriesValues CreateColumn(string name, Type type, ChartCoordArray coords)
        {
            // The hole flag wraps coords.IsHole so the column can tell hole entries using the same
            // test as the coordinate array.
            ChartSeriesValues.HoleFlag holeFlag = null;
            holeFlag = new ChartSeriesValues.HoleFlag(coords.IsHole);
            ChartSeriesValues column = new ChartSeriesValues(name, type, coords.Hole, holeFlag);
            // Data is copied out converted to the requested column type, so Point columns always
            // hold float values.
            object data = coords.CopyDataOut(type);

            // An empty coordinate array yields null; an empty typed array gives the grid a column
            // with zero rows instead of no column.
            if (data == null)
            {
                data = Array.CreateInstance(type, 0);
            }

            column.rl((Array)data);

            return column;
        }

        /// <summary>
        /// Create editor column
        /// </summary>
        /// <param name="name">Column name</param>
        /// <param name="coords">Coordinate array</param>
        /// <returns>Editor column</returns>
        static private ChartSeriesValues CreateColumn(string name, ChartCoordArray coords)
        {
            ChartSeriesValues.HoleFlag holeFlag = null;
            holeFlag = new ChartSeriesValues.HoleFlag(coords.IsHole);
            // Without a target type the copy keeps the coordinate array's own data type, and the
            // empty fallback below uses that type too.
            object data = coords.CopyDataOut();

            if (data == null)
            {
                data = Array.CreateInstance(coords.DataType, 0);
            }
            
            return new ChartSeriesValues(name, data, coords.Hole, holeFlag);
        }

        /// <summary>
        /// Assign value array from ChartCoordArray instance
        /// </summary>
        /// <param name="value">Instance of ChartCoordArray object</param>
        /// <param name="dlg">Dialog</param>
        static internal void LoadArrayData(object value, Chart2dDataEditor dlg)
        {
            // The dialog caption combines the index name with the series label, so the index name
            // is read once and reused.
            ChartCoordArray coords = (ChartCoordArray)value;
            string indexName = coords.IndexName;

            ((Control)dlg).Text = indexName + C1.Util.Localization.LocalizationManager.GetString(" data for ") + coords.data.Label;

            // Point coordinates are edited as two float columns, X and Y, taken from the owning
            // series rather than from this array.
            if (coords.coordKind.Equals(C1.Win.DorviRo.CoordData2.CoordKind.Point))
            {
                ChartSeriesValues[] columns = new ChartSeriesValues[]
                {
                    ChartCoordTypeEditor.CreateColumn("X", typeof(float), coords.data.X),
                    ChartCoordTypeEditor.CreateColumn("Y", typeof(float), coords.data.Y)
                };

                // Point kind stores an array of two columns; SaveArrayData reads them back by
                // position, X at 0 and Y at 1.
                dlg.editorColumnData = columns;

                return;
            }
            
            // Other kinds store a single column, not an array, yet SaveArrayData casts
            // editorColumnData to an array and reads index 0.
            dlg.editorColumnData = ChartCoordTypeEditor.CreateColumn(indexName, coords);
        }

        /// <summary>
        /// Assign ChartCoordArray instance from modified array in dialog
        /// </summary>
        /// <param name="value">Instance to assign value to</param>
        /// <param name="dlg">Modified value</param>
        static internal void SaveArrayData(object value, Chart2dDataEditor dlg)
        {
            // The column order here must match the order set by the matching Load method.
            ChartSeriesValues[] columns = (ChartSeriesValues[])dlg.editorColumnData;
            ChartCoordArray coords = (ChartCoordArray)value;

            if (coords.coordKind.Equals(C1.Win.DorviRo.CoordData2.CoordKind.Point))
            {
                // Point edits are written back into the series' X and Y arrays, not into the array
                // that was passed in.
                coords.data.X.CopyDataIn(columns[0].ZValues());
                coords.data.Y.CopyDataIn(columns[1].ZValues());

                return;
            }
            
            coords.CopyDataIn(columns[0].ZValues());
        }

        /// <summary>
        /// Assign value array from ChartCoordHolder instance
        /// </summary>
        /// <param name="value">Instance of ChartCoordHolder object</param>
        /// <param name="dlg">Dialog</param>
        static internal void LoadHolderData(object value, Chart2dDataEditor dlg)
        {
            // The value arrives as ChartCoordHolder in EditValue but is cast to ChartData2 here,
            // so it must be a ChartData2 instance.
            ChartData2 holder = (ChartData2)value;

            ChartSeriesValues[] columns = new ChartSeriesValues[]
            {
                ChartCoordTypeEditor.CreateColumn("X", holder.X),
                ChartCoordTypeEditor.CreateColumn("Y", holder.Y)
            };

            ((Control)dlg).Text = C1.Util.Localization.LocalizationManager.GetString("Coordinate data for ") + holder.Label;
            // Columns are X then Y; SaveHolderData depends on that order.
            dlg.editorColumnData = columns;
        }

        /// <summary>
        /// Assign ChartCoordHolder instance from modified array in dialog
        /// </summary>
        /// <param name="value">Instance to assign value to</param>
        /// <param name="dlg">Modified value</param>
        static internal void SaveHolderData(object value, Chart2dDataEditor dlg)
        {
            ChartSeriesValues[] columns = (ChartSeriesValues[])dlg.editorColumnData;
            ChartData2 holder = (ChartData2)value;

            // Column 0 goes to X and column 1 to Y, mirroring LoadHolderData.
            holder.X.CopyDataIn(columns[0].ZValues());
            holder.Y.CopyDataIn(columns[1].ZValues());
        }

        /// <summary>
        /// Edit data
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="provider">Service provider</param>
        /// <param name="value">Value</param>
        /// <returns>Edited value</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
            // validate incoming parameters
            if (context != null && context.Instance != null && provider != null)
            {
                // get editor service
                this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                // validate that the service has been invoked correctly
                if (this.editorService != null && value != null)
                {
                    #region Chart coordinate data

                    // chart coordinate data
                    if (value is ChartCoordArray || value is ChartCoordHolder)
                    {
                        // show editor dialog
                        Chart2dDataEditor dlg = new Chart2dDataEditor();

                        // The dialog is filled before it is shown, so the grid opens with the
                        // current data.
                        if (value is ChartCoordArray)
                        {
                            ChartCoordTypeEditor.LoadArrayData(value, dlg);
                        }
                        else if (value is ChartData2)
                        {
                            // A ChartCoordHolder that is not a ChartData2 loads nothing, and the
                            // dialog opens without data.
                            ChartCoordTypeEditor.LoadHolderData(value, dlg);
                        }

                        // if ok - assign value
                        if (this.editorService.ShowDialog(dlg) == DialogResult.OK)
                        {
                            // Data is written back only on OK; Cancel leaves the value untouched.
                            if (value is ChartCoordArray)
                            {
                                ChartCoordTypeEditor.SaveArrayData(value, dlg);
                                
                                ChartCoordArray coord = value as ChartCoordArray;
                                // A series with no chart group has no chart to mark as changed, so
                                // the flag is skipped.
                                DorviRo c = coord.data.ChartGroup != null ? coord.data.ChartGroup._chart : null;
                                if ((c != null) && (c.zd != null)) 
                                    c.zd.changed = true;
                            }
                            else if (value is ChartCoordHolder)
                            {
                                ChartCoordTypeEditor.SaveHolderData(value, dlg);

                                // The chart is flagged as changed after the data is written so the
                                // new values are picked up.
                                ChartData2 ch = (ChartData2)value;
                                DorviRo c = ch.ChartGroup != null ? ch.ChartGroup._chart : null;
                                if ((c != null) && (c.zd != null)) 
                                    c.zd.changed = true;
                            }
                            
                            // notify component changed
                            context.OnComponentChanged();
                        }
                    }
                    #endregion

                    #region GenericDataRangeCollection, ChartGroupCollection

                    // generic data range collection and chart group collection
                    // can use same editor
                    else
                    {
                        // try to invoke CreateEditorForm method
                        MethodInfo mi = value.GetType().GetMethod("CreateEditorForm", BindingFlags.NonPublic | BindingFlags.Instance);

                        // method found
                        if (mi != null)
                        {
                            // Other collections supply their own dialog through a non-public
                            // CreateEditorForm method found by reflection; if it is missing,
                            // nothing is shown.
                            Form dlg = (Form)(mi.Invoke(value, null));

                            // sanity check
                            if (dlg != null)
                            {
                                // if ok - call methods to modify value
                                if (this.editorService.ShowDialog(dlg) == DialogResult.OK)
                                {
                                    // invoke method used to process edited data
                                    mi = value.GetType().GetMethod("EditorModify", BindingFlags.NonPublic | BindingFlags.Instance);

                                    // Without an EditorModify method the dialog result is not
                                    // applied, but the component is still reported as changed.
                                    if (mi != null)
                                    {                                        
                                        mi.Invoke(value, new object[] { dlg });
                                    }

                                    // notify component changed
                                    context.OnComponentChanged();
                                }
                            }
                        }
                    }
                    #endregion
                }
            }

            // The same object is always returned; edits are made to it in place, so the reference
            // never changes.
            return value;
		}
		#endregion
		#endregion

	}

	#endregion
}
