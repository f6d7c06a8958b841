/*
 * Wraps a Core.Layer with one TokenRef per layer token, in order, plus a Lines list the
 * constructor leaves empty; Clone deep-copies both lists through a CloneContext.
 */
using System.Collections.Generic;

namespace GrapeCity.Documents.Pdf.Recognition.AcrobatLikeRecognizer
{
	internal class LayerRef
	{
		public Core.Layer Layer;
		public readonly List<TokenRef> Tokens = new List<TokenRef>();
		public readonly List<Line> Lines = new List<Line>();
		private LayerRef() { }
		public LayerRef(Core.Layer layer)
		{
			this.Layer = layer;
			foreach (Core.TextToken tt in layer.Tokens)
				Tokens.Add(new TokenRef(tt));
		}
		public LayerRef Clone(Recognizer.CloneContext cc)
		{
			if (cc.TryGet(this, out LayerRef r))
				return r;
			r = new LayerRef();
			r.Layer = Layer;
			// Registered before the children are cloned, so any clone path that leads back here
			// returns r.
			cc.Add(this, r);
			foreach (TokenRef item in Tokens)
				r.Tokens.Add(item.Clone(cc));
			foreach (Line line in Lines)
				r.Lines.Add(line.Clone(cc));
			return r;
		}
	}
}
