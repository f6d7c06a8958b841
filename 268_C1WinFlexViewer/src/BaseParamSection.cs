/*
 * Builds and runs one parameter editor on the pane's parameter panel. It adds a caption, an
 * optional null check box, a subclass body, and then a hidden message label and separator to one
 * component collection. CopyValueToSection loads the parameter into the controls. CheckValue
 * validates the controls and, if they pass, writes them back through CopyValueToParameter.
 * Subclasses supply the body and the value steps through the abstract members, while the base
 * handles the null check box, error display and widths. User edits arrive at OnValueChanged, which
 * validates the value and passes the section to the pane's UpdateParameters.
 */
using System;
using System.Collections;
using C1.Win.BeldaTor;
using C1.Win.GaldaZoPanel;
using C1.Win.GaldaZo.Enums;
using C1.Win.DxToolkit;

namespace C1.Win.FlexViewer
{
  internal abstract class BaseParamSection
  {
    protected Parameter _p;
    protected C1FlexViewerPane _fvp;
    /// <summary>
    /// True when the section stands for null. CopyValueToSection, CopyValueToParameter and
    /// OnNullChanged set it from the check box state.
    /// </summary>
    protected bool IsNull;

    abstract internal void CreateBody(InputComponentCollection coll);

    abstract internal void InternalUpdateWidth(int width);

    abstract internal void InternalCopyValueToSection();

    abstract internal void InternalCopyValueToParameter();

    abstract internal bool HasValue();

    /// <summary>
    /// The return value decides whether the value is written back. A non-null errMsg is shown even
    /// when the result is true.
    /// </summary>
    abstract internal bool InternalCheckValue(ref string errMsg);

    abstract internal void InternalFocus();

    InputLabel _labCaption;
    InputCheckBox _chkNull;
    InputLabel _labMessage;
    InputSeparator _separator;
    int _width;
    /// <summary>
    /// Width of the null check box plus the panel's child spacing, measured on the first width
    /// change that has a check box. It stays 0 when there is no check box.
    /// </summary>
    int _nullWidth;
    int _index;
    bool _separatorAlwaysVisible;
    /// <summary>
    /// Set while CopyValueToSection loads the controls, so that change events they raise are
    /// ignored by CheckValue.
    /// </summary>
    bool _updating;
    bool _isErr;

    internal Parameter Parameter
    {
      get { return _p; }
      set { _p = value; }
    }

    internal C1FlexViewerPane FlexViewerPane
    {
      get { return _fvp; }
      set { _fvp = value; }
    }

    internal GaldaZoPanel.GaldaZoPanel InputPanel
    {
      get
      {
        return _fvp.ParamPanel;
      }
    }

    internal bool IsError
    {
      get
      {
        return _isErr;
      }
    }

    internal int Index
    {
      get { return _index; }
      set { _index = value; }
    }

    internal bool SeparatorAlwaysVisible
    {
      get
      {
        return _separatorAlwaysVisible;
      }
      set
      {
        if (_separatorAlwaysVisible != value)
        {
          _separatorAlwaysVisible = value;
          // Turning the flag on shows the separator at once. Turning it off leaves the separator
          // as it is until the next HideErrMessage.
          if (value && _separator != null)
          {
            _separator.Visibility = Visibility.Visible;
          }
        }
      }
    }

    /// <summary>
    /// Subclasses return true to get a null check box, which is only created if the parameter is
    /// also nullable.
    /// </summary>
    internal virtual bool NeedNullCheck
    {
      get
      {
        return false;
      }
    }

    internal virtual void UpdateEnabled(bool enabled)
    {
    }

    internal virtual void UpdateFont()
    {
    }

    /// <summary>
    /// The three parts are added in sequence, and that sequence is the order they appear in the
    /// collection.
    /// </summary>
    internal void CreateElements(InputComponentCollection coll)
    {
      CreateHeader(coll);
      CreateBody(coll);
      CreateFooter(coll);
    }

    internal void CreateHeader(InputComponentCollection coll)
    {
      _labCaption = new InputLabel();
      // Falls back to the parameter name when Prompt is null.
      _labCaption.Text = _p.Prompt ?? _p.Name;
      coll.Add(_labCaption);
      if (_p.Nullable && NeedNullCheck)
      {
        _chkNull = new InputCheckBox();
        _chkNull.Text = _fvp.ParameterStrings.NullLabel;
        _chkNull.Click += (sender, e) =>
        {
          OnNullChanged();
        };
        coll.Add(_chkNull);
      }
      // Without a check box, the caption ends its own row. With one, the check box follows the
      // caption on the same row.
      if (_chkNull == null)
      {
        _labCaption.Break = BreakType.Row;
      }
    }

    internal void CreateFooter(InputComponentCollection coll)
    {
      _labMessage = new InputLabel();
      _labMessage.Visibility = Visibility.Collapsed;
      _labMessage.Break = BreakType.Row;
      coll.Add(_labMessage);
      _separator = new InputSeparator();
      coll.Add(_separator);
      // The separator is shown only while an error message is visible, unless
      // SeparatorAlwaysVisible is set.
      if (!SeparatorAlwaysVisible)
      {
        _separator.Visibility = Visibility.Hidden;
      }
    }

    internal void CopyValueToSection()
    {
      IsNull = false;
      if (_chkNull != null)
      {
        if (_p.Value == null)
        {
          _chkNull.Checked = true;
          IsNull = true;
        }
        else
        {
          _chkNull.Checked = false;
        }
      }
      _updating = true;
      InternalCopyValueToSection();
      _updating = false;
      if (_chkNull != null)
      {
        // Body controls are disabled while the null box is checked.
        UpdateEnabled(!IsNull);
      }
    }

    internal void CopyValueToParameter()
    {
      IsNull = false;
      // A checked null box overrides the body: the subclass value is ignored and the parameter
      // becomes null.
      if (_chkNull == null || !_chkNull.Checked)
      {
        InternalCopyValueToParameter();
      }
      else
      {
        IsNull = true;
        _p.Value = null;
      }
    }

    internal void Focus()
    {
      // While null is checked, focus goes to the check box, because the body controls are disabled
      // then.
      if (_chkNull != null && _chkNull.Checked)
      {
        _chkNull.Focus();
      }
      else
      {
        InputPanel.ScrollIntoView(_labCaption);
        InternalFocus();
      }
    }

    internal void UpdateErrForeColor()
    {
      _labMessage.ForeColor = _fvp.ParamErrorForeColor;
    }

    internal void ShowErrMessage(string s)
    {
      _labMessage.Text = s;
      _labMessage.ForeColor = _fvp.ParamErrorForeColor;
      _labMessage.HorizontalAlign = InputContentAlignment.Near;
      _labMessage.Visibility = Visibility.Visible;
      if (!SeparatorAlwaysVisible)
      {
        _separator.Visibility = Visibility.Visible;
      }
      _isErr = true;
    }

    internal void HideErrMessage()
    {
      if (_isErr)
      {
        _labMessage.Visibility = Visibility.Collapsed;
        if (!SeparatorAlwaysVisible)
        {
          _separator.Visibility = Visibility.Hidden;
        }
        _isErr = false;
      }
    }

    internal void OnNullChanged()
    {
      IsNull = _chkNull.Checked;
      UpdateEnabled(!IsNull);
      // Toggling null reports a change only when the body holds a value.
      if (HasValue())
      {
        OnValueChanged();
      }
    }

    internal void OnValueChanged()
    {
      // While the pane's apply button holds the panel's captured component, the edit is neither
      // validated nor pushed here.
      var ipc = _fvp.ParamPanel.GetCapturedComponent();
      if (ipc == null || ipc != _fvp.ApplyButton)
      {
        if (CheckValue())
        {
          _fvp.UpdateParameters(this);
        }
      }
    }

    /// <summary>
    /// Returns false without doing anything during loading. When null is checked, the subclass
    /// check is skipped, ok stays true and any old message is hidden.
    /// </summary>
    internal bool CheckValue()
    {
      if (!_updating)
      {
        string errMsg = null;
        bool ok = true;
        if (_chkNull == null || !_chkNull.Checked)
        {
          // Subclasses may set errMsg and still return true. The message is then shown and the
          // value is written anyway.
          ok = InternalCheckValue(ref errMsg);
        }
        if (errMsg != null)
        {
          ShowErrMessage(errMsg);
        }
        else
        {
          HideErrMessage();
        }
        if (ok)
        {
          CopyValueToParameter();
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// DBNull becomes null, and object[] passes through unchanged. Other arrays and ICollection are
    /// copied into a new object[], so int[]{1,2} becomes object[]{1,2}. Float and Integer
    /// parameters go through Convert, so "5" becomes 5 for Integer, and unconvertible input throws.
    /// </summary>
    internal object CoerceValue(object value)
    {
      if (value != null)
      {
        if (value is System.DBNull)
        {
          return null;
        }
        if (value is object[])
        {
          return value;
        }
        if (value is Array)
        {
          Array a = (Array)value;
          int len = a.Length;
          object[] b = new object[len];
          Array.Copy(a, b, len);
          return b;
        }
        if (value is ICollection)
        {
          ICollection col = (ICollection)value;
          object[] b = new object[col.Count];
          col.CopyTo(b, 0);
          return b;
        }
        if (_p.DataType == ParameterType.Float)
        {
          return Convert.ToDouble(value);
        }
        if (_p.DataType == ParameterType.Integer)
        {
          return Convert.ToInt32(value);
        }
      }
      return value;
    }

    internal void UpdateWidth(int width)
    {
      // An unchanged width skips all layout work.
      if (_width != width)
      {
        _width = width;
        if (_chkNull != null && _nullWidth == 0)
        {
          var pnl = InputPanel;
          // Converts the measured width to logical units and rounds to nearest: 60.6 becomes 61.
          _nullWidth = (int)(pnl.GetItemBounds(_chkNull).Width / DxConst.DpiK + 0.5f);
          _nullWidth += pnl.ChildSpacing.Width;
        }
        // The caption gets what the check box leaves, while the message and separator span the
        // full width.
        _labCaption.Width = width - _nullWidth;
        _labMessage.Width = width;
        _separator.Width = width;
        InternalUpdateWidth(width);
      }
    }
  }
}
