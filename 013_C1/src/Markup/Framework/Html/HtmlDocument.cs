/*
 * Parses an HTML source string into a tree of HtmlContext children, then gathers multi-frame
 * images and can apply a hotkey-prefix style to every node. The stored html string is the single
 * source of truth: each setter compares against it and re-parses only on change. The hotkey and
 * field-value setters force a re-parse by clearing or swapping html before calling b(string)
 * again. Animation is driven from outside through a(int frame), which selects a frame on each
 * collected image.
 */
using System; 
using System.Drawing;
using System.Drawing.Imaging;
using C1.Framework;
using System.Collections;  

namespace Markup.Framework.Html 
{
	internal class HtmlDocument : HtmlContext
	{
		private string text;
		private string html;
		private bool showHotkeyPrefix;
		private HtmlAttributes baseStyle;
		private bool convertLineBreaks;
		private IDictionary fieldValues;		
		private ArrayList animatedImages;

		/// <summary>
		/// Shared by all documents; each is created on first use and then reused.
		/// </summary>
		static HtmlAttributes hotkeyStyle;
		static HtmlAttributes defaultStyle;

		public HtmlDocument(HtmlAttributes style, string source) : base (style)
		{
			// Create default style
			if (defaultStyle == null)
			{
				defaultStyle = StyleParser.CreateDefaultStyle();
                defaultStyle.a (new System.Drawing.Font("Times New Roman", 12));
                defaultStyle.b(new TextSize (12));
                defaultStyle.f(true);
			}

            // With no style given, the document falls back to the result of e() on the shared
            // default style.
            baseStyle = style != null ? style : defaultStyle.e();

            animatedImages = new ArrayList();

			// A null source equals the initial null html, so nothing is parsed here.
			this.b (source);			
		}

		public HtmlDocument(string source):this (null, source)
		{			
		}

		public HtmlDocument(HtmlAttributes style):this (style, null)
		{			
		}

		public HtmlDocument():this (null, null)
		{			
		}

		public string b()
		{
			if (text == null)
			{
				return string.Empty;
			}
			return text;
		}

		/// <summary>
		/// Since a(bool) only stores the flag, line-break conversion must be set before calling
		/// this to affect the converted markup.
		/// </summary>
		public void c(string value)
		{
			if (text != value)
			{
                text = value;
				this.b (HtmlUtil.d(value, convertLineBreaks));
			}
		}

		public string k()
		{
			return html;
		}

		/// <summary>
		/// h() runs before parsing, so a null or empty value leaves the document with no children;
		/// u() is called whether or not anything was parsed.
		/// </summary>
		public void b(string value)
		{
			if (value != html)
			{
                html = value;
				this.h();

				if (html != null && html.Length > 0)
				{
                    HtmlReader reader = new HtmlReader(this);
                    reader.kl();
                    reader.e();

                    this.b(reader);

                    // Collect animated images
                    CollectAnimatedImages(animatedImages, this);

                    if (showHotkeyPrefix)
					{
						this.ShowHotkeyPrefix(this);
					}
				}
				this.u();
			}
		}

		/// <summary>
		/// Clears collected images and children and reapplies baseStyle, so a re-parse never keeps
		/// nodes or images from the previous source.
		/// </summary>
		public void h()
		{
			animatedImages.Clear();
			this.n().Clear();
			
			base.a(baseStyle);

			int value = -1;

			this.f(value);
			this.g(value);
		}

		public bool j()
		{
			return showHotkeyPrefix;
		}

		public void b(bool value)
		{
			if (value != showHotkeyPrefix)
			{
				showHotkeyPrefix = value;
				if (html != null && html.Length > 0)
				{
					string source = html;
					// Clearing html first makes b(source) see a change and re-parse with the new
					// flag.
					html = null;
					this.b (source);
				}
			}
		}

		public bool l()
		{
			return convertLineBreaks;
		}

		public void a(bool value)
		{
			convertLineBreaks = value;
		}

		public IDictionary i()
		{
			return fieldValues;
		}

		public void a (IDictionary value)
		{
			if (fieldValues != value)
			{				
				string source = this.k();
				
				// Setting empty markup first forces the following b(source) to differ from html,
				// so the source is re-parsed with the new field values.
				this.b (String.Empty);

				fieldValues = value;
				
				this.b(source);
			}
		}

		public bool d()
		{
			return animatedImages.Count > 0;
		}

		/// <summary>
		/// The frame index wraps per image on its first frame dimension, e.g. frame 7 on a 3-frame
		/// image selects 7 % 3 = 1.
		/// </summary>
		public void a(int frame)
		{
            Image image;
            for (int index = 0; index < animatedImages.Count; index++)
            {
                image = (Image)animatedImages[index];                
                FrameDimension dimension = new FrameDimension(image.FrameDimensionsList[0]);
                int frameCount = image.GetFrameCount(dimension);
                image.SelectActiveFrame(dimension, frame % frameCount);
            }
		}

        public override void a(System.Drawing.Graphics graphics, Rectangle bounds)
		{
            base.a(graphics, bounds);

            if (at())
            {
                i(false);
            }
        }

		/// <summary>
		/// When ad() is true, the document is drawn a second time with the Focused state turned off
		/// and i(true) set, then Focused is turned back on.
		/// </summary>
		public override void a(System.Drawing.Graphics graphics)
		{
			base.a(graphics);
            if (this.ad()) 
			{
				a(HtmlNode.BoxState.Focused, false);
                           
				i(true);

                base.a(graphics);
			    a(HtmlNode.BoxState.Focused, true);
            }
		}

		/// <summary>
		/// Consumes the reader until a() is true; a body element is applied to this document. Other
		/// elements either become children that read their own content, or are skipped by e(). Text
		/// with an empty c() and only whitespace in g() is skipped.
		/// </summary>
		public override void b (HtmlReader reader)
		{
			while (!reader.a())
			{
				if (reader.c() == "body")
				{
					this.a (reader);

					reader.e();
					continue;
				}

				if (reader.k() || reader.d())
				{
					HtmlContext child = HtmlContext.b (reader.c());
					this.n().Add (child);
					child.b (reader);
				}
				else if(reader.l() && (reader.c().Length > 0 || reader.g().Trim().Length > 0) )
				{
					HtmlContext textChild = HtmlContext.b (reader.c());
					this.n().Add (textChild);
					textChild.b (reader);					
				}
				else
				{
					reader.e();
				}
			}
		}

		protected override void a (HtmlReader reader)
		{
			string[] attributes = new string[]{"bgcolor", "leftmargin", "topmargin", "rightmargin", "bottommargin"};

			// The listed body attributes are read first, then a second read without a list is
			// applied.
			base.a (reader.a (this.ai(), this, attributes));

			base.a (reader.a (this.ai(), this));
			
			reader.kl();
		}

		/// <summary>
		/// Nodes without a style get the shared hotkeyStyle object. Show is then set on whatever
		/// style the node holds, recursing only where ab() is true.
		/// </summary>
		private void ShowHotkeyPrefix(HtmlNode node)
		{
            if (node != null)
            {
                if (node.ai() == null)
				{
					if (hotkeyStyle == null)
					{
						hotkeyStyle = new HtmlAttributes();
						hotkeyStyle.a (System.Drawing.Text.HotkeyPrefix.Show);						
					}
					node.a (hotkeyStyle );
				}

				node.ai().a (System.Drawing.Text.HotkeyPrefix.Show);

                if (node.ab())
                {
                    foreach (HtmlNode child in node.n())
                    {
                        this.ShowHotkeyPrefix(child);
                    }
                }
            }
		}

		static private void CollectAnimatedImages (ArrayList images, HtmlNode node)
		{
			ImageBox imageBox = node as ImageBox;

            if (imageBox != null && imageBox.b() != null)
			{
                FrameDimension dimension = new FrameDimension(imageBox.b().FrameDimensionsList[0]);
				int frameCount = imageBox.b().GetFrameCount(dimension);

				// Only images with more than one frame are kept, and Contains stops an image
				// shared by several boxes from being added twice.
				if (frameCount > 1 && !images.Contains(imageBox.b()))
				{
                    images.Add(imageBox.b());
				}
			}

            if (node != null && node.ab())
            {
                foreach (HtmlNode child in node.n())
                {
                    CollectAnimatedImages(images, child);
                }
            }
		}
	}
}
