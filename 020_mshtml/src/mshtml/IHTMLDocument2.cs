/*
 * Document interface reduced to createElement, which makes the div and script elements before they
 * are attached through IHTMLDOMNode.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
	[Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
	[ComImport]
	public interface IHTMLDocument2 : IHTMLDocument
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1067)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IHTMLElement createElement([In, MarshalAs(UnmanagedType.BStr)] string eTag);
	}
}
