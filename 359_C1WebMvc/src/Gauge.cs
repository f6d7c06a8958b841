namespace C1.Web.Mvc
{
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.AspNetCore.Mvc.Rendering;
#region NamespaceImports
#endregion

/// <summary>
/// The abstract base class for <see cref="Slider"/> extender and <see cref="Gauge"/> control. 
/// </summary>
[Scripts(typeof(Definitions.Gauge))]
public abstract class Gauge : Control
{
    /// <summary>
    /// These are created lazily on first access, so the getters never return null.
    /// </summary>
    private Range _face;
    private Range _pointer;
    private IList<Range> _ranges;

    /// <summary>
    /// Prefix that selects the client script module for this control.
    /// </summary>
    internal override string ClientSubModule
    {
        get
        {
            return "gauge.";
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Gauge"/> class.
    /// </summary>
    /// <param name="helper"> 
    /// HTML helper.
    /// </param>
    /// <param name="selector">
    /// Optional CSS selector for the root element of wijmo control.
    /// </param>
    protected Gauge(IHtmlHelper helper, string selector = null)
        : base(helper, selector)
    {
        Initialize();
    }

    /// <summary>
    /// Sets the defaults that match the DefaultValue attributes below. If you change one, change
    /// the attribute too.
    /// </summary>
    private void Initialize()
    {
        ShowText = ShowText.None;
        ShowRanges = true;
        HasShadow = true;
        IsAnimated = true;
        IsReadOnly = true;
        HandleWheel = true;
    }

    /// <summary>
    /// Configures the face of the Gauge.
    /// </summary>
    /// <remarks>
    /// Making changes to the face Range object will have no effect. However you can change any of 
    /// the Range object's properties, e.g. «Face.Thickness = 30".
    /// </remarks>
    /// <seealso cref="Range"/>
    public Range Face
    {
        get
        {
            return _GetFace();
        }
    }

    /// <summary>
    /// Configures the pointer.
    /// </summary>
    /// <remarks>
    /// Making changes to the pointer Range object will have no effect.
    /// </remarks>
    /// <seealso cref="Range"/>
    /// <seealso cref="Gauge.Value"/>
    public Range Pointer
    {
        get
        {
            return _GetPointer();
        }
    }

    /// <summary>
    /// Indicates each part of gauge text will be shown for altered the part, that can be: 
    /// Value, Max, Min, All or None.
    /// </summary>
    [DefaultValue(ShowText.None)]
    public virtual ShowText ShowText
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets a value that indicates whether whether show or hide ranges, the default value is true.
    /// </summary>
    [DefaultValue(true)]
    public bool ShowRanges
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether whether show or hide gauge's shadow, the default value is true.
    /// </summary>
    [DefaultValue(true)]
    public bool HasShadow
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether whether gauge animate or not, the default value is true.
    /// </summary>
    [DefaultValue(true)]
    public bool IsAnimated
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the step.
    /// </summary>
    public double Step
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the thickness of the gauge.
    /// </summary>
    public double Thickness
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the value of the gauge for quick access to the value «Pointer.Max».
    /// </summary>
    [C1Ignore]
    public double Value
    {
        get
        {
            return _GetValue();
        }

        set
        {
            _SetValue(value);
        }
    }

    /// <summary>
    /// Occurs in Control side, you could add a callback function to receive the notification
    /// when the value changes.
    /// </summary>
    public string OnClientValueChanged
    {
        get;
        set;
    }

    /// <summary>
    /// Formatting string for current value. Should consist of F with precision specifier 
    /// or of N with precision specifier. "F2" as default.
    /// </summary>
    public string Format
    {
        get;
        set;
    }

    /// <summary>
    /// Indicates whether the control is rendered in client in read-only mode.
    /// </summary>
    [DefaultValue(true)]
    public bool IsReadOnly
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the minimum of the range for quick access to the value «Face.Min».
    /// </summary>
    /// <remarks>
    /// Non-null value is applied to the «Face.Min» property.
    /// </remarks>
    [C1Ignore]
    public double Min
    {
        get
        {
            return _GetMin();
        }

        set
        {
            _SetMin(value);
        }
    }

    /// <summary>
    /// Gets or sets the maxsimum of the range for quick access to the value «Face.Max».
    /// </summary>
    /// <remarks>
    /// Non-null value is applied to the «Face.Max» property.
    /// </remarks>
    [C1Ignore]
    public double Max
    {
        get
        {
            return _GetMax();
        }

        set
        {
            _SetMax(value);
        }
    }

    /// <summary>
    /// Gets a collection of <see cref="Range"/> objects to use for coloring  the gauge background.
    /// </summary>
    public IList<Range> Ranges
    {
        get
        {
            return _GetRanges();
        }
    }

    /// <summary>
    /// Gets or Sets the origin position of the pointer, this position will be mapping to the min value.
    /// </summary>
    public double? Origin
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or Sets the pixel size of the thumb, zero mean doesn't change  by this property.
    /// </summary>
    public double ThumbSize
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or Sets a value indicating that whether show or hide the ticks, the default is false.
    /// </summary>
    public bool ShowTicks
    {
        get;
        set;
    }

    /// <summary>
    ///  Gets or sets the function that takes the value of think and its index in the gauge's ticks
    ///  collection as arguments and returns the corresponding tick.
    /// </summary>
    [C1.JsonNet.JsonConverter(typeof(C1.JsonNet.Converters.FunctionConverter))]
    public string GetText
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or Sets the spacing of ticks, default is 0, means auto-arrangement, other non-negative 
    /// value means how much content will be show in tick, -1 means auto-arrange but not overlap 
    /// with other of the same collection.
    /// </summary>
    public double? TickSpacing
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or Sets a value indicating whether stack the ranges of same priority, if the
    /// thickness of ranges is not number, then Face missing, those ranges will be overlap. 
    /// </summary>
    public bool StackRanges
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or Sets a value indicating whether show or hide the text in ticks, the default 
    /// is false, if false, dashes without labels will be show.
    /// </summary>
    public bool ShowTickText
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether whether handle event triggered by mouse
    /// wheel if the mouse is on the gauge's element.
    /// </summary>
    [DefaultValue(true)]
    public bool HandleWheel
    {
        get;
        set;
    }

    /// <summary>
    /// The ?? assignment creates the object on first use, then returns the same instance every
    /// time.
    /// </summary>
    private Range _GetFace()
    {
        return _face ?? (_face = new Range());
    }

    private Range _GetPointer()
    {
        return _pointer ?? (_pointer = new Range());
    }

    private double _GetMin()
    {
        return Face.Min;
    }

    private void _SetMin(double value)
    {
        Face.Min = value;
    }

    private double _GetMax()
    {
        return Face.Max;
    }

    private void _SetMax(double value)
    {
        Face.Max = value;
    }

    private double _GetValue()
    {
        return Pointer.Max;
    }

    /// <summary>
    /// This writes through Pointer, so the pointer range exists as soon as Value is set.
    /// </summary>
    private void _SetValue(double value)
    {
        Pointer.Max = value;
    }

    private IList<Range> _GetRanges()
    {
        return _ranges ?? (_ranges = new List<Range>());
    }
}
}
