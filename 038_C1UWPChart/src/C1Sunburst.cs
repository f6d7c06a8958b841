using System.Collections.Generic;
using C1.UWP.Core;
using Windows.UI.Xaml;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Displays hierarchical data in a circular layout of nested rings.
    /// </summary>
    /// <remarks>
    /// You set the <see cref="FlexChartBase.ItemsSource"/> collection property to bind the chart
    /// to a collection of items.
    /// <para>Use the <see cref="ChildItemsPath"/> property to specify the name of the property in the item 
    /// object that gets or sets a collection of child items.
    /// </para>
    /// <para>Use the <see cref="FlexChartBase.BindingName"/> property to specify the binding for the item name.</para>
    /// <para>If the nested levels are not known, use self reference for the <see cref="ChildItemsPath"/>.
    /// You can do this by specifying the names of the sub items collection property in the <see cref="ChildItemsPath"/>
    /// property differentiated by backslash or forward slash: \ or /.  
    /// (e.g. ChildItemsPath=”subSection/subSection”). 
    /// A self-referencing collection property is a property that a type has with the same name and type property.  
    /// For example, a <see cref="Section"/> type would have a self-referencing collection property if it contained 
    /// a property named <see cref="Section.SubSections"/> that was of type <see cref="Section"/>[].</para>
    /// <para>
    /// <see cref="Sunburst"/> is only applicable where data has a hierarchical relationship.  In this example you set 
    /// the <see cref="ChildItemsPath"/> property to the name of the property in the data object that contains the 
    /// sub items.  In this example you set the name of the property to subSections.</para>
    /// </remarks>
    /// <example>
    /// <para>
    /// The following example demonstrates how to use self-referencing collection properties.
    /// In the following data object, the Section class contains a property named SubSections that contains an 
    /// array of sections. This allows you to create an unlimited number of levels.  Add the 
    /// <see cref="FlexChartBase.BindingName"/> property to specify the text binding and the <see cref="ChildItemsPath"/>
    /// property to specify the name of the property in the item object that gets or sets a collection of child items. 
    /// </para>
    /// <code>
    ///public class Section
    ///{
    ///    public string Name { get; set; }
    ///    public Section[] SubSections { get; set; }
    ///}
    ///</code>
    /// <para>
    /// In this example, the root sections are Sales, R and D, and G and A.  The sub sections are defined 
    /// in the root sections:
    /// </para>
    /// <code>
    ///&lt;c1:Sunburst x:Name="Simple" BindingName="Name" ChildItemsPath="SubSections">
    ///    &lt;c1:Sunburst.ItemsSource>
    ///        &lt;c1:Section Name="Sales">
    ///            &lt;c1:Section.SubSections>
    ///                &lt;c1:Section Name="July">
    ///                    &lt;c1:Section.SubSections>
    ///                        &lt;c1:Section Name="1">
    ///                            &lt;c1:Section.SubSections>
    ///                                &lt;c1:Section Name="North"/>
    ///                                &lt;c1:Section Name="Mid"/>
    ///                                &lt;c1:Section Name="South"/>
    ///                            &lt;/c1:Section.SubSections>
    ///                        &lt;/c1:Section>
    ///                        &lt;c1:Section Name="2">
    ///                            &lt;c1:Section.SubSections>
    ///                                &lt;c1:Section Name="North"/>
    ///                                &lt;c1:Section Name="Mid"/>
    ///                                &lt;c1:Section Name="South"/>
    ///                            &lt;/c1:Section.SubSections>
    ///                        &lt;/c1:Section>
    ///                        &lt;c1:Section Name="3">
    ///                            &lt;c1:Section.SubSections>
    ///                                &lt;c1:Section Name="North"/>
    ///                                &lt;c1:Section Name="Mid"/>
    ///                                &lt;c1:Section Name="South"/>
    ///                            &lt;/c1:Section.SubSections>
    ///                        &lt;/c1:Section>
    ///                    &lt;/c1:Section.SubSections>
    ///                &lt;/c1:Section>
    ///                &lt;c1:Section Name="August">
    ///                    &lt;c1:Section.SubSections>
    ///                        &lt;c1:Section Name="1">
    ///                            &lt;c1:Section.SubSections>
    ///                                &lt;c1:Section Name="North"/>
    ///                                &lt;c1:Section Name="Mid"/>
    ///                                &lt;c1:Section Name="South"/>
    ///                            &lt;/c1:Section.SubSections>
    ///                        &lt;/c1:Section>
    ///                        &lt;c1:Section Name="2">
    ///                            &lt;c1:Section.SubSections>
    ///                                &lt;c1:Section Name="North"/>
    ///                                &lt;c1:Section Name="Mid"/>
    ///                                &lt;c1:Section Name="South"/>
    ///                            &lt;/c1:Section.SubSections>
    ///                        &lt;/c1:Section>
    ///                        &lt;c1:Section Name="3">
    ///                            &lt;c1:Section.SubSections>
    ///                                &lt;c1:Section Name="North"/>
    ///                                &lt;c1:Section Name="Mid"/>
    ///                                &lt;c1:Section Name="South"/>
    ///                            &lt;/c1:Section.SubSections>
    ///                        &lt;/c1:Section>
    ///                        &lt;c1:Section Name="4">
    ///                            &lt;c1:Section.SubSections>
    ///                                &lt;c1:Section Name="North"/>
    ///                                &lt;c1:Section Name="Mid"/>
    ///                                &lt;c1:Section Name="South"/>
    ///                            &lt;/c1:Section.SubSections>
    ///                        &lt;/c1:Section>
    ///                    &lt;/c1:Section.SubSections>
    ///                &lt;/c1:Section>
    ///            &lt;/c1:Section.SubSections>
    ///        &lt;/c1:Section>
    ///        &lt;c1:Section Name="R and D">
    ///            &lt;c1:Section.SubSections>
    ///                &lt;c1:Section Name="ACME">
    ///                    &lt;c1:Section.SubSections>
    ///                        &lt;c1:Section Name="Store"/>
    ///                        &lt;c1:Section Name="PMI"/>
    ///                        &lt;c1:Section Name="Dev #6"/>
    ///                    &lt;/c1:Section.SubSections>
    ///                &lt;/c1:Section>
    ///                &lt;c1:Section Name="XYZPDQ">
    ///                    &lt;c1:Section.SubSections>
    ///                        &lt;c1:Section Name="Project A"/>
    ///                        &lt;c1:Section Name="Project B"/>
    ///                        &lt;c1:Section Name="Project C"/>
    ///                        &lt;c1:Section Name="Project D"/>
    ///                    &lt;/c1:Section.SubSections>
    ///                &lt;/c1:Section>
    ///            &lt;/c1:Section.SubSections>
    ///        &lt;/c1:Section>
    ///        &lt;c1:Section Name="G and A">
    ///            &lt;c1:Section.SubSections>
    ///                &lt;c1:Section Name="Human Relations"/>
    ///                &lt;c1:Section Name="Accounting"/>
    ///                &lt;c1:Section Name="Information Services"/>
    ///                &lt;c1:Section Name="Field Services">
    ///                    &lt;c1:Section.SubSections>
    ///                        &lt;c1:Section Name="Central District">
    ///                            &lt;c1:Section.SubSections>
    ///                                &lt;c1:Section Name="Cell"/>
    ///                                &lt;c1:Section Name="Chicago"/>
    ///                                &lt;c1:Section Name="Lincoln"/>
    ///                                &lt;c1:Section Name="Des Moines"/>
    ///                                &lt;c1:Section Name="Milwaukee "/>
    ///                            &lt;/c1:Section.SubSections>
    ///                        &lt;/c1:Section>
    ///                        &lt;c1:Section Name="Eastern District">
    ///                            &lt;c1:Section.SubSections>
    ///                                &lt;c1:Section Name="Baltimore"/>
    ///                                &lt;c1:Section Name="Philadelphia"/>
    ///                                &lt;c1:Section Name="New York"/>
    ///                                &lt;c1:Section Name="Boston "/>
    ///                            &lt;/c1:Section.SubSections>
    ///                        &lt;/c1:Section>
    ///                    &lt;/c1:Section.SubSections>
    ///                &lt;/c1:Section>
    ///            &lt;/c1:Section.SubSections>
    ///        &lt;/c1:Section>
    ///    &lt;/c1:Sunburst.ItemsSource>
    ///&lt;/c1:Sunburst>
    ///</code>
    /// </example>
    public class C1Sunburst : FlexPie, ISunburst
    {
        #region ctor

        /// <summary>
        /// Created in CreateChartRenderer; the item lookups below depend on it being set.
        /// </summary>
        SunburstRenderer _render;

        #endregion // ctor


        #region ** Dependency properties

        /// <summary>
        /// Identifies the <see cref="ChildItemsPath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChildItemsPathProperty =
            DependencyPropertyEx.Register<C1Sunburst, string>(p => p.ChildItemsPath, string.Empty, null, (s, o, n) => s.DataPropertyChanged(o));


        #endregion

        #region ** Object Model

        /// <summary>
        /// Gets or sets the name of the property in the item object that gets or 
        /// sets a collection of child items.
        /// </summary>
        /// <remarks>
        /// If the nested levels are not known, use self reference for the <see cref="ChildItemsPath"/>.
        /// You can do this by specifying the names of the sub items collection property in the ChildItemsPath
        /// property differentiated by backslash or forward slash: \ or /).  
        /// (e.g. ChildItemsPath=”SubItems/SubItems”). 
        /// A self-referencing collection property is a property that a type has with the same 
        /// name and type property.  For example, a Section type would have a self-referencing 
        /// collection property if it contained a property named SubSections that was of type Section[].
        /// </remarks>
        /// <example>
        /// The following example demonstrates how to use self-referencing collection properties.
        /// In the following data object, the Section class contains a property named SubSections that contains 
        /// an array of sections. This allows you to create an unlimited number of levels.
        /// <code>
        ///public class Section
        ///{
        ///    public string Name { get; set; }
        ///    public Section[] SubSections { get; set; }
        ///}
        /// </code>
        /// <para>
        /// In this example, the root sections are Sales, R and D, and G and A.  The sub sections are defined 
        /// in the root sections:
        /// </para>
        /// <code>
        ///&lt;c1:Sunburst x:Name="Simple" BindingName="Name" ChildItemsPath="SubSections">
        ///    &lt;c1:Sunburst.ItemsSource>
        ///        &lt;c1:Section Name="Sales">
        ///            &lt;c1:Section.SubSections>
        ///                &lt;c1:Section Name="July">
        ///                    &lt;c1:Section.SubSections>
        ///                        &lt;c1:Section Name="1">
        ///                            &lt;c1:Section.SubSections>
        ///                                &lt;c1:Section Name="North"/>
        ///                                &lt;c1:Section Name="Mid"/>
        ///                                &lt;c1:Section Name="South"/>
        ///                            &lt;/c1:Section.SubSections>
        ///                        &lt;/c1:Section>
        ///                        &lt;c1:Section Name="2">
        ///                            &lt;c1:Section.SubSections>
        ///                                &lt;c1:Section Name="North"/>
        ///                                &lt;c1:Section Name="Mid"/>
        ///                                &lt;c1:Section Name="South"/>
        ///                            &lt;/c1:Section.SubSections>
        ///                        &lt;/c1:Section>
        ///                        &lt;c1:Section Name="3">
        ///                            &lt;c1:Section.SubSections>
        ///                                &lt;c1:Section Name="North"/>
        ///                                &lt;c1:Section Name="Mid"/>
        ///                                &lt;c1:Section Name="South"/>
        ///                            &lt;/c1:Section.SubSections>
        ///                        &lt;/c1:Section>
        ///                    &lt;/c1:Section.SubSections>
        ///                &lt;/c1:Section>
        ///                &lt;c1:Section Name="August">
        ///                    &lt;c1:Section.SubSections>
        ///                        &lt;c1:Section Name="1">
        ///                            &lt;c1:Section.SubSections>
        ///                                &lt;c1:Section Name="North"/>
        ///                                &lt;c1:Section Name="Mid"/>
        ///                                &lt;c1:Section Name="South"/>
        ///                            &lt;/c1:Section.SubSections>
        ///                        &lt;/c1:Section>
        ///                        &lt;c1:Section Name="2">
        ///                            &lt;c1:Section.SubSections>
        ///                                &lt;c1:Section Name="North"/>
        ///                                &lt;c1:Section Name="Mid"/>
        ///                                &lt;c1:Section Name="South"/>
        ///                            &lt;/c1:Section.SubSections>
        ///                        &lt;/c1:Section>
        ///                        &lt;c1:Section Name="3">
        ///                            &lt;c1:Section.SubSections>
        ///                                &lt;c1:Section Name="North"/>
        ///                                &lt;c1:Section Name="Mid"/>
        ///                                &lt;c1:Section Name="South"/>
        ///                            &lt;/c1:Section.SubSections>
        ///                        &lt;/c1:Section>
        ///                        &lt;c1:Section Name="4">
        ///                            &lt;c1:Section.SubSections>
        ///                                &lt;c1:Section Name="North"/>
        ///                                &lt;c1:Section Name="Mid"/>
        ///                                &lt;c1:Section Name="South"/>
        ///                            &lt;/c1:Section.SubSections>
        ///                        &lt;/c1:Section>
        ///                    &lt;/c1:Section.SubSections>
        ///                &lt;/c1:Section>
        ///            &lt;/c1:Section.SubSections>
        ///        &lt;/c1:Section>
        ///        &lt;c1:Section Name="R and D">
        ///            &lt;c1:Section.SubSections>
        ///                &lt;c1:Section Name="ACME">
        ///                    &lt;c1:Section.SubSections>
        ///                        &lt;c1:Section Name="Store"/>
        ///                        &lt;c1:Section Name="PMI"/>
        ///                        &lt;c1:Section Name="Dev #6"/>
        ///                    &lt;/c1:Section.SubSections>
        ///                &lt;/c1:Section>
        ///                &lt;c1:Section Name="XYZPDQ">
        ///                    &lt;c1:Section.SubSections>
        ///                        &lt;c1:Section Name="Project A"/>
        ///                        &lt;c1:Section Name="Project B"/>
        ///                        &lt;c1:Section Name="Project C"/>
        ///                        &lt;c1:Section Name="Project D"/>
        ///                    &lt;/c1:Section.SubSections>
        ///                &lt;/c1:Section>
        ///            &lt;/c1:Section.SubSections>
        ///        &lt;/c1:Section>
        ///        &lt;c1:Section Name="G and A">
        ///            &lt;c1:Section.SubSections>
        ///                &lt;c1:Section Name="Human Relations"/>
        ///                &lt;c1:Section Name="Accounting"/>
        ///                &lt;c1:Section Name="Information Services"/>
        ///                &lt;c1:Section Name="Field Services">
        ///                    &lt;c1:Section.SubSections>
        ///                        &lt;c1:Section Name="Central District">
        ///                            &lt;c1:Section.SubSections>
        ///                                &lt;c1:Section Name="Cell"/>
        ///                                &lt;c1:Section Name="Chicago"/>
        ///                                &lt;c1:Section Name="Lincoln"/>
        ///                                &lt;c1:Section Name="Des Moines"/>
        ///                                &lt;c1:Section Name="Milwaukee "/>
        ///                            &lt;/c1:Section.SubSections>
        ///                        &lt;/c1:Section>
        ///                        &lt;c1:Section Name="Eastern District">
        ///                            &lt;c1:Section.SubSections>
        ///                                &lt;c1:Section Name="Baltimore"/>
        ///                                &lt;c1:Section Name="Philadelphia"/>
        ///                                &lt;c1:Section Name="New York"/>
        ///                                &lt;c1:Section Name="Boston "/>
        ///                            &lt;/c1:Section.SubSections>
        ///                        &lt;/c1:Section>
        ///                    &lt;/c1:Section.SubSections>
        ///                &lt;/c1:Section>
        ///            &lt;/c1:Section.SubSections>
        ///        &lt;/c1:Section>
        ///    &lt;/c1:Sunburst.ItemsSource>
        ///&lt;/c1:Sunburst>
        /// </code>
        /// </example>
        public string ChildItemsPath
        {
            // The default value is an empty string; a change re-runs the data binding through
            // DataPropertyChanged.
            get { return (string)GetValue(ChildItemsPathProperty); }
            set { SetValue(ChildItemsPathProperty, value); }
        }

        /// <summary>
        /// Not supported.
        /// <para>
        /// C1Sunburst does not support animation during the initial load or when data is updated.
        /// </para>
        /// </summary>
        public C1Animation UpdateAnimation { get { return null; } set { } }

        #endregion

        #region ** overrides

        /// <summary>
        /// Each getter returns a copy of the list, or null before Bind has run.
        /// </summary>
        string[] IPieChart.GetLegendLabels()
        {
            if (_legendLabels != null)
                return _legendLabels.ToArray();

            return null;
        }

        double[] IPieChart.GetValues()
        {
            if (_values != null)
                return _values.ToArray();
            return null;
        }


        string[] IPieChart.GetNames()
        {
            if (_names != null)
                return _names.ToArray();

            return null;
        }


        /// <summary>
        /// Items are looked up by the renderer using the current ChildItemsPath, so the path is
        /// read on every call.
        /// </summary>
        object IPieChart.GetItem(int i)
        {
            return _render.GetItem(ChildItemsPath, i);
        }

        SunburstItem ISunburst.GetSunburstItem(int i)
        {
            return _render.GetSunburstItem(i);
        }

        private List<string> _names, _legendLabels; List<double> _values;
        /// <summary>
        /// Flattens the hierarchy into names, legend labels and values, then copies the names into
        /// the base pie so both keep the same list.
        /// </summary>
        protected override void Bind()
        {
            _render.PrepareHierarchicalItems(ItemsSource, Binding, BindingName, ChildItemsPath, out _names, out _legendLabels, out _values);
            base._names = _names.ToArray();
        }

        #endregion

        internal override PieRenderer CreateChartRenderer()
        {
            _render = new SunburstRenderer(this);
            return _render;
        }
    }
}
