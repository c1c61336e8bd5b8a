// Stand-in for the mshtml COM interop assembly of Internet Explorer's renderer (not served by any
// registry here): only the members that MainWindow's preview calls. WebBrowser.Document is never
// one of these types, so the preview keeps the window's size.
namespace mshtml
{
    public interface HTMLDocument
    {
        IHTMLElement body { get; }
    }

    public interface IHTMLElement
    {
    }

    public interface IHTMLElement2
    {
        int scrollWidth { get; }
        int scrollHeight { get; }
        IHTMLStyle runtimeStyle { get; }
    }

    public interface IHTMLStyle
    {
        string overflow { get; set; }
    }
}
