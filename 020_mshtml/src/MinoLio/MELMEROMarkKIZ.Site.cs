using System;
using SHDocVw;

namespace MinoLio
{
	public partial class MELMEROMarkKIZ
	{
		/// <summary>
		/// The browser hands itself in when it loads the add-on: the page events are hooked; null
		/// releases the browser.
		/// </summary>
		public void SetSite(object site)
		{
			if (browser != null)
			{
				browser.DocumentComplete -= Explorer_DocumentComplete;
				browser.DownloadComplete -= Explorer_DownloadComplete;
			}
			this.site = site as IInputObjectSite;
			browser = site as InternetExplorer;
			if (browser != null)
			{
				browser.DocumentComplete += Explorer_DocumentComplete;
				browser.DownloadComplete += Explorer_DownloadComplete;
			}
		}
	}
}
