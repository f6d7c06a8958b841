/*
 * Edits a GDI+ Blend by keeping one Marker per blend point: the marker's Position is its
 * horizontal place and its Factor is its height. Assigning Blend rebuilds the markers through
 * UpdateMarkers. Key presses, mouse drags and double-clicks change the markers, and then
 * UpdateBlend sorts them, rewrites the Blend's arrays and raises BlendChanged. OnMouseDown picks a
 * drag target in _dragPos or _dragFactor, OnMouseMove applies it, and OnMouseUp clears it. Markers
 * at the first and last list index can change factor but can't be moved or deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.C1Sizer.Design
{
	internal class BlendEditor : Control
	{
		// storage
		private Blend _blend;
		private List<Marker> _markers = new List<Marker>();
		private Color _color1 = Color.White;
		private Color _color2 = Color.Black;

		// drag
		private Marker _dragPos, _dragFactor;

		public BlendEditor()
		{
			SetStyle(ControlStyles.Selectable | ControlStyles.OptimizedDoubleBuffer, true);
			// The default blend is three points whose factor peaks at 0.5 and falls to 0 at both
			// ends.
			this.Blend = new Blend() { Factors = new float[] { 0, 1, 0 }, Positions = new float[] { 0, .5f, 1 } };
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Blend Blend
		{
			get { return _blend; }
			set
			{
				if (value != null)
				{
					_blend = value;
				}
				else
				{
					// A null value is replaced by a two-point linear blend, so _blend is never
					// left null by this setter.
					_blend = new Blend();
					_blend.Positions = new float[] { 0, 1 };
					_blend.Factors = new float[] { 0, 1 };
				}

				UpdateMarkers();
				OnBlendChanged(EventArgs.Empty);
			}
		}
		public Color Color1
		{
			get { return _color1; }
			set { _color1 = value; Invalidate(); }
		}
		public Color Color2
		{
			get { return _color2; }
			set { _color2 = value; Invalidate(); }
		}

		public event EventHandler BlendChanged;
		protected virtual void OnBlendChanged(EventArgs e)
		{
			if (BlendChanged != null)
				BlendChanged(this, e);
		}
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
					return true;
				default:
					return base.IsInputKey(keyData);
			}
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// get selected marker, related data
			Marker mk = SelectedMarker;
			if (mk != null)
			{
				int index = _markers.IndexOf(mk);
				// Only interior markers may move or be deleted, so the end points stay in place.
				bool inside = index > 0 && index < _markers.Count - 1;

				// update selected marker
				switch (e.KeyCode)
				{
					case Keys.Up:
						// The Marker setters clamp to [0,1] and round to two decimals, so repeated
						// presses stop at the limits.
						mk.Factor += .05f;
						break;
					case Keys.Down:
						mk.Factor -= .05f;
						break;
					case Keys.Left:
						// Steps of 0.01 keep an interior marker between 0.01 and 0.99 from the
						// keyboard.
						if (inside && mk.Position > .01f)
							mk.Position -= .01f;
						break;
					case Keys.Right:
						if (inside && mk.Position < .99f)
							mk.Position += .01f;
						break;
					case Keys.Delete:
						if (inside)
							_markers.Remove(mk);
						break;
				}

				// update this now
				Invalidate();
				// This runs for any key while a marker is selected; it re-sorts the markers, so a
				// marker stepped past a neighbour changes its index.
				UpdateBlend();
			}

			// done
			base.OnKeyDown(e);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// get rid of any hilited markers, reset dragging targets, focus
				Focus();
				_dragPos = null;
				_dragFactor = null;

				// check if there's a marker in the clicked position
				Rectangle r = ClientRectangle;
				foreach (Marker mk in _markers)
				{
					// The first marker within half a marker width of the click wins; the vertical
					// zone then chooses what gets dragged.
					if (mk.HitTestX(e.X, r))
					{
						// A click in the bottom strip, where the position handles are drawn, drags
						// the position; a click higher up drags the factor.
						if (e.Y >= r.Bottom - Marker.MarkerHeight)
						{
							int index = _markers.IndexOf(mk);
							if (index > 0 && index < _markers.Count - 1)
							{
								_dragPos = mk;
							}
						}
						else
						{
							_dragFactor = mk;
						}
						this.SelectedMarker = mk;
						Invalidate();
						// Applies the drag at once, so the factor jumps to the clicked height
						// without waiting for a move.
						OnMouseMove(e);
						break;
					}
				}
			}
			base.OnMouseDown(e);
		}
		protected override void OnDoubleClick(EventArgs e)
		{
			// create new marker at current mouse position
			Point ptc = this.PointToClient(Control.MousePosition);
			Rectangle r = this.ClientRectangle;
			// Inverts GetClientX and GetClientY: with a client width of 210 and a marker width of
			// 10, x=105 gives (105-5)/200 = 0.5. The Marker constructor clamps both values to
			// [0,1].
			float x = (float)(ptc.X - Marker.MarkerWidth / 2) / (r.Width - Marker.MarkerWidth);
			float y = 1.0f - ((float)ptc.Y / (r.Height - Marker.MarkerHeight));

			// add the new marker
			var nm = new Marker(x, y);
			_markers.Add(nm);

			// hilite it
			this.SelectedMarker = nm;

			// update
			Invalidate();
			UpdateBlend();
			base.OnDoubleClick(e);
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Changes happen only while the mouse is captured and OnMouseDown has chosen a target.
			if (this.Capture && (_dragPos != null || _dragFactor != null))
			{
				Rectangle r = this.ClientRectangle;
				if (_dragPos != null)
				{
					// Keeps the dragged marker 3 pixels inside the handle area: with a width of
					// 200 and a marker width of 10, x stays in [8,192], which maps to positions of
					// about 0.02 to 0.98.
					int xNew = Math.Min(r.Right - Marker.MarkerWidth / 2 - 3, Math.Max(Marker.MarkerWidth / 2 + 3, e.X));
					_dragPos.SetClientX(r, xNew);
				}
				else if (_dragFactor != null)
				{
					_dragFactor.SetClientY(r, e.Y);
				}
				Invalidate();
				UpdateBlend();
			}
			base.OnMouseMove(e);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			_dragPos = null;
			_dragFactor = null;
			base.OnMouseUp(e);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// get graphics, dimensions
			Graphics g = e.Graphics;
			Rectangle r = this.ClientRectangle;
			// The gradient area is inset by half a marker width on each side and leaves the bottom
			// strip free for position handles.
			var rg = new Rectangle(Marker.MarkerWidth / 2, 0, r.Width - Marker.MarkerWidth, r.Height - Marker.MarkerHeight);

			// draw gradient
			using (Brush br = new LinearGradientBrush(r, Color2, Color1, 90.0f))
			{
				g.FillRectangle(br, rg);
			}
			g.DrawRectangle(Pens.Black, rg);

			// draw markers
			foreach (Marker mk in _markers)
			{
				mk.Draw(g, r);
			}
		}

		// ----------------------------------------------------------------------------
		#region ** implementation
		// currently selected marker
		Marker SelectedMarker
		{
			// Selection is a flag on each marker, and the first flagged marker is returned.
			get
			{
				foreach (Marker mk in _markers)
				{
					if (mk.Selected)
						return mk;
				}
				return null;
			}
			set
			{
				foreach (Marker mk in _markers)
				{
					// Setting one marker clears the flag on all others; null deselects every
					// marker.
					mk.Selected = mk == value;
				}
			}
		}

		// update blend to match markers
		void UpdateBlend()
		{
			// sort markers by position
			_markers.Sort();

			// update blend
			_blend.Positions = new float[_markers.Count];
			// New arrays are assigned on every call. After Sort, markers at 0, 0.7 and 0.3 are
			// written as positions 0, 0.3, 0.7.
			_blend.Factors = new float[_markers.Count];
			for (int i = 0; i < _markers.Count; i++)
			{
				_blend.Positions[i] = _markers[i].Position;
				_blend.Factors[i] = _markers[i].Factor;
			}

			// raise event
			this.OnBlendChanged(EventArgs.Empty);
		}
		void UpdateMarkers()
		{
			_markers.Clear();
			if (_blend != null)
			{
				// Expects Factors to be at least as long as Positions.
				for (int i = 0; i < _blend.Positions.Length; i++)
				{
					_markers.Add(new Marker(_blend.Positions[i], _blend.Factors[i]));
				}
			}
			else
			{
				_markers.Add(new Marker(0, 0));
				_markers.Add(new Marker(1, 1));
			}
			Invalidate();
		}
		#endregion
	}
}
