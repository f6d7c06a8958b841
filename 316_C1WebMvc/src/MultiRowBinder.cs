/*
 * Binds MultiRow grid settings that hold nested layout collections. BindComplexProperty first
 * tries client events. It then turns LayoutDefinition or Groups collections into CellGroup objects
 * on a MultiRow, Cells collections into Cell objects on a CellGroup, and a single DataMap control
 * onto a Cell's DataMap. Everything else goes to the FlexGrid binder.
 */
using C1.Web.Mvc.MultiRow;
using System.Linq;
using System.Reflection;

namespace C1.Web.Mvc
{
    internal class MultiRowBinder : FlexGridBinder
    {
        public override bool BindComplexProperty(PropertyInfo property, System.Collections.Generic.Dictionary<string, MVCProperty> settings, string realPropName, object instance)
        {
            string nameProperty = property.Name;
            bool ret = false;
            // The settings lookup runs before any branch, so a missing realPropName key throws
            // even when the property is a client event.
            object propertyValue = settings[realPropName].Value;

            //Bind client event
            if (BindClientEventProperties(property, instance))
            {
                return true;
            }
            else if (nameProperty.Equals("LayoutDefinition") || nameProperty.Equals("Groups"))
            {
                MVCControlCollection cells = propertyValue as MVCControlCollection;
                if (cells != null)
                {
                    MultiRow<object> multiRow = instance as MultiRow<object>;
                    for (int index = 0; index < cells.Items.Count; index++)
                    {
                        MVCControl cell = cells.Items[index];
                        CellGroup layoutCell = new CellGroup();
                        // A control whose single property is named Add carries the real group
                        // definition in its first nested item.
                        if (cell.Properties.Count == 1 && cell.Properties.Keys.ElementAt(0) == "Add")
                        {
                            MVCControlCollection addCell = cell.Properties["Add"].Value as MVCControlCollection;
                            if (addCell != null)
                            {
                                BindControlProperties(addCell.Items[0], layoutCell);
                            }
                        }
                        else
                        {
                            BindControlProperties(cell, layoutCell);
                        }

                        // LayoutDefinition and Groups both append to LayoutDefinition, so Groups
                        // acts as another name for it.
                        multiRow.LayoutDefinition.Add(layoutCell);
                    }

                    // Design columns are refilled once, after the whole collection has been added,
                    // rather than once per group.
                    multiRow.FillDesignColumns(true);
                    ret = true;
                }
            }
            else if (nameProperty.Equals("Cells"))
            {
                MVCControlCollection cells = propertyValue as MVCControlCollection;
                if (cells != null)
                {
                    // The instance must be a CellGroup here, because its Cells list is used
                    // without a null check.
                    CellGroup cellGroup = instance as CellGroup;
                    for (int index = 0; index < cells.Items.Count; index++)
                    {
                        MVCControl cell = cells.Items[index];
                        Cell layoutCell = new Cell();
                        if (cell.Properties.Count == 1 && cell.Properties.Keys.ElementAt(0) == "Add")
                        {
                            MVCControlCollection addCell = cell.Properties["Add"].Value as MVCControlCollection;
                            if (addCell != null)
                            {
                                BindControlProperties(addCell.Items[0], layoutCell);
                            }
                        }
                        else
                        {
                            BindControlProperties(cell, layoutCell);
                        }

                        cellGroup.Cells.Add(layoutCell);
                        // ret becomes true only once a cell has been added, so an empty Cells
                        // collection returns false, unlike the group branch.
                        ret = true;
                    }
                }
            }
            else if (nameProperty.Equals("DataMap"))
            {
                MVCControlCollection dataMapControl = propertyValue as MVCControlCollection;
                if (dataMapControl != null && dataMapControl.Items.Count == 1)
                {
                    MVCControl dataMap = dataMapControl.Items[0];
                    // The instance must be a Cell; exactly one DataMap control is bound onto its
                    // existing DataMap object.
                    BindControlProperties(dataMap, (instance as Cell).DataMap);
                    ret = true;
                }
            }
            else
            {
                ret = base.BindComplexProperty(property, settings, realPropName, instance);
            }

            return ret;
        }

        protected override bool IsRequireBindComplex(PropertyInfo property, object propertyValue)
        {
            // AllowFiltering is also sent through complex binding, in addition to whatever the
            // FlexGrid binder requires.
            return property.Name.Equals("AllowFiltering") || base.IsRequireBindComplex(property, propertyValue);
        }
    }
}
