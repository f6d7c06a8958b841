using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using C1.Util.Design.Floaties;

namespace C1.Win.FenleVel.Design
{
    internal abstract class CustomizableAreaGlyph : DesignerAreaGlyph, IFloatieOwner
    {
        private PopupFloatie _floatie;
        private bool _floatieShow;

        public CustomizableAreaGlyph(FenleVelDesignerBase designer, GlyphManager manager)
            : base(designer, manager)
        {
            // While the manager shows a form the floatie help is off, and it is turned on again
            // after the form hides.
            manager.BeforeShowForm += new EventHandler(manager_BeforeShowForm);
            manager.AfterHideForm += new EventHandler(manager_AfterHideForm);
        }

        protected override void Init()
        {
            base.Init();
            // Built in Init rather than the constructor, and laid out once here before it is ever
            // shown. Subclasses may return null.
            _floatie = MakeFloatie();
			if (_floatie != null)
				_floatie.PerformLayout();
        }

        protected override void OnStateChanged(GlyphStateEnum oldValue, GlyphStateEnum newValue)
        {
            base.OnStateChanged(oldValue, newValue);

            // Losing Active clears the show flag. Any state change while active sets it, but only
            // under the mouse with a valid last area.
            if (!Active)
            {
                this.OnMouseLeave();
            }
            else
            {
                // LastArea is checked against the current areas, which may have been recomputed
                // since the last hit test.
                if (this.UnderMouse && this.HasAreas 
					&& LastArea >= 0 && LastArea < Areas.Length
					)
                    this.OnMouseEnter(Areas[LastArea]);
            }
        }

        /// <summary>
        /// Marks the Floatie window to be shown. 
        /// </summary>
        private void OnMouseEnter(Rectangle area)
        {
            _floatieShow = true;
        }

        /// <summary>
        /// Marks the Floatie window to be hidden.
        /// </summary>
        private void OnMouseLeave()
        {
            _floatieShow = false;
        }

        /// <summary>
        /// Turns off the help on the glyph floatie.
        /// </summary>
        private void manager_BeforeShowForm(object sender, EventArgs e)
        {
			if(Floatie != null)
				Floatie.ShowHelp = false;
        }

        private void manager_AfterHideForm(object sender, EventArgs e)
        {
			if (Floatie != null)
				Floatie.ShowHelp = true;
        }

		protected virtual PopupFloatie MakeFloatie()
		{
			return null;
		}

        // The floatie of the glyph. We should not to confuse it with 
        // floatie owner!
        protected PopupFloatie Floatie
        {
            get { return _floatie; }
        }

        protected virtual Point FloatiePosition
        {
            get
            {
                if (!this.HasAreas || _floatie == null)
                    return Point.Empty;

                // The floatie sits at the top-left of the last hit area, or of area 0 when none
                // was hit or it is no longer among the areas.
                int i = LastArea >= 0 && LastArea < Areas.Length ? LastArea : 0;

                Point pos = Areas[i].Location;
                pos = AdornerWindowToScreen(pos);

                return pos;
            }
        }

        #region IFloatieOwner Members

        Control IFloatieOwner.Control
        {
            get { return this.Manager.Control; }
        }

		Form IFloatieOwner.OwnerForm
		{
			get { return Control.FindForm(); }
		}

        bool IFloatieOwner.ControlSelected
        {
            get { return Manager.Designer.AllowHitTest(null); }
        }

        IDesignerEventService IFloatieOwner.DesignerEventService
        {
            get
            {
                if (Control == null || Control.Site == null)
                    return null;

                return Control.Site.GetService(typeof(IDesignerEventService))
                    as IDesignerEventService;
            }
        }

        // Should the glyph go on showing the floatie?
        bool IFloatieOwner.InsideOwner
        {
            get
            {
                // Once cleared here, the flag is set again only by a state change while active and
                // under the mouse.
                if (!_floatieShow || !Designer.EnableUI)
                {
                    return false;
                }

                // test if the mouse is located outside of this control:
                if (!AdornerWindowToScreen(Bounds).Contains(Cursor.Position))
                    _floatieShow = false;

                return _floatieShow;
            }
        }

		Point IFloatieOwner.Position
		{
			get { return FloatiePosition; }
		}

		protected virtual double FloatieOpacity
		{
			get { return 1d; }
		}
		double IFloatieOwner.Opacity
		{
			get
			{
				return FloatieOpacity;
			}
		}

		void IFloatieOwner.OnFloatieShowing()
		{
			OnFloatieShowing();
		}

		void IFloatieOwner.OnFloatieHidden()
		{
			OnFloatieHidden();
		}

        protected virtual void OnFloatieShowing()
        {
            Manager.ShowingPopupFloatie(this.Floatie); 
        }

        protected virtual void OnFloatieHidden()
        {
            Manager.HiddenPopupFloatie();
        }

		#endregion
	}
}
