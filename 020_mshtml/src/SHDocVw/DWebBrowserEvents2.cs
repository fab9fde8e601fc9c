/*
 * Parameterless delegate type matching the browser's DownloadComplete event.
 */
using System.Runtime.InteropServices;

namespace SHDocVw
{
	public delegate void DWebBrowserEvents2_DownloadCompleteEventHandler();
}
