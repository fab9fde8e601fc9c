using System;
using System.Runtime.InteropServices;

namespace MinoLio
{
	/// <summary>
	/// Site of an object that the browser loads: the browser hands itself in through SetSite
	/// when it loads the object, and null when it releases it.
	/// </summary>
	[ComImport]
	[Guid("FC4801A3-2BA9-11CF-A229-00AA003D7352")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IObjectWithSite
	{
		void SetSite([MarshalAs(UnmanagedType.IUnknown)] object site);

		void GetSite(ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppvSite);
	}
}
