namespace C1.Silverlight.Data
{
}
