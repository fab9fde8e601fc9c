/*
 * Element interface limited to the members the helper object uses. Text properties cross as BSTRs
 * in both directions. Setting innerHTML parses the string as markup, which is how the embedded
 * HTML and the tile content become child elements. innerText returns rendered text, which
 * OnPageComplete compares against a heading.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
	[ComImport]
	[Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B")]
	public interface IHTMLElement
	{
		[DispId(-2147417611)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setAttribute([In, MarshalAs(UnmanagedType.BStr)] string strAttributeName, [MarshalAs(UnmanagedType.Struct), In] object AttributeValue, [In] int lFlags = 1);

		[DispId(-2147417111)]
		string className
		{
			[DispId(-2147417111)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			[DispId(-2147417111)]
			set;
		}

		[DispId(-2147417110)]
		string id
		{
			[DispId(-2147417110)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(-2147417110)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		[DispId(-2147418104)]
		IHTMLElement parentElement
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(-2147418104)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(-2147418038)]
		IHTMLStyle style
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			[MethodImpl(MethodImplOptions.InternalCall), DispId(-2147418038)]
			get;
		}

		[DispId(-2147417086)]
		string innerHTML
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(-2147417086)]
			get;
			[DispId(-2147417086)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(-2147417085)]
		string innerText
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(-2147417085)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(-2147417085)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}
	}
}
