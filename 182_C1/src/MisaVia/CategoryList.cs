/*
 * Builds and maintains the twenty built-in categories, each with a fixed Guid, an Index from 0 to
 * 19 and text from C1Localizer with an English fallback. LoadDefaults rebuilds the collection from
 * GetDefaults. GetDefaults passes each template through GetDefault, so a category already held
 * under the same Id is reused with its Index and Text reset, rather than replaced. RefreshDefaults
 * only relocalizes the Text and MenuCaption of defaults that are still present. CategoryList is a
 * typed list view whose Owner is the CategoryCollection it was built over.
 */
using System.Collections.Generic;

namespace C1.MisaVia
{
	#region CategoryCollection

	public class CategoryCollection : BaseCollection<Category>
	{
		#region ** constructors

		public CategoryCollection()
			: this(null)
		{
		}
		/// <summary>
		/// Runs LoadDefaults, so a newly constructed collection already holds the default
		/// categories.
		/// </summary>
		internal CategoryCollection(object owner)
			: base(owner)
		{
			LoadDefaults();
		}

		#endregion

		#region ** public
		// load default categories
		public void LoadDefaults()
		{
			// The defaults must be built before Clear, because GetDefault looks up existing items
			// by Id. Clearing first would make every lookup miss, and the existing Category
			// instances would be replaced by fresh templates.
			List<Category> list = GetDefaults();

			Clear();
			// The list can mix reused instances with new templates. Re-adding a reused instance
			// keeps object references held elsewhere pointing at a member of the collection.
			AddRange(list.ToArray());
		}

		/// <summary>
		/// Returns a new list, but it also changes the collection's own items as a side effect: any
		/// held category whose Id matches a default gets its Index and Text overwritten. For
		/// example, a held Business category renamed by the user has its Text set back to the
		/// localized Business and its Index set to 0, even if the returned list is never used.
		/// </summary>
		public List<Category> GetDefaults()
		{
			// The cast gives null when there is no owner (the public constructor passes null) or
			// when the owner is not a CategoryStorage. The conditional below then avoids
			// dereferencing storage.
			CategoryStorage storage = OwnerInternal as CategoryStorage;

			// get the culture of the storage or the calendar
			System.Globalization.CultureInfo culture = storage != null ? storage.ScheduleStorage.Info.CultureInfo : CalendarInfo.Culture;

			// load the default categories
			List<Category> cats = new List<Category>
				{
					GetDefault(new Category (new System.Guid("{F958FC94-4592-416d-8D7A-02D58D729E96}"), 0, C1.WPF.Localization.C1Localizer.GetString("Categories", "Business", "Business"))),
					GetDefault(new Category (new System.Guid("{DF734D68-F1FE-4702-8ED6-FC97F5449F39}"), 1, C1.WPF.Localization.C1Localizer.GetString("Categories", "Competition", "Competition"))),
					GetDefault(new Category (new System.Guid("{B5E3EB3C-3DA3-429d-B7D7-0134F0F623C0}"), 2, C1.WPF.Localization.C1Localizer.GetString("Categories", "Favorites", "Favorites"))),
					GetDefault(new Category (new System.Guid("{9DBE4448-5A10-446a-9AA4-90FCCFC9ED66}"), 3, C1.WPF.Localization.C1Localizer.GetString("Categories", "Gifts", "Gifts"))),
					GetDefault(new Category (new System.Guid("{095B80E4-FDB3-44ad-83FF-1B1F0892B1F3}"), 4, C1.WPF.Localization.C1Localizer.GetString("Categories", "Goals", "Goals/Objectives"))),
					GetDefault(new Category (new System.Guid("{9EC4A041-AD4A-47ea-A9E6-86945E14EB15}"), 5, C1.WPF.Localization.C1Localizer.GetString("Categories", "Holiday", "Holiday"))),
					GetDefault(new Category (new System.Guid("{AF9B1B04-BF73-46f7-9E64-CA956FF7D8CC}"), 6, C1.WPF.Localization.C1Localizer.GetString("Categories", "HolidayCards", "Holiday Cards"))),
					GetDefault(new Category (new System.Guid("{F687E97A-9570-4b35-821A-011FD6CC69CF}"), 7, C1.WPF.Localization.C1Localizer.GetString("Categories", "HotContacts", "Hot Contacts"))),
					GetDefault(new Category (new System.Guid("{DFC83FD4-052A-4a56-8532-5C1958F20962}"), 8, C1.WPF.Localization.C1Localizer.GetString("Categories", "Ideas", "Ideas"))),
					GetDefault(new Category (new System.Guid("{780A68B2-D156-48b9-AD8A-429BF1DEE602}"), 9, C1.WPF.Localization.C1Localizer.GetString("Categories", "International", "International"))),
					GetDefault(new Category (new System.Guid("{0996DC5E-D62F-42af-83FE-7C73177CEDAA}"), 10, C1.WPF.Localization.C1Localizer.GetString("Categories", "KeyCustomer", "Key Customer"))),
					GetDefault(new Category (new System.Guid("{2F669DEC-4CA9-45cb-AC0E-7CD9A90658E3}"), 11, C1.WPF.Localization.C1Localizer.GetString("Categories", "Miscellanneous", "Miscellaneous"))),
					GetDefault(new Category (new System.Guid("{2A638FEC-2C50-40db-92AE-B6DD365094EC}"), 12, C1.WPF.Localization.C1Localizer.GetString("Categories", "Personal", "Personal"))),
					GetDefault(new Category (new System.Guid("{F1217A0B-43AD-4f44-B11A-637673E71E9D}"), 13, C1.WPF.Localization.C1Localizer.GetString("Categories", "PhoneCalls", "Phone Calls"))),
					GetDefault(new Category (new System.Guid("{5274D772-1EBC-43ba-B249-2AA02FE9ADCE}"), 14, C1.WPF.Localization.C1Localizer.GetString("Categories", "Status", "Status"))),
					GetDefault(new Category (new System.Guid("{79B8A685-EA58-4cd8-AC51-5D87674E004F}"), 15, C1.WPF.Localization.C1Localizer.GetString("Categories", "Strategies", "Strategies"))),
					GetDefault(new Category (new System.Guid("{113A6732-1002-4b45-9944-D80252096F38}"), 16, C1.WPF.Localization.C1Localizer.GetString("Categories", "Suppliers", "Suppliers"))),
					GetDefault(new Category (new System.Guid("{BA2E9460-8F47-45df-BA0A-D3CE9FA20967}"), 17, C1.WPF.Localization.C1Localizer.GetString("Categories", "Time", "Time & Expenses"))),
					GetDefault(new Category (new System.Guid("{87A9BF82-2024-4c40-8AEA-D9B7E11AF6B5}"), 18, C1.WPF.Localization.C1Localizer.GetString("Categories", "VIP", "VIP"))),
					GetDefault(new Category (new System.Guid("{D5032327-1388-4552-A072-25C67218E938}"), 19, C1.WPF.Localization.C1Localizer.GetString("Categories", "Waiting", "Waiting")))
				};

			// The order of the list follows the Index values 0 through 19.
			return cats;
		}

		/// <summary>
		/// Unlike GetDefault, this sets both Text and MenuCaption, and it leaves Index alone. A
		/// default the user has removed is not added back, and categories with other Ids are not
		/// touched.
		/// </summary>
		internal void RefreshDefaults()
		{
			CategoryStorage storage = OwnerInternal as CategoryStorage;

			// get the culture of the storage or the calendar
			System.Globalization.CultureInfo culture = storage != null ? storage.ScheduleStorage.Info.CultureInfo : CalendarInfo.Culture;

			// which categories are already on the list
			Category cat;
			// The indexer returns null when no item has the Id, and the null checks rely on that.
			// Each Guid here must match the one used in GetDefaults, or that category keeps its
			// old text after a refresh.
			cat = this[new System.Guid("{F958FC94-4592-416d-8D7A-02D58D729E96}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "Business", "Business");
			cat = this[new System.Guid("{DF734D68-F1FE-4702-8ED6-FC97F5449F39}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "Competition", "Competition");
			cat = this[new System.Guid("{B5E3EB3C-3DA3-429d-B7D7-0134F0F623C0}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "Favorites", "Favorites");
			cat = this[new System.Guid("{9DBE4448-5A10-446a-9AA4-90FCCFC9ED66}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "Gifts", "Gifts");

            cat = this[new System.Guid("{095B80E4-FDB3-44ad-83FF-1B1F0892B1F3}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "Goals", "Goals/Objectives");
			cat = this[new System.Guid("{9EC4A041-AD4A-47ea-A9E6-86945E14EB15}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "Holiday", "Holiday");
			cat = this[new System.Guid("{AF9B1B04-BF73-46f7-9E64-CA956FF7D8CC}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "HolidayCards", "Holiday Cards");

            cat = this[new System.Guid("{F687E97A-9570-4b35-821A-011FD6CC69CF}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "HotContacts", "Hot Contacts");
			cat = this[new System.Guid("{DFC83FD4-052A-4a56-8532-5C1958F20962}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "Ideas", "Ideas");
			cat = this[new System.Guid("{780A68B2-D156-48b9-AD8A-429BF1DEE602}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "International", "International");
			cat = this[new System.Guid("{0996DC5E-D62F-42af-83FE-7C73177CEDAA}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "KeyCustomer", "Key Customer");

			cat = this[new System.Guid("{2F669DEC-4CA9-45cb-AC0E-7CD9A90658E3}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "Miscellanneous", "Miscellaneous");
			cat = this[new System.Guid("{2A638FEC-2C50-40db-92AE-B6DD365094EC}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "Personal", "Personal");
			cat = this[new System.Guid("{F1217A0B-43AD-4f44-B11A-637673E71E9D}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "PhoneCalls", "Phone Calls");
			cat = this[new System.Guid("{5274D772-1EBC-43ba-B249-2AA02FE9ADCE}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "Status", "Status");
			cat = this[new System.Guid("{79B8A685-EA58-4cd8-AC51-5D87674E004F}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "Strategies", "Strategies");

            cat = this[new System.Guid("{113A6732-1002-4b45-9944-D80252096F38}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "Suppliers", "Suppliers");
			cat = this[new System.Guid("{BA2E9460-8F47-45df-BA0A-D3CE9FA20967}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "Time", "Time & Expenses");
			cat = this[new System.Guid("{87A9BF82-2024-4c40-8AEA-D9B7E11AF6B5}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "VIP", "VIP");
			cat = this[new System.Guid("{D5032327-1388-4552-A072-25C67218E938}")];
			if (cat != null)
				cat.Text = cat.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Categories", "Waiting", "Waiting");
		}

		/// <summary>
		/// When the Id is already held, this returns the stored instance with only Index and Text
		/// copied from the template, so its other properties (such as MenuCaption) keep their
		/// values. Otherwise it returns the template itself.
		/// </summary>
		private Category GetDefault(Category cat)
		{
			if (Contains(cat.Id))
			{
				Category newCat = this[cat.Id];
				newCat.Index = cat.Index;
				newCat.Text = cat.Text;
				return newCat;
			}
			else
				return cat;
		}
		#endregion
	}	
	#endregion

	#region CategoryList

	public class CategoryList : BaseList<Category>
	{
		#region ** constructors

		internal CategoryList(CategoryCollection owner)
			: base(owner)
		{
		}
		/// <summary>
		/// Builds a list from another CategoryList through the base copy constructor.
		/// </summary>
		internal CategoryList(CategoryList list)
			: base(list)
		{
		}
		#endregion

		#region ** properties

		/// <summary>
		/// Hides the base Owner with a typed version. The cast holds for lists built from a
		/// CategoryCollection and throws InvalidCastException if base.Owner is of any other type.
		/// </summary>
		new internal CategoryCollection Owner
		{
			get { return (CategoryCollection)base.Owner; }
		}

		#endregion
	}
	
	#endregion
}
