/// <summary>
/// Help link chosen alongside a license message body; None marks bodies without one.
/// </summary>
internal enum HelpLinkKind
{
    None = 0,
    Faq = 1,
    Activation = 2,
    Shop = 3,
    HowToActivate = 4,
    LicenseRenewal = 5,
}
