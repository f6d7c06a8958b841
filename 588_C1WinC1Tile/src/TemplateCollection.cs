using System.Collections.ObjectModel;

namespace C1.Win.C1Tile
{
	/// <summary>
	/// Represents a collection of Template objects.
	/// </summary>
	public class TemplateCollection : Collection<Template>
	{
		C1TileControl _owner;

		internal TemplateCollection(C1TileControl owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Gets a Template object in the collection with the specified Template name.
		/// </summary>
		/// <param name="name">The Template name to look for.</param>
		/// <returns>
		/// The Template with the specified Template name or null if there is no Template 
		/// with the specified Template name.
		/// </returns>
		public Template this[string name]
		{
			get
			{
				// Name lookup is ordinal and case-sensitive; with duplicate names the first match
				// wins.
				int index = IndexOf(name);
				return (index >= 0) ? this[index] : null;
			}
		}

		/// <summary>
		/// Determines whether the collection contains a Template with a specified Template name.
		/// </summary>
		/// <param name="name">The Template name to look for.</param>
		/// <returns>true if the collection contains a Template with the specified Template name; otherwise, false</returns>
		public bool Contains(string name)
		{
			// A null name never matches, even a template whose Name is null.
			if (name != null)
			{
				var items = Items;
				for (int i = 0; i < items.Count; i++)
					if (name.Equals(items[i].Name))
						return true;
			}
			return false;
		}

		/// <summary>
		/// Searches for a Template object with a specified name and returns the zero-based 
		/// index of the first occurrence within the entire collection.
		/// </summary>
		/// <param name="name">The Template name to locate in the collection.</param>
		/// <returns>
		/// The zero-based index of the first occurrence of a Template with 
		/// the specified name within the entire collection, if found; otherwise, -1.
		/// </returns>
		public int IndexOf(string name)
		{
			if (name != null)
			{
				var items = Items;
				for (int i = 0; i < items.Count; i++)
					if (name.Equals(items[i].Name))
						return i;
			}
			return -1;
		}

		/// <summary>
		/// Removes a Template with a specified key from the collection.
		/// </summary>
		/// <param name="name">The Template name to look for.</param>
		/// <returns>true if found and removed; otherwise, false</returns>
		public bool Remove(string name)
		{
			int index = IndexOf(name);
			if (index < 0)
				return false;
			// RemoveItem is called directly, so it removes only the first template with this name
			// and does not dispose it.
			RemoveItem(index);
			return true;
		}

		/// <summary>
		/// Removes all Template objects from the collection.
		/// </summary>
		/// <param name="dispose">
		/// Specifies whether to dispose Template objects.
		/// </param>
		/// <remarks>
		/// Use dispose = true to dispose template objects; 
		/// use dispose = false to remove template objects without disposing.
		/// </remarks>
		public void Clear(bool dispose)
		{
			if (dispose)
			{
				// The order matters: tiles are unlinked first so no tile refers to a disposed
				// template, and the list is copied before clearing because disposing may touch the
				// collection.
				int count = Count;
				if (count > 0)
				{
					// First unlink related objects...
					var groups = _owner.Groups;
					for (int i = 0; i < groups.Count; i++)
					{
						var tiles = groups[i].Tiles;
						for (int j = 0; j < tiles.Count; j++)
							tiles[j].Template = null;
					}
					// ...then copy the templates and clear the collection...
					var templates = new Template[count];
					Items.CopyTo(templates, 0);
					base.Clear();
					// ...and then dispose
					for (int i = 0; i < count; i++)
					{
						Template template = templates[i];
						// The owner is cleared before Dispose so the template is already detached
						// from the control while it is disposed.
						template.SetOwner(null);
						template.Dispose();
					}
				}
			}
			else
			{
				// Without dispose, templates stay linked to tiles and keep their owner reference.
				base.Clear();
			}
		}

		#region Collection<Template> Members

		/// <inheritdoc/>
		protected override void InsertItem(int index, Template template)
		{
			// Nulls are rejected because AssignTile dereferences the template.
			if (template == null)
				throw new System.ArgumentNullException("template");
			base.InsertItem(index, template);
			AssignTile(template);
		}
		/// <inheritdoc/>
		protected override void SetItem(int index, Template template)
		{
			if (template == null)
				throw new System.ArgumentNullException("template");
			base.SetItem(index, template);
			AssignTile(template);
		}

		void AssignTile(Template item)
		{
			var owner = item.TileControl;
			// A template owned by another control is reported through ExceptionInUse before
			// ownership is taken.
			if (owner != null && owner != _owner)
				ColorTextConverter.ExceptionInUse(typeof(Template).Name);
			item.SetOwner(_owner);
			// At design time an unsited template is added to the owner's container under a name
			// not already used there.
			if (item.Site == null && _owner.Site != null)
			{
				var container = _owner.Site.Container;
				if (container != null)
					container.Add(item, ColorTextConverter.NotDuplicateName(container, item.StoredName));
			}
		}

		#endregion
	}
}
