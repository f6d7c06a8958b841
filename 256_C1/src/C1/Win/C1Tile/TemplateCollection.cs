namespace C1.Win.C1Tile
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	/// <summary>
	/// Represents a collection of <see cref="Template"/> objects assigned
	/// to a <see cref="C1TileControl"/> control.
	/// </summary>
	public class TemplateCollection : Collection<Template>
	{
		private C1TileControl _owner;

		internal TemplateCollection(C1TileControl owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Gets a <see cref="Template"/> in this collection with the specified name.
		/// </summary>
		/// <param name="name">A key of the <see cref="Template"/> to locate. Case-sensitive equality.</param>
		/// <returns>A <see cref="Template"/> in this collection with the specified key.</returns>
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
		/// Gets a value indicating whether this collection contains a <see cref="Template"/> 
		/// with the specified key.
		/// </summary>
		/// <param name="name">A key of the <see cref="Template"/> to locate. Case-sensitive equality.</param>
		/// <returns>true if any <see cref="Template"/> in the collection has the specified key; otherwise, false.</returns>
		public bool Contains(string name)
		{
			if (name != null)
			{
				IList<Template> items = Items;
				for (int n = 0; n < items.Count; n++)
				{
					if (name.Equals(items[n].Name))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the index of a <see cref="Template"/> in this collection having the specific name. 
		/// </summary>
		/// <param name="name">An object to locate in the collection.</param>
		/// <returns>The index of the <see cref="Template"/> object with the specific name 
		/// if it is found within the collection; otherwise, -1.</returns>
		public int IndexOf(string name)
		{
			if (name != null)
			{
				IList<Template> items = Items;
				for (int n = 0; n < items.Count; n++)
				{
					if (name.Equals(items[n].Name))
					{
						return n;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Remove a template with the specified name.
		/// </summary>
		/// <param name="name">A key of the <see cref="Template"/> to find. Case-sensitive equality.</param>
		/// <returns>True if the template has been removed successfully or false
		/// if the template has not been found in the collection.</returns>
		public bool Remove(string name)
		{
			int index = IndexOf(name);
			if (index < 0)
			{
				return false;
			}
			RemoveItem(index);
			return true;
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		/// <param name="dispose">true to call <see cref="Template.Dispose()"/> for all the removed templates;
		/// otherwise false.</param>
		public void Clear(bool dispose)
		{
			if (dispose)
			{
				// Tiles are detached from their templates before the templates are disposed, so no
				// tile keeps a reference to a disposed template.
				int count = Count;
				if (count > 0)
				{
					GroupCollection groups = _owner.Groups;
					for (int n = 0; n < groups.Count; n++)
					{
						TileCollection tiles = groups[n].Tiles;
						for (int k = 0; k < tiles.Count; k++)
						{
							tiles[k].Template = null;
						}
					}

					// The items are copied out first because base.Clear() empties the list that
					// the dispose loop would otherwise read.
					Template[] templates = new Template[count];
					Items.CopyTo(templates, 0);
					base.Clear();

					for (int n = 0; n < count; n++)
					{
						Template template = templates[n];
						// The owner is cleared before Dispose so the template no longer counts as
						// belonging to this control while it is torn down.
						template.SetOwner(null);
						template.Dispose();
					}
				}
			}
			else
			{
				// Without dispose, templates keep their owner and tiles keep their template
				// references.
				base.Clear();
			}
		}

		/// <summary>
		/// Inserts a template to the collection.
		/// </summary>
		protected override void InsertItem(int index, Template template)
		{
			if (template == null)
			{
				throw new ArgumentNullException("template");
			}

			base.InsertItem(index, template);
			SetupTemplate(template);
		}

		protected override void SetItem(int index, Template template)
		{
			if (template == null)
			{
				throw new ArgumentNullException("template");
			}

			base.SetItem(index, template);
			SetupTemplate(template);
		}

		/// <summary>
		/// Runs after the item is stored. A template owned by a different control makes this throw,
		/// but by then the item is already in the list.
		/// </summary>
		private void SetupTemplate(Template template)
		{
			C1TileControl owner = template.TileControl;
			if (owner != null && !ReferenceEquals(owner, _owner))
			{
				TileHelpers.ThrowAlreadyAdded("Template");
			}

			template.SetOwner(_owner);

			// At design time a template without a site is added to the owner's container under a
			// unique name, so the designer can serialize it.
			if (template.Site == null && _owner.Site != null)
			{
				System.ComponentModel.IContainer container = _owner.Site.Container;
				if (container != null)
				{
					container.Add(template, TileHelpers.MakeUniqueName(container, template.OriginalName));
				}
			}
		}
	}
}
