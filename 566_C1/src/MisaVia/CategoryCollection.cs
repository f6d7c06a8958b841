/*
 * Keeps a keyed set of categories and can reset it to twenty built-in entries with fixed GUIDs and
 * indices 0 to 19. Defaults are merged by Id: a category already in the collection with a
 * default's Id is reused, and its Index and Text are overwritten, so other settings and references
 * to it survive. RefreshDefaults rewrites the captions of whichever built-in categories are
 * present from the resource strings, leaving every other category untouched.
 */
#region ** imports

using System;
using System.Collections.Generic;

#endregion

namespace C1.MisaVia
{
  /// <summary>
  /// Represents a collection of Categories.
  /// </summary>
  public class CategoryCollection : BaseCollection<Category>
  {

    #region ** constructors

    /// <summary>
    /// Initializes a new instance of the CategoryCollection class.
    /// </summary>
    public CategoryCollection()
      : this(null)
    {
    }

    /// <summary>
    /// The owner is passed on, so GetDefaults and RefreshDefaults read the culture of an owning
    /// CategoryStorage, and CalendarInfo.Culture otherwise.
    /// </summary>
    internal CategoryCollection(object owner)
      : base(owner)
    {
    }

    #endregion

    #region ** public

    /// <summary>
    /// Loads default Categories.
    /// Clears the current collection and adds Categories: 
    /// Business, Competition, Favorites, Gifts, Goals, Holiday, Holiday Cards, Hot Contacts, 
    /// Ideas, International, Key Customer, Miscellanneous, Personal, Phone Calls, Status, 
    /// Strategies, Suppliers, Time, VIP, Waiting.
    /// </summary>
    public void LoadDefaults()
    {
      // Must run before Clear, because GetDefault looks up existing items by Id; after clearing,
      // no existing instance could be reused.
      var def = GetDefaults();
      // Categories whose Id is not among the defaults are dropped here and not re-added.
      Clear();
      // Items are added in list order, which matches their Index values 0 to 19.
      AddRange(def.ToArray());
    }

    /// <summary>
    /// Gets the list of default Categories.
    /// </summary>
    /// <returns>Default Category list.</returns>
    public List<Category> GetDefaults()
    {
      var owner = OwnerInternal as CategoryStorage;
      var info = owner != null ? ((MisaViaStorage)owner.ScheduleStorage).Info.CultureInfo : CalendarInfo.Culture;
      // Calling this mutates matching existing items even if the result is never added, because
      // GetDefault updates them in place.
      return 
        new List<Category>
        {
          //NOTE: do not change GUIDs as this will break application using old data
          GetDefault(new Category(new Guid("{F958FC94-4592-416d-8D7A-02D58D729E96}"), 0, Silverlight.Schedule.Resources.MisaVia_Categories.Business)),
          GetDefault(new Category(new Guid("{DF734D68-F1FE-4702-8ED6-FC97F5449F39}"), 1, Silverlight.Schedule.Resources.MisaVia_Categories.Competition)),
          GetDefault(new Category(new Guid("{B5E3EB3C-3DA3-429d-B7D7-0134F0F623C0}"), 2, Silverlight.Schedule.Resources.MisaVia_Categories.Favorites)),
          GetDefault(new Category(new Guid("{9DBE4448-5A10-446a-9AA4-90FCCFC9ED66}"), 3, Silverlight.Schedule.Resources.MisaVia_Categories.Gifts)),
          GetDefault(new Category(new Guid("{095B80E4-FDB3-44ad-83FF-1B1F0892B1F3}"), 4, Silverlight.Schedule.Resources.MisaVia_Categories.Goals)),
          GetDefault(new Category(new Guid("{9EC4A041-AD4A-47ea-A9E6-86945E14EB15}"), 5, Silverlight.Schedule.Resources.MisaVia_Categories.Holiday)),
          GetDefault(new Category(new Guid("{AF9B1B04-BF73-46f7-9E64-CA956FF7D8CC}"), 6, Silverlight.Schedule.Resources.MisaVia_Categories.HolidayCards)),
          GetDefault(new Category(new Guid("{F687E97A-9570-4b35-821A-011FD6CC69CF}"), 7, Silverlight.Schedule.Resources.MisaVia_Categories.HotContacts)),
          GetDefault(new Category(new Guid("{DFC83FD4-052A-4a56-8532-5C1958F20962}"), 8, Silverlight.Schedule.Resources.MisaVia_Categories.Ideas)),
          GetDefault(new Category(new Guid("{780A68B2-D156-48b9-AD8A-429BF1DEE602}"), 9, Silverlight.Schedule.Resources.MisaVia_Categories.International)),
          GetDefault(new Category(new Guid("{0996DC5E-D62F-42af-83FE-7C73177CEDAA}"), 10, Silverlight.Schedule.Resources.MisaVia_Categories.KeyCustomer)),
          GetDefault(new Category(new Guid("{2F669DEC-4CA9-45cb-AC0E-7CD9A90658E3}"), 11, Silverlight.Schedule.Resources.MisaVia_Categories.Miscellanneous)),
          GetDefault(new Category(new Guid("{2A638FEC-2C50-40db-92AE-B6DD365094EC}"), 12, Silverlight.Schedule.Resources.MisaVia_Categories.Personal)),
          GetDefault(new Category(new Guid("{F1217A0B-43AD-4f44-B11A-637673E71E9D}"), 13, Silverlight.Schedule.Resources.MisaVia_Categories.PhoneCalls)),
          GetDefault(new Category(new Guid("{5274D772-1EBC-43ba-B249-2AA02FE9ADCE}"), 14, Silverlight.Schedule.Resources.MisaVia_Categories.Status)),
          GetDefault(new Category(new Guid("{79B8A685-EA58-4cd8-AC51-5D87674E004F}"), 15, Silverlight.Schedule.Resources.MisaVia_Categories.Strategies)),
          GetDefault(new Category(new Guid("{113A6732-1002-4b45-9944-D80252096F38}"), 16, Silverlight.Schedule.Resources.MisaVia_Categories.Suppliers)),
          GetDefault(new Category(new Guid("{BA2E9460-8F47-45df-BA0A-D3CE9FA20967}"), 17, Silverlight.Schedule.Resources.MisaVia_Categories.Time)),
          GetDefault(new Category(new Guid("{87A9BF82-2024-4c40-8AEA-D9B7E11AF6B5}"), 18, Silverlight.Schedule.Resources.MisaVia_Categories.VIP)),
          GetDefault(new Category(new Guid("{D5032327-1388-4552-A072-25C67218E938}"), 19, Silverlight.Schedule.Resources.MisaVia_Categories.Waiting)),
        };
    }

    #endregion

    #region ** internal

    /// <summary>
    /// Differs from GetDefault: it sets MenuCaption as well as Text, leaves Index alone and never
    /// adds a missing category.
    /// </summary>
    internal void RefreshDefaults()
    {
      var owner = OwnerInternal as CategoryStorage;
      var info = owner != null ? ((MisaViaStorage)owner.ScheduleStorage).Info.CultureInfo : CalendarInfo.Culture;
      // The null checks below let a built-in category that was removed from the collection simply
      // be skipped.
      Category cat = this[new Guid("{F958FC94-4592-416d-8D7A-02D58D729E96}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.Business;
      cat = this[new Guid("{DF734D68-F1FE-4702-8ED6-FC97F5449F39}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.Competition;
      cat = this[new Guid("{B5E3EB3C-3DA3-429d-B7D7-0134F0F623C0}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.Favorites;
      cat = this[new Guid("{9DBE4448-5A10-446a-9AA4-90FCCFC9ED66}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.Gifts;
      cat = this[new Guid("{095B80E4-FDB3-44ad-83FF-1B1F0892B1F3}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.Goals;
      cat = this[new Guid("{9EC4A041-AD4A-47ea-A9E6-86945E14EB15}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.Holiday;
      cat = this[new Guid("{AF9B1B04-BF73-46f7-9E64-CA956FF7D8CC}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.HolidayCards;
      cat = this[new Guid("{F687E97A-9570-4b35-821A-011FD6CC69CF}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.HotContacts;
      cat = this[new Guid("{DFC83FD4-052A-4a56-8532-5C1958F20962}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.Ideas;
      cat = this[new Guid("{780A68B2-D156-48b9-AD8A-429BF1DEE602}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.International;
      cat = this[new Guid("{0996DC5E-D62F-42af-83FE-7C73177CEDAA}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.KeyCustomer;
      cat = this[new Guid("{2F669DEC-4CA9-45cb-AC0E-7CD9A90658E3}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.Miscellanneous;
      cat = this[new Guid("{2A638FEC-2C50-40db-92AE-B6DD365094EC}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.Personal;
      cat = this[new Guid("{F1217A0B-43AD-4f44-B11A-637673E71E9D}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.PhoneCalls;
      cat = this[new Guid("{5274D772-1EBC-43ba-B249-2AA02FE9ADCE}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.Status;
      cat = this[new Guid("{79B8A685-EA58-4cd8-AC51-5D87674E004F}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.Strategies;
      cat = this[new Guid("{113A6732-1002-4b45-9944-D80252096F38}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.Suppliers;
      cat = this[new Guid("{BA2E9460-8F47-45df-BA0A-D3CE9FA20967}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.Time;
      cat = this[new Guid("{87A9BF82-2024-4c40-8AEA-D9B7E11AF6B5}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.VIP;
      cat = this[new Guid("{D5032327-1388-4552-A072-25C67218E938}")];
      if (cat != null)
        cat.Text = cat.MenuCaption = Silverlight.Schedule.Resources.MisaVia_Categories.Waiting;
    }

    #endregion

    /// <summary>
    /// Example: if the collection already holds the Business Id with Index 5 and a custom color,
    /// the same object comes back with Index 0 and the resource text, keeping its color.
    /// MenuCaption is not changed here. Otherwise the freshly constructed category is returned.
    /// </summary>
    private Category GetDefault(Category cat)
    {
      if (Contains(cat.Id))
      {
        var res = this[cat.Id];
        res.Index = cat.Index;
        res.Text = cat.Text;
        return res;
      }
      return cat;
    }
  }
}
