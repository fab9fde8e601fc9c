/*
 * Declares the DOM node members used to place injected elements: insertBefore, appendChild,
 * childNodes and firstChild.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
	[Guid("3050F5DA-98B5-11CF-BB82-00AA00BDCE0B")]
	[ComImport]
	public interface IHTMLDOMNode
	{
		// Methods
		[MethodImpl(MethodImplOptions.InternalCall), DispId(-2147417061)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IHTMLDOMNode insertBefore([In, MarshalAs(UnmanagedType.Interface)] IHTMLDOMNode newChild, [MarshalAs(UnmanagedType.Struct), In, Optional] object refChild);
		/// <summary>
		/// Adds the node after all existing children; used to put the menu tile at the end of the
		/// grid.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(-2147417039)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IHTMLDOMNode appendChild([In, MarshalAs(UnmanagedType.Interface)] IHTMLDOMNode newChild);

		// Properties
		[DispId(-2147417063)]
		object childNodes
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(-2147417063)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[DispId(-2147417036)]
		IHTMLDOMNode firstChild
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(-2147417036)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
