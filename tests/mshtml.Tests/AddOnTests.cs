/*
 * Tests the MELMEROMarkKIZ add-on against the Browser class. Load builds a Browser from a URL and
 * HTML, attaches the add-on with SetSite and then fires document completion one or more times. On
 * the marking site, a page with the marking block gets one menu element in its grid, plus a script
 * and dialog boxes, even after two completions. Other pages and other hosts stay unchanged.
 * Registration writes the browser helper key under HKLM, and unregistration removes it.
 */
using System.Linq;
using InternetExplorerStandIn;
using Microsoft.Win32;
using MinoLio;
using Xunit;

namespace mshtml.Tests
{
    public class AddOnTests
    {
        /// <summary>
        /// A page holding the marking block: a segment with a heading followed by a four-column
        /// grid.
        /// </summary>
        const string MarkingPage = "<html><head><title>t</title></head><body><div class='ui segment'><h4>Маркировка</h4>" +
                                   "<div class='ui grid four column'><div class='column'>Заказ</div></div></div></body></html>";

        /// <summary>
        /// SetSite comes before CompleteDocument so the add-on is attached when the completion
        /// events fire; extra completions test that nothing is added twice.
        /// </summary>
        static Browser Load(string url, string html, int completions = 1)
        {
            var browser = new Browser(url, html);
            new MELMEROMarkKIZ().SetSite(browser);
            for (int i = 0; i < completions; i++) browser.CompleteDocument();
            return browser;
        }

        static int Count(Browser browser, string id)
        {
            // Counts elements with the given id anywhere in the document tree.
            return browser.Page.Root.Descendants().Count(item => item.Id == id);
        }

        [Fact]
        public void TheMenuItemAndDialogsAreAddedOnceToTheMarkingBlock()
        {
            // Two completions, so a count of 1 below shows the add-on does not insert again.
            var browser = Load("https://markirovka.nalog.ru/kiz", MarkingPage, 2);

            Assert.Equal(1, Count(browser, "MELMEROElement"));
            var element = browser.Page.Root.Descendants().Single(item => item.Id == "MELMEROElement");
            // The menu element is inserted inside the four-column grid.
            Assert.Equal("ui grid four column", element.ParentNode.GetAttributeValue("class", ""));
            // The element records the page URL in its CurrentURL attribute.
            Assert.Equal("https://markirovka.nalog.ru/kiz", element.GetAttributeValue("CurrentURL", ""));
            Assert.Equal("Маркировка КиЗ RFID", browser.Page.Root.Descendants().Single(item => item.Id == "MELMEROMenuItem").InnerText);
            foreach (string id in new[] { "ERFIDscript", "MELMERODialogBox", "MELMEROReaderDialogBox", "MELMEROMsgBox", "MELMEROMsgBoxKIZ" })
                Assert.Equal(1, Count(browser, id));
            // The injected script is the first script in the document and contains the
            // ERFIDloadDataMain loader.
            Assert.Contains("ERFIDloadDataMain", browser.Page.Root.Descendants("script").First().InnerHtml);
        }

        [Fact]
        public void PagesWithoutTheBlockOrOfOtherSitesGetNoMenuItem()
        {
            // Same host but no marking block, so no menu element.
            var withoutBlock = Load("https://markirovka.nalog.ru/", "<html><head></head><body><h4>Отчеты</h4></body></html>");
            Assert.Equal(0, Count(withoutBlock, "MELMEROElement"));

            var otherSite = Load("https://example.org/", MarkingPage);
            // On another host the markup comes back identical to the input.
            Assert.Equal(MarkingPage, otherSite.Page.Root.OuterHtml);
        }

        [Fact]
        public void RegistrationWritesAndRemovesTheBrowserHelperKey()
        {
            // The key is named after the add-on's GUID in braces, as ToString("B") formats it.
            string key = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects\" + typeof(MELMEROMarkKIZ).GUID.ToString("B");

            // Registration writes under HKEY_LOCAL_MACHINE, so the test needs write access there.
            MELMEROMarkKIZ.RegisterBHO(typeof(MELMEROMarkKIZ));
            using (var registered = Registry.LocalMachine.OpenSubKey(key))
                Assert.Equal(1, registered.GetValue("NoExplorer"));

            MELMEROMarkKIZ.UnregisterBHO(typeof(MELMEROMarkKIZ));
            // After unregistering, OpenSubKey returns null because the key no longer exists.
            Assert.Null(Registry.LocalMachine.OpenSubKey(key));
        }
    }
}
