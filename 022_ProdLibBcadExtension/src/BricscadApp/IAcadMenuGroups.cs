/*
 * COM interop declaration for the collection of menu groups exposed by the BricsCAD application,
 * giving indexed access, enumeration, and loading of a menu file as a new group.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Collections;

namespace BricscadApp
{
    [TypeIdentifier]
    [DefaultMember("Item")]
    [Guid("798225D3-984D-471E-84F3-D1EC56FA05EA")]
    [ComImport]
    public interface IAcadMenuGroups : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AcadMenuGroup Item([In, MarshalAs(UnmanagedType.Struct)] object Index);

        /// <summary>
        /// DispId -4 is the standard COM enumerator slot; the custom marshaler wraps the returned
        /// IEnumVARIANT as an IEnumerator so foreach works on the collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743813)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AcadMenuGroup Load([In, MarshalAs(UnmanagedType.BStr)] string MenuFileName, [In, MarshalAs(UnmanagedType.Struct), Optional] object BaseMenu);
    }
}
