/*
 * Keeps a collection of categories seeded with twenty defaults, each with a fixed Guid, an index
 * from 0 to 19 and a name looked up for a culture. The constructor calls LoadDefaults, which asks
 * GetDefaults for the default list and then replaces the collection's contents with it.
 * GetDefaults passes each default through GetDefault, so a category already held under the same id
 * is reused and updated instead of duplicated. The culture comes from the owning storage when the
 * owner is a CategoryStorage, and from CalendarInfo.Culture otherwise. RefreshDefaults re-applies
 * names to the defaults still present, and CategoryList exposes its owner typed as
 * CategoryCollection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;


namespace C1.MisaVia
{
	/// <summary>
	/// Represents a collection of the <see cref="Category"/> objects.
	/// </summary>
	public class CategoryCollection :
		BaseCollection<Category>
	{
		#region ** initialization

		/// <summary>
		/// Создает экземпляр типа <see cref="CategoryCollection"/>.
		/// </summary>
		public CategoryCollection()
			: this( null )
		{
		}
		/// <summary>
		/// The owner decides the culture later: the public constructor passes null, so culture
		/// lookups fall back to CalendarInfo.Culture.
		/// </summary>
		internal CategoryCollection(object owner) :
			base(owner)
		{
			// Seeding happens during construction, when the collection is still empty, so
			// GetDefault finds no existing ids and all twenty default objects are new.
			LoadDefaults();
		}
		#endregion
		#region ** methods

		/// <summary>
		/// Remove all categories and loads default set of categories.
		/// </summary>
		public void LoadDefaults()
		{
			// The defaults are built before Clear because GetDefault looks up existing items by
			// id; clearing first would make every lookup miss and replace held categories with new
			// objects.
			List<Category> catList = GetDefaults();
			Clear();
			// Re-adding the reused objects keeps outside references to an existing default
			// pointing at the same instance, now carrying its default Index and Text.
			AddRange(catList.ToArray());
		}
		/// <summary>
		/// Retrieves a list of default categories, without adding them to the storage.
		/// </summary>
		/// <returns>List of default categories.</returns>
		public List<Category> GetDefaults()
		{
			// The cast yields null when the owner is null or any other type, which selects the
			// CalendarInfo.Culture branch below.
			CategoryStorage categoryStorage = OwnerInternal as CategoryStorage;
			// The storage path casts ScheduleStorage to MisaViaStorage and throws
			// InvalidCastException if it is another type.
			CultureInfo ci = categoryStorage == null ? CalendarInfo.Culture : ((MisaViaStorage)categoryStorage.ScheduleStorage).Info.CultureInfo;
			// The Guids are the stable identity of each default and must match those in
			// RefreshDefaults. Although nothing is added here, existing categories with these ids
			// get their Index and Text changed in place by GetDefault.
			return new List<Category>(new Category[]{
					GetDefault(new Category(new Guid("{F958FC94-4592-416d-8D7A-02D58D729E96}"), 0, C1.Win.MisaVia.Localization.Strings.Categories.Item("Business", ci))),
					GetDefault(new Category(new Guid("{DF734D68-F1FE-4702-8ED6-FC97F5449F39}"), 1, C1.Win.MisaVia.Localization.Strings.Categories.Item("Competition", ci))),
					GetDefault(new Category(new Guid("{B5E3EB3C-3DA3-429d-B7D7-0134F0F623C0}"), 2, C1.Win.MisaVia.Localization.Strings.Categories.Item("Favorites", ci))),
					GetDefault(new Category(new Guid("{9DBE4448-5A10-446a-9AA4-90FCCFC9ED66}"), 3, C1.Win.MisaVia.Localization.Strings.Categories.Item("Gifts", ci))),
					GetDefault(new Category(new Guid("{095B80E4-FDB3-44ad-83FF-1B1F0892B1F3}"), 4, C1.Win.MisaVia.Localization.Strings.Categories.Item("Goals", ci))),
					GetDefault(new Category(new Guid("{9EC4A041-AD4A-47ea-A9E6-86945E14EB15}"), 5, C1.Win.MisaVia.Localization.Strings.Categories.Item("Holiday", ci))),
					GetDefault(new Category(new Guid("{AF9B1B04-BF73-46f7-9E64-CA956FF7D8CC}"), 6, C1.Win.MisaVia.Localization.Strings.Categories.Item("HolidayCards", ci))),
					GetDefault(new Category(new Guid("{F687E97A-9570-4b35-821A-011FD6CC69CF}"), 7, C1.Win.MisaVia.Localization.Strings.Categories.Item("HotContacts", ci))),
					GetDefault(new Category(new Guid("{DFC83FD4-052A-4a56-8532-5C1958F20962}"), 8, C1.Win.MisaVia.Localization.Strings.Categories.Item("Ideas", ci))),
					GetDefault(new Category(new Guid("{780A68B2-D156-48b9-AD8A-429BF1DEE602}"), 9, C1.Win.MisaVia.Localization.Strings.Categories.Item("International", ci))),
					GetDefault(new Category(new Guid("{0996DC5E-D62F-42af-83FE-7C73177CEDAA}"), 10, C1.Win.MisaVia.Localization.Strings.Categories.Item("KeyCustomer", ci))),
					GetDefault(new Category(new Guid("{2F669DEC-4CA9-45cb-AC0E-7CD9A90658E3}"), 11, C1.Win.MisaVia.Localization.Strings.Categories.Item("Miscellanneous", ci))),
					GetDefault(new Category(new Guid("{2A638FEC-2C50-40db-92AE-B6DD365094EC}"), 12, C1.Win.MisaVia.Localization.Strings.Categories.Item("Personal", ci))),
					GetDefault(new Category(new Guid("{F1217A0B-43AD-4f44-B11A-637673E71E9D}"), 13, C1.Win.MisaVia.Localization.Strings.Categories.Item("PhoneCalls", ci))),
					GetDefault(new Category(new Guid("{5274D772-1EBC-43ba-B249-2AA02FE9ADCE}"), 14, C1.Win.MisaVia.Localization.Strings.Categories.Item("Status", ci))),
					GetDefault(new Category(new Guid("{79B8A685-EA58-4cd8-AC51-5D87674E004F}"), 15, C1.Win.MisaVia.Localization.Strings.Categories.Item("Strategies", ci))),
					GetDefault(new Category(new Guid("{113A6732-1002-4b45-9944-D80252096F38}"), 16, C1.Win.MisaVia.Localization.Strings.Categories.Item("Suppliers", ci))),
					GetDefault(new Category(new Guid("{BA2E9460-8F47-45df-BA0A-D3CE9FA20967}"), 17, C1.Win.MisaVia.Localization.Strings.Categories.Item("Time", ci))),
					GetDefault(new Category(new Guid("{87A9BF82-2024-4c40-8AEA-D9B7E11AF6B5}"), 18, C1.Win.MisaVia.Localization.Strings.Categories.Item("VIP", ci))),
					GetDefault(new Category(new Guid("{D5032327-1388-4552-A072-25C67218E938}"), 19, C1.Win.MisaVia.Localization.Strings.Categories.Item("Waiting", ci)))
				});
		
		}

		/// <summary>
		/// Re-applies names for the current culture to defaults still in the collection. Unlike
		/// GetDefault it also sets MenuCaption and leaves Index alone; defaults that were removed
		/// stay removed.
		/// </summary>
		internal void RefreshDefaults()
		{
			CategoryStorage categoryStorage = OwnerInternal as CategoryStorage;
			// The culture is resolved the same way as in GetDefaults, so both methods name
			// categories in the same language.
			CultureInfo ci = categoryStorage == null ? CalendarInfo.Culture : ((MisaViaStorage)categoryStorage.ScheduleStorage).Info.CultureInfo;

			// A null result means this default is no longer in the collection and is skipped. The
			// chained assignment sets MenuCaption first, then Text, to the same localized string.
			Category d = this[new Guid("{F958FC94-4592-416d-8D7A-02D58D729E96}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("Business", ci);
			d = this[new Guid("{DF734D68-F1FE-4702-8ED6-FC97F5449F39}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("Competition", ci);
			d = this[new Guid("{B5E3EB3C-3DA3-429d-B7D7-0134F0F623C0}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("Favorites", ci);
			d = this[new Guid("{9DBE4448-5A10-446a-9AA4-90FCCFC9ED66}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("Gifts", ci);
			d = this[new Guid("{095B80E4-FDB3-44ad-83FF-1B1F0892B1F3}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("Goals", ci);
			d = this[new Guid("{9EC4A041-AD4A-47ea-A9E6-86945E14EB15}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("Holiday", ci);
			d = this[new Guid("{AF9B1B04-BF73-46f7-9E64-CA956FF7D8CC}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("HolidayCards", ci);
			d = this[new Guid("{F687E97A-9570-4b35-821A-011FD6CC69CF}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("HotContacts", ci);
			d = this[new Guid("{DFC83FD4-052A-4a56-8532-5C1958F20962}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("Ideas", ci);
			d = this[new Guid("{780A68B2-D156-48b9-AD8A-429BF1DEE602}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("International", ci);
			d = this[new Guid("{0996DC5E-D62F-42af-83FE-7C73177CEDAA}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("KeyCustomer", ci);
			d = this[new Guid("{2F669DEC-4CA9-45cb-AC0E-7CD9A90658E3}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("Miscellanneous", ci);
			d = this[new Guid("{2A638FEC-2C50-40db-92AE-B6DD365094EC}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("Personal", ci);
			d = this[new Guid("{F1217A0B-43AD-4f44-B11A-637673E71E9D}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("PhoneCalls", ci);
			d = this[new Guid("{5274D772-1EBC-43ba-B249-2AA02FE9ADCE}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("Status", ci);
			d = this[new Guid("{79B8A685-EA58-4cd8-AC51-5D87674E004F}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("Strategies", ci);
			d = this[new Guid("{113A6732-1002-4b45-9944-D80252096F38}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("Suppliers", ci);
			d = this[new Guid("{BA2E9460-8F47-45df-BA0A-D3CE9FA20967}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("Time", ci);
			d = this[new Guid("{87A9BF82-2024-4c40-8AEA-D9B7E11AF6B5}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("VIP", ci);
			// Each of the twenty blocks uses the same Guid and name key as its entry in
			// GetDefaults; adding a default means adding it to both methods.
			d = this[new Guid("{D5032327-1388-4552-A072-25C67218E938}")];
			if (d != null) d.Text = d.MenuCaption = C1.Win.MisaVia.Localization.Strings.Categories.Item("Waiting", ci);
		}

		/// <summary>
		/// Merges one default with any existing category of the same id. For example, if the
		/// collection holds the Business id with Index 5 and edited text, the same instance comes
		/// back with Index 0 and its Text reset to the localized Business name; its MenuCaption is
		/// not changed here.
		/// </summary>
		private Category GetDefault(Category cat)
		{
			if (Contains(cat.Id))
			{
				Category res = this[cat.Id];
				res.Index = cat.Index;
				res.Text = cat.Text;
				return res;
			}
			// With no match, the newly built category is returned as it is.
			return cat;
		}
		#endregion
	}

	/// <summary>
	/// Represents a lightweight collection of <see cref="Category"/> objects.
	/// </summary>
	public class CategoryList :
		BaseList<Category>
	{
		#region ** object model
		/// <summary>
		/// Initializes a new instance of the <see cref="CategoryList"/> class.
		/// </summary>
		/// <param name="owner">Owner <see cref="CategoryCollection"/> object.</param>
		internal CategoryList(CategoryCollection owner)
			: base(owner)
		{
		}

		/// <summary>
		///  Initializes a new instance of the <see cref="CategoryList"/> class.
		/// </summary>
		/// <param name="list">Source <see cref="CategoryList"/>.</param>
		internal CategoryList(CategoryList list)
			: base(list)
		{
		}

		/// <summary>
		/// Overridden. Gets owner <see cref="CategoryCollection"/> object.
		/// </summary>
		internal new CategoryCollection Owner
		{
			// The cast assumes the base owner is a CategoryCollection, as the owner constructor
			// requires; any other owner type would throw InvalidCastException here.
			get
			{
				return (CategoryCollection)base.Owner;
			}
		}
		#endregion
	}
}
