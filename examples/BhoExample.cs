using System;
using System.IO;
using System.Linq;
using InternetExplorerStandIn;
using MinoLio;

namespace Examples
{
    // bho URL FILE.html : does the browser's part for the add-on: hands it a browser at URL showing the
    // page, completes the document, then prints the page's elements that have an id (tag, id, class,
    // the page address the menu item keeps).
    static class BhoExample
    {
        public static int Run(string[] args)
        {
            var browser = new Browser(args[0], File.ReadAllText(args[1]));
            var addOn = new MELMEROMarkKIZ();
            addOn.SetSite(browser);
            browser.CompleteDocument();
            foreach (var node in browser.Page.Root.Descendants().Where(item => item.Id != ""))
                Console.WriteLine(node.Name + "#" + node.Id + (node.GetAttributeValue("class", "") == "" ? "" : " ." + node.GetAttributeValue("class", "")) +
                                  (node.Name == "a" ? " \"" + node.InnerText + "\"" : "") +
                                  (node.Attributes.Contains("CurrentURL") ? " CurrentURL=" + node.GetAttributeValue("CurrentURL", "") : ""));
            addOn.SetSite(null);
            return 0;
        }
    }
}
