/*
 * Dispatch-only view of the HTML document, declaring just the parent window and the context-menu
 * handler slot. Calls go through IDispatch by the listed DispIds, so the order of these members
 * does not matter.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace mshtml
{
	[Guid("3050F55F-98B5-11CF-BB82-00AA00BDCE0B")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComImport]
	public interface DispHTMLDocument
	{
		[DispId(1034)]
		IHTMLWindow2 parentWindow
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(1034)]
			get;
		}

		/// <summary>
		/// Marshalled as a VARIANT so the slot can hold a script function or a .NET object such as
		/// the HTMLEventHandler installed by HTMLDocumentEventHelper.
		/// </summary>
		[DispId(-2147412047)]
		object oncontextmenu
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(-2147412047)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig), DispId(-2147412047)]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}
	}
}
