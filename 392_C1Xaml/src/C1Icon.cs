/*
 * Serves as the base for icon controls: it turns off tab stops and calls the InitializeUI hook
 * each time a template is applied, so subclasses can pick up template parts. It measures to a 40
 * by 40 default that shrinks, keeping its aspect ratio, to fit the space offered.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml
{
    /// <summary>
    /// Base control for icons.
    /// </summary>
    public abstract class C1Icon : Control, IDependencyObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1Icon"/>.
        /// </summary>
        public C1Icon()
        {
            Initialize();
        }

        private void Initialize()
        {
            IsTabStop = false;
        }

        #region Overrides

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Called after base.OnApplyTemplate, so overrides can reach template children with
            // GetTemplateChild.
            InitializeUI();
        }

        protected virtual void InitializeUI()
        {
        }

        protected virtual void FinalizeUI()
        {
        }

        #endregion

        #region measure/arrange handling

        protected static double DEFAULT_WIDTH = 40;
        protected static double DEFAULT_HEIGHT = 40;

        protected override Windows.Foundation.Size MeasureOverride(Windows.Foundation.Size availableSize)
        {
            // availableSize が DEFAULT_WIDTH/HEIGHT 以上（Infinity を含む）の場合は DEFAULT_WIDTH/HEIGHT のサイズを返します。
            // それより小さい場合は、縦横比を保ったまま縮小したサイズを返します。
            double ratioWidth = Math.Min(1, availableSize.Width / DEFAULT_WIDTH);
            double ratioHeight = Math.Min(1, availableSize.Height / DEFAULT_HEIGHT);
            double minimumRatio = Math.Min(ratioWidth, ratioHeight);
            // Example: 20 by 100 available gives ratios 0.5 and 1, so the icon measures 20 by 20;
            // infinite space gives ratio 1 and 40 by 40.
            var targetSize = new Windows.Foundation.Size(DEFAULT_WIDTH * minimumRatio, DEFAULT_HEIGHT * minimumRatio);
            base.MeasureOverride(targetSize);
            return targetSize;
        }

        internal void SetRenderSize(double width, double height)
        {
            // Fixes the size through the Width and Height properties.
            this.Width = width;
            this.Height = height;
        }

        #endregion
    }
}
