/*
 * Gives the tree map its design-time support. It adds an About verb, a behavior glyph for
 * interacting with the chart on the design surface, and a smart-tag panel. The panel content
 * depends on the designer's selected chart element: data labels, legend and title each get their
 * own section, and any other selection falls back to the common items. Property changes go through
 * SetValue. Changes that alter which items apply are followed by OnListChanged so the panel is
 * rebuilt.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using DorviRo;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Design
{
    /// <summary>
    /// Designer for <see cref="TreeMap"/> class.
    /// </summary>
    public class TreeMapDesigner : ChartBaseDesigner
    {
        public override DesignerActionListCollection ActionLists
        {
            get { return new DesignerActionListCollection { new TreeMapActionList(this) }; }
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // Appends the About verb after the verbs the base created, rather than replacing one.
            Verbs.Add(new DesignerVerb(string.Format(DesignStrings.AboutChartVerb, "C1.Win.Chart.TreeMap"), ShowAboutBox));
        }

        /// <summary>
        /// Builds one adorner holding a TreeMapBehavior glyph wired to the designer's behavior,
        /// action-UI and selection services, and keeps the behavior in _behavior. The adorner is
        /// then registered so the glyph receives design-surface input.
        /// </summary>
        protected override void CreateAdorner()
        {
            _adorner = new Adorner();
            _adorner.Glyphs.Add(
                _behavior = new TreeMapBehavior(_behaviorService, _designerActionUIService, _selectionService, Component as TreeMap)
            );
            _behaviorService.Adorners.Add(_adorner);
        }



        private class TreeMapActionList : ChartActionList
        {
            private readonly TreeMapDesigner _designer;

            private TreeMap _chart
            {
                get { return _designer.Control as TreeMap; }
            }

            public TreeMapActionList(TreeMapDesigner designer)
                : base(designer)
            {
                _designer = designer;
            }

            public TreeMapType ChartType
            {
                get { return _chart.ChartType; }
                set { _designer.SetValue(_chart, "ChartType", value); }
            }

            [
                AttributeProvider(typeof(IListSource)),
                TypeConverter(typeof(DataSourceConverter))
            ]
            public object DataSource
            {
                get { return _chart.DataSource; }
                // The object comparison is by reference: assigning the same instance does nothing.
                // A different source is stored and the panel is rebuilt so dependent items
                // refresh.
                set
                {
                    if (_chart.DataSource != value)
                    {
                        SetValue(_chart, "DataSource", value);
                        OnListChanged(false);
                    }
                }
            }

            [
                TypeConverter(typeof(BindingConverter))
            ]
            public string Binding
            {
                get { return _chart.Binding; }
                set { SetValue(_chart, "Binding", value); }
            }

            [
                TypeConverter(typeof(BindingConverter))
            ]
            public string BindingName
            {
                get { return _chart.BindingName; }
                set { SetValue(_chart, "BindingName", value); }
            }


            public string LabelContent
            {
                get { return _chart.DataLabel.Content; }
                set { SetValue(_chart.DataLabel, "Content", value); }
            }

            public LabelPosition LabelPosition
            {
                get { return _chart.DataLabel.Position; }
                set { SetValue(_chart.DataLabel, "Position", value); }
            }

            /// <summary>
            /// Enabling labels sets the position to LeftTop and fills in "{value}" only when there
            /// is no content yet, so existing text is kept.
            /// </summary>
            public void AddDataLabels()
            {
                LabelPosition = LabelPosition.LeftTop;
                if (string.IsNullOrEmpty(LabelContent))
                {
                    LabelContent = "{value}";
                }
                OnListChanged(true);
            }

            /// <summary>
            /// Only the position is reset to None; the content stays and is reused if labels are
            /// added again.
            /// </summary>
            public void RemoveDataLabels()
            {
                LabelPosition = LabelPosition.None;
                OnListChanged(true);
            }



            public override object GetDataSource()
            {
                return DataSource;
            }

            /// <summary>
            /// Builds a fresh collection each call, with sections chosen by the selected element.
            /// Selections other than DataLabel, Legend and Title, including none, show the common
            /// items.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                var items = new DesignerActionItemCollection();
                switch (_designer._selectedItemId)
                {
                    case ChartElement.DataLabel:
                        AddLabelsHeaderItems(items);
                        break;

                    case ChartElement.Legend:
                        AddLegendHeaderItem(items);
                        break;

                    case ChartElement.Title:
                        AddTitleHeaderItem(items);
                        break;

                    default:
                        AddCommonActionItems(items);
                        break;
                }

                return items;
            }

            protected override void AddMainItems(DesignerActionItemCollection items)
            {
                items.Add(new DesignerActionPropertyItem("ChartType", DesignStrings.TreeMapType));
                items.Add(new DesignerActionPropertyItem("Palette", DesignStrings.Palette));

                items.Add(new DesignerActionHeaderItem(DesignStrings.DataBinding, "Data Binding"));
                items.Add(new DesignerActionPropertyItem("DataSource", DesignStrings.DataSource, "Data Binding"));
                items.Add(new DesignerActionPropertyItem("Binding", DesignStrings.BindingValue, "Data Binding"));
                items.Add(new DesignerActionPropertyItem("BindingName", DesignStrings.BindingName, "Data Binding"));

                // An empty string is passed as the text for the axes, data labels and legend
                // entry.
                AddAxesDataLabelsLegendTexts(items, "");
            }

            protected override void AddDataLabelItems(DesignerActionItemCollection items)
            {
                items.Add(new DesignerActionHeaderItem(DesignStrings.DataLabels, "Data Labels"));
                // Position None is the "labels off" state. It switches the panel between the edit
                // items with Remove and a single Add link.
                if (LabelPosition != LabelPosition.None)
                {
                    items.Add(new DesignerActionPropertyItem("LabelContent", DesignStrings.Content, "Data Labels"));
                    items.Add(new DesignerActionPropertyItem("LabelPosition", DesignStrings.Position, "Data Labels"));
                    items.Add(new DesignerActionMethodItem(this, "RemoveDataLabels", DesignStrings.Remove, "Data Labels"));
                }
                else
                {
                    items.Add(new DesignerActionMethodItem(this, "AddDataLabels", DesignStrings.Add, "Data Labels"));
                }

                // Style items and the navigation buttons follow in either case.
                AddStyleItems(items);
                AddAxesAndLegendButtons(items);
            }
        }
    }
}
