/*
 * Limits a tile's content-change animations to the slide directions chosen in SlideDirection.
 * OnApplyTemplate looks up four named storyboards from the template. UpdateContentAnimations,
 * which also runs whenever SlideDirection changes, rebuilds the inherited _contentChangeAnimations
 * list from them. AnimateTileContent in C1Tile then plays one entry of that list at random.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace C1.Silverlight.Tile
{
	[TemplatePart(Name = ContentChangeAnimationUpName, Type = typeof(Storyboard))]
	[TemplatePart(Name = ContentChangeAnimationLeftName, Type = typeof(Storyboard))]
	[TemplatePart(Name = ContentChangeAnimationDownName, Type = typeof(Storyboard))]
	[TemplatePart(Name = ContentChangeAnimationRightName, Type = typeof(Storyboard))]
	public class C1SlideTile : C1Tile
	{
		internal const string ContentChangeAnimationUpName = "ContentChangeAnimationUp";
		internal const string ContentChangeAnimationLeftName = "ContentChangeAnimationLeft";
		internal const string ContentChangeAnimationDownName = "ContentChangeAnimationDown";
		internal const string ContentChangeAnimationRightName = "ContentChangeAnimationRight";

		#region dependency properties (SlideDirection)
		public SlideDirection SlideDirection
		{
			get { return (SlideDirection)GetValue(SlideDirectionProperty); }
			set { SetValue(SlideDirectionProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="SlideDirection"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SlideDirectionProperty =
			DependencyProperty.Register
				(
					"SlideDirection",
					typeof(SlideDirection),
					typeof(C1SlideTile),
					new PropertyMetadata(
					  SlideDirection.All, OnSlideDirectionChanged
					  )
				  );

		private static void OnSlideDirectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((C1SlideTile)d).UpdateContentAnimations();
		}

		#endregion

		public C1SlideTile()
		{
			DefaultStyleKey = typeof(C1SlideTile);
		}

		/// <summary>
		/// These stay null until OnApplyTemplate, and stay null if the template lacks that
		/// storyboard, so changing SlideDirection before the template is applied leaves the
		/// animation list empty.
		/// </summary>
		private Storyboard _left;
		private Storyboard _up;
		private Storyboard _down;
		private Storyboard _right;

		public override void OnApplyTemplate()
		{
			// This must run before UpdateContentAnimations: the base call fills
			// _contentChangeAnimations from the root resources, and the Clear that follows
			// replaces those entries with only the direction storyboards.
			base.OnApplyTemplate();
			_left = GetTemplateChild(ContentChangeAnimationLeftName) as Storyboard;
			_up = GetTemplateChild(ContentChangeAnimationUpName) as Storyboard;
			_down = GetTemplateChild(ContentChangeAnimationDownName) as Storyboard;
			_right = GetTemplateChild(ContentChangeAnimationRightName) as Storyboard;
			UpdateContentAnimations();
		}

		private void UpdateContentAnimations()
		{
			_contentChangeAnimations.Clear();
			// SlideDirection is tested as bit flags; for example Left | Right adds only _left and
			// _right, so each content change plays one of those two at random.
			if ((SlideDirection & Tile.SlideDirection.Left) != 0)
				if (_left != null) _contentChangeAnimations.Add(_left);
			if ((SlideDirection & Tile.SlideDirection.Up) != 0)
				if (_up != null) _contentChangeAnimations.Add(_up);
			if ((SlideDirection & Tile.SlideDirection.Down) != 0)
				if (_down != null) _contentChangeAnimations.Add(_down);
			if ((SlideDirection & Tile.SlideDirection.Right) != 0)
				if (_right != null) _contentChangeAnimations.Add(_right);
		}
	}
}
