using System;
using System.Threading.Tasks;
using System.Threading;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using C1.Blazor.Core;
using C1.CodeGeneration;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.Input
{
  /// <summary>
  /// Represents the text box with auto completion functionality.
  /// </summary>
  [C1ControlAttribute]
  public class C1AutoCompleteTextBox : C1TextBox, IDependencyObject
  {
    private bool _afterAutoComplete = false;
    private string _autoCompleteText = "";
    private SemaphoreSlim _autoCompleteSemaphore = new SemaphoreSlim(1);

    ElementReference AutoCompleteReference { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1AutoCompleteTextBox"/> class.
    /// </summary>
    public C1AutoCompleteTextBox()
    {
      RuntimeLicenseManager.Validate();
      InitializeModel();
    }

    #region public properties

    /// <summary>
    /// Gets text for text autocompleting.
    /// <see cref="Complete()"/> method completes <see cref="Text"/>
    /// with <see cref="AutoCompleteText"/>.
    /// </summary> 
    /// <value>The gets text for text autocompleting.</value>
    public string AutoCompleteText
    {
      get { return this._autoCompleteText; }
      private set
      {
        if (this._autoCompleteText != value)
        {
          this._autoCompleteText = value;
        }
      }
    }

    /// <summary>
    /// Occurs when the text requires completion.
    /// </summary>
    [Parameter]
    public EventHandler<TextBoxAutoCompleteEventArgs> AutoComplete { get; set; }

    /// <summary>
    /// Gets whether placeholder for this text box is visible (i.e. both the text and the autocomplete text are empty).
    /// </summary>
    public override bool IsPlaceholderVisible
    {
      // The placeholder stays hidden while only a suggestion is shown, so the two do not overlap.
      get { return string.IsNullOrEmpty(Text) && string.IsNullOrEmpty(AutoCompleteText); }
    }

    #endregion

    #region public methods

    /// <summary>
    /// Completes <see cref="Text"/> with <see cref="AutoCompleteText"/>.
    /// </summary>
    public void Complete()
    {
      // Appends the suggestion unchanged; AutoCompleteText itself is not cleared here.
      Text += AutoCompleteText;
    }

    #endregion

    #region private methods
    /// <summary>
    /// async void: exceptions here are not seen by any caller, and the finally is what releases the
    /// semaphore on every path.
    /// </summary>
    private async void OnAutoComplete(string text)
    {
      // Debounce: waits out the delay and then drops the request if the text changed meanwhile, so
      // only the last pause in typing reaches the handler.
      await Task.Delay(Delay);
      if (text != Text)
        return;
      // The semaphore allows one completion at a time, so results from two requests cannot
      // interleave when written back to Text and AutoCompleteText.
      await _autoCompleteSemaphore.WaitAsync();
      try
      {
        // Checked again after getting the semaphore, because the text can change while this call
        // waits behind an earlier completion.
        if (text != Text)
          return;

        var e = new TextBoxAutoCompleteEventArgs(text, CancellationToken.None);
        OnAutoComplete(e);

        // Handlers can take deferrals to do async work; their Text and AutoComplete values are
        // read only once all deferrals finish.
        await e.WaitDeferralsAsync();

        // after text typed check
        if (text != Text)
          return;
        try
        {
          // The flag is set only while the handler's text is written back, and the finally clears
          // it even if the setter throws.
          this._afterAutoComplete = true;
          Text = e.Text;
        }
        finally
        {
          this._afterAutoComplete = false;
        }

        // A null suggestion becomes empty, so the placeholder check and Complete treat it as no
        // completion.
        AutoCompleteText = e.AutoComplete ?? "";
        UpdateAutoCompleteText();
        UpdatePlaceholderText();
      }
      finally
      {
        _autoCompleteSemaphore.Release();
      }
    }

    internal void OnAutoComplete(TextBoxAutoCompleteEventArgs e)
    {
      AutoComplete?.Invoke(this, e);
    }
    private void UpdateAutoCompleteText()
    {
    }
    private void UpdatePlaceholderText()
    {
    }

    #endregion

    #region C1View

    /// <summary>
    /// Builds the render tree.
    /// </summary>
    /// <param name="builder">The builder.</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      builder.OpenElement(0, "div");
      if (!string.IsNullOrWhiteSpace(Class))
        builder.AddAttribute(1, "class", "text-box-outer " + Class);
      if(!Style.IsEmpty)
        builder.AddAttribute(2, "style", Style.ToString());
      builder.AddEventStopPropagationAttribute(3, "onclick", true);

      builder.OpenElement(10, "input");
      builder.AddAttribute(11, "class", "text-box-inner");
      builder.AddAttribute(12, "type", TextBoxTypeEx.ToString(Type));
      if(Step.HasValue)
        builder.AddAttribute(13, "step", Step.Value);
      if (Min.HasValue)
        builder.AddAttribute(14, "min", Min.Value);
      if (Max.HasValue)
        builder.AddAttribute(15, "max", Max.Value);
      if(!string.IsNullOrWhiteSpace(Placeholder))
        builder.AddAttribute(16, "placeholder", Placeholder);
      if(!BrowserAutocomplete)
        builder.AddAttribute(18, "autocomplete", "off");
      if (TabIndex.HasValue)
        builder.AddAttribute(19, "tabindex", TabIndex);
      builder.AddMultipleAttributes(20, AdditionalAttributes);
      builder.AddElementReferenceCapture(25, __value => InputReference = __value);

      builder.CloseElement();
      // The second input shows the completion text behind the real input; it takes no focus and is
      // hidden from assistive technology.
      builder.OpenElement(30, "input");
      builder.AddAttribute(31, "class", "text-box-inner text-box-autocomplete");
      builder.AddAttribute(32, "tabindex", "-1");
      builder.AddAttribute(33, "data-focus-disabled", "true");
      builder.AddAttribute(34, "aria-disabled", "true");
      builder.AddAttribute(35, "aria-hidden", "true");

      builder.AddElementReferenceCapture(36, __value => AutoCompleteReference = __value);
      builder.CloseElement();
      builder.CloseElement();
      builder.OpenComponent<RenderSynchronizer>(50);
      builder.CloseComponent();
    }

    protected override async Task InitializeAsync()
    {
      this._componentRef = DotNetObjectReference.Create(new C1TextBoxReference(this));
      try
      {
        // The script returns an id that later interop calls take; if initialisation throws, the id
        // stays unset.
        string result = await Js.InvokeAsync<string>("GaldaZo.initC1TextBox", InputReference, AutoCompleteReference, (int)this.Delay.TotalMilliseconds, Text, Placeholder, this._componentRef);
        this._complementId = result;
      }
      catch (Microsoft.JSInterop.JSException)
      {
      }      
    }

    internal override async Task<object> AfterTextChanged(string text)
    {
      var e = new TextBoxAutoCompleteEventArgs(text, CancellationToken.None);
      OnAutoComplete(e);
      await e.WaitDeferralsAsync();
      // Returns both the possibly changed text and the completion in one object for the script
      // side.
      return new { e.Text, e.AutoComplete };
    }

    internal bool TrySetText(string text, string completion, bool applyCompletionWhenFocused)
    {
      if (IsInitialized)
      {
        // Not awaited: the script call is started and not waited for. Returns false before
        // initialisation so the caller can handle it another way.
        Js.ComplementSafeInvokeVoidAsync(this._complementId, InputReference, "setComponentText", text, completion, applyCompletionWhenFocused);
      }
      return IsInitialized;
    }

    private protected bool IsUIInitialized { get; private set; }

    /// <summary>
    /// Initializes the model.
    /// </summary>
    void InitializeModel()
    {
      Class = "c1-text-box";
    }

    #endregion

    #region event raising

    void InitializeUI()
    {

    }

    #endregion

    #region C1View
    /// <summary>
    /// Called after rendering the component.
    /// </summary>
    /// <param name="firstRender"></param>
    protected override void OnAfterRender(bool firstRender)
    {
      base.OnAfterRender(firstRender);

      if (firstRender)
      {
        this.IsUIInitialized = true;
        InitializeUI();
      }
    }

    /// <summary>
    /// Dispose.
    /// </summary>
    /// <param name="disposing"> Specifies whether managed resources should be disposed. </param>
    protected override void Dispose(bool disposing)
    {
      if (!IsDisposed)
      {
        if (disposing && IsUIInitialized)
        {
          IsUIInitialized = false;
        }
      }
      base.Dispose(disposing);
    }
    #endregion

    #region DependencyProperties

    /// <summary>
    /// Delay before <see cref="AutoComplete" /> event raising.
    /// </summary>
    [Parameter]
    public TimeSpan Delay
    {
      get { return (TimeSpan)GetValue(DelayProperty); }
      set { SetValue(DelayProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="Delay"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DelayProperty = DependencyPropertyEx.Register<C1AutoCompleteTextBox, TimeSpan>("Delay", TimeSpan.FromMilliseconds(200), null, (c, o, n) => { }, null, false);


    void SetValue(DependencyProperty dp, object value)
    {
      dp.SetValue(this, value, true);
    }
    object GetValue(DependencyProperty dp)
    {
      return dp.GetValue(this);
    }
    void ClearValue(DependencyProperty dp)
    {
      dp.ClearValue(this);
    }
    #endregion
  }

  /// <summary>
  /// Provides data for the <see cref="C1AutoCompleteTextBox.AutoComplete"/> event.
  /// </summary>
  public class TextBoxAutoCompleteEventArgs : AsyncEventArgs
  {
    internal TextBoxAutoCompleteEventArgs(string text, CancellationToken cancellationToken) : base(cancellationToken)
    {
      this.Text = text;
    }

    /// <summary>
    /// Gets or sets the text.
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// Gets or sets text for autocomplete.
    /// </summary>
    public string AutoComplete { get; set; }
  }
}
