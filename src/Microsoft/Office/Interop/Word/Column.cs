/*
 * Declares the COM interface for a column in a Word table. It exposes only Width, which can be
 * read and written.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Expando;

namespace Microsoft.Office.Interop.Word
{
    [Guid("0002094F-0000-0000-C000-000000000046")]
    [ComImport]
    [TypeIdentifier]
    public interface Column
    {
        /// <summary>
        /// Setting Width sends the new float to Word, and the [In] attribute marks the value as
        /// passed one way only.
        /// </summary>
        [DispId(3)]
        float Width { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(3)]
            [param: In]
            set; }
    }
}
