namespace C1.iOS.Core
{
}
