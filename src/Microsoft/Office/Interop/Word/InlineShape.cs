/*
 * Declares Word's interface for an inline shape. It exposes Height and Width as floats that can be
 * read and set, for example to resize a picture after inserting it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Expando;

namespace Microsoft.Office.Interop.Word
{
    [Guid("000209A8-0000-0000-C000-000000000046")]
    [ComImport]
    [TypeIdentifier]
    public interface InlineShape
    {
        /// <summary>
        /// Both the getter and setter go through dispatch id 8.
        /// </summary>
        [DispId(8)]
        float Height { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(8)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(8)] [param: In] set; }

        [DispId(9)]
        float Width { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(9)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(9)] [param: In] set; }
    }
}
