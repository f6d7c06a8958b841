/*
 * Element state adapter for a menu host element: changes to its hot and pressed flags are copied
 * to the host's root element, and the host then refreshes its visuals. A left mouse down transfers
 * focus to the host and raises the component's click when the host acts as an input, while hover
 * events and mouse up do nothing.
 */
namespace C1.Win.GaldaZoPanel
{
	using System;
	using C1.Framework;

	internal class HotPressElementAdapter : ElementStateBase
	{
		protected MenuElementBase hostElement;

		internal HotPressElementAdapter( MenuElementBase hostElement )
			: base( hostElement.InputComponent )
		{
			this.hostElement = hostElement;
		}

		/// <summary>
		/// Entering a toggle host clears its inner element's hot flag and refreshes the host's hot
		/// state before the base handler makes this adapter hot.
		/// </summary>
		public override void OnMouseEnter( EventArgs e )
		{
			if( this.hostElement is ToggleHost )
			{
				ToggleHost toggleHost = (ToggleHost)this.hostElement;
				toggleHost.Element.IsHot = false;
				toggleHost.UpdateHotState( toggleHost.ActsAsInput );
			}
			base.OnMouseEnter( e );
		}

		/// <summary>
		/// Hot is kept only when the host is highlighted and acts as an input. Otherwise an
		/// unfocused host loses hot, and a focused toggle host that does not act as an input hands
		/// hot to its inner element; the base handler is not called.
		/// </summary>
		public override void OnMouseLeave( EventArgs e )
		{
			if( !this.hostElement.IsHighlighted || !this.hostElement.ActsAsInput )
			{
				if( !this.hostElement.Focused )
				{
					this.IsHot = false;
					return;
				}
			
				if( this.hostElement is ToggleHost && !this.hostElement.ActsAsInput )
				{
					this.IsHot = false;
					((ToggleHost)this.hostElement).Element.IsHot = true;
				}
			}
		}

		public override void OnMouseEnterHover( EventArgs e )
		{
		}

		public override void OnMouseLeaveHover( EventArgs e )
		{
		}

		public override void OnMouseDown( System.Windows.Forms.MouseEventArgs e )
		{
			if( e.Button == System.Windows.Forms.MouseButtons.Left )
				this.Activate();
		}

		public override void OnMouseUp( System.Windows.Forms.MouseEventArgs e )
		{
		}

		protected override void Activate()
		{
			if( this.CanActivate() )
			{
				this.hostElement.TransferFocus();
				if( this.hostElement.ActsAsInput )
					this.hostElement.InputComponent.RaiseClick( true );
			}
		}

		/// <summary>
		/// Each XOR compares the new flag with the old bit, so only flags that changed reach the
		/// host. For example, an old Pressed bit with IsPressed now false gives false ^ true =
		/// true, and the root element is set to not pressed.
		/// </summary>
		protected override void OnStateChanged( Element.ElementFlags oldFlags )
		{
			if( this.IsPressed ^ ( ( oldFlags & Element.ElementFlags.Pressed ) == Element.ElementFlags.Pressed ) )
			{
				this.hostElement.GetRootElement().IsPressed = this.IsPressed;
				this.hostElement.UpdateTapeState();
			}

			if( this.IsHot ^ ( ( oldFlags & Element.ElementFlags.Hot ) == Element.ElementFlags.Hot ) )
			{
				this.hostElement.GetRootElement().IsHot = this.IsHot;
				this.hostElement.UpdateHotState();
			}
		}
	}
}
