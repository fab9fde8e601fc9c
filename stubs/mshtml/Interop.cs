/*
 * Stands in for the parts of Internet Explorer's interop assemblies (mshtml, SHDocVw) that the
 * browser helper object in 020_mshtml uses and its folder does not hold: the browser with its
 * address, document and page events, the document and window, element styles and event objects.
 * Like embedded interop types they are compiled into the add-on's assembly; members are only those
 * the add-on calls. A browser (IE, or stubs/InternetExplorer) implements them.
 */
namespace SHDocVw
{
    public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object pDisp, ref object URL);

    public interface InternetExplorer
    {
        string LocationURL { get; }

        object Document { get; }

        event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;

        event DWebBrowserEvents2_DownloadCompleteEventHandler DownloadComplete;
    }
}

namespace mshtml
{
    public interface IHTMLDocument
    {
    }

    public interface HTMLDocument : DispHTMLDocument
    {
    }

    public interface IHTMLWindow2
    {
        IHTMLEventObj @event { get; }
    }

    public interface IHTMLEventObj
    {
    }

    public interface IHTMLStyle
    {
        string display { get; set; }

        object background { get; set; }

        object width { get; set; }
    }
}
