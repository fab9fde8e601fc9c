/*
 * Acts as an Internet Explorer browser helper object. Registration writes its GUID under the
 * browser-helper key, and page-completion events run OnPageComplete. OnPageComplete checks the
 * page address against three allowed hosts, then injects a menu tile, a script read from an
 * embedded resource and four hidden dialog containers into the page. Each injection is guarded by
 * a lookup of its element id, so repeated completion events on one page add nothing twice. The
 * browser field must be set before page events do anything, and GetSite hands out interfaces
 * queried from that same browser object.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using SHDocVw;
using mshtml;

namespace MinoLio
{
	/// <summary>
	/// Handler signature used by HTMLDocumentEventHelper, receiving the browser's event object.
	/// </summary>
	public delegate void HtmlEvent(IHTMLEventObj e);

	/// <summary>
	/// COM import of the shell input-object site, IUnknown-based; PreserveSig makes OnFocusChangeIS
	/// return the raw HRESULT instead of throwing.
	/// </summary>
	[ComImport]
	[Guid("f1db8392-7331-11d0-8c99-00a0c92dbfe8")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	interface IInputObjectSite
	{
		[PreserveSig]
		int OnFocusChangeIS([MarshalAs(UnmanagedType.IUnknown)] object punkObj, int fSetFocus);
	}

	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("C42D40F0-BEBF-418D-8EA1-18D99AC2AB17")]
	public partial class MELMEROMarkKIZ : IObjectWithSite
	{
		const bool isDebug = false;

		/// <summary>
		/// Last page address that passed IsValidUrl; it is copied into the menu tile's CurrentURL
		/// attribute.
		/// </summary>
		String url = String.Empty;
		IInputObjectSite site;
		InternetExplorer browser;
		const string BHORegistryKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Browser Helper Objects";

		/// <summary>
		/// Run by COM registration with the class type. The subkey name is the GUID in braces form
		/// ("B" format). Setting NoExplorer to 1 keeps Windows Explorer from loading the object, so
		/// only the browser does. Existing keys are reopened for writing, so registering twice just
		/// rewrites the value.
		/// </summary>
		[ComRegisterFunction]
		// Called when the dll is being registered.
		public static void RegisterBHO (Type t)
		{
			// Creates a registry key that ensures IE will directly load this add-in.

			// Open the key if it exists, else create a new one.
			RegistryKey key = Registry.LocalMachine.OpenSubKey (BHORegistryKey, true) ?? Registry.LocalMachine.CreateSubKey (BHORegistryKey);

			// Open our GUID subkey if exists, else create it.
			string guid = t.GUID.ToString ("B");
			RegistryKey ourKey = key.OpenSubKey (guid, true) ?? key.CreateSubKey (guid);

			// Set up the registry entry to ensure our BHO gets used.
			ourKey.SetValue ("NoExplorer", 1);

			// Close and release both keys.
			key.Close ();
			ourKey.Close ();
		}

		/// <summary>
		/// Deletes only this class's GUID subkey. Passing false to DeleteSubKey makes a missing
		/// subkey not an error, and a missing parent key skips everything.
		/// </summary>
		[ComUnregisterFunction]
		// Called when the dll is being unregistered. 
		public static void UnregisterBHO (Type t)
		{
			// Open the key if it exists
			RegistryKey key = Registry.LocalMachine.OpenSubKey (BHORegistryKey, true);

			string guid = t.GUID.ToString ("B");

			// Delete the subkey if it exists.
			if (key != null)
			{
				key.DeleteSubKey (guid, false);
				key.Close ();
			}
		}

		/// <summary>
		/// Both download-complete and document-complete funnel into OnPageComplete; the id guards
		/// there keep the second call from adding elements again.
		/// </summary>
		void Explorer_DownloadComplete()
		{
			OnPageComplete ();
		}
		void Explorer_DocumentComplete (object pDisp, ref object URL)
		{
			OnPageComplete ();
		}

		void OnPageComplete()
		{
			if (browser == null)
				return;
			if (!IsValidUrl (browser.LocationURL))
				return;
			// The address is recorded only after it passes validation.
			url = browser.LocationURL;

			IHTMLDocument2 doc = browser.Document as IHTMLDocument2;
			IHTMLDocument3 doc3 = browser.Document as IHTMLDocument3;
			// The tile id doubles as a marker: if the tile is already present, the heading search
			// is skipped entirely.
			IHTMLElement el = doc3.getElementById ("MELMEROElement");

			if (el == null)
			{
				//Добавляем кнопку в меню
				IHTMLElementCollection nodes = doc3.getElementsByTagName ("h4");
				foreach (IHTMLElement node in nodes)
				{
					// Null innerText is skipped; the heading text is matched case-insensitively by
					// lowercasing it first.
					if (node.innerText != null && node.innerText.ToLower ().Equals ("маркировка"))
					{
						try
						{
							IHTMLElement parent = node.parentElement;
							IHTMLDOMNode nodeInternal = parent as IHTMLDOMNode;
							IHTMLDOMChildrenCollection childInternal = nodeInternal.childNodes as IHTMLDOMChildrenCollection;
							// Walks the heading's siblings through the parent's child nodes,
							// skipping non-element nodes. It looks for a child whose class
							// attribute equals the four-column string exactly, so a class list in
							// another order or with extra classes does not match.
							foreach (IHTMLDOMNode node1 in childInternal)
							{
								if (!(node1 is IHTMLElement))
									continue;

								IHTMLElement tempNode = (IHTMLElement)node1;
								if ("ui grid four column".Equals (tempNode.className))
								{
									IHTMLDOMNode nodeGrid = node1;

									IHTMLElement alnkNewTab = doc.createElement ("div");
									alnkNewTab.id = "MELMEROElement";
									alnkNewTab.className = "column";
									alnkNewTab.setAttribute ("CurrentURL", url, 1);
									// The onclick runs page script, so clicking depends on a
									// melmeroHelper object existing in the page at that time.
									alnkNewTab.innerHTML =
										"<div class='content' ><a id=\"MELMEROMenuItem\" onclick='melmeroHelper.ERFIDloadDataMain()' style=\"cursor:pointer\">Маркировка КиЗ RFID</a><div class='description'>От компании ООО &ldquo;Пример-Софт&ldquo;</div></div>";
									nodeGrid.appendChild (alnkNewTab as IHTMLDOMNode);

									break;
								}
							}
							// Stops after the first matching heading whether or not a grid was
							// found. If an exception is thrown, the empty catch swallows it and
							// the next heading is tried.
							break;
						}
						catch (Exception ex)
						{
						}
					}
				}
			}

			string path = Path.Combine (Path.GetDirectoryName (Assembly.GetExecutingAssembly().Location), @"src");

			el = doc3.getElementById ("ERFIDscript");
			if (el == null)
			{
				// Inserting before the current first child of head places the script ahead of the
				// page's existing head content.
				IHTMLDOMNode nodeScript = doc3.getElementsByTagName ("head").item (0, Type.Missing) as IHTMLDOMNode;

				IHTMLElement alnkScript = doc.createElement ("script");

				string resourceString = string.Empty;
				resourceString = ReadResourceFile ("melmero.js");
				alnkScript.innerHTML = resourceString;
				alnkScript.id = "ERFIDscript";
				nodeScript.insertBefore (alnkScript as IHTMLDOMNode, nodeScript.firstChild);
			}

			// Each dialog box is a hidden full-width div inserted as the first child of body.
			// Because each later box goes in before the previous one, body ends up starting with
			// MsgBoxKIZ, MsgBox, ReaderDialogBox, DialogBox.
			el = doc3.getElementById ("MELMERODialogBox");
			if (el == null)
			{
				IHTMLDOMNode nodeDialog = doc3.getElementsByTagName ("body").item (0, Type.Missing) as IHTMLDOMNode;

				IHTMLElement alnkDialog = doc.createElement ("div");
				alnkDialog.id = "MELMERODialogBox";
				alnkDialog.className = "ui";
				alnkDialog.style.display = "none";
				alnkDialog.style.background = "#fff";
				alnkDialog.style.width = "100%";

				// Only this box catches failures from reading its resource or inserting it; the
				// later boxes let such exceptions leave OnPageComplete.
				try
				{
					string resourceString = string.Empty;
					resourceString = ReadResourceFile ("melmero.html");
					alnkDialog.innerHTML = resourceString;
					nodeDialog.insertBefore (alnkDialog as IHTMLDOMNode, nodeDialog.firstChild);
				}
				catch (Exception ex)
				{
				}
			}

			el = doc3.getElementById ("MELMEROReaderDialogBox");
			if (el == null)
			{
				IHTMLDOMNode nodeDialog = doc3.getElementsByTagName ("body").item (0, Type.Missing) as IHTMLDOMNode;

				IHTMLElement alnkDialog = doc.createElement ("div");
				alnkDialog.id = "MELMEROReaderDialogBox";
				alnkDialog.className = "ui";
				alnkDialog.style.display = "none";
				alnkDialog.style.background = "#fff";
				alnkDialog.style.width = "100%";

				string resourceString = string.Empty;
				resourceString = ReadResourceFile ("melmeroReader.html");
				alnkDialog.innerHTML = resourceString;
				nodeDialog.insertBefore (alnkDialog as IHTMLDOMNode, nodeDialog.firstChild);
			}

			el = doc3.getElementById ("MELMEROMsgBox");
			if (el == null)
			{
				IHTMLDOMNode nodeDialog = doc3.getElementsByTagName ("body").item (0, Type.Missing) as IHTMLDOMNode;

				IHTMLElement alnkDialog = doc.createElement ("div");
				alnkDialog.id = "MELMEROMsgBox";
				alnkDialog.className = "ui";
				alnkDialog.style.display = "none";
				alnkDialog.style.background = "#fff";
				alnkDialog.style.width = "100%";

				string resourceString = string.Empty;
				resourceString = ReadResourceFile ("melmeroMsgBox.html");
				alnkDialog.innerHTML = resourceString;
				nodeDialog.insertBefore (alnkDialog as IHTMLDOMNode, nodeDialog.firstChild);
			}

			// This box gets no resource markup and starts empty and hidden.
			el = doc3.getElementById ("MELMEROMsgBoxKIZ");
			if (el == null)
			{
				IHTMLDOMNode nodeDialog = doc3.getElementsByTagName ("body").item (0, Type.Missing) as IHTMLDOMNode;

				IHTMLElement alnkDialog = doc.createElement ("div");
				alnkDialog.id = "MELMEROMsgBoxKIZ";
				alnkDialog.className = "ui";
				alnkDialog.style.display = "none";
				alnkDialog.style.background = "#fff";
				alnkDialog.style.width = "100%";
				nodeDialog.insertBefore (alnkDialog as IHTMLDOMNode, nodeDialog.firstChild);
			}
		}

		/// <summary>
		/// Returns true for any event object.
		/// </summary>
		bool buttonElement_HTMLButtonElementEvents_Event_onclick (IHTMLEventObj pEvtObj)
		{
			return true;
		}

		/// <summary>
		/// Implements IObjectWithSite.GetSite by querying the browser's IUnknown for the requested
		/// interface id. The temporary IUnknown is released before the HRESULT is checked, so a
		/// failed query still drops it. The returned pointer is released after wrapping because
		/// GetObjectForIUnknown holds its own reference.
		/// </summary>
		public void GetSite (ref Guid riid, out object ppvSite)
		{
			IntPtr pUnkBrowser = Marshal.GetIUnknownForObject (browser);
			ppvSite = null;
			IntPtr ppvUnkSiteBrowser;
			int hr = Marshal.QueryInterface (pUnkBrowser, ref riid, out ppvUnkSiteBrowser);
			Marshal.Release (pUnkBrowser);
			Marshal.ThrowExceptionForHR (hr);
			ppvSite = Marshal.GetObjectForIUnknown (ppvUnkSiteBrowser);
			Marshal.Release (ppvUnkSiteBrowser);
		}

		private static bool IsValidUrl (string locationUrl)
		{
			// Accepts http or https with one of three exact hosts and an optional numeric port.
			// After that, only the end of the string, or a path, query or fragment, may follow.
			// For example, host:8443/x?y passes, but host.other/ fails because a dot cannot follow
			// the host. Case is ignored, and \z anchors the true end.
			bool result = Regex.IsMatch (locationUrl, @"^https?://(?:markirovka\.nalog\.ru|testmark\.center-inform\.ru|kiz\.center-inform\.ru)(?::\d+)?(?:[/?#].*)?\z", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			return result;
		}

		/// <summary>
		/// Manifest names join the namespace and folder with dots, so melmero.js is looked up as
		/// MinoLio.src.melmero.js. The whole stream is read as text using StreamReader's default
		/// UTF-8 with byte-order-mark detection.
		/// </summary>
		private static string ReadResourceFile (string name)
		{
			string result = string.Empty;

			Assembly assembly = Assembly.GetExecutingAssembly ();
			string path = string.Format ("MinoLio.src.{0}", name);
			using (Stream fileStream = assembly.GetManifestResourceStream (path))
			{
				using (StreamReader reader = new StreamReader (fileStream))
				{
					result = reader.ReadToEnd ();
				}
			}

			return result;
		}
	}
}
