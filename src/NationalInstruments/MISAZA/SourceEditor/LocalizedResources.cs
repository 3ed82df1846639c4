// The code's accessor of its hidden resources. The C language definition stays hidden: nothing is decoded and the
// blob is empty, so the language loads with the empty lexer that the framework's serializer gives it.
using System;

namespace NationalInstruments.MISAZA.SourceEditor
{
    internal static class LocalizedResources
    {
        internal static byte[] GetBlobA()
        {
            return Array.Empty<byte>();
        }
    }
}
