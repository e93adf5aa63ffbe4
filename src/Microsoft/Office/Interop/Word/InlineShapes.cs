/*
 * Declares Word's collection of inline shapes. Its one method, AddPicture, inserts an image file
 * and returns the new InlineShape, whose size can then be changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Expando;

namespace Microsoft.Office.Interop.Word
{
    [Guid("000209A9-0000-0000-C000-000000000046")]
    [ComImport]
    [DefaultMember("Item")]
    [TypeIdentifier]
    public interface InlineShapes : IEnumerable
    {
        /// <summary>
        /// FileName goes to Word as a BSTR. The three optional VARIANTs may be left out, and Range
        /// chooses where the picture is placed.
        /// </summary>
        [DispId(100)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        InlineShape AddPicture([In] [MarshalAs(UnmanagedType.BStr)] string FileName, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object LinkToFile, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object SaveWithDocument, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object Range);
    }
}
