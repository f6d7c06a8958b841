/*
 * Extends the flow layout with a loading spinner placed as a decoration view just below the
 * regular content, and defines the header view used for group sections. The layout keeps one
 * shared attributes object that carries a reference back to the layout. When UIKit applies it to
 * the spinner view, that view registers itself with the layout, so ShowActivityIndicator can hide
 * or show the spinner directly before invalidating the layout.
 */
using System;
using System.Linq;
using UIKit;
using CoreGraphics;
using Foundation;
using C1.CollectionView;

namespace C1.iOS.CollectionView
{
    internal class C1ActivityIndicatorCell : UICollectionReusableView
    {
        /// <summary>
        /// The exported initWithFrame: constructor lets UIKit create this view from its registered
        /// class.
        /// </summary>
        [Export("initWithFrame:")]
        public C1ActivityIndicatorCell(CGRect frame) : base(frame)
        {
            ActivityIndicator = new UIActivityIndicatorView();
            ActivityIndicator.Frame = new CGRect(new CGPoint(), frame.Size);
            ActivityIndicator.StartAnimating();
            ActivityIndicator.ActivityIndicatorViewStyle = UIActivityIndicatorViewStyle.Gray;
            AddSubview(ActivityIndicator);
        }

        public UIActivityIndicatorView ActivityIndicator { get; private set; }

        public override void ApplyLayoutAttributes(UICollectionViewLayoutAttributes layoutAttributes)
        {
            base.ApplyLayoutAttributes(layoutAttributes);
            // Resizes the spinner to the frame the layout assigned.
            ActivityIndicator.Frame = new CGRect(new CGPoint(), layoutAttributes.Size);
            if ((layoutAttributes as C1ActivityIndicatorLayoutAttributes)?.Layout is C1CollectionViewFlowLayout layout)
            {
                // Hands this view to the layout so later ShowActivityIndicator changes can set its
                // Hidden flag.
                layout.ActivityIndicatorCell = this;
            }

        }
    }

    internal class C1ActivityIndicatorLayoutAttributes : UICollectionViewLayoutAttributes
    {
        public C1CollectionViewFlowLayout Layout { get; set; }
    }

    internal class C1CollectionViewSourceHeaderCell : UICollectionReusableView
    {
        [Export("initWithFrame:")]
        public C1CollectionViewSourceHeaderCell(CGRect frame) : base(frame)
        {
            Title = new UILabel();
            // The title is inset 4 points on each side of the frame passed at creation.
            Title.Frame = new CGRect(new CGPoint(), frame.Size).Inset(4, 4);
            AddSubview(Title);
        }

        public UILabel Title { get; private set; }
    }

    public class C1CollectionViewFlowLayout : UICollectionViewFlowLayout
    {
        private NSString ActivityIndicatorIdentifier;
        private C1ActivityIndicatorLayoutAttributes _activityIndicatorAttributes;
        internal C1ActivityIndicatorCell ActivityIndicatorCell { get; set; }
        private nfloat ActivityIndicatorHeight;
        private bool _showActivityIndicator;

        public C1CollectionViewFlowLayout()
        {
            ActivityIndicatorIdentifier = new NSString("ActivityIndicator");
            ActivityIndicatorHeight = 50;
            RegisterClassForDecorationView(typeof(C1ActivityIndicatorCell), ActivityIndicatorIdentifier);
            // One attributes instance at index path 0 is reused for every layout pass; only its
            // frame is updated in PrepareLayout.
            _activityIndicatorAttributes = UICollectionViewLayoutAttributes.CreateForDecorationView<C1ActivityIndicatorLayoutAttributes>(ActivityIndicatorIdentifier, NSIndexPath.Create(0));
            _activityIndicatorAttributes.Layout = this;
        }

        public override void PrepareLayout()
        {
            base.PrepareLayout();
            var size = base.CollectionViewContentSize;
            // Places the spinner right under the regular content: a base content size of 320 by
            // 1000 gives a frame at (0, 1000) sized 320 by 50.
            _activityIndicatorAttributes.Frame = new CGRect(new CGPoint(0, size.Height), new CGSize(size.Width, ActivityIndicatorHeight));
        }

        public bool ShowActivityIndicator
        {
            get
            {
                return _showActivityIndicator;
            }

            // Set by C1CollectionViewSource; invalidating the layout makes UIKit ask again for the
            // content size and element attributes, so the extra area appears or disappears.
            internal set
            {
                if (_showActivityIndicator != value)
                {
                    _showActivityIndicator = value;
                    if (ActivityIndicatorCell?.ActivityIndicator is UIActivityIndicatorView activityIndicatorView)
                    {
                        activityIndicatorView.Hidden = !_showActivityIndicator;
                    }
                    InvalidateLayout();
                }
            }
        }

        public override CGSize CollectionViewContentSize
        {
            get
            {
                var size = base.CollectionViewContentSize;
                // Adds the spinner height only while it is shown, so scrolling reaches the spinner
                // area only when it is visible.
                if (ShowActivityIndicator)
                {
                    return new CGSize(size.Width, size.Height + ActivityIndicatorHeight);
                }
                else
                {
                    return size;
                }
            }
        }

        public override UICollectionViewLayoutAttributes[] LayoutAttributesForElementsInRect(CGRect rect)
        {
            // The decoration attributes are returned only when the spinner is on and its frame
            // overlaps the queried rect.
            if (ShowActivityIndicator && rect.IntersectsWith(_activityIndicatorAttributes.Frame))
            {
                return base.LayoutAttributesForElementsInRect(rect).Concat(new UICollectionViewLayoutAttributes[] { _activityIndicatorAttributes }).ToArray();
            }
            return base.LayoutAttributesForElementsInRect(rect);
        }

        public override UICollectionViewLayoutAttributes LayoutAttributesForDecorationView(NSString kind, NSIndexPath indexPath)
        {
            if (kind == ActivityIndicatorIdentifier)
            {
                return _activityIndicatorAttributes;
            }
            return base.LayoutAttributesForDecorationView(kind, indexPath);
        }
    }
}
