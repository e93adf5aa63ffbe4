/*
 * Declares the COM interface for a cell in a Word table. Its one property, Range, is how code
 * reaches the cell's contents.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Expando;

namespace Microsoft.Office.Interop.Word
{
    [Guid("0002094E-0000-0000-C000-000000000046")]
    [ComImport]
    [TypeIdentifier]
    [DefaultMember("Range")]
    public interface Cell
    {
        /// <summary>
        /// Dispatch id 0 is the default member, which matches the DefaultMember("Range") attribute
        /// on the interface.
        /// </summary>
        [DispId(0)]
        Range Range { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0)] get; }
    }
}
