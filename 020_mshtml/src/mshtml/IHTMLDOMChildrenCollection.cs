/*
 * Imports the DOM child-node list so C# foreach can walk it. GetEnumerator, at DispId -4
 * (DISPID_NEWENUM), is turned from the COM IEnumVARIANT into an IEnumerator by
 * EnumeratorToEnumVariantMarshaler. The item member fetches one node by zero-based index.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
	[ComImport]
	[DefaultMember("item")]
	[Guid("3050F5AB-98B5-11CF-BB82-00AA00BDCE0B")]
	public interface IHTMLDOMChildrenCollection : IEnumerable
	{
		[DispId(-4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		new IEnumerator GetEnumerator();
		[DispId(0)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object item([In] int index);
	}
}
