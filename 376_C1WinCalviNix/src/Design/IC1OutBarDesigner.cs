/*
 * Designer hook called when the left button is released over an out page.
 */
namespace C1.Win.CalviNix.Design
{
    internal interface IC1OutBarDesigner
    {
        void OnBarMouseUpLeft(C1OutPage page);
    }
}
