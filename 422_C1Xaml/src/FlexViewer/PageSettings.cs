using System;
using System.ComponentModel;
using System.Collections.Generic;
#if WINUI
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
#else
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
#endif
using Windows.Graphics.Printing;

namespace C1.Xaml.FlexViewer
{
  /// <summary>
  /// Page settings.
  /// </summary>
  internal class PageSettings : INotifyPropertyChanged
  {
    ///<summary>Error bit flag for IsLandscape setting.</summary>
    internal const int ERR_IsLandscape = 0x01;
    /// <summary>Error bit flag for MediaSize setting.</summary>
    internal const int ERR_MediaSize = 0x02;
    /// <summary>Error bit flag for TopMargin setting.</summary>
    internal const int ERR_TopMargin = 0x04;
    /// <summary>Error bit flag for BottomMargin setting.</summary>
    internal const int ERR_BottomMargin = 0x08;
    /// <summary>Error bit flag for LeftMargin setting.</summary>
    internal const int ERR_LeftMargin = 0x10;
    /// <summary>Error bit flag for RightMargin setting.</summary>
    internal const int ERR_RightMargin = 0x20;
    private int _errBits;
    private bool _isLandscape;
    private PrintMediaSize _mediaSize;
    private int _sizeIndex;
    private double _topMargin;
    private double _bottomMargin;
    private double _leftMargin;
    private double _rightMargin;
    private List<PaperSize> _sizes;
    /// <summary>
    /// Occurs to change a property value.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    internal PageSettings()
    {
      Initialize();
    }
    /// <summary>
    /// Gets or sets the print orientation is landscape or not.
    /// </summary>
    public bool IsLandscape
    {
      get
      {
        return _isLandscape;
      }
      set
      {
        if (_isLandscape != value)
        {
          _isLandscape = value;
          RaisePropertyChanged("IsLandscape");
        }
      }
    }
    /// <summary>
    /// Gets or sets the PrintMediaSize of the print.
    /// </summary>
    public PrintMediaSize MediaSize
    {
      get
      {
        return _mediaSize;
      }
      set
      {
        if (_mediaSize != value)
        {
          _mediaSize = value;
          RaisePropertyChanged("MediaSize");
        }
      }
    }
    /// <summary>
    /// Gets or sets the top margin of the print.
    /// </summary>
    public double TopMargin
    {
      get
      {
        return _topMargin;
      }
      set
      {
        if (_topMargin != value)
        {
          _topMargin = value;
          RaisePropertyChanged("TopMargin");
        }
      }
    }
    /// <summary>
    /// Gets or sets the bottom margin of the print.
    /// </summary>
    public double BottomMargin
    {
      get
      {
        return _bottomMargin;
      }
      set
      {
        if (_bottomMargin != value)
        {
          _bottomMargin = value;
          RaisePropertyChanged("BottomMargin");
        }
      }
    }
    /// <summary>
    /// Gets or sets the left margin of the print.
    /// </summary>
    public double LeftMargin
    {
      get
      {
        return _leftMargin;
      }
      set
      {
        if (_leftMargin != value)
        {
          _leftMargin = value;
          RaisePropertyChanged("LeftMargin");
        }
      }
    }
    /// <summary>
    /// Gets or sets the right margin of the print.
    /// </summary>
    public double RightMargin
    {
      get
      {
        return _rightMargin;
      }
      set
      {
        if (_rightMargin != value)
        {
          _rightMargin = value;
          RaisePropertyChanged("RightMargin");
        }
      }
    }
    /// <summary>
    /// Invokes to notify changing a property value.
    /// </summary>
    /// <param name="propertyName">Name of the property to be changed.</param>
    private void RaisePropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #region Unit conversion functions
    /// <summary>
    /// Converts the given value to that of millimeters.
    /// </summary>
    /// <param name="value">Value to be converted to that of millimeters.</param>
    /// <returns>A value in millimeters for the given value.</returns>
    internal static double FromInch(double value)
    {
      return value * 25.4;
    }
    /// <summary>
    /// Converts the given value to that of inches.
    /// </summary>
    /// <param name="valueMm">Value to be converted to that of inches.</param>
    /// <returns>A value in inches for the given value.</returns>
    internal static double ToInch(double valueMm)
    {
      return valueMm / 25.4;
    }
    #endregion Unit conversion functions

    internal double PaperWidth
    {
      get
      {
        return _sizes[_sizeIndex].Width;
      }
    }
    internal double PaperHeight
    {
      get
      {
        return _sizes[_sizeIndex].Height;
      }
    }
    internal int PaperSizeIndex
    {
      get
      {
        return _sizeIndex;
      }
      set
      {
        if (_sizeIndex != value)
        {
          _sizeIndex = value;
          MediaSize = _sizes[value].MediaSize;
        }
      }
    }
    internal List<PaperSize> Sizes
    {
      get
      {
        return _sizes;
      }
    }
    internal int ErrBits
    {
      get
      {
        return _errBits;
      }
      set
      {
        _errBits = value;
      }
    }
    /// <summary>
    /// Sets the given bits in the error bits.
    /// </summary>
    /// <param name="errBit">Error bit flag to be set.</param>
    internal void SetError(int errBit)
    {
      _errBits |= errBit;
    }
    /// <summary>
    /// Clears the given bits from the error bits.
    /// </summary>
    /// <param name="errBit">Error bit flag to be cleared.</param>
    internal void ClearError(int errBit)
    {
      _errBits &= ~errBit;
    }
    /// <summary>
    /// Sets the page size to use the default value.
    /// </summary>
    /// <param name="pageWidthMm">Default page width(mm)</param>
    /// <param name="pageHeightMm">Default page height(mm)</param>
    internal void SetDefaultSize(double pageWidthMm, double pageHeightMm)
    {
      _sizes[0].Width = pageWidthMm;
      _sizes[0].Height = pageHeightMm;
      _sizeIndex = 0;
      _mediaSize = PrintMediaSize.Default;
    }
    internal int GetDefaultSizeIndex()
    {
      var sizeCount = _sizes.Count;
      var w = _sizes[0].Width;
      var h = _sizes[0].Height;
      if (!_isLandscape)
      {
        for (var i = 1; i < sizeCount; i++)
        {
          var s = _sizes[i];
          if ((Math.Abs(s.Width - w) < 0.1) && (Math.Abs(s.Height - h) < 0.1))
          {
            return i;
          }
        }
      }
      else
      {
        for (var i = 1; i < sizeCount; i++)
        {
          var s = _sizes[i];
          if ((Math.Abs(s.Width - h) < 0.1) && (Math.Abs(s.Height - w) < 0.1))
          {
            return i;
          }
        }
      }
      return 0;
    }
    private void Initialize()
    {
      _sizes = new List<PaperSize>(70);
      _sizes.Add(new PaperSize(PrintMediaSize.Default, FromInch(8.5), FromInch(11), Resources.C1_UWP_FlexViewer.SizeDefault));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmerica10x11, FromInch(10), FromInch(11), Resources.C1_UWP_FlexViewer.Size10x11));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmerica10x14, FromInch(10), FromInch(14), Resources.C1_UWP_FlexViewer.Size10x14));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmerica11x17, FromInch(11), FromInch(17), Resources.C1_UWP_FlexViewer.Size11x17));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmerica9x11, FromInch(9), FromInch(11), Resources.C1_UWP_FlexViewer.Size9x11));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoA2, 420, 594, Resources.C1_UWP_FlexViewer.SizeA2));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoA3, 297, 420, Resources.C1_UWP_FlexViewer.SizeA3));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoA3Extra, 322, 445, Resources.C1_UWP_FlexViewer.SizeA3Extra));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoA4, 210, 297, Resources.C1_UWP_FlexViewer.SizeA4));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoA4Extra, 236, 322, Resources.C1_UWP_FlexViewer.SizeA4Extra));
      _sizes.Add(new PaperSize(PrintMediaSize.OtherMetricA4Plus, 210, 330, Resources.C1_UWP_FlexViewer.SizeA4Plus));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoA5, 148, 210, Resources.C1_UWP_FlexViewer.SizeA5));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoA5Extra, 174, 235, Resources.C1_UWP_FlexViewer.SizeA5Extra));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoA6, 105, 148, Resources.C1_UWP_FlexViewer.SizeA6));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoB4, 250, 353, Resources.C1_UWP_FlexViewer.SizeB4));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoB4Envelope, 250, 353, Resources.C1_UWP_FlexViewer.SizeB4Envelope));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoB5Envelope, 176, 250, Resources.C1_UWP_FlexViewer.SizeB5Envelope));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoB5Extra, 201, 276, Resources.C1_UWP_FlexViewer.SizeB5Extra));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaCSheet, FromInch(17), FromInch(22), Resources.C1_UWP_FlexViewer.SizeC));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoC3Envelope, 324, 458, Resources.C1_UWP_FlexViewer.SizeC3Envelope));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoC4Envelope, 229, 324, Resources.C1_UWP_FlexViewer.SizeC4Envelope));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoC5Envelope, 162, 229, Resources.C1_UWP_FlexViewer.SizeC5Envelope));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoC6Envelope, 114, 162, Resources.C1_UWP_FlexViewer.SizeC6Envelope));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoC6C5Envelope, 114, 229, Resources.C1_UWP_FlexViewer.SizeC6C5Envelope));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaDSheet, FromInch(22), FromInch(34), Resources.C1_UWP_FlexViewer.SizeD));
      _sizes.Add(new PaperSize(PrintMediaSize.IsoDLEnvelope, 110, 220, Resources.C1_UWP_FlexViewer.SizeDLEnvelope));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaESheet, FromInch(34), FromInch(44), Resources.C1_UWP_FlexViewer.SizeE));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaNumber10Envelope, FromInch(4.125), FromInch(9.5), Resources.C1_UWP_FlexViewer.SizeEnvelope10));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaNumber11Envelope, FromInch(4.5), FromInch(10.375), Resources.C1_UWP_FlexViewer.SizeEnvelope11));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaNumber12Envelope, FromInch(4.75), FromInch(11), Resources.C1_UWP_FlexViewer.SizeEnvelope12));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaNumber14Envelope, FromInch(5), FromInch(11.5), Resources.C1_UWP_FlexViewer.SizeEnvelope14));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaNumber9Envelope, FromInch(3.875), FromInch(8.875), Resources.C1_UWP_FlexViewer.SizeEnvelope9));
      _sizes.Add(new PaperSize(PrintMediaSize.OtherMetricItalianEnvelope, 110, 230, Resources.C1_UWP_FlexViewer.SizeEnvelopeItalian));
      _sizes.Add(new PaperSize(PrintMediaSize.OtherMetricInviteEnvelope, 220, 220, Resources.C1_UWP_FlexViewer.SizeEnvelopeInvite));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaMonarchEnvelope, FromInch(3.875), FromInch(7.5), Resources.C1_UWP_FlexViewer.SizeEnvelopeMonarch));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaPersonalEnvelope, FromInch(3.625), FromInch(6.5), Resources.C1_UWP_FlexViewer.SizeEnvelopePersonal));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaExecutive, FromInch(7.25), FromInch(10.5), Resources.C1_UWP_FlexViewer.SizeExecutive));
      _sizes.Add(new PaperSize(PrintMediaSize.OtherMetricFolio, FromInch(8.5), FromInch(13), Resources.C1_UWP_FlexViewer.SizeFolio));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaGermanLegalFanfold, FromInch(8.5), FromInch(13), Resources.C1_UWP_FlexViewer.SizeGermanLegalFanfold));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaGermanStandardFanfold, FromInch(8.5), FromInch(12), Resources.C1_UWP_FlexViewer.SizeGermanStandardFanfold));
      _sizes.Add(new PaperSize(PrintMediaSize.JisB4, 257, 364, Resources.C1_UWP_FlexViewer.SizeJISB4));
      _sizes.Add(new PaperSize(PrintMediaSize.JisB5, 182, 257, Resources.C1_UWP_FlexViewer.SizeJISB5));
      _sizes.Add(new PaperSize(PrintMediaSize.JisB6, 128, 182, Resources.C1_UWP_FlexViewer.SizeJISB6));
      _sizes.Add(new PaperSize(PrintMediaSize.JapanChou3Envelope, 120, 235, Resources.C1_UWP_FlexViewer.SizeJapanChou3Envelope));
      _sizes.Add(new PaperSize(PrintMediaSize.JapanChou4Envelope, 90, 205, Resources.C1_UWP_FlexViewer.SizeJapanChou4Envelope));
      _sizes.Add(new PaperSize(PrintMediaSize.JapanHagakiPostcard, 100, 148, Resources.C1_UWP_FlexViewer.SizeJapanHagakiPostcard));
      _sizes.Add(new PaperSize(PrintMediaSize.JapanKaku2Envelope, 240, 332, Resources.C1_UWP_FlexViewer.SizeJapanKaku2Envelope));
      _sizes.Add(new PaperSize(PrintMediaSize.JapanKaku3Envelope, 216, 270, Resources.C1_UWP_FlexViewer.SizeJapanKaku3Envelope));
      _sizes.Add(new PaperSize(PrintMediaSize.JapanYou4Envelope, 235, 105, Resources.C1_UWP_FlexViewer.SizeJapanYou4Envelope));
      _sizes.Add(new PaperSize(PrintMediaSize.JapanDoubleHagakiPostcard, 200, 148, Resources.C1_UWP_FlexViewer.SizeJapanDoubleHagakiPostcard));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaLegal, FromInch(8.5), FromInch(14), Resources.C1_UWP_FlexViewer.SizeLegal));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaLegalExtra, FromInch(9.275), FromInch(15), Resources.C1_UWP_FlexViewer.SizeLegalExtra));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaLetter, FromInch(8.5), FromInch(11), Resources.C1_UWP_FlexViewer.SizeLetter));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaLetterExtra, FromInch(9.275), FromInch(12), Resources.C1_UWP_FlexViewer.SizeLetterExtra));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaLetterPlus, FromInch(8.5), FromInch(12.69), Resources.C1_UWP_FlexViewer.SizeLetterPlus));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaNote, FromInch(8.5), FromInch(11), Resources.C1_UWP_FlexViewer.SizeNote));
      _sizes.Add(new PaperSize(PrintMediaSize.Prc1Envelope, 102, 165, Resources.C1_UWP_FlexViewer.SizePRCEnvelope1));
      _sizes.Add(new PaperSize(PrintMediaSize.Prc10Envelope, 324, 458, Resources.C1_UWP_FlexViewer.SizePRCEnvelope10));
      _sizes.Add(new PaperSize(PrintMediaSize.Prc3Envelope, 125, 176, Resources.C1_UWP_FlexViewer.SizePRCEnvelope3));
      _sizes.Add(new PaperSize(PrintMediaSize.Prc4Envelope, 110, 208, Resources.C1_UWP_FlexViewer.SizePRCEnvelope4));
      _sizes.Add(new PaperSize(PrintMediaSize.Prc5Envelope, 110, 220, Resources.C1_UWP_FlexViewer.SizePRCEnvelope5));
      _sizes.Add(new PaperSize(PrintMediaSize.Prc6Envelope, 120, 230, Resources.C1_UWP_FlexViewer.SizePRCEnvelope6));
      _sizes.Add(new PaperSize(PrintMediaSize.Prc7Envelope, 160, 230, Resources.C1_UWP_FlexViewer.SizePRCEnvelope7));
      _sizes.Add(new PaperSize(PrintMediaSize.Prc8Envelope, 120, 309, Resources.C1_UWP_FlexViewer.SizePRCEnvelope8));
      _sizes.Add(new PaperSize(PrintMediaSize.Prc9Envelope, 229, 324, Resources.C1_UWP_FlexViewer.SizePRCEnvelope9));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaQuarto, 215, 275, Resources.C1_UWP_FlexViewer.SizeQuarto));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaStatement, FromInch(5.5), FromInch(8.5), Resources.C1_UWP_FlexViewer.SizeStatement));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaSuperA, 227, 356, Resources.C1_UWP_FlexViewer.SizeSuperA));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaSuperB, 305, 487, Resources.C1_UWP_FlexViewer.SizeSuperB));
      _sizes.Add(new PaperSize(PrintMediaSize.NorthAmericaTabloid, FromInch(11), FromInch(17), Resources.C1_UWP_FlexViewer.SizeTabloid));
    }
  }
  /// <summary>
  /// Defines a base class of page setting settings.
  /// </summary>
  internal abstract class BaseSetting
  {
    private const int InputFieldWidth = 220;
    private C1.Xaml.FlexViewer.Views.PageSettingView _psv;
    private StackPanel _container;
    private Control _inputElement;
    private TextBlock _errTextBlock;
    private int _errFlag;
    private bool _initializing;

    /// <summary>
    /// Method to create a control for input/select a value.
    /// </summary>
    /// <returns>Returns a Control to input/select a value.</returns>
    protected abstract Control CreateInputElement();
    /// <summary>
    /// Method to initialize a control by the given PageSettings object value.
    /// </summary>
    /// <param name="ps">PageSettings object to be initialized a control.</param>
    internal abstract void InitValue(PageSettings ps);
    /// <summary>
    /// Method to validate a value that is input or selected.
    /// </summary>
    /// <returns>Returns true if the input/selected value is valid.</returns>
    protected abstract bool CheckValue();
    internal BaseSetting(C1.Xaml.FlexViewer.Views.PageSettingView psv, int errFlag, string prompt)
    {
      _psv = psv;
      _errFlag = errFlag;
      _container = new StackPanel();
      _container.Style = (Style)_psv.Resources["rpContainer"];
      var textBlock = new TextBlock();
      textBlock.Style = (Style)_psv.Resources["rpPromptText"];
      textBlock.Text = prompt;
      _container.Children.Add(textBlock);
      textBlock = new TextBlock();
      textBlock.Style = (Style)_psv.Resources["rpErrText"];
      textBlock.Visibility = Visibility.Collapsed;
      _errTextBlock = textBlock;
      _container.Children.Add(_errTextBlock);
      _inputElement = CreateInputElement();
      _inputElement.Width = InputFieldWidth;
      _inputElement.Style = (Style)_psv.Resources["rpTextCombo"];
      _container.Children.Add(_inputElement);
    }

    #region Properties
    /// <summary>
    /// Gets the PageSettings.
    /// </summary>
    internal PageSettings PageSettings
    {
      get
      {
        return _psv.PageSettings;
      }
    }
    /// <summary>
    /// Gets the error flag bit.
    /// </summary>
    internal int ErrFlag
    {
      get
      {
        return _errFlag;
      }
    }
    /// <summary>
    /// Gets/Sets a value to indicates whether initializing a stateup control or not.
    /// </summary>
    internal bool Initializing
    {
      get
      {
        return _initializing;
      }
      set
      {
        _initializing = value;
      }
    }
    /// <summary>
    /// Gets a container that contains a input prompt UI and a control to input/select a value.
    /// </summary>
    internal StackPanel Container
    {
      get
      {
        return _container;
      }
    }
    /// <summary>
    /// Gets a control for input/select a value.
    /// </summary>
    internal Control InputElement
    {
      get
      {
        return _inputElement;
      }
    }
    #endregion Properties

    /// <summary>
    /// Sets an error message.
    /// </summary>
    /// <param name="errMessage">An error message.</param>
    protected void SetError(string errMessage)
    {
      var errTextBlock = _errTextBlock;
      errTextBlock.Visibility = Visibility.Visible;
      errTextBlock.Text = errMessage;
      this.PageSettings.SetError(_errFlag);
    }
    /// <summary>
    /// Clears an error message.
    /// </summary>
    protected void ClearError()
    {
      var errTextBlock = _errTextBlock;
      errTextBlock.Visibility = Visibility.Collapsed;
      errTextBlock.Text = string.Empty;
      this.PageSettings.ClearError(_errFlag);
    }
  }
  /// <summary>
  /// Defines a setting of print orientation.
  /// </summary>
  internal class OrientationSetting : BaseSetting
  {
    internal OrientationSetting(C1.Xaml.FlexViewer.Views.PageSettingView psv, int errFlag, string prompt) :
      base(psv, errFlag, prompt)
    {
    }

    protected override Control CreateInputElement()
    {
      var comboBox = new ComboBox();
      var cbi = new ComboBoxItem();
      cbi.Content = Resources.C1_UWP_FlexViewer.Portrait;
      comboBox.Items.Add(cbi);
      cbi = new ComboBoxItem();
      cbi.Content = Resources.C1_UWP_FlexViewer.Landscape;
      comboBox.Items.Add(cbi);
      comboBox.SelectedIndex = 0;
      // Add SelectionChanged event handler of a text combo.
      comboBox.SelectionChanged += (sender, e) => {
        if (!Initializing)
        {
          CheckValue();
        }
      };
      return comboBox;
    }
    internal override void InitValue(PageSettings ps)
    {
      Initializing = true;
      ((ComboBox)InputElement).SelectedIndex = ps.IsLandscape ? 1 : 0;
      Initializing = false;
      ClearError();
    }
    protected override bool CheckValue()
    {
      var index = ((ComboBox)InputElement).SelectedIndex;
      if (index < 0)
      {
        SetError(Resources.C1_UWP_FlexViewer.ValueIsNotSelected);
        return false;
      }
      this.PageSettings.IsLandscape = index == 1;
      ClearError();
      return true;
    }
  }
  /// <summary>
  /// Defines a setting of paper size.
  /// </summary>
  internal class PaperSizeSetting : BaseSetting
  {
    internal PaperSizeSetting(C1.Xaml.FlexViewer.Views.PageSettingView psv, int errFlag, string prompt) :
      base(psv, errFlag, prompt)
    {
    }

    protected override Control CreateInputElement()
    {
      var comboBox = new ComboBox();
      var pageSizes = this.PageSettings.Sizes;
      foreach (var pageSize in pageSizes)
      {
        var cbi = new ComboBoxItem();
        cbi.Content = pageSize.Caption;
        comboBox.Items.Add(cbi);
      }
      comboBox.SelectedIndex = 0;
      // Add SelectionChanged event handler of a text combo.
      comboBox.SelectionChanged += (sender, e) => {
        if (!Initializing)
        {
          CheckValue();
        }
      };
      return comboBox;
    }
    internal override void InitValue(PageSettings ps)
    {
      Initializing = true;
      ((ComboBox)InputElement).SelectedIndex = ps.PaperSizeIndex;
      Initializing = false;
      ClearError();
    }
    protected override bool CheckValue()
    {
      var index = ((ComboBox)InputElement).SelectedIndex;
      if (index < 0)
      {
        SetError(Resources.C1_UWP_FlexViewer.ValueIsNotSelected);
        return false;
      }
      this.PageSettings.PaperSizeIndex = index;
      ClearError();
      return true;
    }
  }
}
