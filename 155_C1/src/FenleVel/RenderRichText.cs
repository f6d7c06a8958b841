// RenderRichText and RenderRichTextFragment, in no part under C1.FenleVel (the classic engine's is
// C1.FenleVelClient's): rich text (RTF) as a render object of the document (018's TalleRen fields make it for their
// RTF text; the HTML, RTF and XLS exporters read its RTF; 019's document names it in its alias table). Its fragments
// lay out, draw and split their part of the text (a first character and a length) through 155's RichTextUtils over
// the C1RichText the object makes. Written from those callers.
using System.Collections.Generic;
using System.Drawing;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    public class RenderRichText : RenderObject, IRichRenderTextObject
    {
        private string _rtf = string.Empty;
        private bool _detectUrls;

        public RenderRichText()
            : this((C1PrintDocument)null)
        {
        }

        public RenderRichText(C1PrintDocument document)
            : base(document)
        {
        }

        /// <summary>The text in RTF (plain text is taken as such).</summary>
        public string Rtf
        {
            get { return _rtf; }
            set { _rtf = value ?? string.Empty; }
        }

        /// <summary>Whether URLs in the text are shown as links.</summary>
        public bool DetectUrls
        {
            get { return _detectUrls; }
            set { _detectUrls = value; }
        }

        bool IRichRenderTextObject.HasRtf
        {
            get { return _rtf.Length > 0; }
        }

        /// <summary>The rich text laid out and drawn: the RTF (plain text made RTF), on a transparent background
        /// unless the document's compatibility options ask for a white one.</summary>
        internal C1RichText CreateC1RichText()
        {
            string rtf = _rtf;
            C1RichText.CheckRtf(ref rtf);
            C1RichText text = new C1RichText();
            text.DetectUrls = _detectUrls;
            if (Document != null)
                text.Transparent = !Document.CompatibilityOptions.WhiteRtfBackground;
            text.SetRtf(rtf);
            return text;
        }

        protected override RenderObject CreateSame()
        {
            return new RenderRichText(Document);
        }

        public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
        {
            base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
            RenderRichText rich = source as RenderRichText;
            if (rich != null)
            {
                _rtf = rich._rtf;
                _detectUrls = rich._detectUrls;
            }
        }

        internal override RenderFragment CreateFragment()
        {
            return new RenderRichTextFragment(this);
        }
    }

    /// <summary>The part of a rich text on a page: its first character and length (-1: to the end, 0: none).</summary>
    public class RenderRichTextFragment : RenderFragment, IRichRenderTextFragment
    {
        private int _firstCharIndex;
        private int _length = -1;

        internal RenderRichTextFragment()
        {
        }

        internal RenderRichTextFragment(RenderObject ro)
            : base(ro)
        {
        }

        public new RenderRichText RenderObject
        {
            get { return (RenderRichText)base.RenderObject; }
        }

        internal int FirstCharIndex
        {
            get { return _firstCharIndex; }
            set { _firstCharIndex = value; }
        }

        internal int Length
        {
            get { return _length; }
            set { _length = value; }
        }

        /// <summary>The index past the fragment's last character (the text's plain length where it runs to the end).</summary>
        internal int LastCharIndex
        {
            get
            {
                if (_length >= 0)
                    return _firstCharIndex + _length;
                using (C1RichText text = RenderObject.CreateC1RichText())
                    return text.TextLength;
            }
        }

        protected override RenderFragment CreateSame()
        {
            return new RenderRichTextFragment();
        }

        public override void AssignFrom(RenderFragment source)
        {
            base.AssignFrom(source);
            RenderRichTextFragment rich = source as RenderRichTextFragment;
            if (rich != null)
            {
                _firstCharIndex = rich._firstCharIndex;
                _length = rich._length;
            }
        }

        protected override SplitParams CreateSplitParams()
        {
            return new TextSplitParams();
        }

        protected internal override void GetContentAutoHeight(double width, ref double height)
        {
            height = RichTextUtils.GetContentAutoHeight(this, width);
        }

        protected override void InternalDraw(Graphics graphics, Rectangle clipRect, Rectangle drawRect, bool renderInputControls, bool renderChildren, bool writeMetafileComments)
        {
            using (GraphicsUtils.GdiDc dc = new GraphicsUtils.GdiDc(graphics, false))
                RichTextUtils.Draw(this, dc, clipRect, drawRect);
        }

        protected override bool FindVertSplitPosContent(SplitParams p)
        {
            return RichTextUtils.FindVertSplitPosContent(this, p);
        }

        protected override void GetVertSplits(List<double> splits)
        {
            RichTextUtils.GetVertSplits(this, splits);
        }

        protected override void SplitVertContent(RenderFragment newFragment, SplitParams p)
        {
            RichTextUtils.SplitVertContent(this, newFragment, p);
        }

        protected override void SplitHorzContent(RenderFragment newFragment, SplitParams p)
        {
            RichTextUtils.SplitHorzContent(this, newFragment, p);
        }

        int IRichRenderTextFragment.FirstCharIndex
        {
            get { return _firstCharIndex; }
            set { _firstCharIndex = value; }
        }

        int IRichRenderTextFragment.Length
        {
            get { return _length; }
            set { _length = value; }
        }

        void IRichRenderTextFragment.BaseSplitHorzContent(RenderFragment rf, SplitParams p)
        {
            base.SplitHorzContent(rf, p);
        }

        void IRichRenderTextFragment.BaseSplitVertContent(RenderFragment rf, SplitParams p)
        {
            base.SplitVertContent(rf, p);
        }

        C1RichText IRichRenderTextFragment.CreateC1RichText()
        {
            return RenderObject.CreateC1RichText();
        }
    }
}
