/*
 * Handler signature taking a sender and BeforeSelectWindowEventArgs.
 */
namespace C1.Win.CalviNix
{
    public delegate void BeforeSelectWindowEventHandler(object sender, BeforeSelectWindowEventArgs e);
}
