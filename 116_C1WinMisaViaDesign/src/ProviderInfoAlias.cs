// C1.Win.CalviNix.4 (322) shows this assembly its internals (the design-time pickers), among them its own licence
// provider C1.Util.Licensing.ProviderInfo; the About verbs here call the licensing stand-in's ProviderInfo.
extern alias C1Licensing;

global using ProviderInfo = C1Licensing::C1.Util.Licensing.ProviderInfo;
