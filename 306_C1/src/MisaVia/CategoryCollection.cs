/*
 * Holds schedule categories and fills itself on construction with twenty predefined categories.
 * Each predefined category has a fixed Guid, an index from 0 to 19, and localized text. When the
 * owner is a CategoryStorage, the schedule's culture is used; otherwise CalendarInfo.Culture is
 * used. CategoryList is a list tied to a CategoryCollection owner.
 */
using System;
using System.Collections.Generic;
using System.Text;
using C1.Web.Wijmo.Extenders.Localization;

#pragma warning disable 1591

namespace C1.MisaVia
{
	public class CategoryCollection : BaseCollection<Category>
	{
		private CategoryStorage _storage;
		public CategoryCollection()
			: this(null)
		{
		}

		internal CategoryCollection(object owner)
			: base(null)
		{
			// The "as" cast yields null for any other owner type, which takes the same path as
			// having no owner.
			_storage = owner as CategoryStorage;
			LoadDefaults();
		}

		public void LoadDefaults()
		{
			// Defaults are built before Clear so that GetDefault can still find existing items by
			// Id and keep those instances.
			System.Collections.Generic.List<Category> tmp = GetDefaults();
			this.Clear();
			this.AddRange(tmp.ToArray());
		}

		/// <summary>
		/// Returns a new list without changing membership of the collection, although matching
		/// existing items get their Index and Text overwritten.
		/// </summary>
		public System.Collections.Generic.List<Category> GetDefaults()
		{
			System.Globalization.CultureInfo ci;
			if (_storage == null)
			{
				ci = CalendarInfo.Culture;

			}
			else
			{
				// Requires the storage's ScheduleStorage and its Info to be set.
				ci = _storage.ScheduleStorage.Info.CultureInfo;

			}
			return new System.Collections.Generic.List<Category> {
				GetDefault(new Category(new System.Guid("{F958FC94-4592-416d-8D7A-02D58D729E96}"), 0, C1Localizer.GetString("Business"))),
				GetDefault(new Category(new System.Guid("{DF734D68-F1FE-4702-8ED6-FC97F5449F39}"), 1, C1Localizer.GetString("Competition"))),
				GetDefault(new Category(new System.Guid("{B5E3EB3C-3DA3-429d-B7D7-0134F0F623C0}"), 2, C1Localizer.GetString("Favorites"))),
				GetDefault(new Category(new System.Guid("{9DBE4448-5A10-446a-9AA4-90FCCFC9ED66}"), 3, C1Localizer.GetString("Gifts"))),
				GetDefault(new Category(new System.Guid("{095B80E4-FDB3-44ad-83FF-1B1F0892B1F3}"), 4, C1Localizer.GetString("Goals/Objectives"))),
				GetDefault(new Category(new System.Guid("{9EC4A041-AD4A-47ea-A9E6-86945E14EB15}"), 5, C1Localizer.GetString("Holiday"))),
				GetDefault(new Category(new System.Guid("{AF9B1B04-BF73-46f7-9E64-CA956FF7D8CC}"), 6, C1Localizer.GetString("Holiday Cards"))),
				GetDefault(new Category(new System.Guid("{F687E97A-9570-4b35-821A-011FD6CC69CF}"), 7, C1Localizer.GetString("Hot Contacts"))),
				GetDefault(new Category(new System.Guid("{DFC83FD4-052A-4a56-8532-5C1958F20962}"), 8, C1Localizer.GetString("Ideas"))),
				GetDefault(new Category(new System.Guid("{780A68B2-D156-48b9-AD8A-429BF1DEE602}"), 9, C1Localizer.GetString("International"))),
				GetDefault(new Category(new System.Guid("{0996DC5E-D62F-42af-83FE-7C73177CEDAA}"), 10, C1Localizer.GetString("Key Customer"))),
				GetDefault(new Category(new System.Guid("{2F669DEC-4CA9-45cb-AC0E-7CD9A90658E3}"), 11, C1Localizer.GetString("Miscellanneous"))),
				GetDefault(new Category(new System.Guid("{2A638FEC-2C50-40db-92AE-B6DD365094EC}"), 12, C1Localizer.GetString("Personal"))),
				GetDefault(new Category(new System.Guid("{F1217A0B-43AD-4f44-B11A-637673E71E9D}"), 13, C1Localizer.GetString("Phone Calls"))),
				GetDefault(new Category(new System.Guid("{5274D772-1EBC-43ba-B249-2AA02FE9ADCE}"), 14, C1Localizer.GetString("Status"))),
				GetDefault(new Category(new System.Guid("{79B8A685-EA58-4cd8-AC51-5D87674E004F}"), 15, C1Localizer.GetString("Strategies"))),
				GetDefault(new Category(new System.Guid("{113A6732-1002-4b45-9944-D80252096F38}"), 16, C1Localizer.GetString("Suppliers"))),
				GetDefault(new Category(new System.Guid("{BA2E9460-8F47-45df-BA0A-D3CE9FA20967}"), 17, C1Localizer.GetString("Time & Expenses"))),
				GetDefault(new Category(new System.Guid("{87A9BF82-2024-4c40-8AEA-D9B7E11AF6B5}"), 18, C1Localizer.GetString("VIP"))),
				GetDefault(new Category(new System.Guid("{D5032327-1388-4552-A072-25C67218E938}"), 19, C1Localizer.GetString("Waiting")))
			};
		}

		internal void RefreshDefaults()
		{
			
			if (_storage == null)
			{
				System.Globalization.CultureInfo ci = CalendarInfo.Culture;
			}
			else
			{
				System.Globalization.CultureInfo ci = _storage.ScheduleStorage.Info.CultureInfo;
			}
		}

		/// <summary>
		/// If the collection already holds an item with the same Id, that instance is reused with
		/// the default Index and Text copied in, and its other properties are kept; for example an
		/// existing "Gifts" item at index 7 returns with index 3. Otherwise the new default object
		/// is returned.
		/// </summary>
		private Category GetDefault(Category cat)
		{
			if (this.Contains(cat.Id))
			{
				Category result = this[cat.Id];
				result.Index = cat.Index;
				result.Text = cat.Text;
				return result;
			}
			return cat;
		}
	}

	public class CategoryList :BaseList<Category>
	{
		internal CategoryList(CategoryCollection owner)
			: base(owner)
		{
		}

		internal CategoryList(CategoryList list)
			: base(list)
		{
		}

		internal CategoryCollection Owner
		{
			// Throws InvalidCastException if the base owner is not a CategoryCollection.
			get { return (CategoryCollection)base.Owner; }
		}

		
	}
}
