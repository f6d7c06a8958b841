/*
 * Event argument types for gauge events: label formatting, pointer value changes, focus drawing,
 * and item mouse and state notifications. The constructors are internal, so only the gauge code
 * creates these objects. Most of them hold the references given at construction.
 * FormatLabelEventArgs gets its numbers later through SetValues, and ItemEventArgs works out its
 * gauge and state flags from the item and its host each time they are read. PointerDragEventArgs
 * derives from ItemMouseEventArgs, so drag events also expose those item state properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Gauge
{
	public class FormatLabelEventArgs : EventArgs
	{
		private C1GaugeDecorator _decorator;
		private double _value;
		private double _scaledValue;
		private string _text;

		internal FormatLabelEventArgs(C1GaugeDecorator decorator)
		{
			this._decorator = decorator;
		}

		/// <summary>
		/// Value, scaled value and text are filled in after construction, so one instance can carry
		/// different label data on each call.
		/// </summary>
		internal void SetValues(double value, double scaledValue, string text)
		{
			this._value = value;
			this._scaledValue = scaledValue;
			this._text = text;
		}

		public C1GaugeDecorator Decorator
		{
			get
			{
				return this._decorator;
			}
		}

		public double Value
		{
			get
			{
				return this._value;
			}
		}

		public double ScaledValue
		{
			get
			{
				return this._scaledValue;
			}
		}

		public string Text
		{
			get
			{
				return this._text;
			}
			set
			{
				// A null assignment is stored as an empty string, so Text can only return null
				// when SetValues passed null.
				if (value == null)
				{
					value = string.Empty;
				}
				this._text = value;
			}
		}
	}

	public class PointerValueChangedEventArgs : EventArgs
	{
		private C1GaugePointer _pointer;

		internal PointerValueChangedEventArgs(C1GaugePointer pointer)
		{
			this._pointer = pointer;
		}

		public C1GaugePointer Pointer
		{
			get
			{
				return this._pointer;
			}
		}
	}

	public class DrawFocusEventArgs : EventArgs
	{
		private Graphics _graphics;
		private Rectangle _focusRectangle;
		private bool _handled;

		internal DrawFocusEventArgs(Graphics graphics, Rectangle focusRectangle)
		{
			this._graphics = graphics;
			this._focusRectangle = focusRectangle;
		}

		public Graphics Graphics
		{
			get
			{
				return this._graphics;
			}
		}

		public Rectangle FocusRectangle
		{
			get
			{
				return this._focusRectangle;
			}
			set
			{
				this._focusRectangle = value;
			}
		}

		public bool Handled
		{
			get
			{
				return this._handled;
			}
			set
			{
				// Starts false; a handler may set it, and may also replace FocusRectangle.
				this._handled = value;
			}
		}
	}

	public class ItemEventArgs : EventArgs
	{
		private object _item;
		private GaugeContainer2 _container;

		internal ItemEventArgs(object item)
		{
			this._item = item;
			// The host is captured once here, so Container, ItemPressed and ItemHot keep using it.
			// The item must implement IGaugeNode, or the cast throws InvalidCastException.
			this._container = ((IGaugeNode)item).GetHost();
		}

		public C1GaugeBase Gauge
		{
			get
			{
				return ((IGaugeNode)this._item).NotifyOwner();
			}
		}

		public C1Gauge Container
		{
			get
			{
				if (this._container == null)
				{
					return null;
				}
				return (C1Gauge)this._container.OwnerObject();
			}
		}

		public object Item
		{
			get
			{
				return this._item;
			}
		}

		public bool ItemEnabled
		{
			get
			{
				// The item must also implement IHitTarget, or this cast throws
				// InvalidCastException.
				return ((IHitTarget)this._item).NotifyOwner();
			}
		}

		public bool ItemPressed
		{
			get
			{
				GaugeContainer2 container = this._container;
				// True only when there is a host whose IsScaling() is true and whose
				// SecondaryStyle() is this very item object (a reference comparison).
				return container != null && container.IsScaling() && container.SecondaryStyle() == this._item;
			}
		}

		public bool ItemHot
		{
			get
			{
				// Compared by reference: true only when the captured host's PrimaryStyle() is this
				// item.
				return this._container != null && this._container.PrimaryStyle() == this._item;
			}
		}
	}

	public class ItemMouseEventArgs : ItemEventArgs
	{
		private MouseEventArgs _mouseArgs;

		internal ItemMouseEventArgs(object item, MouseEventArgs mouseArgs)
			: base(item)
		{
			this._mouseArgs = mouseArgs;
		}

		public MouseButtons Button
		{
			get
			{
				return this._mouseArgs.Button;
			}
		}

		public int Clicks
		{
			get
			{
				return this._mouseArgs.Clicks;
			}
		}

		public Point Location
		{
			get
			{
				return this._mouseArgs.Location;
			}
		}

		public int X
		{
			get
			{
				return this._mouseArgs.X;
			}
		}

		public int Y
		{
			get
			{
				return this._mouseArgs.Y;
			}
		}
	}

	public class PointerDragEventArgs : ItemMouseEventArgs
	{
		private double _newValue;

		internal PointerDragEventArgs(C1GaugePointer pointer, MouseEventArgs mouseArgs, double newValue)
			: base(pointer, mouseArgs)
		{
			this._newValue = newValue;
		}

		public C1GaugePointer Pointer
		{
			get
			{
				// The constructor passed a C1GaugePointer as the item, so this cast back always
				// succeeds.
				return (C1GaugePointer)Item;
			}
		}

		public double NewValue
		{
			get
			{
				return this._newValue;
			}
		}
	}
}
