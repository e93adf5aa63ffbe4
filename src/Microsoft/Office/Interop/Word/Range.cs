using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// The GUID is Word's Range interface ID; Cell.Range returns it. No member is called.
    /// </summary>
    [Guid("0002095E-0000-0000-C000-000000000046")]
    [ComImport]
    [TypeIdentifier]
    public interface Range
    {
    }
}
