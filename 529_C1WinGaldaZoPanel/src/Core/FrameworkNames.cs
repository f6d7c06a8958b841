namespace C1.Win.GaldaZoPanel
{
    // The panel's files name the element engine's alignment, image-scaling and gradient values as a later
    // version of the engine (C1.Framework) calls them; the engine built here (266_C1) has the same values under
    // its own names. These classes join the two inside the panel's namespace: each name stands for the engine's
    // value that does the same.

    /// <summary>The engine's <see cref="C1.Framework.Alignment"/> under the panel's names.</summary>
    internal static class Alignment
    {
        internal const C1.Framework.Alignment NotSet = C1.Framework.Alignment.NotSet;
        internal const C1.Framework.Alignment Near = C1.Framework.Alignment.Near;
        internal const C1.Framework.Alignment Far = C1.Framework.Alignment.Far;
        internal const C1.Framework.Alignment Center = C1.Framework.Alignment.Center;
        internal const C1.Framework.Alignment Spread = C1.Framework.Alignment.Spread;
        // the content fills the cell
        internal const C1.Framework.Alignment Stretch = C1.Framework.Alignment.Spread;
        internal const C1.Framework.Alignment Left = C1.Framework.Alignment.Near;
        internal const C1.Framework.Alignment Top = C1.Framework.Alignment.Near;
        internal const C1.Framework.Alignment Right = C1.Framework.Alignment.Far;
        internal const C1.Framework.Alignment Bottom = C1.Framework.Alignment.Far;
        // the group header's caption, placed along the top border
        internal const C1.Framework.Alignment TopLeft = C1.Framework.Alignment.Near;
        internal const C1.Framework.Alignment TopCenter = C1.Framework.Alignment.Center;
        internal const C1.Framework.Alignment TopRight = C1.Framework.Alignment.Far;
    }

    /// <summary>The engine's <see cref="C1.Framework.ImageScaling"/> under the panel's names.</summary>
    internal static class ImageScaling
    {
        internal const C1.Framework.ImageScaling Clip = C1.Framework.ImageScaling.Clip;
        internal const C1.Framework.ImageScaling Stretch = C1.Framework.ImageScaling.Stretch;
        internal const C1.Framework.ImageScaling Scale = C1.Framework.ImageScaling.Scale;
        internal const C1.Framework.ImageScaling Tile = C1.Framework.ImageScaling.Tile;
        internal const C1.Framework.ImageScaling TileStretch = C1.Framework.ImageScaling.TileStretch;
        internal const C1.Framework.ImageScaling Hide = C1.Framework.ImageScaling.Hide;
        // the image at its own size
        internal const C1.Framework.ImageScaling Size = C1.Framework.ImageScaling.Clip;
        // made smaller, keeping its proportions, when it does not fit
        internal const C1.Framework.ImageScaling ScaleDown = C1.Framework.ImageScaling.Scale;
        // stretched along one direction (the theme's sliced backgrounds)
        internal const C1.Framework.ImageScaling StretchX = C1.Framework.ImageScaling.TileStretchHorizontal;
        internal const C1.Framework.ImageScaling StretchY = C1.Framework.ImageScaling.TileStretchVertical;
    }

    /// <summary>The engine's <see cref="C1.Framework.ImageAlignment"/> under the panel's names.</summary>
    internal static class ImageAlignment
    {
        internal const C1.Framework.ImageAlignment Center = C1.Framework.ImageAlignment.CenterCenter;
        internal const C1.Framework.ImageAlignment CenterCenter = C1.Framework.ImageAlignment.CenterCenter;
        internal const C1.Framework.ImageAlignment LeftCenter = C1.Framework.ImageAlignment.LeftCenter;
        internal const C1.Framework.ImageAlignment RightCenter = C1.Framework.ImageAlignment.RightCenter;
        internal const C1.Framework.ImageAlignment CenterTop = C1.Framework.ImageAlignment.CenterTop;
        internal const C1.Framework.ImageAlignment CenterBottom = C1.Framework.ImageAlignment.CenterBottom;
        internal const C1.Framework.ImageAlignment LeftTop = C1.Framework.ImageAlignment.LeftTop;
    }

    /// <summary>The engine's <see cref="C1.Framework.GradientMode"/> under the panel's names.</summary>
    internal static class GradientMode
    {
        internal const C1.Framework.GradientMode None = C1.Framework.GradientMode.None;
        internal const C1.Framework.GradientMode Horizontal = C1.Framework.GradientMode.Horizontal;
        internal const C1.Framework.GradientMode Vertical = C1.Framework.GradientMode.Vertical;
        internal const C1.Framework.GradientMode Radial = C1.Framework.GradientMode.Radial;
        internal const C1.Framework.GradientMode RadialBackward = C1.Framework.GradientMode.Radial;
    }
}
