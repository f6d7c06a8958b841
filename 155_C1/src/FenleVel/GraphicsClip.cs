// GraphicsClip, in no part: a graphics' clip narrowed to a rectangle for a using block and given back at its end
// (519's TextLayoutBase draws its lines within it). Written from that caller.
using System;
using System.Drawing;

namespace C1.FenleVel
{
    internal struct GraphicsClip : IDisposable
    {
        private Graphics _graphics;
        private Region _saved;

        /// <summary>Narrows <paramref name="graphics"/>' clip to <paramref name="clip"/> where
        /// <paramref name="apply"/> is set (and the rectangle is not empty).</summary>
        public GraphicsClip(Graphics graphics, Rectangle clip, bool apply)
        {
            _graphics = null;
            _saved = null;
            if (graphics != null && apply && !clip.IsEmpty)
            {
                _graphics = graphics;
                _saved = graphics.Clip;
                graphics.SetClip(clip, System.Drawing.Drawing2D.CombineMode.Intersect);
            }
        }

        public void Dispose()
        {
            if (_graphics != null)
            {
                _graphics.Clip = _saved;
                _saved.Dispose();
                _graphics = null;
                _saved = null;
            }
        }
    }
}
