/*
 * Declares Word's collection of table columns. The indexer returns one Column, and IEnumerable
 * lets foreach walk them all.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Expando;

namespace Microsoft.Office.Interop.Word
{
    [Guid("0002094B-0000-0000-C000-000000000046")]
    [ComImport]
    [TypeIdentifier]
    public interface Columns : IEnumerable
    {
        /// <summary>
        /// Dispatch id 0 is the collection's default member, and the result comes back as a COM
        /// interface pointer.
        /// </summary>
        [DispId(0)]
        Column this[[In] int Index] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0)] get; }
    }
}
