/*
 * Declares Word's Find interface with one method, Execute. It runs a text search and, when
 * ReplaceWith and Replace are supplied, also performs a replacement.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Expando;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// The Guid identifies Word's own Find interface, so casting a COM object to this type queries
    /// Word for exactly that interface.
    /// </summary>
    [Guid("000209B0-0000-0000-C000-000000000046")]
    [ComImport]
    [TypeIdentifier]
    public interface Find
    {
        /// <summary>
        /// Execute returns true when the text was found. Each option is a ref VARIANT, and an
        /// argument that is left out is sent as missing, so Word falls back to its own defaults.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(444)]
        bool Execute([In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object FindText, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object MatchCase, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object MatchWholeWord, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object MatchWildcards, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object MatchSoundsLike, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object MatchAllWordForms, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object Forward, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object Wrap, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object Format, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object ReplaceWith, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object Replace, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object MatchKashida, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object MatchDiacritics, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object MatchAlefHamza, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object MatchControl);
    }
}
