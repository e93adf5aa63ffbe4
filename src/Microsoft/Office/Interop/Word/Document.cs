using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// The GUID is Word's Document interface ID; Documents.Open returns it. No member is called.
    /// </summary>
    [Guid("0002096B-0000-0000-C000-000000000046")]
    [ComImport]
    [TypeIdentifier]
    public interface Document
    {
    }
}
