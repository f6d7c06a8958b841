/*
 * Serves as the base for slider components: it keeps the thumbs in a linked list, turns pointer
 * drags and arrow keys into value changes, and maps each thumb value to a pixel position along the
 * track. Values are clamped between the neighbouring thumbs and the slider's minimum and maximum.
 * Track and thumb sizes come from JavaScript after a render when a derived class sets
 * FetchElementsSizeFromStyleRequested, and OnAfterRenderAsync consumes that flag and the
 * repeat-button flag. A drag needs a pointer-down first, because pointer-move and key handling act
 * on the thumb that pointer-down or focus selected.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using C1.Blazor.Core;
using value = System.Double;

namespace C1.Blazor.Input
{
  /// <summary>
  /// Serves as base class for <see cref="C1Slider"/> and <see cref="C1RangeSlider"/>.
  /// </summary>
  public abstract class SliderBase : C1View
  {
    #region ThumbModel class
    /// <summary>
    /// Per-thumb state: the current value, a fixed id used to find the thumb from script callbacks,
    /// its element reference and its style, which holds the transition set during drags.
    /// </summary>
    protected class ThumbModel
    {
      #region ctor

      public ThumbModel(Action<double> update, double value, int id)
      {
        this.Update = update;
        this.Value = value;
        this.Id = id;
      }
      #endregion

      #region public

      /// <summary>
      /// Passes the current Value to the callback given at construction; UpdateThumbValue calls
      /// this only when the value actually changed.
      /// </summary>
      public void NotifyUpdate() => this.Update(this.Value);
      public double Value { get; set; }
      public int Id { get; }
      public ElementReference Element { get; set; }
      public C1Style Style { get; set; } = new C1Style();
      #endregion

      #region private
      Action<value> Update { get; }
      #endregion
    }
    #endregion

    #region ThumbPositionStrategy class
    protected abstract class ThumbPositionStrategy
    {
      public abstract double GetPosition(in ThumbModel thumb);
    }

    protected class ThroughoutPositionStrategy : ThumbPositionStrategy
    {
      public ThroughoutPositionStrategy(SliderBase slider) => _slider = slider;
      /// <summary>
      /// Returns the thumb's offset in whole pixels from the start of the track.
      /// </summary>
      public override double GetPosition(in ThumbModel thumb)
      {
        // For example, with minimum 0, maximum 100 and value 25, horizontal gives 0.25, while
        // vertical gives (100-25)/100 = 0.75, so higher values sit nearer the top.
        double unitPositionValue = this._slider.GetOrientation() == Orientation.Vertical
          ? (this._slider.GetMaximum() - thumb.Value) / (this._slider.GetMaximum() - this._slider.GetMinimum())
          : (thumb.Value - this._slider.GetMinimum()) / (this._slider.GetMaximum() - this._slider.GetMinimum());
        // With a track size of 200, the horizontal example gives 50 and the vertical one gives
        // 150.
        return Math.Floor(unitPositionValue * this._slider._trackSize);
      }

      private readonly SliderBase _slider;
    }
    #endregion

    #region delay
    /// <summary>
    /// Id returned by the script-side initialization; it is passed as the first argument to every
    /// ComplementSafeInvoke call below.
    /// </summary>
    private protected string _complementId;
    #endregion

    #region fields
    #region dimension fields
    protected double _containerWidth;
    protected double _containerHeight;
    /// <summary>
    /// Usable travel length: the container length along the orientation minus one thumb size, set
    /// in SetSizeParameters.
    /// </summary>
    protected double _trackSize;
    protected double _thumbSize;
    protected double _thumbVisualSize;
    #endregion


    #region element reference
    protected ElementReference _containerElem;
    protected ElementReference _trackElem;
    protected ElementReference _thumbOverlayElem;
    protected ElementReference _lowerRepeatElem;
    protected ElementReference _upperRepeatElem;
    #endregion

    #region C1View fields
    /// <summary>
    /// CoerceValue reads each node's Previous and Next as bounds, so the list order is the order of
    /// thumb values.
    /// </summary>
    protected LinkedList<ThumbModel> _thumbs = new LinkedList<ThumbModel>();
    #endregion

    /// <summary>
    /// Thumb that pointer-move and arrow keys act on; set by ThumbGotFocus and cleared by
    /// ThumbLostFocus.
    /// </summary>
    protected LinkedListNode<ThumbModel> _selectedThumbNode;
    #region strategies
    protected ThumbPositionStrategy _positionStrategy;
    #endregion

    #region styles
    protected C1Style _innerStyle = new C1Style("position: relative; pointer-events: none; background-color: transparent; z-index:0;");
    #endregion
    #endregion

    #region .ctor
    public SliderBase()
    {
      // Virtual call from the constructor, so an override runs before the derived class's
      // constructor body.
      CreatePositionStrategy();
    }
    #endregion

    #region virtual methods
    protected virtual void CreatePositionStrategy()
    {
      this._positionStrategy = new ThroughoutPositionStrategy(this);
    }

    protected abstract bool GetIsEnabled();
    protected abstract Orientation GetOrientation();
    protected abstract double GetMinimum();
    protected abstract double GetMaximum();

    /// <summary>
    /// Set to ask OnAfterRenderAsync to wire the repeat-button elements through script after the
    /// next render.
    /// </summary>
    protected bool RepeatButtonInitializationRequested { get; set; } = false;
    protected bool FetchElementsSizeFromStyleRequested { get; set; } = false;
    #endregion

    #region public methods
    /// <summary>
    /// Gets or sets time in milliseconds of promptness to respond to an action while holding the button. 
    /// </summary>
    [Parameter]
    public int Delay { get; set; }
    #endregion

    #region protected methods

    /// <summary>
    /// Lets a derived class suppress re-rendering by clearing IsRenderEnabled.
    /// </summary>
    protected override bool ShouldRender() => IsRenderEnabled;

    protected double GetThumbElementPosition(ThumbModel thumb) => this._positionStrategy.GetPosition(in thumb);

    /// <summary>
    /// For example, offset 20 px on a 0..100 range with a 200 px track gives a value change of 10.
    /// </summary>
    protected double GetValueDelta(double offset)
    {
      // get delta value by offset
      return offset * (GetMaximum() - GetMinimum()) / this._trackSize;
    }

    /// <summary>
    /// Returns true only when the clamped value differs from the stored one, so callers can skip
    /// Invalidate.
    /// </summary>
    protected bool UpdateThumbValue(LinkedListNode<ThumbModel> thumb, double value)
    {
      double newValue = CoerceValue(thumb, value);
      bool anyThumbUpdated = thumb.Value.Value != newValue;
      if (anyThumbUpdated)
      {
        thumb.Value.Value = newValue;
        thumb.Value.NotifyUpdate();
      }
      return anyThumbUpdated;
    }

    /// <summary>
    /// For example, with neighbours at 20 and 60, a request of 75 gives 60 and a request of 10
    /// gives 20; an end thumb uses the slider minimum or maximum instead.
    /// </summary>
    private double CoerceValue(LinkedListNode<ThumbModel> thumb, double value)
    {
      double min = thumb.Previous != null ? thumb.Previous.Value.Value : GetMinimum();
      double max = thumb.Next != null ? thumb.Next.Value.Value : GetMaximum();
      return Math.Max(Math.Min(value, max), min);
    }

    /// <summary>
    /// Walks the list from First and returns null when no id matches; the do-while expects at least
    /// one thumb.
    /// </summary>
    protected LinkedListNode<ThumbModel> GetThumbNode(int thumbId)
    {
      var currentNode = this._thumbs.First;
      do
      {
        if (currentNode.Value.Id == thumbId)
        {
          return currentNode;
        }
      } while ((currentNode = currentNode.Next) != null);
      return null;
    }

    /// <summary>
    /// Each flag is cleared before its await, so a render finishing during that await does not
    /// repeat the same script call.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
      // invoke bridge js methods after rendering if necessary
      if (RepeatButtonInitializationRequested)
      {
        RepeatButtonInitializationRequested = false;
        await OnRepeatButtonElementsInitializationRequested();

      }
      if (FetchElementsSizeFromStyleRequested)
      {
        FetchElementsSizeFromStyleRequested = false;
        await OnFetchElementsSizeFromStyleRequested();
      }

      await base.OnAfterRenderAsync(firstRender);
    }

    protected virtual async Task OnRepeatButtonElementsInitializationRequested()
    {
      await Js.ComplementSafeInvokeVoidAsync(this._complementId, this._containerElem, "initRepeatButtons", this._lowerRepeatElem, this._upperRepeatElem);
    }

    /// <summary>
    /// The six numbers are read in this order: container width and height, thumb visual width and
    /// height, then thumb width and height; Invalidate re-renders with the new positions.
    /// </summary>
    protected virtual async Task OnFetchElementsSizeFromStyleRequested()
    {
      var sizes = await Js.ComplementSafeInvokeAsync<double[]>(_complementId, _containerElem, "fetchElementsSizeFromStyle");
      UpdateSizeParameters(sizes[0], sizes[1], sizes[2], sizes[3], sizes[4], sizes[5]);
      Invalidate();
    }

    protected void UpdateSizeParameters(double containerWidth, double containerHeight, double thumbVisualWidth, double thumbVisualHeight, double thumbWidth, double thumbHeight)
    {
      SetSizeParameters(containerWidth, containerHeight, thumbVisualWidth, thumbVisualHeight, thumbWidth, thumbHeight);
      InvalidateInnerStyle();
    }


    /// <summary>
    /// For example, horizontally a 300 px container with a 20 px thumb leaves a 280 px track.
    /// </summary>
    private void SetSizeParameters(double containerWidth, double containerHeight, double thumbVisualWidth, double thumbVisualHeight, double thumbWidth, double thumbHeight)
    {
      this._containerWidth = containerWidth;
      this._containerHeight = containerHeight;
      if (GetOrientation() == Orientation.Vertical)
      {
        this._thumbSize = thumbHeight;
        this._thumbVisualSize = thumbVisualHeight;
        this._trackSize = this._containerHeight - this._thumbSize;
      }
      else
      {
        this._thumbSize = thumbWidth;
        this._thumbVisualSize = thumbVisualWidth;
        this._trackSize = this._containerWidth - this._thumbSize;
      }
    }

    /// <summary>
    /// Insets the inner area by half a thumb at each end so the track lines up with thumb centres;
    /// the 300/20 example gives width 280 and left 10.
    /// </summary>
    protected void InvalidateInnerStyle()
    {
      if (GetOrientation() == Orientation.Vertical)
      {
        this._innerStyle.Width = new C1StyleLength(100, C1StyleLengthUnit.Percentage);
        this._innerStyle.Height = new C1StyleLength(this._containerHeight - this._thumbSize);
        this._innerStyle.Top = new C1StyleLength(this._thumbSize * .5);
      }
      else
      {
        this._innerStyle.Width = new C1StyleLength(this._containerWidth - this._thumbSize);
        this._innerStyle.Height = new C1StyleLength(100, C1StyleLengthUnit.Percentage);
        this._innerStyle.Left = new C1StyleLength(this._thumbSize * .5);
      }
    }

    /// <summary>
    /// Writes to a new C1Style built from the given one and turns off pointer events, with a short
    /// background-colour transition.
    /// </summary>
    protected static C1Style EnrichDisabledC1Style(C1Style style, C1Color color = null)
    {
      C1Style sliderTrackStyle = new C1Style(style);
      if (color != null)
      {
        sliderTrackStyle.BackgroundColor = color;
      }
      sliderTrackStyle["pointer-events"] = "none";
      sliderTrackStyle["transition"] = "background-color .2s";
      return sliderTrackStyle;
    }

    protected virtual void ThumbGotFocus(LinkedListNode<ThumbModel> thumbNode)
    {
      this._selectedThumbNode = thumbNode;
    }

    protected virtual void ThumbLostFocus()
    {
      this._selectedThumbNode = null;
    }

    /// <summary>
    /// Selects the pressed thumb and shortens its transition so it follows the pointer closely
    /// while dragging.
    /// </summary>
    internal void ThumbOnPointerDown(int thumbId)
    {
      ThumbGotFocus(GetThumbNode(thumbId));
      TurnOffElementsTransition();
    }

    internal void ThumbOnPointerMove(double offsetX, double offsetY)
    {
      // Screen y grows downward while values grow upward in vertical mode, so offsetY is negated:
      // dragging up 20 px adds a positive delta.
      double delta = GetOrientation() == Orientation.Horizontal ? offsetX : -offsetY;
      var valueDelta = GetValueDelta(delta);
      ChangeThumbValue(this._selectedThumbNode, valueDelta);
    }

    internal void ThumbOnPointerUp()
    {
      TurnOnElementsTransition();
    }

    /// <summary>
    /// Left and Down lower the value by SmallValueChange, Right and Up raise it; any other key is
    /// ignored.
    /// </summary>
    internal void ThumbOnKeyDown(string keyCode)
    {
      if (keyCode == "ArrowLeft" || keyCode == "ArrowDown")
      {
        ChangeThumbValue(this._selectedThumbNode, -this.SmallValueChange);
      }
      else if (keyCode == "ArrowRight" || keyCode == "ArrowUp")
      {
        ChangeThumbValue(this._selectedThumbNode, this.SmallValueChange);
      }
    }

    protected void ChangeThumbValue(LinkedListNode<ThumbModel> thumb, double deltaValue)
    {
      // The new value still goes through CoerceValue, so keys and drags cannot push a thumb past
      // its neighbours or the range.
      var result = UpdateThumbValue(thumb, thumb.Value.Value + deltaValue);
      if (result)
      {
        Invalidate();
      }
    }
    protected virtual void TurnOnElementsTransition()
    {
      // Restores the slower 0.3 s slide used outside of dragging.
      var transitionValue = GetOrientation() == Orientation.Horizontal ? "left 0.3s;" : "top 0.3s;";
      foreach (var thumb in this._thumbs)
      {
        thumb.Style["transition"] = transitionValue;
      }
    }
    protected virtual void TurnOffElementsTransition()
    {
      foreach (var thumb in this._thumbs)
      {
        // 0.07 s keeps thumbs responsive while a pointer drags them.
        thumb.Style["transition"] = GetOrientation() == Orientation.Horizontal ? "left 0.07s;" : "top 0.07s;";
      }
    }

    #endregion

    #region properties
    #region public virtual
    /// <summary>
    /// Gets or sets the value by which a thumb moves when an arrow key is pressed.
    /// </summary>
    [Parameter] public value SmallValueChange { get; set; } = 0.1;

    /// <summary>
    /// Gets or sets the large value change step.
    /// </summary>
    [Parameter] public value ValueChange { get; set; } = 10;

    /// <summary>
    /// Gets or sets the time delay between
    /// execution of action
    /// </summary>
    [Parameter] public int Interval { get; set; } = 120;

    #endregion

    #region controlled
    /// <summary>
    /// Read by ShouldRender; while false, the component skips re-rendering.
    /// </summary>
    protected bool IsRenderEnabled { get; set; } = true;
    #endregion
    #endregion
  }

  #region C1SliderInitializationParams class

  /// <summary>
  /// Pairs a complement id with an array of sizes.
  /// </summary>
  internal class SliderInitializationParams
  {
    public string ComplementId { get; set; }
    public double[] Sizes { get; set; }
  }
  #endregion
}
