/*
 * Exposes the document's context-menu handler as a .NET event. Adding a handler reuses the
 * HTMLEventHandler already stored in the document's oncontextmenu slot, or installs a new one, and
 * then chains the delegate onto it. Removing a handler detaches it only when such a helper is
 * present.
 */
using System.Runtime.InteropServices;
using mshtml;

namespace MinoLio
{
	[ComVisible(true)]
	public class HTMLDocumentEventHelper
	{
		private HTMLDocument document;

		public HTMLDocumentEventHelper(HTMLDocument document)
		{
			this.document = document;
		}

		public event HtmlEvent oncontextmenu
		{
			add
			{
				object oldDele = ((DispHTMLDocument)document).oncontextmenu;
				HTMLEventHandler helper;
				if (oldDele is HTMLEventHandler)
					helper = oldDele as HTMLEventHandler;
				else
					helper = new HTMLEventHandler(document);

				((DispHTMLDocument)document).oncontextmenu = helper;
				helper.eventHandler += value;
			}
			remove
			{
				object oldDele = ((DispHTMLDocument)document).oncontextmenu;
				HTMLEventHandler helper;
				if (oldDele is HTMLEventHandler)
					helper = oldDele as HTMLEventHandler;
				else
					helper = null;

				// When the slot holds anything else, including null, removal does nothing.
				if (helper!=null)
					helper.eventHandler -= value;
			}
		}
	}
}
