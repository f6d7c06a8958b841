// Stand-in for C1.Util.DX.Direct2D's effects (net48 side, see C1UtilDX.csproj): an effect takes input images and
// gives an output image that a device context draws (DrawImage). The custom effects are the viewer's recolouring of
// its outline button glyphs (268's pane style): a part of the input bitmap whose black, white and blue are mapped to
// three colours through a GDI+ ColorMatrix, and its mirror for right-to-left layouts.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using GdiBitmap = System.Drawing.Bitmap;

namespace C1.Util.DX.Direct2D
{
    /// <summary>An effect whose output can be drawn.</summary>
    public interface IEffect : IDisposable
    {
        /// <summary>The effect's output image.</summary>
        Image Output { get; }
    }

    /// <summary>The work of a custom effect: its output bitmap made from its inputs.</summary>
    public abstract class CustomEffectBase
    {
        /// <summary>The output from the inputs' bitmaps (a new bitmap that the effect owns).</summary>
        protected internal abstract GdiBitmap Render(IList<GdiBitmap> inputs);
    }

    /// <summary>An effect: inputs, property values, and a custom effect's work that makes the output.</summary>
    public class Effect : Resource, IEffect
    {
        private readonly List<Image> _inputs = new List<Image>();
        private readonly Dictionary<int, object> _values = new Dictionary<int, object>();
        private readonly EffectOutput _output;
        private GdiBitmap _rendered;

        private Effect(CustomEffectBase customEffect)
        {
            CustomEffect = customEffect;
            _output = new EffectOutput(this);
        }

        /// <summary>Registers a custom effect class with the factory and makes one for the context.</summary>
        public static Effect RegisterAndCreateCustom<T>(Factory factory, DeviceContext context) where T : CustomEffectBase, new()
            => new Effect(new T());

        /// <summary>The custom effect's object (its own properties are set there).</summary>
        public CustomEffectBase CustomEffect { get; }

        public int InputCount => _inputs.Count;

        public void SetInput(int index, Image input, bool invalidate)
        {
            while (_inputs.Count <= index) _inputs.Add(null);
            _inputs[index] = input;
            if (invalidate) Invalidate();
        }

        public Image GetInput(int index) => index < _inputs.Count ? _inputs[index] : null;

        public void SetValue(int index, bool value) => SetValue(index, (object)value);
        public void SetValue(int index, float value) => SetValue(index, (object)value);
        public void SetValue(int index, int value) => SetValue(index, (object)value);

        public void SetValue(int index, object value)
        {
            _values[index] = value;
            Invalidate();
        }

        public object GetValue(int index) => _values.TryGetValue(index, out var v) ? v : null;

        /// <summary>Drops the rendered output: it is made again when next drawn.</summary>
        public void Invalidate()
        {
            _rendered?.Dispose();
            _rendered = null;
        }

        public Image Output => _output;

        internal GdiBitmap GetRendered()
        {
            if (_rendered == null)
            {
                var inputs = new List<GdiBitmap>();
                foreach (var i in _inputs)
                    inputs.Add(i?.GetGdiBitmap());
                _rendered = CustomEffect.Render(inputs);
            }
            return _rendered;
        }

        public override void Dispose() { Invalidate(); }

        private sealed class EffectOutput : Image
        {
            private readonly Effect _effect;

            public EffectOutput(Effect effect) { _effect = effect; }

            internal override GdiBitmap GetGdiBitmap() => _effect.GetRendered();

            public override Size2F Size
            {
                get
                {
                    var b = _effect.GetRendered();
                    return new Size2F(b.Width, b.Height);
                }
            }
        }
    }

    /// <summary>The recolouring effect's settings: the part of the input it takes and the colours its channels become.</summary>
    public interface IRecoloringEffect : IEffect
    {
        /// <summary>The part of the input bitmap, in pixels.</summary>
        RectL InputRect { get; set; }

        /// <summary>What black becomes.</summary>
        ColorF ChannelBlack { get; set; }

        /// <summary>What white becomes.</summary>
        ColorF ChannelWhite { get; set; }

        /// <summary>What blue becomes.</summary>
        ColorF ChannelBlue { get; set; }

        /// <summary>The effect that this one's output is (the one created with it).</summary>
        void SetEffect(Effect effect);
    }

    /// <summary>
    /// Recolours a part of a glyph bitmap: a pixel (r, g, b, a) becomes black + (r + g) / 2 * (white - blue) + b * (blue - black)
    /// with its own alpha, so black, white and pure blue pixels take the three channel colours and the shades between
    /// them mix.
    /// </summary>
    public class RecoloringEffect : CustomEffectBase, IRecoloringEffect
    {
        private Effect _effect;

        public RectL InputRect { get; set; }
        public ColorF ChannelBlack { get; set; } = ColorF.Black;
        public ColorF ChannelWhite { get; set; } = ColorF.White;
        public ColorF ChannelBlue { get; set; } = new ColorF(0, 0, 1, 1);

        /// <summary>True to mirror the output left to right.</summary>
        protected virtual bool Flip => false;

        public void SetEffect(Effect effect)
        {
            _effect = effect;
            _effect.Invalidate();
        }

        public Image Output => (_effect ?? throw new InvalidOperationException("SetEffect was not called.")).Output;

        /// <summary>The colour matrix that maps black, white and blue to the channel colours.</summary>
        public ColorMatrix GetColorMatrix()
        {
            ColorF k = ChannelBlack, w = ChannelWhite, u = ChannelBlue;
            float[] rg = { (w.R - u.R) / 2, (w.G - u.G) / 2, (w.B - u.B) / 2 };
            return new ColorMatrix(new[]
            {
                new[] { rg[0], rg[1], rg[2], 0f, 0f },
                new[] { rg[0], rg[1], rg[2], 0f, 0f },
                new[] { u.R - k.R, u.G - k.G, u.B - k.B, 0f, 0f },
                new[] { 0f, 0f, 0f, 1f, 0f },
                new[] { k.R, k.G, k.B, 0f, 1f },
            });
        }

        protected internal override GdiBitmap Render(IList<GdiBitmap> inputs)
        {
            var input = inputs.Count > 0 ? inputs[0] : null;
            if (input == null) throw new InvalidOperationException("The recoloring effect has no input.");
            var r = InputRect;
            if (r.Width <= 0 || r.Height <= 0) r = new RectL(0, 0, input.Width, input.Height);
            var output = new GdiBitmap(r.Width, r.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(output))
            using (var ia = new ImageAttributes())
            {
                ia.SetColorMatrix(GetColorMatrix());
                g.DrawImage(input, new Rectangle(0, 0, r.Width, r.Height), r.Left, r.Top, r.Width, r.Height, GraphicsUnit.Pixel, ia);
            }
            if (Flip)
                for (int y = 0; y < output.Height; y++)
                    for (int x = 0, x2 = output.Width - 1; x < x2; x++, x2--)
                    {
                        var c = output.GetPixel(x, y);
                        output.SetPixel(x, y, output.GetPixel(x2, y));
                        output.SetPixel(x2, y, c);
                    }
            return output;
        }

        public void Dispose() { _effect?.Dispose(); }
    }

    /// <summary>The recolouring effect mirrored left to right (right-to-left layouts).</summary>
    public class RecoloringFlipEffect : RecoloringEffect
    {
        protected override bool Flip => true;
    }
}
