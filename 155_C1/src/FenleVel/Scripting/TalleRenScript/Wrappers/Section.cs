/*
 * Wraps a RenderSection for report scripts. Most setters write the section and then mirror the
 * value onto AdditionalSection, which exists only for page headers. When a RenderFragment has been
 * assigned, they also update that rendered fragment, so later changes reach output that is already
 * laid out. The Fields collection is created with this section as its owner.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.TalleRen;
using C1.FenleVel.Import;

namespace C1.FenleVel.Scripting.TalleRenScript.Wrappers
{
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class Section
	{
		private RenderSection			_renderSection;
		private TalleRen				_report;

		private RenderSectionFragment	_renderFragment;

		private FieldCollection			_fields;

		internal Section(RenderSection renderSection, TalleRen report)
		{
			_renderSection	= renderSection;
			_report			= report;
			_fields			= new FieldCollection(this);
		}

		internal RenderSection RenderSection
		{
			get {return _renderSection;		}
		}

		/// <summary>
		/// For a page header, returns the PageHeader of the page layout held in LayoutChangeAfter,
		/// read as LayoutChangeNoBreak. It uses the first copy when the section has copies and the
		/// section itself otherwise. Every other section type gets null.
		/// </summary>
		internal RenderSection AdditionalSection
		{
			get 
			{
                if (_renderSection.Type != SectionTypeEnum.PageHeader)
                    return null;
                if (_renderSection.Copies != null && _renderSection.Copies.Count >= 1)
                    return (RenderSection)((LayoutChangeNoBreak)((RenderSection)_renderSection.Copies[0]).LayoutChangeAfter).PageLayout.PageHeader;
                else
				    return (RenderSection)((LayoutChangeNoBreak)_renderSection.LayoutChangeAfter).PageLayout.PageHeader;
			}
		}

		/// <summary>
		/// Null until assigned from outside; Visible, Height, KeepTogether, ForcePageBreak and
		/// BackColor behave differently once it is set.
		/// </summary>
		internal RenderSectionFragment RenderFragment
		{
			get {return _renderFragment;	}
			set	{_renderFragment = value;	}
		}

		public string Name
		{
			get {return _renderSection.Name;	}
			set
			{
				_renderSection.Name = value;

				RenderSection ars = AdditionalSection;
				if (ars != null)
					ars.Name = value;
			}
		}

		public bool Visible
		{
			get { return _renderSection.Visibility == VisibilityEnum.Visible; }
			set 
			{
				// Hiding collapses the section and its page-header copy, but the fragment is only
				// set to Hidden.
				_renderSection.Visibility = value ? VisibilityEnum.Visible : VisibilityEnum.Collapse;

				RenderSection ars = AdditionalSection;
				if (ars != null)
					ars.Visibility = _renderSection.Visibility;

				if (_renderFragment != null)
					_renderFragment.RenderObject.Visibility = value ? 
						VisibilityEnum.Visible :
						VisibilityEnum.Hidden;
			}
		}

		public SectionTypeEnum Type
		{
			get {return _renderSection.Type;	}
		}

		public FieldCollection Fields
		{
			get {return _fields;	}
		}

		public object Tag
		{
			get { return _renderSection.UserData; }
			set {
					_renderSection.UserData = value;

					RenderSection ars = AdditionalSection;
					if (ars != null)
						ars.UserData = value;
				}
		}

		public TalleRen ParentReport
		{
			get { return _report; }
		}

		public double Height
		{
			get {return _renderSection.Height.Value;	}
			set 
			{
				// Negative heights are clamped to zero twips; for example, -100 becomes 0. The
				// fragment keeps its X, Y and width and takes the new height.
				_renderSection.Height= new Unit(Math.Max(0, value), UnitTypeEnum.Twip);

				RenderSection ars = AdditionalSection;
				if (ars != null)
					ars.Height = _renderSection.Height;

				if (_renderFragment != null)
					_renderFragment.Bounds = new RectangleD(
						_renderFragment.Bounds.X,
						_renderFragment.Bounds.Y,
						_renderFragment.Bounds.Width,
						value);
			}
		}

		public double RenderHeight
		{
			// Zero until a fragment is assigned.
			get	{ return _renderFragment != null ? _renderFragment.Bounds.Height : 0; }
		}

        public bool KeepTogether
        {
            get { return TalleRenImporter.SectionSplitBehaviorToKeepTogether(_renderSection.SplitVertBehavior); }
            set
            {
                // The importer helpers convert between the boolean and the split behavior, and the
                // result is copied onto the copy and the fragment.
                _renderSection.SplitVertBehavior = TalleRenImporter.SectionKeepTogetherToSplitBehavior(value);

                RenderSection ars = AdditionalSection;
                if (ars != null)
                    ars.SplitVertBehavior = _renderSection.SplitVertBehavior;

                if (_renderFragment != null)
                    _renderFragment.RenderObject.SplitVertBehavior = _renderSection.SplitVertBehavior;
            }
        }

		public ForcePageBreakEnum ForcePageBreak
		{
			get	{return TalleRenImporter.LayoutChangeToForcePageBreak(_renderSection.LayoutChangeBefore, _renderSection.LayoutChangeAfter);}
			set
			{
				// Ignored once a fragment exists. Otherwise the layout changes are built from the
				// enum, and the additional section gets clones so the two sections never share one
				// layout-change object.
				if (_renderFragment != null)
					return;

				LayoutChangeBase before;
				LayoutChangeBase after;
			
				TalleRenImporter.ForcePageBreakToLayoutChange(value, out before, out after);

				_renderSection.LayoutChangeBefore = before;
				_renderSection.LayoutChangeAfter = after;

				RenderSection ars = AdditionalSection;
				if (ars != null)
				{
					ars.LayoutChangeBefore = (LayoutChangeBase)before.Clone();
					ars.LayoutChangeAfter = (LayoutChangeBase)after.Clone();
				}
			}
		}

		public bool CanGrow
		{
			get { return _renderSection.CanGrow; }
			set
			{
				_renderSection.CanGrow = value;

				RenderSection ars = AdditionalSection;
				if (ars != null)
					ars.CanGrow = value;
			}
		}

		public bool CanShrink
		{
			get { return _renderSection.CanShrink; }
			set
			{
				_renderSection.CanShrink = value;

				RenderSection ars = AdditionalSection;
				if (ars != null)
					ars.CanShrink = value;
			}
		}

		public bool Repeat
		{
			get
			{
				// True when the parent RenderArea repeats this section as its vertical header.
				RenderArea ra = _renderSection.Parent as RenderArea;
				return ra != null && ra.HeaderVert == _renderSection;
			}
			set
			{
				RenderArea ra = _renderSection.Parent as RenderArea;
				// Setting false clears HeaderVert even if it held a different section.
				if (ra != null)
					ra.HeaderVert = value ? _renderSection : null;

				RenderSection ars = AdditionalSection;
				if (ars != null)
				{
					ra = ars.Parent as RenderArea;
					if (ra != null)
						ra.HeaderVert = value ? ars : null;
				}
			}
		}

		public System.Windows.Media.Color BackColor
		{
			get
			{
				// The style's back color is converted to a WPF color.
				return C1.FenleVel.Utils.ToWpfColor(_renderSection.Style.GetBackColor(null));
			}
			set
			{
				_renderSection.Style.BackColor = C1.FenleVel.Utils.FromWpfColor(value);

				RenderSection ars = AdditionalSection;
				if (ars != null)
					ars.Style.BackColor = C1.FenleVel.Utils.FromWpfColor(value);

				if (_renderFragment != null)
					_renderFragment.RenderObject.Style.BackColor = C1.FenleVel.Utils.FromWpfColor(value);
			}
		}
	}
}
