using System;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using JsonNet = C1.JsonNet;

namespace C1.Web.Mvc
{
  /// <summary>
  /// The <see cref="InputTime{T}" /> control shows a drop-down containing time items at fixed intervals.
  /// </summary>
  /// <typeparam name="T">Type to bind.</typeparam>
  public class InputTime<T> : ComboBoxBase<T>, ISupportUpdater
  {
    /// <summary>
    /// Creates new instance of <see cref="InputTime{T}" /> class
    /// </summary>
    public InputTime()
        : base()
    {
        // Runs after ComboBoxBase's constructor, so these values win over the base defaults.
        Initialize();
    }
    void Initialize()
    {
        // "t" matches DefaultValue("t") on Format, and 15 matches DefaultValue(15) on Step.
        this.Format = "t";
        this.Step = 15;
        this.InputType = "tel";

        // Runs last, so it sets the overridden AutoExpandSelection and IsEditable after the base
        // constructor has run.
        this.CustomInitialize();
    }

    /// <summary>
    /// Gets or sets the selected value.
    /// </summary>
    [JsonNet.Json(false, 1, "value")]
    public DateTime? Value { get; set; }

    /// <summary>
    /// Gets or sets the minimum value acceptable in the control.
    /// </summary>
    [JsonNet.Json(2)]
    public DateTime Min { get; set; }

    /// <summary>
    /// Gets or sets the maximum value acceptable in the control.
    /// </summary>
    [JsonNet.Json(2)]
    public DateTime Max { get; set; }

    /// <summary>
    /// Gets or sets a format string used to convert time values into strings, or a function that takes a date value and a culture and returns a string.
    /// </summary>
    [DefaultValue("t")]
    public string Format { get; set; }

    /// <summary>
    /// Gets or sets a mask to use on the composite user input.
    /// </summary>
    /// <remarks>See the <see cref="InputMask" /> class for more information about input masks.</remarks>
    public string Mask { get; set; }

    /// <summary>
    /// Gets or sets the name of the function to execute when the <c>valueChanged</c> event occurs. (C# code equivalent: <c>ValueChanged</c>.)
    /// </summary>
    /// <remarks>For example: <c>OnClientValueChanged="onClientValueChanged"</c> calls the <c>onClientValueChanged</c> JavaScript function.</remarks>
    [C1Ignore, JsonNet.Json("valueChanged")]
    public string OnClientValueChanged { get; set; }

    /// <summary>
    /// Gets or sets the amount to increment or decrement when spin buttons are pressed.
    /// </summary>
    [JsonNet.Json(1), DefaultValue(15)]
    [C1TagHelperIsAttribute(false)]
    public int Step { get; set; }

    /// <summary>
    /// Gets or sets expected input type.
    /// </summary>
    [C1Ignore, DefaultValue("tel")]
    public string InputType { get; set; }

    /// <summary>
    /// Gets or sets the name of the function to execute when the 'invalidInput' event occurs. (C# code equivalent: 'InvalidInput'.)
    /// </summary>
    [C1Ignore]
    public string OnClientInvalidInput { get; set; }

    /// <summary>
    /// Gets or sets the name of a hidden input element through
    /// which the value of this element is submitted as part of a form.
    /// </summary>
    [JsonNet.Ignore]
    public string Name
    {
        // Stored as the "wj-name" HTML attribute rather than as a serialized option, which is why
        // the property carries JsonNet.Ignore.
        get { return HtmlAttributes["wj-name"]; }
        set { HtmlAttributes["wj-name"] = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether text selection is expanded when the control gets the focus.
    /// </summary>
    [C1Ignore, DefaultValue(true)]
    public override bool AutoExpandSelection
    {
        // Overridden only to attach the DefaultValue(true) set in CustomInitialize. Storage stays
        // in the base.
        get { return base.AutoExpandSelection; }
        set { base.AutoExpandSelection = value; }
    }

    /// <summary>
    /// Gets or sets a value that determines whether the user can enter values 
    /// that are not in the itemsSource collection.
    /// </summary>
    [DefaultValue(true)]
    public override bool IsEditable
    {
        // Overridden only so DefaultValue(true) matches the constructor default. Storage stays in
        // the base.
        get { return base.IsEditable; }
        set { base.IsEditable = value; }
    }

    void CustomInitialize()
    {
        this.AutoExpandSelection = true;
        // The constructor starts at today's date, but ResetValue clears it to null, so a fresh
        // instance and a reset one differ.
        this.Value = DateTime.Today;
        this.IsEditable = true;
    }

    /// <summary>
    /// Resets your settings, returning the value to its default.
    /// </summary>
    public override void ResetValue()
    {
        base.ResetValue();
        // Unlike the constructor, a reset leaves no value at all.
        this.Value = null;
    }

    /// <summary>
    /// Gets or sets the selected value as <see cref="DateTime"/> object. 
    /// This object contains the value correctly only if there is a date part in the GaldaZoTime value.
    /// </summary>
    [C1Ignore]
    public DateTime TimeValue
    {
        // With no Value set, this returns the current date and time. That result is not stored, so
        // two reads can differ.
        get
        {
            if (!Value.HasValue)
            {
                return DateTime.Now;
            }
            return Value.Value;
        }
        set
        {
            // Keeps the existing date part, or uses today when Value is null. Only the time of the
            // assigned value is taken.
            DateTime date = this.Value.HasValue ? this.Value.Value : DateTime.Now.Date;
            // Milliseconds are dropped. For example, with a stored date of 5 March and an assigned
            // 14:30:45.250, Value becomes 5 March 14:30:45.
            this.Value = new DateTime(date.Year, date.Month, date.Day, value.Hour, value.Minute, value.Second);
        }
    }

    /// <summary>
    /// Parsed component control which is familiar with <see cref="C1.Web.Mvc.Master"/>
    /// </summary>
    [C1Ignore]
    [Browsable(false)]
    public MVCControl ParsedSetting { get; set; }
  }
}
