// In no part: RenderC1Printable and its fragment, which 019's C1PrintDocument.cs names in its native aliases (86,
// 87) and whose rule 155's Strings carry (RenderC1Printable.Errors.NoIC1Printable): an object that shows a
// component implementing 015's IC1Printable by the picture the component gives (C1PrintableGetImage), over this
// engine's RenderImage (519) and its fragment. Written from those callers.
using System;
using C1.FenleVel.Localization;

namespace C1.FenleVel
{
    /// <summary>Shows an <see cref="IC1Printable"/> object by the image it gives.</summary>
    public class RenderC1Printable : RenderImage
    {
        private object _object;

        public RenderC1Printable()
            : this(null)
        {
        }

        public RenderC1Printable(C1PrintDocument document)
            : base(document)
        {
        }

        public RenderC1Printable(C1PrintDocument document, object printable)
            : this(document)
        {
            Object = printable;
        }

        /// <summary>The object shown: it must implement <see cref="IC1Printable"/>; its image becomes this
        /// object's image.</summary>
        public object Object
        {
            get { return _object; }
            set
            {
                if (value != null && !(value is IC1Printable))
                    throw new ArgumentException(Strings.RenderC1Printable.Errors.NoIC1Printable);
                _object = value;
                Image = value == null ? null : ((IC1Printable)value).C1PrintableGetImage();
            }
        }

        protected override RenderObject CreateSame()
        {
            return new RenderC1Printable(Document);
        }

        internal override RenderFragment CreateFragment()
        {
            RenderFragment frag = new RenderC1PrintableFragment(this);
            InitFragment(frag);
            return frag;
        }
    }

    /// <summary>The part of a RenderC1Printable placed on a page, drawn as an image fragment.</summary>
    public class RenderC1PrintableFragment : RenderImageFragment
    {
        internal RenderC1PrintableFragment()
        {
        }

        internal RenderC1PrintableFragment(RenderObject ro)
            : base(ro)
        {
        }
    }
}
