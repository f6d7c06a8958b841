using System;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Security.Permissions;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Localization;
using System.ComponentModel.Design.Serialization;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Reflection.Emit;

/// <summary>
/// Class finds an item by search characters typed by the user.
/// </summary>
internal class TypeAheadSearch : IDisposable
{
  #region Fields

  private Timer _timer;
  private C1ComboBox _list;
  private string _searchCharacters;

  #endregion

  #region Ctors

  /// <summary>
  /// Initialized a new instance of the <see cref="TypeAheadSearch"/> class.
  /// </summary>
  /// <param name="list">Combo box.</param>
  internal TypeAheadSearch(C1ComboBox list)
  {
    _list = list;
    _timer = new Timer();
    // Keys typed within 800 ms of each other are appended to one search string; after a longer
    // pause the search starts again.
    _timer.Interval = 800;
    _timer.Tick += new EventHandler(Timer_Tick);
  }

  #endregion

  #region Event Handlers

  void Timer_Tick(object sender, EventArgs e)
  {
    _timer.Stop();
  }

  #endregion

  #region Methods

  internal string GetCharsFromKeys(Keys keys)
  {
    var converter = new KeysConverter();
    var text = converter.ConvertToString(keys);

    // remove NumPad from text if NumLock is on.
    if (Control.IsKeyLocked(Keys.NumLock))
      text = converter.ConvertToString(keys).Replace("NumPad", "");

    return text;
  }

  internal object FindString(Keys keys)
  {
    string text = GetCharsFromKeys(keys);
    // Names such as "Enter" or "F1" are longer than one character and never start a search.
    if (text.Length > 1)
      return null;

    if (_timer.Enabled)
    {
      _searchCharacters += text;
      // Restarting the timer lets each keystroke extend the 800 ms window.
      _timer.Stop();
    }
    else
    {
      _searchCharacters = text;
    }

    _timer.Start();

    return FindString(_searchCharacters);
  }

  internal object FindString(string searchCharacters)
  {
    object foundItem = null;
    for (int i = 0; i < _list.Items.Count; i++)
    {
      var item = _list.Items.GetItemFromIndex(i);
      var textValue = _list.GetText(item);
      var currentItem = _list.Items[i];

      if (textValue != null && textValue.ToString().StartsWith(searchCharacters, true, _list.CultureInfo))
      {
        //If no more than one character is typed, navigate to the next item
        if (searchCharacters.Length <= 1)
        {
          // same as DropDownList
          if (i > _list.SelectedIndex)
            return currentItem;

          // The selected item itself is skipped, so a single match that is already selected
          // returns null.
          if (foundItem == null && i < _list.SelectedIndex)
            foundItem = currentItem;

          continue;
        }

        //If more then one character found, return first item witch first character found.
        return currentItem;
      }
    }

    // Null when nothing matches or the only match is the selected item.
    return foundItem;
  }

  #endregion

  #region IDisposable Members

  public void Dispose()
  {
    _list = null;
    // Detaches the handler before disposing the timer, so a later tick cannot reach this object.
    _timer.Tick -= new EventHandler(Timer_Tick);
    _timer.Dispose();
    _timer = null;
  }

  #endregion
}
