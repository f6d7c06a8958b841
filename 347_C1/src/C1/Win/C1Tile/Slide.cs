using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using C1.Win.C1Tile.Localization;
using System.Collections.Generic;

namespace C1.Win.C1Tile
{
	/// <summary>
	/// Represents a slide displayed by a tile.
	/// </summary>
	[DefaultProperty("Elements")]
	public class Slide : IDisposable, ICloneable, ElementOwner
	{
		string _description = string.Empty;
		Color _backColor = Color.Empty;
		BackColorSelector _backColorSelector;
		SlideTransition _transition = SlideTransition.PushFromBottom;
		double _transitionAcceleration = 0.5;
		int _transitionDuration = 1000;
		int _advanceSlideAfter = 5000;
		int _advanceVariance = 3000;
		ElementCollection _elements;
		Template _template;

		// Instantiates a new Slide class.
		public Slide()
		{
			_elements = new ElementCollection(this);
		}

		#region IDisposable Members

		///<summary>
		/// Releases unmanaged and - optionally - managed resources.
		///</summary>
		public void Dispose()
		{
			// Dispose first takes the slide out of its owning template's slide list, then clears
			// its elements with disposal.
			if (_template != null)
			{
				_template.Slides.Remove(this);
			}
			_elements.Clear(true);
		}

		#endregion

		#region Internal serialization methods

		internal void LoadFromXml(XmlNode reader)
		{
			Description = XmlHelper.ReadString(reader, "description", string.Empty);
			string temp = XmlHelper.ReadString(reader, "backColor", string.Empty);
			if (temp.Length > 0)
			{
				BackColor = TileHelpers.GetColorFromString(temp);
			}
			else
			{
				ResetBackColor();
			}
			temp = XmlHelper.ReadString(reader, "backColorSelector", string.Empty);
			if (temp.Length > 0)
			{
				// Enum.Parse throws on a name that is not a member of the enum, so an unknown
				// selector name stops the load.
				BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), temp);
			}
			else
			{
				BackColorSelector = BackColorSelector.Unbound;
			}
			temp = XmlHelper.ReadString(reader, "transition", string.Empty);
			if (temp.Length > 0)
			{
				Transition = (SlideTransition)Enum.Parse(typeof(SlideTransition), temp);
			}
			else
			{
				Transition = SlideTransition.PushFromBottom;
			}
			// Each fallback value matches the field initializer and the default passed in
			// SaveToXml, so an omitted attribute reads back as the default.
			TransitionAcceleration = XmlHelper.ReadDouble(reader, "transitionAcceleration", 0.5);
			TransitionDuration = XmlHelper.ReadInt32(reader, "transitionDuration", 1000);
			AdvanceSlideAfter = XmlHelper.ReadInt32(reader, "advanceSlideAfter", 5000);
			AdvanceVariance = XmlHelper.ReadInt32(reader, "advanceVariance", 3000);
			// Existing elements are disposed before reading, so loading replaces the contents
			// rather than adding to them.
			Elements.Clear(true);
			XmlHelper.ReadCollection(reader, Elements, "elements");
		}

		internal void SaveToXml(XmlWriter writer)
		{
			writer.WriteStartElement("slide");
			XmlHelper.WriteString(
				writer, 
				"description", 
				Description, 
				string.Empty);
			// Attributes are written only when they differ from their defaults; LoadFromXml
			// restores those defaults when the attributes are missing.
			if (ShouldSerializeBackColor())
			{
				writer.WriteAttributeString("backColor", TileHelpers.GetStringFromColor(BackColor));
			}
			if (BackColorSelector != BackColorSelector.Unbound)
			{
				writer.WriteAttributeString("backColorSelector", BackColorSelector.ToString());
			}
			if (Transition != SlideTransition.PushFromBottom)
			{
				writer.WriteAttributeString("transition", Transition.ToString());
			}
			XmlHelper.WriteDouble(
				writer, 
				"transitionAcceleration", 
				TransitionAcceleration, 
				0.5);
			XmlHelper.WriteInt32(
				writer, 
				"transitionDuration", 
				TransitionDuration, 
				1000);
			XmlHelper.WriteInt32(
				writer, 
				"advanceSlideAfter", 
				AdvanceSlideAfter, 
				5000);
			XmlHelper.WriteInt32(
				writer, 
				"advanceVariance", 
				AdvanceVariance, 
				3000);
			// The elements node is left out entirely when there are no elements.
			if (ShouldSerializeElements())
			{
				writer.WriteStartElement("elements");
				foreach (BaseElement element in Elements)
				{
					element.WriteXml(writer);
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Creates a copy of the current slide.
		/// </summary>
		/// <returns>The cloned slide.</returns>
		public object Clone()
		{
			// The clone is built with its template left null, so it is not attached to any owner
			// until it is added somewhere.
			Slide slide = new Slide();
			slide._description = _description;
			slide._backColor = _backColor;
			// The backing fields are copied directly, which skips the setters and therefore the
			// redraw requests they make.
			slide._backColorSelector = _backColorSelector;
			slide._transition = _transition;
			slide._transitionAcceleration = _transitionAcceleration;
			slide._transitionDuration = _transitionDuration;
			slide._advanceSlideAfter = _advanceSlideAfter;
			slide._advanceVariance = _advanceVariance;
			// Each element is cloned rather than shared, so editing the copy leaves the source
			// slide unchanged.
			foreach (BaseElement element in _elements)
			{
				slide._elements.Add((BaseElement)element.Clone());
			}
			return slide;
		}

		#endregion

		#region ElementOwner Members

		Template ElementOwner.Template
		{
			get
			{
				return _template;
			}
		}

		ElementCollection ElementOwner.Elements
		{
			get
			{
				return _elements;
			}
		}

		void ElementOwner.OnRender()
		{
			OnRender();
		}

		#endregion

		#region Public properties and methods

		/// <summary>
		/// Specifies the template that owns this slide, or null if not added.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Template Template
		{
			get
			{
				return _template;
			}
		}

		internal void SetTemplate(Template value)
		{
			_template = value;
		}

		/// <summary>
		/// An <see cref="ElementCollection"/> containing all elements within this slide.
		/// </summary>
		[C1Description("Slide.Elements", "The collection of elements within a slide.")]
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("C1.Win.C1Tile.Design.ElementCollectionEditor, C1.Win.C1TileControl.4.Design", typeof(UITypeEditor))]
		public ElementCollection Elements
		{
			get 
			{
				return _elements;
			}
		}

		/// <summary>
		/// Indicates whether <see cref="Elements"/> should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted, false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeElements()
		{
			return _elements.Count > 0;
		}

		/// <summary>
		/// Specifies the optional description of this slide.
		/// </summary>
		[C1Description("Slide.Description", "Specifies the description of this slide.")]
		[C1Category("Behavior")]
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				// A null is stored as an empty string, so Description is never null.
				_description = value == null ? string.Empty : value;
			}
		}

		/// <summary>
		/// Indicates whether <see cref="Description"/> should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted, false otherwise.</returns>
		protected bool ShouldSerializeDescription()
		{
			return Description.Length > 0;
		}

		/// <summary>
		/// Resets the <see cref="Description"/> property to its default value.
		/// </summary>
		public void ResetDescription()
		{
			Description = string.Empty;
		}

		/// <summary>
		/// Specifies the background color for the slide.
		/// </summary>
		[Localizable(true)]
		[C1Description("Slide.BackColor", "Specifies the background color for the slide.")]
		[C1Category("Appearance")]
		public Color BackColor
		{
			get
			{
				return _backColor;
			}
			set
			{
				if (_backColor != value)
				{
					_backColor = value;
					// A new BackColor only triggers a redraw when this slide actually uses it
					// (selector Unbound); under other selectors the colour is stored but has no
					// visible effect yet.
					if (_backColorSelector == BackColorSelector.Unbound)
					{
						OnRender();
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether <see cref="BackColor"/> should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted, false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor()
		{
			return !BackColor.IsEmpty;
		}

		/// <summary>
		/// Resets the <see cref="BackColor"/> property to its default value.
		/// </summary>
		public void ResetBackColor()
		{
			BackColor = Color.Empty;
		}

		/// <summary>
		/// Specifies which property of a <see cref="Tile"/> object behaves as the source of background color.
		/// </summary>
		[C1Description("Slide.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
		[DefaultValue(BackColorSelector.Default)]
		[C1Category("Appearance")]
		public BackColorSelector BackColorSelector
		{
			get
			{
				return _backColorSelector;
			}
			set
			{
				if (_backColorSelector != value)
				{
					_backColorSelector = value;
					OnRender();
				}
			}
		}

		/// <summary>
		/// Specifies the transition to this slide.
		/// </summary>
		[C1Description("Slide.Transition", "Specifies the transition to this slide.")]
		[DefaultValue(SlideTransition.PushFromBottom)]
		[C1Category("Behavior")]
		public SlideTransition Transition
		{
			get
			{
				return _transition;
			}
			set
			{
				// Changing Transition does not request a redraw, unlike the colour properties.
				_transition = value;
			}
		}

		/// <summary>
		/// Specifies the acceleration (if value > 1.0) or deceleration (if value &lt; 1.0) of the transition.
		/// </summary>
		[C1Description("Slide.TransitionAcceleration", "Specifies the acceleration (if value > 1.0) or deceleration (if value < 1.0) of the transition.")]
		[DefaultValue(0.5)]
		[C1Category("Behavior")]
		public double TransitionAcceleration
		{
			get
			{
				return _transitionAcceleration;
			}
			set
			{
				// Infinity and NaN are ignored, leaving the previous value; negative values are
				// clamped to 0, e.g. -2.5 becomes 0.
				if (!double.IsInfinity(value) && !double.IsNaN(value))
				{
					_transitionAcceleration = Math.Max(0, value);
				}
			}
		}

		/// <summary>
		/// The lenght of a transition to this slide, in milliseconds.
		/// </summary>
		[C1Description("Slide.TransitionDuration", "The lenght of a transition to this slide, in milliseconds.")]
		[DefaultValue(1000)]
		[C1Category("Behavior")]
		public int TransitionDuration
		{
			get
			{
				return _transitionDuration;
			}
			set
			{
				// Clamped to the range 0 to 1,000,000 ms; for example 2,000,000 becomes 1,000,000
				// and -5 becomes 0.
				_transitionDuration = Math.Max(0, Math.Min(1000000, value));
			}
		}

		/// <summary>
		/// The duration before moving to the next slide, in milliseconds.
		/// </summary>
		[C1Description("Slide.AdvanceSlideAfter", "The duration before moving to the next slide, in milliseconds.")]
		[DefaultValue(5000)]
		[C1Category("Behavior")]
		public int AdvanceSlideAfter
		{
			get
			{
				return _advanceSlideAfter;
			}
			set
			{
				_advanceSlideAfter = Math.Max(0, Math.Min(1000000, value));
			}
		}

		/// <summary>
		/// The maximum allowable discrepancy from <see cref="AdvanceSlideAfter"/>, in milliseconds.
		/// </summary>
		[C1Description("Slide.AdvanceVariance", "The maximum allowable discrepancy from AdvanceSlideAfter, in milliseconds.")]
		[DefaultValue(3000)]
		[C1Category("Behavior")]
		public int AdvanceVariance
		{
			get
			{
				return _advanceVariance;
			}
			set
			{
				// Uses the same 0 to 1,000,000 ms clamp as AdvanceSlideAfter.
				_advanceVariance = Math.Max(0, Math.Min(1000000, value));
			}
		}

		#endregion

		#region Internal methods

		internal void ScaleElements(float factor)
		{
			foreach (BaseElement element in _elements)
			{
				element.Scale(factor);
			}
		}

		#endregion

		#region Private overridables

		void OnRender()
		{
			// A slide that is not attached to a template has nothing to invalidate, so the request
			// is dropped.
			if (_template != null)
			{
				_template.RequestInvalidate();
			}
		}

		#endregion

		#region Internal properties and methods

		internal Color GetEffectiveBackColor(Tile tile)
		{
			switch (BackColorSelector)
			{
				case BackColorSelector.Default:
					return tile.GetBackColor();
				case BackColorSelector.Unbound:
					return BackColor;
				case BackColorSelector.BackColor1:
					return tile.BackColor1;
				case BackColorSelector.BackColor2:
					return tile.BackColor2;
				case BackColorSelector.BackColor3:
					return tile.BackColor3;
				case BackColorSelector.BackColor4:
					return tile.BackColor4;
				case BackColorSelector.BackColor5:
					return tile.BackColor5;
			}
			// Magenta is returned only for a selector value outside the cases above.
			return Color.Magenta;
		}

		#endregion
	}

	/// <summary>
	/// Represents a collection of templates.
	/// </summary>
	public class TemplateCollection : System.Collections.ObjectModel.Collection<Template>
	{
		C1TileControl _owner;

		// Instantiates a new collection connected to the specified C1TileControl.
		internal TemplateCollection(C1TileControl owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Gets the element with the specified name.
		/// </summary>
		/// <param name="name">The name of the collection element to get.</param>
		/// <returns>The element with the specified name, or null if not contained.</returns>
		/// <seealso cref="IndexOf(string)"/>
		public Template this[string name]
		{
			get
			{
				int index = IndexOf(name);
				if (index >= 0)
				{
					return this[index];
				}
				return null;
			}
		}

		/// <summary>
		/// Determines whether the collection contains the specified element.
		/// </summary>
		/// <param name="name">The name of the element to locate in the collection.</param>
		/// <returns>True if the element is in the collection, false otherwise.</returns>
		/// <seealso cref="IndexOf(string)"/>
		public bool Contains(string name)
		{
			if (name != null)
			{
				IList<Template> used = Items;
				for (int i = 0; i < used.Count; i++)
				{
					// Matching uses string.Equals, so it is ordinal and case-sensitive; a null
					// name always returns false.
					if (name.Equals(used[i].Name))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Determines the index of a specific element in the collection.
		/// </summary>
		/// <param name="name">The name of the element to locate in the collection.</param>
		/// <returns>The index of the element if found in the collection; otherwise, -1</returns>
		public int IndexOf(string name)
		{
			if (name != null)
			{
				IList<Template> used = Items;
				for (int i = 0; i < used.Count; i++)
				{
					// The first match wins, so when two templates share a name, IndexOf, the name
					// indexer and Remove(string) all act on the earlier one.
					if (name.Equals(used[i].Name))
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Removes the element with the specified name from the collection.
		/// </summary>
		/// <param name="name">The name of the element to remove from the collection.</param>
		/// <returns>True if item was successfully removed from the collection, false otherwise.</returns>
		/// <seealso cref="IndexOf(string)"/>
		public bool Remove(string name)
		{
			int index = IndexOf(name);
			if (index >= 0)
			{
				// RemoveItem is called directly; this removal path neither disposes the template
				// nor detaches it from its control.
				RemoveItem(index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		/// <param name="dispose">If true, the contained items will be disposed as well.</param>
		public void Clear(bool dispose)
		{
			if (dispose)
			{
				int count = Count;
				if (count > 0)
				{
					// by design, it is not possible to remove a template without removing it from
					// any assigned tile - therefore, all elements are purged first ...
					GroupCollection groups = _owner.Groups;
					// Every tile in every group drops its template reference first, so no tile is
					// left pointing at a template that is about to be disposed.
					for (int index1 = 0; index1 < groups.Count; index1++)
					{
						TileCollection tiles = groups[index1].Tiles;
						for (int index2 = 0; index2 < tiles.Count; index2++)
						{
							tiles[index2].Template = null;
						}
					}
					// ... and then disposed
					Template[] items = (Template[])Array.CreateInstance(typeof(Template), count);
					// The snapshot is taken before Clear() so each template can still be detached
					// and disposed after the list is emptied; disposing while iterating Items
					// would walk a list that is changing.
					Items.CopyTo(items, 0);
					Clear();
					for (int i = 0; i < count; i++)
					{
						Template item = items[i];
						// The link to the control is cut before Dispose so disposal works on a
						// template that is no longer bound to this control.
						item.SetTileControl(null);
						item.Dispose();
					}
				}
			}
			else
			{
				Clear();
			}
		}

		#region Protected overridables

		/// <summary>
		/// Inserts an element into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the item should be inserted.</param>
		/// <param name="template">The Template to insert into the collection.</param>
		protected override void InsertItem(int index, Template template)
		{
			// Null templates are rejected because OnItemAdded dereferences the item.
			if (template == null) 
			{
				throw new ArgumentNullException("template");
			}
			base.InsertItem(index, template);
			OnItemAdded(template);
		}

		/// <summary>
		/// Replaces the element at the specified index of the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="template">The Template to replace the current element with.</param>
		protected override void SetItem(int index, Template template)
		{
			if (template == null) 
			{
				throw new ArgumentNullException("template");
			}
			base.SetItem(index, template);
			// SetItem runs the same ownership and siting steps as an insert; the replaced template
			// is not detached here.
			OnItemAdded(template);
		}

		#endregion

		#region Private helper methods

		void OnItemAdded(Template item)
		{
			C1TileControl tileControl = item.TileControl;
			// A template already bound to a different control is passed to ElementIsOwned;
			// re-adding one already bound to this owner gets through this check.
			if (tileControl != null && (object)tileControl != _owner)
			{
				TileHelpers.ElementIsOwned("Template");
			}
			item.SetTileControl(_owner);
			// In the designer, an unsited template is added to the owner's container under a
			// generated name based on its stored name, so it shows up as a component and is
			// persisted.
			if (item.Site == null && _owner.Site != null)
			{
				IContainer container = _owner.Site.Container;
				if (container != null)
				{
					container.Add(item, TileHelpers.GenerateName(container, item.StoredName));
				}
			}
		}

		#endregion   
	}
}
