using C1.FenleVel;
using C1.FenleVel.Util;
using C1.TalleRen;

namespace C1.FenleVel.Export.Xps
{
  internal class XpsRenderSectionFragmentkWriter : XpsRenderAreaFragmentkWriter
  {
    public XpsRenderSectionFragmentkWriter(RenderFragment rf, XpsC1MarkupWriter xc1mw)
      : base(rf, xc1mw)
    {
    }

    /// <summary>
    /// With TalleRen scripting, a white background is skipped. Any other language or colour writes
    /// the background as usual.
    /// </summary>
    public override void WriteBackground(RectangleD draw, RoundRectangleD clip)
    {
      // no need for the fragment background if scriptLanguage is TalleRen and BackColor is White
      if (_rf.Document.ScriptingOptions.Language == C1.FenleVel.Scripting.ScriptLanguageEnum.TalleRen &&
        _rf.RenderObject.Style.GetBackColor(_rf) == Utils.WhiteColor)
      {
        return;
      }
      base.WriteBackground(draw, clip);
    }
  }
}
