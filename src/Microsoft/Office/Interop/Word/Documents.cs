/*
 * Declares Word's collection of open documents with a single method, Open, which loads a file and
 * returns it as a Document. Every argument is a ref object marshaled as a COM VARIANT.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Expando;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// The Guid must equal Word's interface id. TypeIdentifier lets the runtime treat this type as
    /// equivalent to any other declaration with the same Guid.
    /// </summary>
    [Guid("0002096C-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [DefaultMember("Item")]
    [ComImport]
    public interface Documents : IEnumerable
    {
        /// <summary>
        /// Only FileName is required. C# lets a COM call leave out the other optional ref
        /// arguments, which are then sent as missing, so Word applies its own defaults for them.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        Document Open([In] [MarshalAs(UnmanagedType.Struct)] ref object FileName, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object ConfirmConversions, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object ReadOnly, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object AddToRecentFiles, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object PasswordDocument, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object PasswordTemplate, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object Revert, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object WritePasswordDocument, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object WritePasswordTemplate, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object Format, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object Encoding, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object Visible, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object OpenAndRepair, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object DocumentDirection, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object NoEncodingDialog, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object XMLTransform);
    }
}
