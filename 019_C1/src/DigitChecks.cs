/*
 * Abstract base for the barcode encoders. It keeps the BarcodeRenderer passed to its constructor,
 * reads the text, colors, font and other options from it through properties, and forwards errors
 * to it through ReportError. Subclasses supply measuring, drawing and layout creation. The static
 * helpers check that part of a string is all digits, and the digit-only encoders use them to
 * validate input.
 */
using System.Drawing;

internal abstract class DigitChecks
{
    /// <summary>
    /// Source of every value the properties return and target of ReportError.
    /// </summary>
    private BarcodeRenderer renderer;

    internal const float DefaultBarHeight = 125f;

    public abstract bool TryMeasure(out SizeF size);

    public abstract bool TryDraw(Graphics graphics, float x, float y);

    protected internal abstract BarcodeModel CreateLayout();

    public DigitChecks(BarcodeRenderer renderer)
    {
        this.renderer = renderer;
    }

    /// <param name="text">源字符串</param>
    /// <param name="start">开始的索引值</param>
    /// <param name="count">字符个数</param>
    public static bool IsDigitsOfLength(string text, int start, int count)
    {
        // The range must end exactly at the end of the string: ("1234567", 0, 7) passes, but
        // ("12345678", 0, 7) fails before any character is checked.
        if (text == null || start + count != text.Length)
        {
            return false;
        }

        return AreDigits(text, start, count);
    }

    public static bool AreDigits(string text, int start, int count)
    {
        // Unlike IsDigitsOfLength, characters after the range are allowed; a range running past
        // the end returns false.
        if (text == null || start + count > text.Length)
        {
            return false;
        }

        for (int i = 0; i < count; i++)
        {
            // char.IsDigit accepts any Unicode decimal digit, not only '0' to '9'.
            if (!char.IsDigit(text[start + i]))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Hands the error kind and the character position to the renderer's SetStage.
    /// </summary>
    protected void ReportError(BarcodeError error, int position)
    {
        this.renderer.SetStage(error, position);
    }

    public virtual bool UsesRotation
    {
        get
        {
            return false;
        }
    }

    public virtual bool UsesAlignment
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// The base ignores assigned margins and always reports 0; subclasses can override both
    /// accessors.
    /// </summary>
    public virtual float LeftMargin
    {
        get
        {
            return 0f;
        }
        set
        {
        }
    }

    public virtual float TopMargin
    {
        get
        {
            return 0f;
        }
        set
        {
        }
    }

    public BarcodeRenderer Context
    {
        get
        {
            return this.renderer;
        }
    }

    public BarcodeModel Layout
    {
        get
        {
            return this.renderer.Details;
        }
    }

    public string Text
    {
        get
        {
            return this.renderer.Text;
        }
    }

    public Color ForeColor
    {
        get
        {
            return this.renderer.ForeColor;
        }
    }

    public Color BackColor
    {
        get
        {
            return this.renderer.BackColor;
        }
    }

    public float BarScale
    {
        get
        {
            return this.renderer.Rotation;
        }
    }

    public bool ShowLabel
    {
        get
        {
            return this.renderer.AllowOverflow;
        }
    }

    public Font LabelFont
    {
        get
        {
            return this.renderer.Font;
        }
    }

}
