using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;
using C1.Util.Licensing;

namespace C1.WPF.Tile
{
	/// <summary>
	/// Represents tile with builtin slide animation on tile content change.
	/// </summary>
	[LicenseProvider()]
	[TemplatePart(Name = ContentChangeAnimationUpName, Type = typeof(Storyboard))]
	[TemplatePart(Name = ContentChangeAnimationLeftName, Type = typeof(Storyboard))]
	[TemplatePart(Name = ContentChangeAnimationDownName, Type = typeof(Storyboard))]
	[TemplatePart(Name = ContentChangeAnimationRightName, Type = typeof(Storyboard))]
	public class C1SlideTile : C1Tile
	{
		#region SlideDirection

		internal const string ContentChangeAnimationUpName = "ContentChangeAnimationUp";
		internal const string ContentChangeAnimationLeftName = "ContentChangeAnimationLeft";
		internal const string ContentChangeAnimationDownName = "ContentChangeAnimationDown";
		internal const string ContentChangeAnimationRightName = "ContentChangeAnimationRight";

		/// <summary>
		/// Gets or sets where from new tile content should slide in.
		/// </summary>
		public SlideDirection SlideDirection
		{
			get { return (SlideDirection)GetValue(SlideDirectionProperty); }
			set { SetValue(SlideDirectionProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="SlideDirection"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SlideDirectionProperty =
			DependencyProperty.Register(
				"SlideDirection", typeof(SlideDirection), typeof(C1SlideTile), new PropertyMetadata(SlideDirection.All, OnSlideDirectionChanged));

		private static void OnSlideDirectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((C1SlideTile)d).UpdateContentAnimations();
		}

        private Storyboard _left, _up, _down, _right;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="C1SlideTile"/> class.
		/// </summary>
		public C1SlideTile()
		{
			DefaultStyleKey = typeof(C1SlideTile);
		}

		/// <summary>
		/// Builds the visual tree for the <see cref="C1SlideTile"/> control when a new template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// _root is used without a null check, so the template must contain LayoutRoot.
			_left = _root.TryFindResource(ContentChangeAnimationLeftName) as Storyboard;
			_up = _root.TryFindResource(ContentChangeAnimationUpName) as Storyboard;
			_down = _root.TryFindResource(ContentChangeAnimationDownName) as Storyboard;
			_right = _root.TryFindResource(ContentChangeAnimationRightName) as Storyboard;
            UpdateContentAnimations();
		}

        private void UpdateContentAnimations()
        {
			// Rebuilds the pool from the flags. It also drops prefix-matched storyboards the base
			// added, so only the allowed directions remain.
			_contentChangeAnimations.Clear();
			// SlideDirection is used as a bit set; each flag present adds its storyboard, if the
			// template defines it.
			if ((SlideDirection & C1.WPF.Tile.SlideDirection.Left) != 0 && _left != null)
			{
				_contentChangeAnimations.Add(_left);
			}

			if ((SlideDirection & C1.WPF.Tile.SlideDirection.Up) != 0 && _up != null)
			{
				_contentChangeAnimations.Add(_up);
			}

			if ((SlideDirection & C1.WPF.Tile.SlideDirection.Down) != 0 && _down != null)
			{
				_contentChangeAnimations.Add(_down);
			}

			if ((SlideDirection & C1.WPF.Tile.SlideDirection.Right) != 0 && _right != null)
			{
				_contentChangeAnimations.Add(_right);
			}
        }
	}
}
