/*
 * Keeps a collection of categories seeded with twenty built-in entries, each with a fixed Guid and
 * a localized name. The constructor fills the collection through LoadDefaults. LoadDefaults asks
 * GetDefaults for the list before clearing, so MergeExisting can reuse objects already stored
 * under a default id. RefreshDefaults later rewrites only the text and menu caption of the
 * built-in entries still present and leaves all others alone. These methods pick their culture the
 * same way: from the owning CategoryStorage's schedule storage when there is one, otherwise from
 * CalendarInfo.Culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using C1.Win.MisaVia.Localization;

namespace C1.MisaVia
{
    /// <summary>
    /// Represents a collection of <see cref="Category"/> objects.
    /// </summary>
    public class CategoryCollection : BaseCollection<Category>
    {
        #region ************** constructor **************

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryCollection"/> class.
        /// </summary>
        public CategoryCollection()
            : this(null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryCollection"/> class.
        /// </summary>
        /// <param name="owner">The owner of category collection.</param>
        internal CategoryCollection(object owner)
            : base(owner)
        {
            // Seeds the collection with the twenty defaults during construction. Through the
            // public constructor the owner is null, so GetDefaults uses CalendarInfo.Culture for
            // the names whenever OwnerInternal is not a CategoryStorage.
            LoadDefaults();
        }

        #endregion

        #region ************** public methods *****************

        /// <summary>
        /// Reinitializes collection with default items.
        /// </summary>
        public void LoadDefaults()
        {
            // The list is built before Clear because MergeExisting reads the current contents. Any
            // category already stored under a default id comes back as the same object, with its
            // Index and Text updated. If Clear ran first, every default would be a new instance,
            // and objects held elsewhere would no longer be the ones in the collection.
            List<Category> defaults = GetDefaults();
            // Removes every item, including added categories whose ids are not among the defaults,
            // so only the twenty defaults are put back.
            Clear();
            AddRange(defaults.ToArray());
        }

        /// <summary>
        /// Returns a list of default categories.
        /// </summary>
        /// <returns>A list of default categories.</returns>
        public List<Category> GetDefaults()
        {
            // OwnerInternal is tested with as, so a null owner or an owner of another type gives
            // null here. That selects the CalendarInfo.Culture branch below instead of throwing.
            var categoryStorage = OwnerInternal as CategoryStorage;
            // Names follow the culture of the owning storage when the owner is a CategoryStorage,
            // otherwise CalendarInfo.Culture. The cast throws InvalidCastException if
            // ScheduleStorage is not a MisaViaStorage.
            var culture = categoryStorage == null ? CalendarInfo.Culture : ((MisaViaStorage)(object)categoryStorage.ScheduleStorage).Info.CultureInfo;
            // Indices run from 0 to 19 in list order, and each entry passes through MergeExisting.
            // Example: the collection already holds a category with the Business id at index 7
            // with old text. The first element of the returned list is then that same object, with
            // Index set to 0 and Text set to the localized Business string. Calling GetDefaults on
            // its own therefore changes existing default items, even though it adds or removes
            // nothing.
            return new List<Category>(new Category[]
                        {
						MergeExisting(new Category(new System.Guid("{F958FC94-4592-416d-8D7A-02D58D729E96}"), 0, Strings.Categories.Item("Business", culture))),
						MergeExisting(new Category(new System.Guid("{DF734D68-F1FE-4702-8ED6-FC97F5449F39}"), 1, Strings.Categories.Item("Competition", culture))),
						MergeExisting(new Category(new System.Guid("{B5E3EB3C-3DA3-429d-B7D7-0134F0F623C0}"), 2, Strings.Categories.Item("Favorites", culture))),
						MergeExisting(new Category(new System.Guid("{9DBE4448-5A10-446a-9AA4-90FCCFC9ED66}"), 3, Strings.Categories.Item("Gifts", culture))),
						MergeExisting(new Category(new System.Guid("{095B80E4-FDB3-44ad-83FF-1B1F0892B1F3}"), 4, Strings.Categories.Item("Goals", culture))),
						MergeExisting(new Category(new System.Guid("{9EC4A041-AD4A-47ea-A9E6-86945E14EB15}"), 5, Strings.Categories.Item("Holiday", culture))),
						MergeExisting(new Category(new System.Guid("{AF9B1B04-BF73-46f7-9E64-CA956FF7D8CC}"), 6, Strings.Categories.Item("HolidayCards", culture))),
						MergeExisting(new Category(new System.Guid("{F687E97A-9570-4b35-821A-011FD6CC69CF}"), 7, Strings.Categories.Item("HotContacts", culture))),
						MergeExisting(new Category(new System.Guid("{DFC83FD4-052A-4a56-8532-5C1958F20962}"), 8, Strings.Categories.Item("Ideas", culture))),
						MergeExisting(new Category(new System.Guid("{780A68B2-D156-48b9-AD8A-429BF1DEE602}"), 9, Strings.Categories.Item("International", culture))),
						MergeExisting(new Category(new System.Guid("{0996DC5E-D62F-42af-83FE-7C73177CEDAA}"), 10, Strings.Categories.Item("KeyCustomer", culture))),
						MergeExisting(new Category(new System.Guid("{2F669DEC-4CA9-45cb-AC0E-7CD9A90658E3}"), 11, Strings.Categories.Item("Miscellanneous", culture))),
						MergeExisting(new Category(new System.Guid("{2A638FEC-2C50-40db-92AE-B6DD365094EC}"), 12, Strings.Categories.Item("Personal", culture))),
						MergeExisting(new Category(new System.Guid("{F1217A0B-43AD-4f44-B11A-637673E71E9D}"), 13, Strings.Categories.Item("PhoneCalls", culture))),
						MergeExisting(new Category(new System.Guid("{5274D772-1EBC-43ba-B249-2AA02FE9ADCE}"), 14, Strings.Categories.Item("Status", culture))),
						MergeExisting(new Category(new System.Guid("{79B8A685-EA58-4cd8-AC51-5D87674E004F}"), 15, Strings.Categories.Item("Strategies", culture))),
						MergeExisting(new Category(new System.Guid("{113A6732-1002-4b45-9944-D80252096F38}"), 16, Strings.Categories.Item("Suppliers", culture))),
						MergeExisting(new Category(new System.Guid("{BA2E9460-8F47-45df-BA0A-D3CE9FA20967}"), 17, Strings.Categories.Item("Time", culture))),
						MergeExisting(new Category(new System.Guid("{87A9BF82-2024-4c40-8AEA-D9B7E11AF6B5}"), 18, Strings.Categories.Item("VIP", culture))),
						MergeExisting(new Category(new System.Guid("{D5032327-1388-4552-A072-25C67218E938}"), 19, Strings.Categories.Item("Waiting", culture))),
                        });
        }

        /// <summary>
        /// Re-localizes the built-in categories in place. Unlike LoadDefaults, it does not clear,
        /// add or reorder items, and it leaves Index untouched. It sets both Text and MenuCaption
        /// to the same localized string.
        /// </summary>
        internal void RefreshDefaults()
        {
            var categoryStorage = OwnerInternal as CategoryStorage;
            // Uses the same culture choice as GetDefaults, so both methods give matching names for
            // a given owner.
            var culture = categoryStorage == null ? CalendarInfo.Culture : ((MisaViaStorage)(object)categoryStorage.ScheduleStorage).Info.CultureInfo;

            // These ids are written in uppercase hex, while GetDefaults uses mixed case. Guid
            // parsing ignores case, so each lookup targets the same id. The null check skips a
            // default that has been removed from the collection, and categories with other ids are
            // never touched.
            Category category = this[new Guid("{F958FC94-4592-416D-8D7A-02D58D729E96}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("Business", culture);
            category = this[new Guid("{DF734D68-F1FE-4702-8ED6-FC97F5449F39}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("Competition", culture);
            category = this[new Guid("{B5E3EB3C-3DA3-429D-B7D7-0134F0F623C0}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("Favorites", culture);
            category = this[new Guid("{9DBE4448-5A10-446A-9AA4-90FCCFC9ED66}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("Gifts", culture);
            category = this[new Guid("{095B80E4-FDB3-44AD-83FF-1B1F0892B1F3}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("Goals", culture);
            category = this[new Guid("{9EC4A041-AD4A-47EA-A9E6-86945E14EB15}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("Holiday", culture);
            category = this[new Guid("{AF9B1B04-BF73-46F7-9E64-CA956FF7D8CC}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("HolidayCards", culture);
            category = this[new Guid("{F687E97A-9570-4B35-821A-011FD6CC69CF}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("HotContacts", culture);
            category = this[new Guid("{DFC83FD4-052A-4A56-8532-5C1958F20962}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("Ideas", culture);
            category = this[new Guid("{780A68B2-D156-48B9-AD8A-429BF1DEE602}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("International", culture);
            category = this[new Guid("{0996DC5E-D62F-42AF-83FE-7C73177CEDAA}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("KeyCustomer", culture);
            category = this[new Guid("{2F669DEC-4CA9-45CB-AC0E-7CD9A90658E3}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("Miscellanneous", culture);
            category = this[new Guid("{2A638FEC-2C50-40DB-92AE-B6DD365094EC}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("Personal", culture);
            category = this[new Guid("{F1217A0B-43AD-4F44-B11A-637673E71E9D}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("PhoneCalls", culture);
            category = this[new Guid("{5274D772-1EBC-43BA-B249-2AA02FE9ADCE}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("Status", culture);
            category = this[new Guid("{79B8A685-EA58-4CD8-AC51-5D87674E004F}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("Strategies", culture);
            category = this[new Guid("{113A6732-1002-4B45-9944-D80252096F38}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("Suppliers", culture);
            category = this[new Guid("{BA2E9460-8F47-45DF-BA0A-D3CE9FA20967}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("Time", culture);
            category = this[new Guid("{87A9BF82-2024-4C40-8AEA-D9B7E11AF6B5}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("VIP", culture);
            category = this[new Guid("{D5032327-1388-4552-A072-25C67218E938}")];
            if (category != null)
                category.Text = category.MenuCaption = Strings.Categories.Item("Waiting", culture);
        }
                #endregion

        /// <summary>
        /// When the collection already has a category with the same Id, returns that stored
        /// instance after copying over only Index and Text. Its other properties, such as
        /// MenuCaption, are kept. Otherwise returns the given category unchanged. It never adds to
        /// the collection, so the caller decides whether the result is inserted.
        /// </summary>
        Category MergeExisting(Category category)
        {
            if (Contains(category.Id))
            {
					var res = this[category.Id];
					res.Index = category.Index;
					res.Text = category.Text;
					return res;
            }
            return category;
        }
	}
}
