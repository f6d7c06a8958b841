#region Using directives

using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Diagnostics;
using C1.Drawing;
using C1.Win.C1Tile.Design;
using C1.Win.C1Tile.Localization;
using System.Drawing.Design;
using System.ComponentModel.Design;
using Xml = C1.Framework.XmlUtil;

#pragma warning disable 649 // Field is never assigned to field warning.

#endregion

namespace C1.Win.C1Tile
{
    /// <summary>
    /// Represents a slide in a template displayed within a <see cref="C1.Win.C1Tile.Tile"/>.
    /// </summary>
    [DefaultProperty("Elements")]
    public class Slide : IDisposable, ICloneable, IElementCollectionOwner
    {
        #region Private fields

        // back reference to template
        Template _template;

        // interface properties
        string _description = string.Empty;
        Color _backColor = Color.Empty;
        BackColorSelector _backColorSelector;
        SlideTransition _transition = SlideTransition.PushFromBottom;
        double _transitionAcceleration = 0.5;
        int _transitionDuration = 1000; // total transition duration for system's animation
        int _advanceSlideAfter = 5000;
        int _advanceVariance = 3000;
        ElementCollection _elements;

        #endregion

        #region Ctors

        /// <summary>
        /// Creates an instance of the Slide class.
        /// </summary>
        public Slide()
        {
            _elements = new ElementCollection(this);
        }

        #endregion

        #region IDisposable interface implementation

        /// <summary>
        /// Releases all resources used by this instance and removes related template from the host
        /// <see cref="C1.Win.C1Tile.Tile"/> control.
        /// </summary>
        /// <remarks>It is generally unused, since slides and templates are being disposed of by
        /// corresponding <see cref="C1.Win.C1Tile.Tile"/> object.</remarks>
        public void Dispose()
        {
            // The slide detaches from its owning template before its elements are cleared.
            if (_template != null)
                _template.Slides.Remove(this);
            _elements.Clear(true);
        }

        #endregion

        #region Private methods


        #region Load \ Save

        internal void Load(XmlNode node)
        {
            Description = Xml.Read(node, "description", string.Empty);

            string bc = Xml.Read(node, "backColor", string.Empty);
            if (bc.Length > 0) { BackColor = Util.ParseColor(bc); } else { ResetBackColor(); }

            bc = Xml.Read(node, "backColorSelector", string.Empty);
            // Enum.Parse throws when the saved name is not a member, so an unknown selector or
            // transition stops the load.
            if (bc.Length > 0) { this.BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), bc); }
            else { this.BackColorSelector = BackColorSelector.Unbound; }

            bc = Xml.Read(node, "transition", string.Empty);
            if (bc.Length > 0) { Transition = (SlideTransition)Enum.Parse(typeof(SlideTransition), bc); }
            else { Transition = SlideTransition.PushFromBottom; }

            TransitionAcceleration = Xml.Read(node, "transitionAcceleration", 0.5);
            TransitionDuration = Xml.Read(node, "transitionDuration", 1000);
            AdvanceSlideAfter = Xml.Read(node, "advanceSlideAfter", 5000);
            AdvanceVariance = Xml.Read(node, "advanceVariance", 3000);

            // Elements are replaced, not merged, so loading the same node twice gives the same
            // result.
            Elements.Clear(true);
            Util.LoadElements(node, Elements, "elements");
        }

        internal void Save(XmlWriter writer)
        {
            writer.WriteStartElement("slide");

            Xml.Write(writer, "description", Description, string.Empty);
            // Attributes that hold their defaults are not written, and Load falls back to the same
            // defaults. The two methods must keep the same default values: Empty, Unbound,
            // PushFromBottom, 0.5, 1000, 5000 and 3000.
            if (ShouldSerializeBackColor())
            {
                writer.WriteAttributeString("backColor", Util.FormatColor(BackColor));
            }
            if (this.BackColorSelector != BackColorSelector.Unbound)
            {
                writer.WriteAttributeString("backColorSelector", this.BackColorSelector.ToString());
            }
            if (Transition != SlideTransition.PushFromBottom)
            {
                writer.WriteAttributeString("transition", Transition.ToString());
            }

            Xml.Write(writer, "transitionAcceleration", TransitionAcceleration, 0.5);
            Xml.Write(writer, "transitionDuration", TransitionDuration, 1000);
            Xml.Write(writer, "advanceSlideAfter", AdvanceSlideAfter, 5000);
            Xml.Write(writer, "advanceVariance", AdvanceVariance, 3000);

            if (ShouldSerializeElements())
            {
                writer.WriteStartElement("elements");
                foreach (BaseElement element in Elements)
                {
                    element.Save(writer);
                }
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        #endregion

        #region IClonable interface implementation

        /// <summary>
        /// Creates a copy of this <see cref="Slide"/> object.
        /// </summary>
        /// <returns>A new <see cref="Slide"/> object that is a copy of this object.</returns>
        public object Clone()
        {
            // The template link is not copied, so the clone stays detached until it is added to a
            // template. Elements are cloned one by one instead of being shared.
            Slide a = new Slide();
            a._description = _description;
            a._backColor = _backColor;
            a._backColorSelector = _backColorSelector;
            a._transition = _transition;
            a._transitionAcceleration = _transitionAcceleration;
            a._transitionDuration = _transitionDuration;
            a._advanceSlideAfter = _advanceSlideAfter;
            a._advanceVariance = _advanceVariance;
            foreach (BaseElement element in _elements)
            {
                a._elements.Add((BaseElement)element.Clone());
            }
            return a;
        }

        #endregion

        #region IElementCollectionOwner interface implementation

        Template IElementCollectionOwner.GetTemplate()
        {
            return _template;
        }

        ElementCollection IElementCollectionOwner.GetElements()
        {
            return _elements;
        }

        void IElementCollectionOwner.Invalidate()
        {
            Invalidate();
        }

        #endregion

        #endregion

        #region Internals

        /// <summary>
        /// Template to which slide belongs.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Template Template
        {
            get { return _template; }
        }
        internal void SetTemplate(Template template)
        {
            _template = template;
        }

        #endregion

        #region Public

        #region Elements

        /// <summary>
        /// Gets a collection of elements for the current slide.
        /// </summary>
        /// <remarks>The slide may either contain not more than one <see cref="VisualElement"/> (either <see cref="TiledGrid"/> or 
        /// <see cref="TiledGallery"/>) and any number of the <see cref="PictureElement"/>
        /// or <see cref="TextElement"/> elements.</remarks>
        [C1Category("Appearance")]
        [C1Description("Slide.Elements", "The collection of elements within a slide.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(ElementCollectionEditor), typeof(UITypeEditor))]
        public ElementCollection Elements
        {
            get { return _elements; }
        }

        /// <summary>
        /// Determines whether the <see cref="Elements"/> property should be serialized at the design time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeElements()
        {
            return _elements.Count > 0;
        }

        #endregion

        #region Behavior

        /// <summary>
        /// Gets or sets the text description of this slide.
        /// </summary>
        /// <remarks>Usually the text description of a slide is used in conjunction with <see cref="TiledGallery"/> slide show.</remarks>
        [C1Category("Behavior")]
        [C1Description("Slide.Description", "Specifies the description of this slide.")]
        public string Description
        {
            get { return _description; }
            set { _description = value ?? string.Empty; }
        }

        /// <exclude/>
        protected bool ShouldSerializeDescription()
        {
            return Description.Length > 0;
        }

        /// <exclude/>
        public void ResetDescription()
        {
            Description = string.Empty;
        }

        /// <summary>
        /// Gets or sets the background color of this slide.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Slide.BackColor", "Specifies the background color for the slide.")]
        [Localizable(true)]
        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    _backColor = value;
                    // A different selector overrides BackColor, so a change here is only visible,
                    // and only triggers a repaint, when the selector is Unbound.
                    if (_backColorSelector == Win.C1Tile.BackColorSelector.Unbound)
                        Invalidate();
                }
            }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBackColor()
        {
            return !BackColor.IsEmpty;
        }

        /// <exclude/>
        public void ResetBackColor()
        {
            BackColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the backcolor selector to use.
        /// </summary>
        /// <remarks>Specifies which property of a Tile object behaves as the source of background color. BackColorSelector
        /// overrides BackColor value of the Slide object, so even if you have set BackColor property a tile's background color will be determined
        /// according to BackColorSelector property.</remarks>
        [C1Category("Appearance")]
        [C1Description("Slide.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
        [DefaultValue(BackColorSelector.Default)]
        public BackColorSelector BackColorSelector
        {
            get { return _backColorSelector; }
            set
            {
                if (_backColorSelector != value)
                {
                    _backColorSelector = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Transition

        /// <summary>
        /// Gets or sets the transition to this slide.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("Slide.Transition", "Specifies the transition to this slide.")]
        [DefaultValue(SlideTransition.PushFromBottom)]
        public SlideTransition Transition
        {
            get { return _transition; }
            set { _transition = value; }
        }

        /// <summary>
        /// Gets or sets the acceleration (if value is greater than 1.0) or deceleration (if value is less than 1.0) to be applied to 
        /// the transition to this slide.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("Slide.TransitionAcceleration", "Specifies the acceleration (if value > 1.0) or deceleration (if value < 1.0) of the transition.")]
        [DefaultValue(0.5)]
        public double TransitionAcceleration
        {
            get { return _transitionAcceleration; }
            set
            {
                // NaN and infinite values are ignored and the old value is kept. Negative values
                // clamp to 0.
                if (!double.IsInfinity(value) && !double.IsNaN(value))
                {
                    _transitionAcceleration = Math.Max(0.0, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the duration, in milliseconds of the transition to this slide.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("Slide.TransitionDuration", "The lenght of a transition to this slide, in milliseconds.")]
        [DefaultValue(1000)]
        public int TransitionDuration
        {
            get { return _transitionDuration; }
            // The value is clamped to 0 to 1000000 ms. For example, -5 becomes 0 and 2000000
            // becomes 1000000.
            set { _transitionDuration = Math.Max(0, Math.Min(1000000, value)); }
        }

        #endregion

        #region Slide show

        /// <summary>
        /// Gets or sets the duration, in milliseconds, before moving to the next slide.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("Slide.AdvanceSlideAfter", "The duration before moving to the next slide, in milliseconds.")]
        [DefaultValue(5000)]
        public int AdvanceSlideAfter
        {
            get { return _advanceSlideAfter; }
            set { _advanceSlideAfter = Math.Max(0, Math.Min(1000000, value)); }
        }

        /// <summary>
        /// Gets or sets the maximum allowable discrepancy in milliseconds from <see cref="AdvanceSlideAfter"/> with 
        /// the purpose of triggering slide transitions simultaneously on all tiles.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("Slide.AdvanceVariance", "The maximum allowable discrepancy from AdvanceSlideAfter, in milliseconds.")]
        [DefaultValue(3000)]
        public int AdvanceVariance
        {
            get { return _advanceVariance; }
            set { _advanceVariance = Math.Max(0, Math.Min(1000000, value)); }
        }

        #endregion

        #endregion

        #region Internal methods
        internal void Scale(float k)
        {
            foreach (BaseElement element in _elements)
            {
                element.Scale(k);
            }
        }
        #endregion

        #region Helpers

        /// <summary>
        /// This is a no-op while the slide has no template, so property changes on a detached slide
        /// cause no repaint.
        /// </summary>
        void Invalidate()
        {
            if (_template != null)
                _template.InvalidateSlides();
        }

        internal Color GetBackColor(Tile tile)
        {
            // Default asks the tile for its own effective color, Unbound uses this slide's
            // BackColor, and the numbered values pick the matching tile color. An unknown value
            // asserts in debug builds and returns Magenta.
            switch (this.BackColorSelector)
            {
                case Win.C1Tile.BackColorSelector.Default: return tile.GetBackColor(); 
                case Win.C1Tile.BackColorSelector.Unbound: return this.BackColor; 
                case Win.C1Tile.BackColorSelector.BackColor1: return tile.BackColor1;
                case Win.C1Tile.BackColorSelector.BackColor2: return tile.BackColor2;
                case Win.C1Tile.BackColorSelector.BackColor3: return tile.BackColor3;
                case Win.C1Tile.BackColorSelector.BackColor4: return tile.BackColor4;
                case Win.C1Tile.BackColorSelector.BackColor5: return tile.BackColor5;
                default: 
                    Debug.Assert(false, "Unexpected BackcolorSelector: " + this.BackColorSelector);
                    return Color.Magenta; 
            }
        }


        #endregion
    }
}
