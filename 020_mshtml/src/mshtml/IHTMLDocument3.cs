/*
 * Supplies the lookups OnPageComplete relies on: getElementById finds the marker ids that prevent
 * duplicate injection, and getElementsByTagName finds the h4 headings and the head and body nodes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
	[Guid("3050F485-98B5-11CF-BB82-00AA00BDCE0B")]
	[ComImport]
	public interface IHTMLDocument3
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1088)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IHTMLElement getElementById([In, MarshalAs(UnmanagedType.BStr)] string v);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1087)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IHTMLElementCollection getElementsByTagName([In, MarshalAs(UnmanagedType.BStr)] string v);
	}
}
