// The report's files import both C1.Win.Localization (whose C1Category/C1Description attributes they mean, with the
// report's AttrStrings) and C1.Win.BeldaTor, whose internal attributes of the same names the library shows to this
// assembly: the names are bound to C1.Win.Localization's.
global using C1CategoryAttribute = C1.Win.Localization.C1CategoryAttribute;
global using C1DescriptionAttribute = C1.Win.Localization.C1DescriptionAttribute;
