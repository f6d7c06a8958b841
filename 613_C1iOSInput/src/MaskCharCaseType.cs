/*
 * Declares an internal enumeration with three values: None, Upper and Lower.
 */
namespace C1.iOS.Input
{
    enum MaskCharCaseType { None, Upper, Lower }
}
