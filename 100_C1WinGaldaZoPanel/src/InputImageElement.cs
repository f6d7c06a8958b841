/*
 * Shows a component's image through a clickable image child whose style carries the chosen
 * alignment and scaling. Animated images start animating on the first enabled render and advance a
 * frame on each later render, and every frame change invalidates the panel. Animation stops when
 * the image changes, the element is disabled, the component loses its panel, owner or visibility,
 * or ReleaseBrush runs. Both ApplyStyle overloads can size the child to the image's scaled natural
 * size.
 */
namespace C1.Win.GaldaZoPanel
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Framework;

	internal class InputImageElement : IElement
	{
		/// <summary>
		/// The root element, which holds the image, receives clicks and carries the size reported
		/// by the width and height accessors.
		/// </summary>
		private C1.Framework.ImageElement img;
		private InputImageAlignment imageAlignment;
		private InputImageScaling scaling = InputImageScaling.Scale;

		/// <summary>
		/// canAnimate is computed once per image in SetImage; isAnimating tracks whether
		/// OnFrameChanged is registered with ImageAnimator.
		/// </summary>
		private bool canAnimate;
		private bool isAnimating;

		internal InputImageElement( InputImage owner )
			: base( owner )
		{
		}
		
		protected override void CreateChildren()
		{
			base.CreateChildren();
			this.Focusable = false;

			this.img = new ClickableImageElement( this );

			this.Children.Add( this.img );
		}

		internal override void ReleaseBrush()
		{
			if( canAnimate )
				this.StopAnimating();
		}

		internal Image GetImage()
		{
			return this.img.Image;
		}

		/// <summary>
		/// Stops animation while the old image is still set, because StopAnimating unregisters the
		/// image returned by GetImage.
		/// </summary>
		internal void SetImage( Image value )
		{
			if( this.GetImage() != value )
			{
				this.StopAnimating();
				this.canAnimate = value == null ? false : ImageAnimator.CanAnimate( value );

				this.img.Image = value;
				this.InputImage.UpdateInputCoordinates();
			}
		}

		internal InputImageAlignment GetImageAlignment()
		{
			return imageAlignment;
		}

		/// <summary>
		/// Updates the component's alignment as well as the child style.
		/// </summary>
		internal void SetImageAlignment( InputImageAlignment value )
		{
			if( imageAlignment != value )
			{
				imageAlignment = value;
				
				this.InvalidateStyle();
				this.InputImage.UpdateAlignment();
			}
		}

		internal InputImageScaling GetImageScaling()
		{
			return scaling;
		}

		internal void SetImageScaling( InputImageScaling value )
		{
			if( scaling != value )
			{
				scaling = value;
				this.InvalidateStyle();
				this.InputImage.InvalidateInput();
			}
		}

		internal override int GetHeight()
		{
			if( !this.img.AutoHeight )
				return this.img.Height;
			return -1;
		}

		internal override void SetHeight( int value )
		{
			this.img.Height = value;
		}

		internal override int GetWidth()
		{
			if( !this.img.AutoWidth )
				return this.img.Width;
			return -1;
		}

		internal override void SetWidth( int value )
		{
			this.img.Width = value;
		}

		internal override Element GetRootElement()
		{
			return this.img;
		}

		internal override void ApplyStyle( InputPanelStyles s )
		{
			this.ResetStyles();

			var rs = this.InputComponent.Style;
			this.Style = rs.ApplyLayout( this, s.GetXElementStyle( XElementStyles.InputImage ) );

			Image img = this.img.Image;
			InputComponent owner = this.InputComponent;
			// The image is sized only when no element size is set and neither dimension is a fixed
			// size with Spread alignment. For example, Height -1 with Width 200 and horizontal
			// Spread fails the inner test, so the child keeps its size and the scaling fills it.
			if( ( img != null ) && ( owner.ElementHeight < 0 ) && ( owner.ElementWidth < 0 ) )
			{
				// setup width/height of the imageelement if no element width/element height set.
				if( ( owner.Height < 0 ) || ( owner.EffectiveVerticalAlign != InputContentAlignment.Spread ) )
				{
					if( ( owner.Width < 0 ) || ( owner.EffectiveHorizontalAlign != InputContentAlignment.Spread ) )
					{
						// need to update element size
						Size sz = s.ScaleSize( img.Size );
						this.img.Width = sz.Width;
						this.img.Height = sz.Height;
					}
				}
			}

			// Cloned so the shared image style is not changed; the casts rely on the input
			// alignment and scaling enums sharing numeric values with the framework enums.
			Style imgStyle = s.GetXElementStyle( XElementStyles.ImageElement ).Clone();
			imgStyle.ImageAlignment = (ImageAlignment)this.imageAlignment;
			imgStyle.ImageScaling = (ImageScaling)this.scaling;

			this.img.Style = imgStyle;
		}

		/// <summary>
		/// Same sizing and image-style steps as the other overload, with theme core styles in place
		/// of the InputPanelStyles element styles.
		/// </summary>
		internal override void ApplyStyle( InputPanelTheme.ThemeStyleSet s )
		{
			this.ResetStyles();

			var sr = this.InputComponent.Style;
			this.Style = sr.ApplyToAllStates( s.GetCoreStyle( CoreStyles.InputImage ) );
			this.UpdateThemeStyle();

			Image img = this.img.Image;
			InputComponent owner = this.InputComponent;
			if( ( img != null ) && ( owner.ElementHeight < 0 ) && ( owner.ElementWidth < 0 ) )
			{
				// setup width/height of the imageelement
				if( ( owner.Height < 0 ) || ( owner.EffectiveVerticalAlign != InputContentAlignment.Spread ) )
				{
					if( ( owner.Width < 0 ) || ( owner.EffectiveHorizontalAlign != InputContentAlignment.Spread ) )
					{
						// need to update element size
						Size sz = s.ScaleSize( img.Size );
						this.img.Width = sz.Width;
						this.img.Height = sz.Height;
					}
				}
			}

			Style imgStyle = s.GetCoreStyle( CoreStyles.ImageElement ).Clone();
			imgStyle.ImageAlignment = (ImageAlignment)this.imageAlignment;
			imgStyle.ImageScaling = (ImageScaling)this.scaling;

			this.img.Style = imgStyle;
		}

		/// <summary>
		/// Resetting the auto dimensions to -1 before layout lets a newly assigned image be
		/// measured at its own size; the element is then marked clean.
		/// </summary>
		public override void Layout( System.Drawing.Graphics g )
		{
			// reset these values so that when the image is change, it self adjusts to the image size.
			if( this.img.AutoWidth )
			{
				this.img.Width = -1;
			}
			if( this.img.AutoHeight )
			{
				this.img.Height = -1;
			}

			base.Layout( g );

			this.SetDirty( false );
		}

		/// <summary>
		/// SuppressBorderRendering marks preview mode, where no animation runs and a dashed border
		/// is drawn around the image after the base render.
		/// </summary>
		public override void Render( System.Drawing.Graphics g, System.Drawing.Rectangle clipBounds )
		{
			bool isPreview = this.SuppressBorderRendering;
			if( this.canAnimate && !isPreview )
			{
				if(!this.IsEnabled)
                    this.StopAnimating();
				else if(this.isAnimating)
				{
					ImageAnimator.UpdateFrames();
				}
				else
				{
					ImageAnimator.Animate( this.GetImage(), this.OnFrameChanged );
					this.isAnimating = true;
				}
			}
			base.Render( g, clipBounds );

			if( isPreview )
			{
				this.PaintSelectIndicator( g );
			}			
		}

		private InputImage InputImage
		{
			get { return (InputImage)this.InputComponent; }
		}

		private void PaintSelectIndicator( Graphics g )
		{
			// paint the tracker border
			Rectangle bounds = this.img.GetBounds( null );
			// Uses the image child's bounds, so the border outlines the image itself.
			ControlPaint.DrawBorder( g, bounds,  Color.DarkCyan, ButtonBorderStyle.Dashed );
		}

		private void StopAnimating()
		{
			if( this.isAnimating )
			{
				ImageAnimator.StopAnimate( this.GetImage(), this.OnFrameChanged );
				this.isAnimating = false;
			}
		}

		/// <summary>
		/// Stops animation once the panel, owner or visibility is gone; otherwise invalidates the
		/// whole panel control so the next Render shows the next frame.
		/// </summary>
		private void OnFrameChanged( object o, EventArgs e )
		{
			InputComponent owner = this.InputComponent;
			if((owner.InputPanel == null) || owner.IsDisposed || (owner.Owner == null) || (!this.IsVisible))
			{
				this.StopAnimating();
				return;
			}

			((Control)owner.InputPanel).Invalidate( );
		}

		/// <summary>
		/// Hit-testable so clicks land on the image itself and raise the owning component's click.
		/// </summary>
		private class ClickableImageElement : C1.Framework.ImageElement
		{
			private InputImageElement parentImageElement;

			internal ClickableImageElement( InputImageElement parent )
			{
				this.parentImageElement = parent;
				this.HitTestable = true;
			}

			public override void OnClick( System.EventArgs e )
			{
				this.parentImageElement.InputComponent.RaiseClick( true );
			}
		}
	}
}
