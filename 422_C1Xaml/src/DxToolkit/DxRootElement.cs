/*
 * Top-level element that owns a provider and lays out its content. Changes to Enabled or Visible
 * are passed on to descendants and the provider. Layout runs a full sizing pass only when flag 0x2
 * is set; otherwise it just lays out the content again.
 */
using C1.Util.DX;
using Windows.Foundation;

namespace C1.Xaml.DxToolkit
{
  internal class DxRootElement : DxContentElement
  {
    internal DxRootElement(DxProvider provider, bool enabled, bool visible)
    {
      SetFlags(0x18000u, enabled);
      SetFlags(0x3000u, visible);
      SetProvider(provider);
    }

    //++++ Properties.

    public override bool Enabled
    {
      get { return GetFlags(FLAG_Enabled); }
      set
      {
        // Acts only on an actual change, and requests a redraw only while visible.
        if (SetFlags(FLAG_Enabled, value))
        {
          UpdateIsEnabled(value);
          if (GetFlags(FLAG_Visible))
          {
            InvalidateChildren();
            Provider.InvalidateImageSource();
          }
        }
      }
    }

    public override bool Visible
    {
      get { return GetFlags(FLAG_Visible); }
      set
      {
        if (SetFlags(FLAG_Visible, value))
        {
          // Device resources are dropped when hidden. Showing again sets flag 0x2 and asks the
          // provider to update layout, so the next pass re-sizes fully.
          if (!value)
            DiscardDeviceResources();
          UpdateIsVisible(value);
          if (value)
          {
            SetFlags(0x2u);
            Provider.UpdateLayout();
          }
        }
      }
    }

    internal void Layout(float k, bool forced)
    {
      if (forced)
        SetFlags(0x2u);
      Layout(k);
    }

    internal override void Layout(float k)
    {
      // Without the flag, the root keeps its bounds, and only content that has bounds is laid out
      // again.
      if (!GetFlags(0x2u))
      {
        // Just layout sub-elements.
        var c = Content;
        if (c != null && !c.EmptyBounds)
          c.Layout(k);
        return;
      }

      var lsFatal = false;

      var width = 0f;
      if (!AutoWidth)
      {
        width = TargetWidth * k;
        lsFatal |= width < 0.5f;
      }

      var height = 0f;
      if (!AutoHeight)
      {
        height = TargetHeight * k;
        lsFatal |= height < 0.5f;
      }

      if (!lsFatal)
      {
        AutoSized = AnyFlags(0x18u);
        Layout(ref width, ref height, k);
        // A size of 0.5 or less leaves the root with empty bounds.
        lsFatal = width <= 0.5f || height <= 0.5f;
      }
      if (lsFatal)
      {
        SetBoundsEmpty();
        return;
      }
      Bounds = new RectF(width, height);
    }
  }
}
