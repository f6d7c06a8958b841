namespace C1.DataEngine
{
}
