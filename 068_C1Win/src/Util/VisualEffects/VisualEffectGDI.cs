/*
 * Defines effect records that carry a kind, a color and their geometry, plus a typed list of
 * effects that frees the GDI+ path and clip region held by ColoredPathEffect entries when
 * disposed. ParameterSet pairs a name and caption with a float array whose "Enabled" slot is kept
 * in step with a bool flag, and FindMatch looks up an array among the default light styles.
 */
using System;
using System.Drawing;

namespace Util.VisualEffects
{
  #region classes deriving from the visual effect base

  #region fill
  internal class FillEffect : VisualEffectBase
  {
    public RectangleF Area = RectangleF.Empty;
    public FillEffect(Color color, RectangleF rect) 
    {
      base.Kind = EffectKind.Ellipse;
      base.Color  = color;
      this.Area = rect;
    }
  }
  #endregion
  #region shape
  internal class ShapeEffect : VisualEffectBase
  {
    public RectangleF Bounds2 = RectangleF.Empty;
    public float Start = 0;
    public float End = 0;
    public ShapeEffect() 
    {
    }
    public ShapeEffect(Color color, RectangleF rect, float r1, float r2) 
    {
      base.Kind = EffectKind.Rectangle;
      base.Color  = color;
      this.Bounds2 = rect;
      this.Start = r1;
      this.End = r2;
    }
  }
  #endregion
  #region sweep
  internal class SweepEffect : ShapeEffect
  {
    public RectangleF Target = RectangleF.Empty;
    /// <summary>
    /// The parameterless base constructor runs here, so every field, including the inherited
    /// Bounds2, Start and End, is assigned directly; rect goes to Bounds2 and hatchRect to Target.
    /// </summary>
    public SweepEffect(Color color, RectangleF rect, RectangleF hatchRect, float r1, float r2) 
    {
      base.Kind = EffectKind.RoundRectangle;
      base.Color  = color;
      base.Bounds2  = rect;
      this.Target = hatchRect;
      this.Start = r1;
      this.End = r2;
    }
  }
  #endregion

  #endregion

  #region all effect collection class
  internal class EffectCollection : System.Collections.CollectionBase, IDisposable
  {
    #region item properties
    public VisualEffectBase this[int index] 
    {
      get 
      {
        return ((VisualEffectBase)(List[index]));
      }
      set 
      {
        List[index] = value;
      }
    }

    #endregion
    public int Add(VisualEffectBase effect) 
    {
      return List.Add(effect);
    }
    #region IDisposable Members

    /// <summary>
    /// Only ColoredPathEffect entries have anything released; other entries are skipped, and the
    /// list itself is not cleared.
    /// </summary>
    public void Dispose()
    {
      for (int i = 0; i < Count; i++) 
      {
        ColoredPathEffect pathEffect = this[i] as ColoredPathEffect;
        if (pathEffect != null)
        {
          if (pathEffect.Path != null) 
          {
            pathEffect.Path.Dispose();
          }
          if (pathEffect.ClipRegion != null) 
          {
            pathEffect.ClipRegion.Dispose();
          }
        }
      }
    }

    #endregion
  }
  #endregion

  #region parameter set of a visual effect
  internal partial class ParameterSet 
  {
    #region ---- private fields ----
    private float[] _propvalues = null;
    private static ParameterSet[] defaultProperties = null;

    private string _name = ""; 
    private bool _enabled = false;
    private string _description = "";
    #endregion

    #region constructors

    /// <summary>
    /// Assigning through the Values property rather than the field initializes Enabled from the
    /// array's Enabled slot.
    /// </summary>
    public ParameterSet(string name, float[] props) 
    {
      _name = name;
      this.Values = props;
    }

    #endregion

    #region --- public properties ---

    public string Name 
    {
      get 
      {
        return _name;
      }
      set 
      {
        _name = value;
      }
    }
    public string Caption
    {
      get 
      {
        return _description;
      }
      set 
      {
        _description = value;
      }
    }

    public float[] Values
    {
      get 
      {
        // The slot index is looked up by name, and the current Enabled flag is written into it
        // before the array is returned, so readers see the flag rather than a stale value.
        int enabledPropIndex = SmartPainter.GetParameterIndex("Enabled");
        if (_propvalues != null && enabledPropIndex < _propvalues.Length)
        {
          _propvalues[enabledPropIndex] = (this.Enabled) ? (float)1 : (float)0;
        }
        return _propvalues;
      }
      set 
      {
        _propvalues = value;
        // Any value above 0 enables: 1 or 0.5 gives true, while 0 or -1 gives false. If the array
        // is null or too short to hold the slot, Enabled keeps its previous value.
        int enabledPropIndex = SmartPainter.GetParameterIndex("Enabled");
        if (_propvalues != null && enabledPropIndex < _propvalues.Length)
        {
          this.Enabled = (_propvalues[enabledPropIndex] > 0);
        }
      }
    }

    public bool Enabled
    {
      get 
      {
        return _enabled;
      }
      set 
      {
        _enabled = value;
      }
    }
    #endregion

    #region stateless methods

    public static int FindMatch(float[] fs) 
    {
      ParameterSet[] deflightStyles = ParameterSet.GetDefaultLightStyles();
      // Inputs shorter than the first default style are rejected with -1. Longer ones are compared
      // only on their leading elements, so [1,0,2,9] matches a default of [1,0,2].
      if (fs.Length >= deflightStyles[0]._propvalues.Length) 
      {
        for (int i = 0; i < deflightStyles.Length; i++) 
        {
          float[] fv2 = deflightStyles[i]._propvalues;
          bool success = true;
          // Values are compared with exact float equality, and the loop stops at the first
          // mismatch.
          for (int j = 0; j < fv2.Length && success; j++)  
          {
            success = fv2[j] == fs[j];
          }
          if (success) 
          {
            // Defaults are scanned in order, so the first matching style's index is returned.
            return i;
          }
        }
      }
      // could not find a matched one
      return -1;
    }

    #endregion
  }
  #endregion
}
