// Stand-in for the MSHTML type library (the HTML document object model of the Windows web-form
// designer host). Only the interfaces and members that 028_App's designer code names; no host here
// hands out such objects, so the code that uses them finds none and writes no page directives.
namespace mshtml
{
    public interface IHTMLElement
    {
        object document { get; }
        string language { get; set; }
        string innerHTML { get; set; }
    }

    public interface IHTMLElementCollection
    {
        int length { get; set; }
        object item(object name, object index);
    }

    public interface IHTMLDocument2
    {
        IHTMLElementCollection scripts { get; }
        IHTMLElement createElement(string eTag);
    }

    public interface IHTMLDocument3
    {
        IHTMLElementCollection getElementsByTagName(string v);
    }

    public interface IHTMLScriptElement
    {
        string text { get; set; }
    }

    public interface IHTMLDOMNode
    {
        IHTMLDOMNode appendChild(IHTMLDOMNode newChild);
    }
}
