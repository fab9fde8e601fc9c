using System.Runtime.InteropServices;
using mshtml;

namespace MinoLio
{
	/// <summary>
	/// Object assigned to a document event property: the browser calls its default member when
	/// the event fires, and it passes the window's event object to the handlers added to it.
	/// </summary>
	[ComVisible(true)]
	public class HTMLEventHandler
	{
		private readonly HTMLDocument document;

		public event HtmlEvent eventHandler;

		public HTMLEventHandler(HTMLDocument document)
		{
			this.document = document;
		}

		[DispId(0)]
		public void FireEvent()
		{
			if (eventHandler != null)
				eventHandler(document.parentWindow.@event);
		}
	}
}
