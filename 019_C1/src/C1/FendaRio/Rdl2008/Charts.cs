/*
 * Defines the RDL 2008 chart sub-elements for axes, 3D settings, element placement, chart-area
 * alignment, border skin and titles, each holding raw Rdl values that may be expressions.
 * Properties that have a default turn a null assignment into a shared static default instance, and
 * the ShouldSerialize helpers compare against those same instances so untouched values are left
 * out of the output. At render time the internal Evaluate methods pass ExpressionResolver the
 * stored value, a RenderContext, the script host received through IScriptHostOwner.SetHost, a
 * per-class slot number and the default converted to its plain type. GetChildren exposes nested
 * owners such as Style and custom positions to callers walking the IScriptHostOwner tree, and
 * AssignFrom copies state from one instance into another.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Win.TalleRen;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;


namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Specifies the <see cref="ChartAxis">axes</see> to the <see cref="Chart">chart</see>.
    /// </summary>
    /// <exclude/>
    [C1ClassSerializationAttribute(supportsEmit: true)]
    public class ChartAxes : NamedCollection
    {
        /// <summary>
        /// Initializes new instance of the <see cref="ChartAxes"/> class with the specified owner.
        /// </summary>
        /// <param name="owner">The owner of the collection.</param>
        public ChartAxes(ICollectionOwner owner) : base(owner)
        {
        }

        /// <summary>
        /// Find the <see cref="ChartAxis"/> object with the name specified.
        /// </summary>
        /// <param name="name">Name of the <see cref="ChartAxis"/> object to find.</param>
        /// <returns>If found return the specified object, if not found return null.</returns>
        public ChartAxis FindByName(string name)
        {
            // IndexOfName gives a negative index for an absent name, and that case returns null;
            // the cast assumes every stored item is a ChartAxis, matching GetItemType.
            int index = IndexOfName(name);

            if (index >= 0)
            {
                return (ChartAxis)GetByIndex(index);
            }

            return null;
        }

        /// <summary>
        /// Gets a boolean value indicating whether this <see cref="ChartAxes"/>
        /// has a <see cref="ChartAxis"/> object with name "Primary".
        /// </summary>
        /// <remarks>
        /// If its value is false; call <see cref="PrimaryAxis"/> to create the item when needed.
        /// </remarks>
        public bool HasPrimaryAxis
        {
            // This only looks up the name, so unlike PrimaryAxis it never adds an axis; use it to
            // test for the axis without changing the collection.
            get { return FindByName(PrimaryName) != null; }
        }

        /// <summary>
        /// Gets the <see cref="ChartAxis"/> object with name "Primary" If not exists, create one automatically.
        /// </summary>
        public ChartAxis PrimaryAxis
        {
            get
            {
                // Reading this property has a side effect: when no item named Primary exists,
                // GetAxis creates and adds one, and from then on ShouldSerialize returns true.
                return GetAxis(PrimaryName);
            }
        }

        /// <summary>
        /// Gets a boolean value indicating whether this <see cref="ChartAxes"/>
        /// has a <see cref="ChartAxis"/> object with name "Secondary".
        /// </summary>
        /// <remarks>
        /// If its value is false; call <see cref="SecondaryAxis"/> to create the item when needed.
        /// </remarks>
        public bool HasSecondaryAxis
        {
            get { return FindByName(SecondaryName) != null; }
        }

        /// <summary>
        /// Gets the <see cref="ChartAxis"/> object with name "Secondary"; If not exists, create one automatically.
        /// </summary>
        public ChartAxis SecondaryAxis
        {
            get
            {
                // As with PrimaryAxis, reading this adds a Secondary axis when none is present.
                return GetAxis(SecondaryName);
            }
        }

        /// <summary>
        /// Gets or sets the chart axis at the specified index.
        /// </summary>
        public new ChartAxis this[int index]
        {
            get
            {
                // The new indexer hides the base one to give a typed result; the cast throws if
                // the slot holds something that is not a ChartAxis.
                return (ChartAxis)GetByIndex(index);
            }

            set
            {
                // Stores through the base SetByIndex, so the typed setter adds no checks of its
                // own.
                SetByIndex(index, value);
            }
        }

        /// <summary>
        /// Fixed names used by HasPrimaryAxis/PrimaryAxis and HasSecondaryAxis/SecondaryAxis to
        /// find or create the two standard axes through FindByName.
        /// </summary>
        private const string PrimaryName = "Primary";
        private const string SecondaryName = "Secondary";

        private ChartAxis GetAxis(string name)
        {
            // Find-or-create: an existing axis is returned as is; otherwise a new ChartAxis gets
            // the requested name and AddInt inserts it, so a later lookup by that name returns
            // this same object instead of making another.
            ChartAxis result = FindByName(name);

            if (result == null)
            {
                result = new ChartAxis();
                result.Name = name;

                AddInt(result);
            }

            return result;
        }

        internal bool ShouldSerialize()
        {
            // An empty collection is not written; once any axis exists, including one created just
            // by reading PrimaryAxis or SecondaryAxis, it is.
            return Count > 0;
        }

        protected internal override Type GetItemType()
        {
            // Tells the base NamedCollection which item type it holds; FindByName and the typed
            // indexer cast to this type.
            return typeof(ChartAxis);
        }
    }

    /// <summary>
    /// This top level element in the RDL, it Specifies a sample ThreeD chart properties, 
    /// what properties it will be have if the chart has its ThreeD properties.
    /// </summary>
    /// <exclude/>
    [C1ClassSerialization(supportsEmit: true)]
    public class ChartThreeDProperties : IScriptHostOwner
    {
        /// <summary>
        /// Every field starts at its shared static default, so a new instance matches all defaults
        /// and ShouldSerialize returns false until something is changed.
        /// </summary>
        [XmlElement("Enabled")]
        private RdlBool _enabled = DefaultEnabled;
        [XmlElement("ProjectionMode"), TypeConverter(typeof(RdlEnum<ChartTreeDProjectionMode>.TypeConverter))]
        private RdlEnum<ChartTreeDProjectionMode> _projectionMode = DefaultProjectionMode;
        [XmlElement("Perspective")]
        private RdlInt _perspective = DefaultPerspective;
        [XmlElement("Rotation")]
        private RdlInt _rotation = DefaultRotation;
        [XmlElement("Inclination")]
        private RdlInt _inclination = DefaultInclination;
        [XmlElement("DepthRatio")]
        private RdlInt _depthRatio = DefaultDepthRatio;
        [XmlElement("Shading"), TypeConverter(typeof(RdlEnum<ChartTreeDShading>.TypeConverter))]
        private RdlEnum<ChartTreeDShading> _shading = DefaultShading;
        [XmlElement("GapDepth")]
        private RdlInt _gapDepth = DefaultGapDepth;
        [XmlElement("WallThickness")]
        private RdlInt _wallThickness = DefaultWallThickness;
        [XmlElement("Clustered")]
        private RdlBool _clustered = DefaultClustered;

        public ChartThreeDProperties()
        {
        }

        /// <summary>
        /// Shared default instances: 3D off, Oblique projection, perspective 0, rotation 30,
        /// inclination 30, depth ratio 100, Real shading, gap depth 100, wall thickness 7, not
        /// clustered. The setters store these very instances on null and the ShouldSerialize checks
        /// compare against them.
        /// </summary>
        private static readonly RdlBool DefaultEnabled = RdlBool.False;
        private static readonly RdlEnum<ChartTreeDProjectionMode> DefaultProjectionMode =
            new RdlEnum<ChartTreeDProjectionMode>(ChartTreeDProjectionMode.Oblique);
        private static readonly RdlInt DefaultPerspective = RdlInt.Zero;
        private static readonly RdlInt DefaultRotation = new RdlInt(30);
        private static readonly RdlInt DefaultInclination = new RdlInt(30);
        private static readonly RdlInt DefaultDepthRatio = new RdlInt(100);
        private static readonly RdlEnum<ChartTreeDShading> DefaultShading =
            new RdlEnum<ChartTreeDShading>(ChartTreeDShading.Real);
        private static readonly RdlInt DefaultGapDepth = new RdlInt(100);
        private static readonly RdlInt DefaultWallThickness = new RdlInt(7);
        private static readonly RdlBool DefaultClustered = RdlBool.False;

        public RdlBool Enabled
        {
            get { return _enabled; }

            // Null is turned into the default, so the getter never returns null after a set;
            // Enabled = null then makes ShouldSerializeEnabled false because the field holds
            // DefaultEnabled itself. The other setters below follow the same rule.
            set { _enabled = (value == null) ? DefaultEnabled : value; }
        }

        public RdlEnum<ChartTreeDProjectionMode> ProjectionMode
        {
            get { return _projectionMode; }

            set { _projectionMode = (value == null) ? DefaultProjectionMode : value; }
        }

        public RdlInt Perspective
        {
            get { return _perspective; }

            set { _perspective = (value == null) ? DefaultPerspective : value; }
        }

        public RdlInt Rotation
        {
            get { return _rotation; }

            set { _rotation = (value == null) ? DefaultRotation : value; }
        }

        public RdlInt Inclination
        {
            get { return _inclination; }

            set { _inclination = (value == null) ? DefaultInclination : value; }
        }

        public RdlInt DepthRatio
        {
            get { return _depthRatio; }

            set { _depthRatio = (value == null) ? DefaultDepthRatio : value; }
        }

        public RdlEnum<ChartTreeDShading> Shading
        {
            get { return _shading; }

            set { _shading = (value == null) ? DefaultShading : value; }
        }

        public RdlInt GapDepth
        {
            get { return _gapDepth; }

            set { _gapDepth = (value == null) ? DefaultGapDepth : value; }
        }

        public RdlInt WallThickness
        {
            get { return _wallThickness; }

            set { _wallThickness = (value == null) ? DefaultWallThickness : value; }
        }

        public RdlBool Clustered
        {
            get { return _clustered; }

            set { _clustered = (value == null) ? DefaultClustered : value; }
        }

        internal bool ShouldSerialize()
        {
            // True as soon as any one of the ten values differs from its default; the element can
            // be left out only when all ten match. Example: after Rotation = null and no other
            // change, each check compares a default instance with itself and the result is false.
            return ShouldSerializeEnabled() ||
                ShouldSerializeProjectionMode() ||
                  ShouldSerializePerspective() ||
                  ShouldSerializeRotation() ||
                  ShouldSerializeInclination() ||
                  ShouldSerializeDepthRatio() ||
                  ShouldSerializeShading() ||
                  ShouldSerializeGapDepth() ||
                  ShouldSerializeWallThickness() ||
                  ShouldSerializeClustered();
        }

        /// <summary>
        /// Each of these ten checks covers one field and is combined by ShouldSerialize above.
        /// </summary>
        private bool ShouldSerializeEnabled()
        {
            return _enabled != DefaultEnabled;
        }

        private bool ShouldSerializeProjectionMode()
        {
            return _projectionMode != DefaultProjectionMode;
        }

        private bool ShouldSerializePerspective()
        {
            return _perspective != DefaultPerspective;
        }

        private bool ShouldSerializeRotation()
        {
            return _rotation != DefaultRotation;
        }

        private bool ShouldSerializeInclination()
        {
            return _inclination != DefaultInclination;
        }

        private bool ShouldSerializeDepthRatio()
        {
            return _depthRatio != DefaultDepthRatio;
        }

        private bool ShouldSerializeShading()
        {
            return _shading != DefaultShading;
        }

        private bool ShouldSerializeGapDepth()
        {
            return _gapDepth != DefaultGapDepth;
        }

        private bool ShouldSerializeWallThickness()
        {
            return _wallThickness != DefaultWallThickness;
        }

        private bool ShouldSerializeClustered()
        {
            return _clustered != DefaultClustered;
        }

        internal bool EvaluateEnabled(RenderContext context)
        {
            // Slot numbers 0 through 9 follow the field order of this class; each Evaluate method
            // passes its raw field, the context, the current _host (null until SetHost runs) and
            // its default converted to bool, int or the enum type.
            return ExpressionResolver.r(this, _enabled, context, _host, 0, (bool)DefaultEnabled);
        }

        internal ChartTreeDProjectionMode EvaluateProjectionMode(RenderContext context)
        {
            // The enum-valued members, ProjectionMode here and Shading below, go through the
            // generic x call with their enum type; the int members use t and the bool ones r.
            return ExpressionResolver.x<ChartTreeDProjectionMode>(this, _projectionMode, context, _host, 1, (ChartTreeDProjectionMode)DefaultProjectionMode);
        }

        internal int EvaluatePerspective(RenderContext context)
        {
            return ExpressionResolver.t(this, _perspective, context, _host, 2, (int)DefaultPerspective);
        }

        internal int EvaluateRotation(RenderContext context)
        {
            return ExpressionResolver.t(this, _rotation, context, _host, 3, (int)DefaultRotation);
        }

        internal int EvaluateInclination(RenderContext context)
        {
            return ExpressionResolver.t(this, _inclination, context, _host, 4, (int)DefaultInclination);
        }

        internal int EvaluateDepthRatio(RenderContext context)
        {
            return ExpressionResolver.t(this, _depthRatio, context, _host, 5, (int)DefaultDepthRatio);
        }

        internal ChartTreeDShading EvaluateShading(RenderContext context)
        {
            return ExpressionResolver.x<ChartTreeDShading>(this, _shading, context, _host, 6, (ChartTreeDShading)DefaultShading);
        }

        internal int EvaluateGapDepth(RenderContext context)
        {
            return ExpressionResolver.t(this, _gapDepth, context, _host, 7, (int)DefaultGapDepth);
        }

        internal int EvaluateWallThickness(RenderContext context)
        {
            return ExpressionResolver.t(this, _wallThickness, context, _host, 8, (int)DefaultWallThickness);
        }

        internal bool EvaluateClustered(RenderContext context)
        {
            return ExpressionResolver.r(this, _clustered, context, _host, 9, (bool)DefaultClustered);
        }

        public void AssignFrom(ChartThreeDProperties source)
        {
            // Copies field references one by one, so both instances then share the same Rdl value
            // objects; a null source throws NullReferenceException at the first field.
            _enabled = source._enabled;
            _projectionMode = source._projectionMode;
            _perspective = source._perspective;
            _rotation = source._rotation;
            _inclination = source._inclination;
            _depthRatio = source._depthRatio;
            _shading = source._shading;
            _gapDepth = source._gapDepth;
            _wallThickness = source._wallThickness;
            _clustered = source._clustered;
        }

        Type IScriptHostOwner.HostType
        {
            // SetHost casts to this type, so a host of any other type passed in throws
            // InvalidCastException.
            get { return typeof(ChartThreeDPropertiesHostBase); }
        }

        /// <summary>
        /// Script host passed to every Evaluate call; it is assigned only through SetHost.
        /// </summary>
        private ChartThreeDPropertiesHostBase _host;

        void IScriptHostOwner.SetHost(ExpressionHostBase value)
        {
            _host = (ChartThreeDPropertiesHostBase)value;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // This class holds no nested script host owners, and it returns null rather than an
            // empty sequence, so callers must handle null.
            return null;
        }

    }

    /// <summary>
    /// Defines the relative position of the items.
    /// Specifies the left, top, width, and height of the area that this element should occupy.
    /// </summary>
    /// <exclude/>
    [C1ClassSerialization(supportsEmit: true)]
    public class ChartElementPosition : IScriptHostOwner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartElementPosition"/> class.
        /// </summary>
        public ChartElementPosition()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartElementPosition"/> class using the specified parameters.
        /// </summary>
        /// <param name="left">X-coordinate of the position of the item in a percentage of the total width.</param>
        /// <param name="top">Y-coordinate in a percentage of the total height.</param>
        /// <param name="width">Width of the item in a percentage of the total width.</param>
        /// <param name="height">Height in a percentage of the total height.</param>
        public ChartElementPosition(RdlFloat left, RdlFloat top, RdlFloat width, RdlFloat height)
        {
            // Left and Top fall back to zero when null, but Width and Height keep a null so that
            // EvaluateWidth and EvaluateHeight can fill the remaining space.
            _left = (left == null) ? DefaultLeft : left;
            _top = (top == null) ? DefaultTop : top;
            _width = width;
            _height = height;
        }

        /// <summary>
        /// The field initializers give Top and Left their zero defaults for the parameterless
        /// constructor; Width and Height start null.
        /// </summary>
        [XmlElement("Top")]
        private RdlFloat _top = DefaultTop;
        [XmlElement("Left")]
        private RdlFloat _left = DefaultLeft;
        /// <summary>
        /// Width and Height have no default instance; null means the extent is computed from Left
        /// or Top at evaluation time.
        /// </summary>
        [XmlElement("Width")]
        private RdlFloat _width;
        [XmlElement("Height")]
        private RdlFloat _height;

        /// <summary>
        /// Both defaults are zero, so an element with no Top or Left starts at the container's
        /// top-left corner.
        /// </summary>
        private static readonly RdlFloat DefaultTop = RdlFloat.Zero;
        private static readonly RdlFloat DefaultLeft = RdlFloat.Zero;

        public RdlFloat Top
        {
            get { return _top; }

            set { _top = (value == null) ? DefaultTop : value; }
        }

        public RdlFloat Left
        {
            get { return _left; }

            set { _left = (value == null) ? DefaultLeft : value; }
        }

        public RdlFloat Width
        {
            get { return _width; }

            // Unlike Top and Left, null is stored as is; it selects the computed width described
            // in EvaluateWidth.
            set { _width = value; }
        }

        public RdlFloat Height
        {
            get { return _height; }

            // As with Width, a null Height makes EvaluateHeight use the space below Top.
            set { _height = value; }
        }

        private bool ShouldSerializeTop()
        {
            // A Top equal to the shared zero default is not written; reading an element that has
            // no Top leaves the field at that default anyway.
            return _top != DefaultTop;
        }

        private bool ShouldSerializeLeft()
        {
            // Same rule for Left; there is no matching check for Width or Height, which have no
            // default instance to compare with.
            return _left != DefaultLeft;
        }

        internal double EvaluateLeft(RenderContext context)
        {
            // Values are percentages of the container per the constructor's documentation; Left
            // uses slot 0, Top slot 1, Width slot 2 and Height slot 3.
            return ExpressionResolver.v(this, _left, context, _host, 0, (double)DefaultLeft);
        }

        internal double EvaluateTop(RenderContext context)
        {
            return ExpressionResolver.v(this, _top, context, _host, 1, (double)DefaultTop);
        }

        internal double EvaluateWidth(RenderContext context)
        {
            double result;
            // The stored Width is used only when it is set and the resolver call returns true; the
            // || stops before that call when the field is null. Otherwise the width is whatever
            // lies right of Left. Example: Left evaluates to 20 and Width is null, so the result
            // is 100 - 20 = 80.
            if (_width == null || !ExpressionResolver.u(this, _width, context, _host, 2, out result))
            {
                result = 100 - EvaluateLeft(context);
            }

            return result;
        }

        internal double EvaluateHeight(RenderContext context)
        {
            double result;
            // Same rule vertically. Example: Top evaluates to 35 and Height is null or fails to
            // resolve, so the result is 100 - 35 = 65.
            if (_height == null || !ExpressionResolver.u(this, _height, context, _host, 3, out result))
            {
                result = 100 - EvaluateTop(context);
            }

            return result;
        }

        internal static void CopyInto(ChartElementPosition item, ref ChartElementPosition customPosition)
        {
            // Three cases: a non-null item is copied into the existing customPosition, or into a
            // new one when customPosition is null; a null item clears customPosition. Reusing the
            // target keeps other references to that object in step with the copy.
            if (item != null)
            {
                if (customPosition == null)
                {
                    customPosition = new ChartElementPosition();
                }

                customPosition.AssignFrom(item);
            }
            else
            {
                customPosition = null;
            }
        }

        public void AssignFrom(ChartElementPosition source)
        {
            // Plain reference copy of all four fields, null Width or Height included, so the
            // target computes the same fallback sizes as the source.
            _top = source._top;
            _left = source._left;
            _width = source._width;
            _height = source._height;
        }

        Type IScriptHostOwner.HostType
        {
            get { return typeof(ChartElementPositionHostBase); }
        }

        private ChartElementPositionHostBase _host;

        void IScriptHostOwner.SetHost(ExpressionHostBase value)
        {
            _host = (ChartElementPositionHostBase)value;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // Leaf owner with no nested script hosts; null is returned, as in the other leaf
            // classes.
            return null;
        }
    }

    /// <summary>
    /// Specifies the alignment between two chart areas.
    /// </summary>
    /// <exclude/>
    [C1ClassSerialization(supportsEmit: true)]
    public class ChartAlignType : IScriptHostOwner
    {
        /// <summary>
        /// Four separate alignment flags, all off by default; each is written and evaluated on its
        /// own.
        /// </summary>
        [XmlElement("AxesView")]
        private RdlBool _axesView = DefaultAxesView;
        [XmlElement("Cursor")]
        private RdlBool _cursor = DefaultCursor;
        [XmlElement("Position")]
        private RdlBool _position = DefaultPosition;
        [XmlElement("InnerPlotPosition")]
        private RdlBool _innerPlotPosition = DefaultInnerPlotPosition;

        private static readonly RdlBool DefaultAxesView = RdlBool.False;
        private static readonly RdlBool DefaultCursor = RdlBool.False;
        private static readonly RdlBool DefaultPosition = RdlBool.False;
        private static readonly RdlBool DefaultInnerPlotPosition = RdlBool.False;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartAlignType"/> class.
        /// </summary>
        public ChartAlignType()
        {
        }

        internal bool ShouldSerialize()
        {
            // True if any of the four flags is a non-default instance; a fully default alignment
            // is omitted.
            return ShouldSerializeAxesView() || ShouldSerializeCursor() || ShouldSerializePosition() || ShouldSerializeInnerPlotPosition();
        }


        private bool ShouldSerializeAxesView()
        {
            // The null test is extra here since the setter never stores null; the flag is written
            // only when it is neither null nor the default instance.
            return _axesView != null && _axesView != DefaultAxesView;
        }

        private bool ShouldSerializeCursor()
        {
            return _cursor != null && _cursor != DefaultCursor;
        }

        private bool ShouldSerializePosition()
        {
            return _position != null && _position != DefaultPosition;
        }

        private bool ShouldSerializeInnerPlotPosition()
        {
            return _innerPlotPosition != null && _innerPlotPosition != DefaultInnerPlotPosition;
        }

        internal bool EvaluateAxesView(RenderContext context)
        {
            // Slots follow declaration order: AxesView 0, Cursor 1, Position 2, InnerPlotPosition
            // 3.
            return ExpressionResolver.r(this, _axesView, context, _host, 0, (bool)DefaultAxesView);
        }

        internal bool EvaluateCursor(RenderContext context)
        {
            return ExpressionResolver.r(this, _cursor, context, _host, 1, (bool)DefaultCursor);
        }

        internal bool EvaluatePosition(RenderContext context)
        {
            return ExpressionResolver.r(this, _position, context, _host, 2, (bool)DefaultPosition);
        }

        internal bool EvaluateInnerPlotPosition(RenderContext context)
        {
            return ExpressionResolver.r(this, _innerPlotPosition, context, _host, 3, (bool)DefaultInnerPlotPosition);
        }

        public void AssignFrom(ChartAlignType source)
        {
            // Reference copy of the four flags; a null source throws NullReferenceException.
            _axesView = source._axesView;
            _cursor = source._cursor;
            _position = source._position;
            _innerPlotPosition = source._innerPlotPosition;
        }

        /// <summary>
        /// Determines whether to align y-axes between chart areas.
        /// </summary>
        public RdlBool AxesView
        {
            get { return _axesView; }

            set { _axesView = (value == null) ? DefaultAxesView : value; }
        }

        /// <summary>
        /// Determines whether to align the position of the axis view when the
        /// users zoom using the mouse cursor.
        /// </summary>
        public RdlBool Cursor
        {
            get { return _cursor; }

            set { _cursor = (value == null) ? DefaultCursor : value; }
        }

        /// <summary>
        /// Determines whether to align the chart areas for the same position in the chart. 
        /// </summary>
        public RdlBool Position
        {
            get { return _position; }

            set { _position = (value == null) ? DefaultPosition : value; }
        }

        /// <summary>
        /// Determines whether to the chart areas for the same inner plot position in the chart. 
        /// </summary>
        public RdlBool InnerPlotPosition
        {
            get { return _innerPlotPosition; }

            set { _innerPlotPosition = (value == null) ? DefaultInnerPlotPosition : value; }
        }

        Type IScriptHostOwner.HostType
        {
            get { return typeof(ChartAlignTypeHostBase); }
        }

        private ChartAlignTypeHostBase _host;

        void IScriptHostOwner.SetHost(ExpressionHostBase value)
        {
            // Cast to the type reported by HostType; any other host type throws
            // InvalidCastException.
            _host = (ChartAlignTypeHostBase)value;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            return null;
        }
    }

    /// <summary>
    /// Specifies the appearance and behavior of a ChartBorderSkin element.
    /// </summary>
    /// <exclude/>
    [C1ClassSerialization(supportsEmit: true)]
    public class ChartBorderSkin : IScriptHostOwner, IStyleOwner
    {
        /// <summary>
        /// Starts at None, the value compared against in ShouldSerializeChartBorderSkinType.
        /// </summary>
        [XmlElement("ChartBorderSkinType"), TypeConverter(typeof(RdlEnum<ChartBorderSkinType>.TypeConverter))]
        private RdlEnum<ChartBorderSkinType> _borderSkinType = DefaultChartBorderSkinType;
        /// <summary>
        /// Created once in the constructor and never replaced, since the Style property has no
        /// setter and AssignFrom fills it in place.
        /// </summary>
        [XmlElement("Style"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;

        public ChartBorderSkin()
        {
            // Passes this skin to the style as its owner; this class implements IStyleOwner with
            // the default colors given at the end of the class.
            _style = new Style(this);
        }

        private static readonly RdlEnum<ChartBorderSkinType> DefaultChartBorderSkinType =
                                        new RdlEnum<ChartBorderSkinType>(ChartBorderSkinType.None);

        internal bool ShouldSerialize()
        {
            // Written when the skin type is non-default or the style has something of its own to
            // write; a skin holding only defaults is left out.
            return ShouldSerializeChartBorderSkinType()
                    || _style.ShouldSerialize();
        }

        private bool ShouldSerializeChartBorderSkinType()
        {
            return (_borderSkinType != null && _borderSkinType != DefaultChartBorderSkinType);
        }

        private bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }

        internal ChartBorderSkinType EvaluateBorderSkinType(RenderContext context)
        {
            // Slot 0 is the only evaluated member of this class.
            return ExpressionResolver.x<ChartBorderSkinType>(this, _borderSkinType, context, _host, 0, (ChartBorderSkinType)DefaultChartBorderSkinType);
        }

        public void AssignFrom(ChartBorderSkin source)
        {
            _borderSkinType = source._borderSkinType;
            //UsageModel: should not create a new object.
            _style.AssignFrom(source._style);
        }

        public RdlEnum<ChartBorderSkinType> BorderSkinType
        {
            get { return _borderSkinType; }

            // Null becomes None, so BorderSkinType never returns null after a set.
            set { _borderSkinType = (value == null) ? DefaultChartBorderSkinType : value; }
        }

        /// <summary>
        /// Gets the style object. 
        /// </summary>
        public Style Style
        {
            get { return _style; }
        }

        Type IScriptHostOwner.HostType
        {
            get { return typeof(ChartBorderSkinHostBase); }
        }

        private ChartBorderSkinHostBase _host;

        void IScriptHostOwner.SetHost(ExpressionHostBase value)
        {
            _host = (ChartBorderSkinHostBase)value;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // Style is the only nested script host owner, so expressions inside it are reached
            // through the skin.
            return new IScriptHostOwner[] { _style };
        }

        RdlColor IStyleOwner.DefBorderColor
        {
            // Defaults for the owned Style: black for border and text, transparent for background
            // and gradient end.
            get { return RdlColor.Predefined.Black; }
        }

        RdlColor IStyleOwner.DefColor
        {
            get { return RdlColor.Predefined.Black; }
        }

        RdlColor IStyleOwner.DefBackgroundColor
        {
            get { return RdlColor.Predefined.Transparent; }
        }

        RdlColor IStyleOwner.DefBackgroundGradientEndColor
        {
            get { return RdlColor.Predefined.Transparent; }
        }
    }

    /// <summary>
    /// Specifies a title for the chart. The content of the element is the
    /// title text. The Position element specifies the position of the title
    /// in the chart. The Style element specifies the appearance and behavior
    /// of the element.
    /// </summary>
    /// <exclude/>
    [C1ClassSerialization(supportsEmit: true)]
    public class ChartTitle : NamedCollectionItem, IScriptHostOwner, IActionInfoOwner, IStyleOwner
    {
        /// <summary>
        /// Each Rdl field starts at its shared default; _dockToChartArea and _customPosition have
        /// no default instance and start null.
        /// </summary>
        [XmlElement("Caption")]
        private RdlString _caption = DefaultCaption;
        [XmlElement("Hidden")]
        private RdlBool _hidden = DefaultHidden;
        [XmlElement("Style"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Style _style;
        [XmlElement("Position")]
        private RdlEnum<ChartElementAutoPosition> _position = DefaultPosition;
        /// <summary>
        /// Plain string with no default instance; null or empty both count as not set in
        /// ShouldSerialize.
        /// </summary>
        [XmlElement("DockToChartArea")]
        private string _dockToChartArea;
        [XmlElement("DockOutsideChartArea")]
        private RdlBool _dockOutsideChartArea = DefaultDockOutsideChartArea;
        [XmlElement("DockOffset")]
        private RdlInt _dockOffset = DefaultDockOffset;
        /// <summary>
        /// Stays null until assigned; ShouldSerializeCustomPosition writes it whenever it is
        /// non-null.
        /// </summary>
        [XmlElement("ChartElementPosition"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ChartElementPosition _customPosition;
        [XmlElement("ToolTip")]
        private RdlString _toolTip = DefaultToolTip;
        [XmlElement("ActionInfo"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ActionInfo _actionInfo;
        [XmlElement("TextOrientation"), TypeConverter(typeof(RdlEnum<ChartTextOrientation>.TypeConverter))]
        private RdlEnum<ChartTextOrientation> _textOrientation = DefaultTextOrientation;

        public ChartTitle()
        {
            // ActionInfo and Style are both built with this title as owner and never replaced, so
            // references taken from their getters stay valid across AssignFrom.
            _actionInfo = new ActionInfo(this);
            _style = new Style(this);
        }

        internal bool ShouldSerialize()
        {
            // Any non-default member, any custom position, or a non-empty DockToChartArea makes
            // the title worth writing; Style and ActionInfo decide through their own
            // ShouldSerialize.
            return ShouldSerializeCaption() || ShouldSerializeHidden() || ShouldSerializeStyle() || ShouldSerializePosition()
                || ShouldSerializeDockOutsideChartArea() || ShouldSerializeDockOffset() || ShouldSerializeCustomPosition()
                || ShouldSerializeToolTip() || ShouldSerializeActionInfo() || ShouldSerializeTextOrientation()
                || (!string.IsNullOrEmpty(_dockToChartArea));
        }

        private bool ShouldSerializeCaption()
        {
            return _caption != DefaultCaption;
        }

        private bool ShouldSerializeHidden()
        {
            return _hidden != DefaultHidden;
        }

        private bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }

        private bool ShouldSerializePosition()
        {
            return _position != DefaultPosition;
        }

        private bool ShouldSerializeDockOutsideChartArea()
        {
            return _dockOutsideChartArea != DefaultDockOutsideChartArea;
        }

        private bool ShouldSerializeDockOffset()
        {
            return _dockOffset != DefaultDockOffset;
        }

        private bool ShouldSerializeCustomPosition()
        {
            // Presence alone counts: a custom position holding only default values is still
            // written.
            return _customPosition != null;
        }

        private bool ShouldSerializeToolTip()
        {
            return _toolTip != DefaultToolTip;
        }

        private bool ShouldSerializeActionInfo()
        {
            return _actionInfo.ShouldSerialize();
        }

        private bool ShouldSerializeTextOrientation()
        {
            return _textOrientation != DefaultTextOrientation;
        }

        /// <summary>
        /// Defaults: empty caption and tooltip, not hidden, TopCenter position, docked inside the
        /// chart area, offset 0, Auto text orientation.
        /// </summary>
        private static readonly RdlString DefaultCaption = RdlString.Empty;
        private static readonly RdlBool DefaultHidden = RdlBool.False;
        private static readonly RdlEnum<ChartElementAutoPosition> DefaultPosition =
            new RdlEnum<ChartElementAutoPosition>(ChartElementAutoPosition.TopCenter);
        private static readonly RdlBool DefaultDockOutsideChartArea = RdlBool.False;
        private static readonly RdlInt DefaultDockOffset = RdlInt.Zero;
        private static readonly RdlString DefaultToolTip = RdlString.Empty;
        private static readonly RdlEnum<ChartTextOrientation> DefaultTextOrientation =
            new RdlEnum<ChartTextOrientation>(ChartTextOrientation.Auto);

        internal string EvaluateCaption(RenderContext context)
        {
            // Slots do not follow field order: Caption 0, Hidden 1, DockOutsideChartArea 2,
            // DockOffset 3, Position 4, ToolTip 5, TextOrientation 6.
            return ExpressionResolver.n(this, _caption, context, _host, 0, (string)DefaultCaption);
        }

        internal bool EvaluateHidden(RenderContext context)
        {
            return ExpressionResolver.r(this, _hidden, context, _host, 1, (bool)DefaultHidden);
        }

        internal ChartElementAutoPosition EvaluateAutoPosition(RenderContext context)
        {
            // Evaluates the stored Position field, the automatic placement, not _customPosition.
            return ExpressionResolver.x<ChartElementAutoPosition>(this, _position, context, _host, 4, (ChartElementAutoPosition)DefaultPosition);
        }

        internal bool EvaluateDockOutsideChartArea(RenderContext context)
        {
            return ExpressionResolver.r(this, _dockOutsideChartArea, context, _host, 2, (bool)DefaultDockOutsideChartArea);
        }

        internal int EvaluateDockOffset(RenderContext context)
        {
            return ExpressionResolver.t(this, _dockOffset, context, _host, 3, (int)DefaultDockOffset);
        }

        internal string EvaluateToolTip(RenderContext context)
        {
            return ExpressionResolver.n(this, _toolTip, context, _host, 5, (string)DefaultToolTip);
        }

        internal ChartTextOrientation EvaluateTextOrientation(RenderContext context)
        {
            return ExpressionResolver.x<ChartTextOrientation>(this, _textOrientation, context, _host, 6, (ChartTextOrientation)DefaultTextOrientation);
        }

        public override void AssignFrom(NamedCollectionItem source)
        {
            // A source of any other type is ignored without error, leaving this title unchanged.
            ChartTitle item = source as ChartTitle;
            if (item != null)
            {
                _caption = item._caption;
                _hidden = item._hidden;
                //UsageModel: should not create a new object.
                _style.AssignFrom(item._style);
                _position = item._position;
                _dockToChartArea = item._dockToChartArea;
                _dockOutsideChartArea = item._dockOutsideChartArea;
                _dockOffset = item._dockOffset;
                // CopyInto reuses an existing custom position, creates one when needed, or clears
                // it when the source has none.
                ChartElementPosition.CopyInto(item._customPosition, ref _customPosition);
                _toolTip = item._toolTip;
                // ActionInfo, like Style, is filled in place rather than replaced.
                _actionInfo.AssignFrom(item._actionInfo);
                _textOrientation = item._textOrientation;
            }
        }

        public RdlString ToolTip
        {
            get { return _toolTip; }

            set { _toolTip = (value == null) ? DefaultToolTip : value; }
        }

        public RdlString Caption
        {
            get { return _caption; }

            set { _caption = (value == null) ? DefaultCaption : value; }
        }

        public RdlBool Hidden
        {
            get { return _hidden; }

            set { _hidden = (value == null) ? DefaultHidden : value; }
        }

        public Style Style
        {
            get { return _style; }
        }

        public RdlEnum<ChartElementAutoPosition> Position
        {
            get { return _position; }

            set { _position = (value == null) ? DefaultPosition : value; }
        }

        public string DockToChartArea
        {
            get { return _dockToChartArea; }

            // Stored as is with no default substitution; null and empty both mean no docking
            // target for ShouldSerialize.
            set { _dockToChartArea = value; }
        }

        public RdlBool DockOutsideChartArea
        {
            get { return _dockOutsideChartArea; }

            set { _dockOutsideChartArea = (value == null) ? DefaultDockOutsideChartArea : value; }
        }

        public RdlInt DockOffset
        {
            get { return _dockOffset; }

            set { _dockOffset = (value == null) ? DefaultDockOffset : value; }
        }

        public ChartElementPosition CustomPosition
        {
            get { return _customPosition; }

            // Setting null removes the custom position; ShouldSerialize then no longer writes one.
            set { _customPosition = value; }
        }

        public ActionInfo ActionInfo
        {
            get { return _actionInfo; }
        }

        public RdlEnum<ChartTextOrientation> TextOrientation
        {
            get { return _textOrientation; }

            set { _textOrientation = (value == null) ? DefaultTextOrientation : value; }
        }

        Type IScriptHostOwner.HostType
        {
            get { return typeof(ChartTitleHostBase); }
        }

        private ChartTitleHostBase _host;

        void IScriptHostOwner.SetHost(ExpressionHostBase value)
        {
            _host = (ChartTitleHostBase)value;
        }

        IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
        {
            // Builds a fresh list of nested owners: the style, then the custom position, added
            // even when null so the list can hold a null entry, then _actionInfo.a is given the
            // list.
            List<IScriptHostOwner> result = new List<IScriptHostOwner>();
            result.Add(_style);
            result.Add(_customPosition);
            _actionInfo.a(result);

            return result;
        }

        /// <summary>
        /// Same color defaults as ChartBorderSkin: black border and text, transparent background
        /// and gradient end.
        /// </summary>
        RdlColor IStyleOwner.DefBorderColor
        {
            get { return RdlColor.Predefined.Black; }
        }

        RdlColor IStyleOwner.DefColor
        {
            get { return RdlColor.Predefined.Black; }
        }

        RdlColor IStyleOwner.DefBackgroundColor
        {
            get { return RdlColor.Predefined.Transparent; }
        }

        RdlColor IStyleOwner.DefBackgroundGradientEndColor
        {
            get { return RdlColor.Predefined.Transparent; }
        }
    }

    /// <summary>
    /// Defines a collection of <see cref="ChartTitle"/> objects.
    /// </summary>
    /// <exclude/>
    [C1ClassSerialization(supportsEmit: true)]
    public class ChartTitles : NamedCollection
    {
        /// <summary>
        /// Initializes new instance of the <see cref="ChartTitles"/> class with the specified owner.
        /// </summary>
        /// <param name="owner">The owner of the collection.</param>
        public ChartTitles(ICollectionOwner owner) : base(owner)
        {
        }

        internal bool ShouldSerialize()
        {
            // An empty title collection is not written.
            return Count > 0;
        }
        /// <summary>
        /// Appends every title in enumeration order to the caller's list; the foreach cast assumes
        /// all items are ChartTitle.
        /// </summary>
        internal void AddItemsTo(List<IScriptHostOwner> result)
        {
            foreach (ChartTitle item in this)
            {
                result.Add(item);
            }
        }

        /// <summary>
        /// Gets or sets the chart title at the specified index.
        /// </summary>
        public new ChartTitle this[int index]
        {
            // Typed indexer over the base storage; the getter cast throws for an item that is not
            // a ChartTitle.
            get { return (ChartTitle)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }

        protected internal override Type GetItemType()
        {
            // Tells the base NamedCollection that its items are ChartTitle objects.
            return typeof(ChartTitle);
        }

    }

    /// <summary>
    /// Defines no data message for a <b>Chart</b>.
    /// </summary>
    /// <exclude/>
    [C1ClassSerialization(supportsEmit: true)]
    public class ChartNoDataMessage : ChartTitle
    {
        /// <summary>
        /// Initializes new instance of the <see cref="ChartNoDataMessage"/> class.
        /// </summary>
        public ChartNoDataMessage()
        {

        }
    }


}
