// Stand-in for Microsoft.mshtml, the interop assembly of the Windows HTML document: the document
// interface a WPF WebBrowser hands out, with the command call the code makes.
namespace mshtml
{
    public interface IHTMLDocument2
    {
        bool execCommand(string cmdID, bool showUI = false, object value = null);
    }
}
