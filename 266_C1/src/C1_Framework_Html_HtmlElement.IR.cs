/*
 * Models HTML form controls as layout divs. InputElement reads an input tag's attributes in
 * ParseOpenTag and picks an ActionKind. Layout then sizes the control: it adds a check or radio
 * glyph, builds a push-button image, or measures a width in X characters. Render and
 * RenderChildren paint the image and shift label text past the glyph. TextAreaDiv sizes itself
 * from rows and cols the same way, and FormDiv supplies the monospace font both use when the tag
 * brings no style. ParseOpenTag must run before Layout, and Layout before Render, since each reads
 * what the previous step set.
 */
using System;
using System.Drawing;
using System.Collections;
using C1.Framework;
using C1.Framework.Html;

internal class InputElement : HtmlDiv
{
	/// <summary>
	/// Holds the value attribute; it is read through CharacterSpacing, which substitutes button
	/// captions when it is empty.
	/// </summary>
	private string _value;
	private ActionKind _inputType;
	private int _size;
	private int _maxlength;
	private bool _checked;
	private string _name;
	private string _src;
	/// <summary>
	/// The image drawn for the control: the src image after parsing, which Layout replaces with the
	/// check or radio glyph or with the generated push-button image.
	/// </summary>
	private Image _image;
	/// <summary>
	/// Source picture for submit and reset buttons, kept so that a repeated Layout rebuilds the
	/// button from it rather than from the last generated button.
	/// </summary>
	private Image _srcImage;
	/// <summary>
	/// The push-button image made by the last Layout; comparing _image with it tells whether _image
	/// still holds a freshly loaded source.
	/// </summary>
	private Image _pushImage;

	public override void Render(Graphics gr, Rectangle bounds)
	{
		// Checkbox and radio draw their glyph clipped at the top-left, then let base rendering
		// draw the label children; image, submit and reset draw only the image; hidden draws
		// nothing; text and password draw only through the base.
		switch ( Type )
		{
			case ActionKind.Checkbox:
				Element.RenderImage( gr, ButtonImage, bounds, ImageScaling.Clip, ImageAlignment.LeftTop, false, false, false );
				base.Render (gr, bounds);
				break;
			case ActionKind.Image2:
				Element.RenderImage( gr, ButtonImage, bounds, ImageScaling.Clip, ImageAlignment.LeftTop, false, false, false );
				break;
			case ActionKind.Radio:
				Element.RenderImage( gr, ButtonImage, bounds, ImageScaling.Clip, ImageAlignment.LeftTop, false, false, false );
				base.Render (gr, bounds);
				break;
			case ActionKind.Submit:
			case ActionKind.Reset:
				Element.RenderImage( gr, ButtonImage, bounds, ImageScaling.Clip, ImageAlignment.LeftTop, false, false, false );
				break;
			case ActionKind.Hidden:
				break;
			case ActionKind.Text2:
			case ActionKind.Password:
				base.Render (gr, bounds);
				break;
		}

		if (IsDirty)
			SetDirty(false);
	}

	public override void RenderChildren(Graphics gr, Rectangle bounds)
	{
		if (HasChildren)
		{
			// The caller's clip is saved here and restored after the loop, so the optional style
			// clip does not carry over to whatever is drawn next.
			Region clip = gr.Clip;
			if (RenderStyle.Clip)
			{
				gr.IntersectClip(RenderStyle.Deflate(bounds));
			}
			for (int i = 0; i < Children.Count; i++)
			{
				Element ele = Children[i];
				if (ele.Visible)
				{
					Rectangle r = ele.Bounds;
					if ((ele is ParagraphElement.WrappableTextElement))
					{
						// Label text of a checkbox or radio moves right by the glyph width plus 2
						// px, the same gap Layout added to the width; for example, a 13 px glyph
						// moves the text to X+15.
						if (this.Type == ActionKind.Checkbox || this.Type == ActionKind.Radio)
						{
							r.X += this.ButtonImage.Width + 2;
						}
					}
					// Child bounds are relative to this element, so they are offset into the
					// target rectangle; children outside the visible clip are skipped.
					r.Offset(bounds.Location);
					if (gr.IsVisible(r))
					{
						ele.Render(gr, r);
					}
				}
			}
			gr.Clip = clip;
		}
	}

	public override void Layout(Graphics gr)
	{
		// Base layout runs first; each case below then adjusts the size it produced.
		base.Layout (gr);
		switch ( Type )
		{
			case ActionKind.Checkbox:
				// The glyph is chosen by Checked and replaces any src image; the radio case below
				// does the same. Width grows by the glyph width plus 2, and height becomes the
				// larger of the glyph and the text.
				_image = CheckButtonElement.GetCheckedImage( Checked );
				this.SetSize( this.Width + _image.Width + 2, Math.Max(this._image.Height, this.Height) );
				break;
			case ActionKind.Radio:
				_image = RadioButtonElement.GetRadioImage( Checked );
				this.SetSize( this.Width + _image.Width + 2, Math.Max(this._image.Height, this.Height) );
				break;
			case ActionKind.Hidden:
				this.SetSize( 0, 0 );
				break;
			// Image inputs take the natural size of the loaded src image or of the placeholder set
			// in ParseOpenTag.
			case ActionKind.Image2:
				if ( _image != null )
					this.SetSize( _image.Width, _image.Height );
				break;
			case ActionKind.Submit:
			case ActionKind.Reset:
				// On the first layout _image is the src image (or null), so it is saved as the
				// source. On later passes _image equals _pushImage and the saved source is reused,
				// which keeps the button from being wrapped inside its own previous rendering.
				if ( _image != _pushImage )
					_srcImage = _image;
				// With no source image, the button is generated from the measured caption text:
				// the value, or the Submit Query or Reset default.
				_image = ( _srcImage != null )
					? ButtonElement.GetPushImage( _srcImage, false, System.Windows.Forms.VisualStyles.PushButtonState.Default )
					: ButtonElement.GetPushImage( Measure( Style, gr, CharacterSpacing ), CharacterSpacing, Style.Font, false, System.Windows.Forms.VisualStyles.PushButtonState.Default );
				_pushImage = _image;
				this.SetSize( _image.Width, _image.Height ); 
				break;
			case ActionKind.Text2:
			case ActionKind.Password:
				// A size attribute sets the width to that many X characters in the style font; for
				// example, size=5 measures "XXXXX". Height becomes the font's line height,
				// rounded.
				if ( this.Size > 0 )
				{
					SetWidth ( Measure( Style, gr, new String( 'X', this.Size ) ).Width );
				}
				if ( Style != null && Style.Font != null )
				{
					this.SetHeight( (int)Math.Round( Style.Font.GetHeight( gr ) ) );
				}
				break;
		}
		SetDirty( false );
	}

	protected override void ParseOpenTag(HtmlParser parser)
	{
		base.ParseOpenTag (parser);

		Hashtable ht = parser.Attributes;

		int dim = 0;
		// A missing, empty or unrecognized type falls back to Text2, so type="email" lays out like
		// a text box; matching ignores case.
		ActionKind inputType = ActionKind.Text2;
		string input = ht[ "type" ] as string;
		if ( !String.IsNullOrEmpty( input ) )
		{
			switch ( input.ToLower() )
			{
				case "checkbox" :
					inputType = ActionKind.Checkbox;
					break;
				case "hidden" :
					inputType = ActionKind.Hidden;
					break;
				case "image" :
					inputType = ActionKind.Image2;
					break;
				case "password":
					inputType = ActionKind.Password;
					break;
				case "radio" :
					inputType = ActionKind.Radio;
					break;
				case "reset" :
					inputType = ActionKind.Reset;
					break;
				case "submit" :
					inputType = ActionKind.Submit;
					break;
				case "text" :
					inputType = ActionKind.Text2;
					break;
				default :
					inputType = ActionKind.Text2;
					break;
			}
		}
		input = ht [ "size" ] as string;
		// Size and maxlength are set only when the attribute parses as an integer; otherwise the
		// previous value, 0 by default, stays.
		if ( input != null && Int32.TryParse( input, out dim ) )
		{
			this.Size = dim;
		}
		input = ht [ "maxlength" ] as string;
		if ( input != null && Int32.TryParse( input, out dim ) )
		{
			this.MaxLength = dim;
		}

		this.SourceUrl = ht [ "src" ] as string;
		// A src that fails to load is ignored and ButtonImage stays as it was; connected is passed
		// as true, so a web URL is fetched while parsing.
		if (!String.IsNullOrWhiteSpace(SourceUrl))
		{
			try
			{
				this.ButtonImage = ContentLoader.GetImage( this.SourceUrl, true );
			}
			catch ( Exception )
			{
			}
		}
		// Checked is true whenever the attribute is present, whatever its value, so
		// checked="false" still counts as checked.
		this.Checked = ht.ContainsKey( "checked" );
		this.CharacterSpacing = ht [ "value" ] as string;
		this.Name = ht [ "name" ] as string;
		this.Type = inputType;
		// With no parsed style, the control gets a monospace font from FormDiv, and text and
		// password boxes also get a 1 px border; an existing style is left as it is.
		if ( this.Style == null )
		{
			this.Style = new Style();
			this.Style.Font = FormDiv.GetMonospaceFont();
			if ( inputType == ActionKind.Password || inputType == ActionKind.Text2 )
			{
				this.Style.Border = new Thickness( 1 );
			}
		}

		// An image input with no loadable src gets a check-box glyph as a placeholder, so Layout
		// still has a size to use.
		if ( inputType == ActionKind.Image2 && this._image == null )
			this._image = CheckButtonElement.GetImage( System.Windows.Forms.VisualStyles.CheckBoxState.MixedDisabled );
	}

	public string CharacterSpacing
	{
		get
		{
			// An empty or missing value yields "Submit Query" for submit, "Reset" for reset and an
			// empty string otherwise, so this getter never returns null.
			if ( String.IsNullOrEmpty( _value ) )
			{
				if ( Type == ActionKind.Submit )
					return "Submit Query";
				if ( Type == ActionKind.Reset )
					return "Reset";
				return String.Empty;
			}
			return _value;
		}
		set { _value = value; }
	}

	public ActionKind Type
	{
		get { return _inputType; }
		set { _inputType = value; }
	}

	public int Size
	{
		get { return _size; }
		set { _size = value; }
	}

	public int MaxLength
	{
		get { return _maxlength; }
		set { _maxlength = value; }
	}

	public bool Checked
	{
		get { return _checked; }
		set { _checked = value; }
	}

	public string Name
	{
		get { return _name; }
		set { _name = value; }
	}

	public string SourceUrl
	{
		get { return _src; }
		set { _src = value; }
	}

	public Image ButtonImage
	{
		get { return _image; }
		internal set { _image = value; }
	}

	public override string Tag
	{
		get
		{
			return "input";
		}
	}
}

internal class TextAreaDiv : HtmlDiv
{
	private int _rows;
	private int _cols;
	private string _name;

	/// <summary>
	/// Rows and cols override the base size. Height is rows times the font line height, rounded: 3
	/// rows at 15.2 px give 46. Width is cols X characters. A zero or missing value keeps the base
	/// size.
	/// </summary>
	public override void Layout(Graphics gr)
	{
		base.Layout (gr);

		if ( Rows > 0 )
		{
			this.SetHeight( (int)Math.Round( this.Rows * Style.Font.GetHeight( gr ) ) );
		}
		if ( Cols > 0 )
		{
			this.SetWidth( Measure( Style, gr, new String( 'X', this.Cols ) ).Width );
		}

		SetDirty( false );
	}

	protected override void ParseOpenTag(HtmlParser parser)
	{
		base.ParseOpenTag (parser);

		Hashtable ht = parser.Attributes;

		int dim = 0;
		string input = ht [ "rows" ] as string;
		// Rows and cols are set only if the attribute parses as an integer.
		if ( input != null && Int32.TryParse( input, out dim ) )
		{
			this.Rows = dim;
		}
		input = ht [ "cols" ] as string;
		if ( input != null && Int32.TryParse( input, out dim ) )
		{
			this.Cols = dim;
		}

		this.Name = ht [ "name" ] as string;
		// As with input, the default monospace font and 1 px border are applied only when no style
		// was parsed.
		if ( this.Style == null )
		{
			this.Style = new Style();
			this.Style.Font = FormDiv.GetMonospaceFont();
			this.Style.Border = new Thickness( 1 );
		}
	}

	public int Rows
	{
		get { return _rows; }
		set { _rows = value; }
	}

	public int Cols
	{
		get { return _cols; }
		set { _cols = value; }
	}

	public string Name
	{
		get { return _name; }
		set { _name = value; }
	}

	public override string Tag
	{
		get
		{
			return "textarea";
		}
	}
}

internal class FormDiv : HtmlDiv
{
	public override string Tag
	{
		get
		{
			return "form";
		}
	}

	/// <summary>
	/// Returns a new 13-point Courier New Font on every call, so each caller gets its own instance.
	/// </summary>
	public static Font GetMonospaceFont()
	{
		return new Font( "Courier New", 13.0f );
	}
}
