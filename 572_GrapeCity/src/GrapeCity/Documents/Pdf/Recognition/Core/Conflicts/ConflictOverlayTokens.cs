/*
 * Describes one text token that overlaps a set of other tokens, and reports the bounds of all of
 * them as the conflict area.
 */
using System.Collections.Generic;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Recognition.Core.Conflicts
{
  internal class ConflictOverlayTokens : ConflictText
  {
    public readonly TextToken Token;
    public readonly List<TextToken> OverlayWith = new List<TextToken>();

    public ConflictOverlayTokens(TextToken token, IEnumerable<TextToken> overlayWith)
    {
      this.Token = token;
      this.OverlayWith.AddRange(overlayWith);     
    }

    public override IList<Quadrilateral> GetArea()
    {
      // Slot 0 holds Token's bounds, followed by one slot per overlapping token, so two overlaps
      // give an array of three quadrilaterals.
      var r = new Quadrilateral[this.OverlayWith.Count + 1];
      r[0] = this.Token.GetBounds();
      for (int i = 0; i < this.OverlayWith.Count; i++)
      {
        r[i + 1] = this.OverlayWith[i].GetBounds();
      }
      return r;
    }
  }
}
