// The text recognizer that turns a page's content map (its text tokens, layer by rotation) into the text
// map (lines of run fragments of characters, paragraphs of lines, runs of fragments with equal attributes, and the
// page's text), with the pieces its first-commit files (AcrobatLikeRecognizer/LayerRef.cs, RecognizerCallback.cs)
// name: the token and line references, the clone context and the stages. Written from those callers and from
// RecognizerOptions.Recognize. The rules are this file's own, in the options' terms: tokens whose baselines lie
// within CoefVertLinearization of the line's font height make a line; a gap wider than CoefSpacing of the font size
// between two tokens of a line is a space; a line whose baseline is more than 1.5 line heights below the one before
// starts a new paragraph; lines are separated by CR LF.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CoreLayer = GrapeCity.Documents.Pdf.Recognition.Core.Layer;
using CoreToken = GrapeCity.Documents.Pdf.Recognition.Core.TextToken;
using TM = GrapeCity.Documents.Pdf.Recognition.TextMap;

namespace GrapeCity.Documents.Pdf.Recognition.AcrobatLikeRecognizer
{
    /// <summary>The steps of a recognition, told to a callback after each.</summary>
    internal enum Stage
    {
        Tokens,
        Lines,
        Paragraphs,
        Done,
    }

    /// <summary>A text token as the recognizer works with it.</summary>
    internal class TokenRef
    {
        public CoreToken Token;
        public TokenRefFlags Flags;

        private TokenRef() { }

        public TokenRef(CoreToken token)
        {
            Token = token;
        }

        public float FontSize => Math.Max(Token.Attrs?.FontSizeY ?? 0, 0.001f);

        public TokenRef Clone(Recognizer.CloneContext cc)
        {
            if (cc.TryGet(this, out TokenRef r))
                return r;
            r = new TokenRef { Token = Token, Flags = Flags };
            cc.Add(this, r);
            return r;
        }
    }

    /// <summary>The tokens of one line, left to right.</summary>
    internal class Line : List<TokenRef>
    {
        public float PositionRY;

        public float Height => this.Max(t_ => t_.FontSize);

        public Line Clone(Recognizer.CloneContext cc)
        {
            if (cc.TryGet(this, out Line r))
                return r;
            r = new Line { PositionRY = PositionRY };
            cc.Add(this, r);
            foreach (var t in this)
                r.Add(t.Clone(cc));
            return r;
        }
    }

    internal class Recognizer
    {
        /// <summary>The copies made while a recognition state is cloned, so that shared objects stay shared.</summary>
        internal class CloneContext
        {
            private readonly Dictionary<object, object> _copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

            public bool TryGet<T>(T original, out T copy) where T : class
            {
                bool found = _copies.TryGetValue(original, out object c);
                copy = c as T;
                return found;
            }

            public void Add<T>(T original, T copy) where T : class => _copies[original] = copy;
        }

        public TM.Map Recognize(Page page, Core.ContentMap cm, AcrobatLikeRecognitionOptions options, RecognizerCallback callback)
        {
            var map = new TM.Map(page);
            var text = new StringBuilder();
            foreach (CoreLayer cl in cm.Layers)
            {
                var lr = new LayerRef(cl);
                callback?.Invoke(this, Stage.Tokens);
                BuildLines(lr, options);
                callback?.Invoke(this, Stage.Lines);
                BuildParagraphs(map, lr, new TM.Layer(cl.RotationAngle), options, text);
                callback?.Invoke(this, Stage.Paragraphs);
            }
            map.Text = text.ToString();
            callback?.Invoke(this, Stage.Done);
            return map;
        }

        private static void BuildLines(LayerRef lr, AcrobatLikeRecognitionOptions options)
        {
            Line line = null;
            foreach (var t in lr.Tokens.Where(t_ => t_.Token.Count > 0).OrderBy(t_ => t_.Token.PositionRY).ThenBy(t_ => t_.Token.BoundsR.Left))
            {
                if (line == null || Math.Abs(t.Token.PositionRY - line.PositionRY) > options.CoefVertLinearization * Math.Min(line.Height, t.FontSize))
                {
                    line = new Line { PositionRY = t.Token.PositionRY };
                    lr.Lines.Add(line);
                }
                line.Add(t);
            }
            foreach (var l in lr.Lines)
                l.Sort((a_, b_) => a_.Token.BoundsR.Left.CompareTo(b_.Token.BoundsR.Left));
        }

        private static void BuildParagraphs(TM.Map map, LayerRef lr, TM.Layer layer, AcrobatLikeRecognitionOptions options, StringBuilder text)
        {
            TM.Paragraph para = null;
            Line prev = null;
            foreach (var l in lr.Lines)
            {
                if (text.Length > 0)
                    text.Append("\r\n");
                if (para == null || l.PositionRY - prev.PositionRY > 1.5f * Math.Max(prev.Height, l.Height))
                {
                    para = new TM.Paragraph { Map = map, Layer = layer };
                    map.Paragraphs.Add(para);
                }
                var tl = new TM.Line { Paragraph = para, TextIndex = text.Length };
                TokenRef before = null;
                foreach (var t in l)
                {
                    var tok = t.Token;
                    if (before != null && tok.BoundsR.Left - before.Token.BoundsR.Right > options.CoefSpacing * t.FontSize
                        && text.Length > 0 && text[text.Length - 1] != ' ')
                        text.Append(' ');
                    var f = new TM.RunFragment { Line = tl, PositionRY = tok.PositionRY, BoundsR = tok.BoundsR, Matrix = tok.Matrix };
                    foreach (var item in tok)
                    {
                        string s = item.CharInfo?.Text ?? Util.c_UnknownChar;
                        f.Add(new TM.Char { Index = text.Length, Length = s.Length, WidthR = item.DimensionR });
                        text.Append(s);
                    }
                    // a fragment joins the paragraph's last run when its attributes match
                    var run = para.Runs.Count > 0 ? para.Runs[para.Runs.Count - 1] : null;
                    if (run == null || run.Attrs == null || tok.Attrs == null || !run.Attrs.Equals(tok.Attrs, options.CoefPrecision))
                    {
                        run = new TM.Run { Paragraph = para, Attrs = tok.Attrs };
                        para.Runs.Add(run);
                    }
                    f.Run = run;
                    run.Add(f);
                    tl.Add(f);
                    before = t;
                }
                tl.TextLength = text.Length - tl.TextIndex;
                para.Add(tl);
                map.Add(tl);
                para.UpdatedTextPositions();
                para.TextIndex = para[0].TextIndex;
                para.TextLength = tl.TextIndex + tl.TextLength - para.TextIndex;
                prev = l;
            }
        }
    }
}
