using System;
using System.Drawing;
using System.Xml;
using System.ComponentModel;

namespace C1.Win.C1Tile
{
	/// <summary>
	/// Represents a content slide of a tile.
	/// </summary>
	[DefaultProperty("Elements")]
	public class Slide : IDisposable, ICloneable, ISlideHost
	{
		Template _template;

		string _description = string.Empty;
		Color _backColor = Color.Empty;
		BackColorSelector _backColorSelector;
		SlideTransition _transition = SlideTransition.PushFromBottom;
		double _transitionAcceleration = 0.5;
		int _transitionDuration = 1000;
		int _advanceSlideAfter = 5000;
		int _advanceVariance = 3000;

		ElementCollection _elements;

		/// <summary>
		/// Initializes a new instance of the <see cref="Slide"/> class.
		/// </summary>
		public Slide()
		{
			_elements = new ElementCollection(this);
		}

		#region IDisposable Members

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting 
		/// unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// Detach from the owning template first so the template no longer holds a slide whose
			// elements are about to be cleared.
			if (_template != null)
				_template.Slides.Remove(this);
			_elements.Clear(true);
		}

		#endregion

		#region Serialization

		internal void ReadFromXml(XmlNode node)
		{
			// Every value is reset to its default when its child is absent, so reading into a
			// reused slide never keeps stale settings.
			Description = XmlAttributeHelper.GetChildValue(node, "description", string.Empty);

			string value = XmlAttributeHelper.GetChildValue(node, "backColor", string.Empty);
			if (value.Length > 0)
				BackColor = ColorTextConverter.FromHtml(value);
			else
				ResetBackColor();

			// An absent selector reads as Unbound, the value the writer omits, not the declared
			// DefaultValue of Default.
			value = XmlAttributeHelper.GetChildValue(node, "backColorSelector", string.Empty);
			if (value.Length > 0)
				BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), value);
			else
				BackColorSelector = BackColorSelector.Unbound;

			value = XmlAttributeHelper.GetChildValue(node, "transition", string.Empty);
			if (value.Length > 0)
				Transition = (SlideTransition)Enum.Parse(typeof(SlideTransition), value);
			else
				Transition = SlideTransition.PushFromBottom;

			TransitionAcceleration = XmlAttributeHelper.GetChildValue(node, "transitionAcceleration", 0.5);
			TransitionDuration = XmlAttributeHelper.GetChildValue(node, "transitionDuration", 1000);
			AdvanceSlideAfter = XmlAttributeHelper.GetChildValue(node, "advanceSlideAfter", 5000);
			AdvanceVariance = XmlAttributeHelper.GetChildValue(node, "advanceVariance", 3000);

			// Existing elements are disposed before loading, so reading replaces the element list
			// rather than appending to it.
			Elements.Clear(true);
			XmlAttributeHelper.GetChildValue(node, Elements, "elements");
		}

		internal void WriteToXml(XmlWriter writer)
		{
			writer.WriteStartElement("slide");
			XmlAttributeHelper.GetChildValue(writer, "description", Description, string.Empty);
			// Color.Empty is the default, so an empty back color is not written and reads back
			// through ResetBackColor.
			if (ShouldSerializeBackColor())
				XmlAttributeHelper.GetChildValue(writer, "backColor", ColorTextConverter.ToHtml(BackColor), string.Empty);
			if (BackColorSelector != BackColorSelector.Unbound)
				XmlAttributeHelper.GetChildValue(writer, "backColorSelector", BackColorSelector.ToString(), string.Empty);
			if (Transition != SlideTransition.PushFromBottom)
				XmlAttributeHelper.GetChildValue(writer, "transition", Transition.ToString(), string.Empty);
			
			// Each numeric value passes its default as the last argument, matching the defaults
			// used when reading.
			XmlAttributeHelper.GetChildValue(writer, "transitionAcceleration", TransitionAcceleration, 0.5);
			XmlAttributeHelper.GetChildValue(writer, "transitionDuration", TransitionDuration, 1000);
			XmlAttributeHelper.GetChildValue(writer, "advanceSlideAfter", AdvanceSlideAfter, 5000);
			XmlAttributeHelper.GetChildValue(writer, "advanceVariance", AdvanceVariance, 3000);
			
			// An empty element list writes no "elements" node at all; reading then leaves the list
			// cleared.
			if (ShouldSerializeElements())
			{
				writer.WriteStartElement("elements");
				foreach (BaseElement element in Elements)
					element.SaveToXml(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();			
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Creates a new object that is a clone of the current instance.
		/// </summary>
		/// <returns>A new object that is a clone of this instance.</returns>
		public object Clone()
		{
			// The clone gets no template; fields are copied directly so no view invalidation runs
			// during the copy.
			Slide slide = new Slide();
			slide._description = _description;
			slide._backColor = _backColor;
			slide._backColorSelector = _backColorSelector;
			slide._transition = _transition;
			slide._transitionAcceleration = _transitionAcceleration;
			slide._transitionDuration = _transitionDuration;
			slide._advanceSlideAfter = _advanceSlideAfter;
			slide._advanceVariance = _advanceVariance;
			foreach (BaseElement oldElement in _elements)
			{
				// Elements are cloned one by one, so the copy never shares element instances with
				// the source slide.
				BaseElement newElement = (BaseElement)oldElement.Clone();
				slide._elements.Add(newElement);
			}
			return slide;
		}

		#endregion

		#region ISlideHost Members

		Template ISlideHost.GetTemplate()
		{
			return _template;
		}

		ElementCollection ISlideHost.GetElements()
		{
			return _elements;
		}

		void ISlideHost.InvalidateView()
		{
			InvalidateView();
		}

		#endregion

		#region Public

		/// <summary>
		/// Gets the Template that owns this slide.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Template Template
		{
			get { return _template; }
		}
		/// <summary>
		/// Only the owning collection is expected to set this; it does not add the slide to the
		/// template's Slides.
		/// </summary>
		internal void SetTemplate(Template value)
		{
			_template = value;
		}

		/// <summary>
		/// Gets the collection of elements within a slide.
		/// </summary>
		[Localization.C1Category("Appearance")]
		[Localization.C1Description("Slide.Elements", "The collection of elements within a slide.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(Design.ElementCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public ElementCollection Elements
		{
			get { return _elements; }
		}
		/// <summary>Determines whether the Elements property should be persisted.</summary>
		/// <returns>true if the Elements property should be persisted; false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeElements()
		{
			return _elements.Count > 0;
		}

		/// <summary>
		/// Specifies the description of this slide.
		/// </summary>
		[Localization.C1Category("Behavior")]
		[Localization.C1Description("Slide.Description", "Specifies the description of this slide.")]
		public string Description
		{
			get { return _description; }
			set { _description = value ?? string.Empty; }
		}
		/// <summary>Determines whether the Description property should be persisted.</summary>
		/// <returns>true if the Description property should be persisted; false otherwise.</returns>
		protected bool ShouldSerializeDescription()
		{
			return Description.Length > 0;
		}
		/// <summary>Resets Description as its default empty value.</summary>
		public void ResetDescription()
		{
			Description = string.Empty;			
		}
			
		/// <summary>
		/// Specifies the background color for the slide.
		/// </summary>
		[Localization.C1Category("Appearance")]
		[Localization.C1Description("Slide.BackColor", "Specifies the background color for the slide.")]
		[Localizable(true)]
		public Color BackColor
		{
			get { return _backColor; }
			set 
			{
				// A changed color repaints only when the slide is Unbound, because the other
				// selectors take the color from the tile.
				if (_backColor != value)
				{
					_backColor = value;
					if (_backColorSelector == BackColorSelector.Unbound)
						InvalidateView();
				}
			}
		}
		/// <summary>Determines whether the BackColor property should be persisted.</summary>
		/// <returns>true if the BackColor property should be persisted; false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor()
		{
			return !BackColor.IsEmpty;
		}
		/// <summary>Resets BackColor as its default Color.Empty value.</summary>
		public void ResetBackColor()
		{
			BackColor = Color.Empty;
		}

		/// <summary>
		/// Specifies which property of a Tile object behaves 
		/// as the source of background color.
		/// </summary>
		[Localization.C1Category("Appearance")]
		[Localization.C1Description("Slide.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
		[DefaultValue(BackColorSelector.Default)]
		public BackColorSelector BackColorSelector
		{
			get { return _backColorSelector; }
			set 
			{
				if (_backColorSelector != value)
				{
					_backColorSelector = value;
					InvalidateView();
				}
			}
		}

		/// <summary>
		/// Specifies the transition to this slide.
		/// </summary>
		[Localization.C1Category("Behavior")]
		[Localization.C1Description("Slide.Transition", "Specifies the transition to this slide.")]
		[DefaultValue(SlideTransition.PushFromBottom)]
		public SlideTransition Transition
		{
			get { return _transition; }
			set { _transition = value; }
		}

		/// <summary>
		/// Specifies the acceleration (if value > 1.0) or deceleration (if value &lt; 1.0) of 
		/// the transition.
		/// </summary>
		[Localization.C1Category("Behavior")]
		[Localization.C1Description("Slide.TransitionAcceleration", "Specifies the acceleration (if value > 1.0) or deceleration (if value < 1.0) of the transition.")]
		[DefaultValue(0.5)]
		public double TransitionAcceleration
		{
			get { return _transitionAcceleration; }
			set
			{
				// Infinity and NaN are ignored and keep the old value; negatives are clamped to 0.
				if (!double.IsInfinity(value) && !double.IsNaN(value))
					_transitionAcceleration = Math.Max(0, value);
			}
		}

		/// <summary>
		/// The length of a transition to this slide, in milliseconds.
		/// </summary>
		[Localization.C1Category("Behavior")]
		[Localization.C1Description("Slide.TransitionDuration", "The lenght of a transition to this slide, in milliseconds.")]
		[DefaultValue(1000)]
		public int TransitionDuration
		{
			get { return _transitionDuration; }
			// Clamped to 0..1000000 ms, so 2000000 becomes 1000000 and -5 becomes 0.
			set { _transitionDuration = Math.Max(0, Math.Min(1000000, value)); }
		}

		/// <summary>
		/// The duration before moving to the next slide, in milliseconds.
		/// </summary>
		[Localization.C1Category("Behavior")]
		[Localization.C1Description("Slide.AdvanceSlideAfter", "The duration before moving to the next slide, in milliseconds.")]
		[DefaultValue(5000)]
		public int AdvanceSlideAfter
		{
			get { return _advanceSlideAfter; }
			set { _advanceSlideAfter = Math.Max(0, Math.Min(1000000, value)); }
		}

		/// <summary>
		/// The maximum allowable discrepancy from AdvanceSlideAfter, in milliseconds.
		/// </summary>
		[Localization.C1Category("Behavior")]
		[Localization.C1Description("Slide.AdvanceVariance", "The maximum allowable discrepancy from AdvanceSlideAfter, in milliseconds.")]
		[DefaultValue(3000)]
		public int AdvanceVariance
		{
			get { return _advanceVariance; }
			set { _advanceVariance = Math.Max(0, Math.Min(1000000, value)); }
		}

		internal void ScaleElements(float factor)
		{
			foreach (BaseElement element in _elements)
				element.Scale(factor);
		}

		/// <summary>
		/// A slide without a template has no view, so changes are only stored.
		/// </summary>
		void InvalidateView()
		{
			if (_template != null)
				_template.InvalidateView();
		}

		/// <summary>
		/// Default defers to the tile's own resolved color; BackColor1 to BackColor5 read the
		/// tile's numbered colors directly.
		/// </summary>
		internal Color ResolveBackColor(Tile tile)
		{
			switch (BackColorSelector)
			{
				case BackColorSelector.Default: return tile.GetBackColor();
				case BackColorSelector.Unbound: return BackColor;
				case BackColorSelector.BackColor1: return tile.BackColor1;
				case BackColorSelector.BackColor2: return tile.BackColor2;
				case BackColorSelector.BackColor3: return tile.BackColor3;
				case BackColorSelector.BackColor4: return tile.BackColor4;
				case BackColorSelector.BackColor5: return tile.BackColor5;
				default:
					// Any enum value not listed yields magenta, which makes an unhandled selector
					// visible on screen.
					return Color.Magenta;
			}
		}

		#endregion
	}
}
