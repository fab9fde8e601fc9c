/*
 * Stands in for Internet Explorer where the browser helper object of 020_mshtml runs: a browser at
 * one address whose document is an in-memory DOM of an HTML page (parsed by HtmlAgilityPack),
 * reached through the mshtml interfaces the add-on calls, and that raises DocumentComplete when
 * asked. It renders nothing and runs no script.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using mshtml;
using SHDocVw;

namespace InternetExplorerStandIn
{
    public class Browser : InternetExplorer
    {
        public Browser(string url, string html)
        {
            LocationURL = url;
            Page = new Page(html);
        }

        public string LocationURL { get; private set; }

        public object Document
        {
            get { return Page; }
        }

        public Page Page { get; private set; }

        public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;

        /// <summary>
        /// DownloadComplete is never raised here, unlike Internet Explorer, which raises it after
        /// each download.
        /// </summary>
        public event DWebBrowserEvents2_DownloadCompleteEventHandler DownloadComplete;

        /// <summary>
        /// The page has loaded: raises DocumentComplete, as the browser does after each load
        /// </summary>
        public void CompleteDocument()
        {
            object url = LocationURL;
            // The document object is passed as pDisp, whereas Internet Explorer passes the
            // WebBrowser object of the window or frame that finished loading.
            if (DocumentComplete != null) DocumentComplete(Page, ref url);
        }
    }

    public class Page : IHTMLDocument2, IHTMLDocument3, HTMLDocument
    {
        private readonly HtmlDocument document = new HtmlDocument();

        public Page(string html)
        {
            document.LoadHtml(html);
        }

        public HtmlNode Root
        {
            get { return document.DocumentNode; }
        }

        public IHTMLElement createElement(string eTag)
        {
            return new Element(document.CreateElement(eTag));
        }

        public IHTMLElement getElementById(string v)
        {
            HtmlNode node = Root.Descendants().FirstOrDefault(item => item.GetAttributeValue("id", null) == v);
            return node == null ? null : new Element(node);
        }

        public IHTMLElementCollection getElementsByTagName(string v)
        {
            return new Nodes(Root.Descendants(v).Select(Node.Wrap));
        }

        public IHTMLWindow2 parentWindow
        {
            // This always gives null, unlike mshtml, where parentWindow gives the window object
            // that holds the document.
            get { return null; }
        }

        public object oncontextmenu { get; set; }
    }

    public class Node : IHTMLDOMNode
    {
        public Node(HtmlNode node)
        {
            HtmlNode = node;
        }

        public HtmlNode HtmlNode { get; private set; }

        internal static Node Wrap(HtmlNode node)
        {
            return node == null ? null : node.NodeType == HtmlNodeType.Element ? new Element(node) : new Node(node);
        }

        public IHTMLDOMNode insertBefore(IHTMLDOMNode newChild, object refChild)
        {
            var before = refChild as Node;
            HtmlNode.InsertBefore(((Node)newChild).HtmlNode, before == null ? null : before.HtmlNode);
            return newChild;
        }

        public IHTMLDOMNode appendChild(IHTMLDOMNode newChild)
        {
            HtmlNode.AppendChild(((Node)newChild).HtmlNode);
            return newChild;
        }

        public object childNodes
        {
            get { return new Nodes(HtmlNode.ChildNodes.Select(Wrap)); }
        }

        public IHTMLDOMNode firstChild
        {
            get { return Wrap(HtmlNode.FirstChild); }
        }
    }

    public class Element : Node, IHTMLElement, IHTMLStyle
    {
        public Element(HtmlNode node) : base(node)
        {
        }

        /// <summary>
        /// lFlags is ignored, whereas mshtml uses it to choose case-sensitive matching of the
        /// attribute name.
        /// </summary>
        public void setAttribute(string strAttributeName, object AttributeValue, int lFlags = 1)
        {
            HtmlNode.SetAttributeValue(strAttributeName, Convert.ToString(AttributeValue));
        }

        public string className
        {
            get { return HtmlNode.GetAttributeValue("class", ""); }
            set { HtmlNode.SetAttributeValue("class", value); }
        }

        public string id
        {
            get { return HtmlNode.GetAttributeValue("id", ""); }
            set { HtmlNode.SetAttributeValue("id", value); }
        }

        public IHTMLElement parentElement
        {
            get { return HtmlNode.ParentNode == null || HtmlNode.ParentNode.NodeType != HtmlNodeType.Element ? null : new Element(HtmlNode.ParentNode); }
        }

        public IHTMLStyle style
        {
            get { return this; }
        }

        public string innerHTML
        {
            get { return HtmlNode.InnerHtml; }
            set { HtmlNode.InnerHtml = value; }
        }

        public string innerText
        {
            get { return HtmlEntity.DeEntitize(HtmlNode.InnerText).Trim(); }
            set { HtmlNode.InnerHtml = HtmlEntity.Entitize(value); }
        }

        // the style properties live in the element's style attribute
        private string Style(string name)
        {
            return HtmlNode.GetAttributeValue("style", "").Split(';').Select(item => item.Split(':'))
                .Where(item => item.Length == 2 && item[0].Trim() == name).Select(item => item[1].Trim()).FirstOrDefault();
        }

        private void Style(string name, object value)
        {
            var rules = HtmlNode.GetAttributeValue("style", "").Split(';').Where(item => item.Contains(':') && item.Split(':')[0].Trim() != name).ToList();
            rules.Add(name + ":" + value);
            HtmlNode.SetAttributeValue("style", string.Join(";", rules));
        }

        string IHTMLStyle.display
        {
            get { return Style("display"); }
            set { Style("display", value); }
        }

        object IHTMLStyle.background
        {
            get { return Style("background"); }
            set { Style("background", value); }
        }

        object IHTMLStyle.width
        {
            get { return Style("width"); }
            set { Style("width", value); }
        }
    }

    public class Nodes : IHTMLElementCollection, IHTMLDOMChildrenCollection
    {
        private readonly List<Node> nodes;

        public Nodes(IEnumerable<Node> nodes)
        {
            this.nodes = nodes.ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return nodes.GetEnumerator();
        }

        public object item(object name, object index)
        {
            // A non-integer name matches only the id of the first such element, whereas Internet
            // Explorer also matches the name attribute and gives a collection when several
            // elements match.
            return name is int ? nodes.ElementAtOrDefault((int)name) : nodes.OfType<Element>().FirstOrDefault(item => item.id == Convert.ToString(name));
        }

        public object item(int index)
        {
            return nodes.ElementAtOrDefault(index);
        }
    }
}
