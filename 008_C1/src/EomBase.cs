/*
 * Base for query model objects, giving each derived element one free-form text value through the
 * Text property.
 */
using System.Drawing.Design;
using System.Windows.Forms.Design;
internal class EomBase
{
    /// <summary>
    /// Gets or sets the text.
    /// </summary>
    #region Property(s) Public
    public string Text
    {
        get
        {
            return _text;
        }
        set
        {
            _text = value;
        }
    }
    #endregion
    #region Field(s)
    #region Field(s) Private
    string _text;
    #endregion
    #endregion
}
