/// <summary>
/// License states; NotExist is 0, so an unset value reads as having no license.
/// </summary>
internal enum LicenseState
{
    NotExist = 0,
    Invalid = 1,
    ProductActivated = 2,
    ProductExpired = 3,
    TrialNotExpired = 4,
    TrialExpired = 5,
}
