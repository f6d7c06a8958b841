// Written from their callers (the Olap HTML helper entry, ControlBuilderFactoryExtension, returns them; PivotChartBuilder
// hands the chart's title styles to a TitleStyleBuilder): the builders of the pivot controls, on the builders' bases.
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Olap.Fluent
{
    /// <summary>Defines a builder of the <see cref="PivotEngine"/>.</summary>
    public class PivotEngineBuilder : ComponentBuilder<PivotEngine, PivotEngineBuilder>
    {
        /// <summary>Creates a builder of the engine.</summary>
        public PivotEngineBuilder(PivotEngine component) : base(component) { }
    }

    /// <summary>Defines a builder of the <see cref="PivotPanel"/>.</summary>
    public class PivotPanelBuilder : ControlBuilder<PivotPanel, PivotPanelBuilder>
    {
        /// <summary>Creates a builder of the panel.</summary>
        public PivotPanelBuilder(PivotPanel component) : base(component) { }
    }

    /// <summary>Defines a builder of the <see cref="PivotGrid"/>.</summary>
    public class PivotGridBuilder : ControlBuilder<PivotGrid, PivotGridBuilder>
    {
        /// <summary>Creates a builder of the grid.</summary>
        public PivotGridBuilder(PivotGrid component) : base(component) { }
    }

    /// <summary>Defines a builder of the <see cref="Slicer"/>.</summary>
    public class SlicerBuilder : ControlBuilder<Slicer, SlicerBuilder>
    {
        /// <summary>Creates a builder of the slicer.</summary>
        public SlicerBuilder(Slicer component) : base(component) { }
    }
}

namespace C1.Web.Mvc.Fluent
{
    /// <summary>Defines a builder of the <see cref="TitleStyle"/>.</summary>
    public class TitleStyleBuilder : BaseBuilder<TitleStyle, TitleStyleBuilder>
    {
        /// <summary>Creates a builder of the title style.</summary>
        public TitleStyleBuilder(TitleStyle obj) : base(obj) { }
    }
}
