/*
 * Contract that accepts a string message through a single Post method.
 */
namespace C1.Win
{
    internal interface IMessageSink
    {
        void Post(string message);
    }
}
