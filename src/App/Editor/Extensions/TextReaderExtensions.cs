namespace App.Editor.Extensions {
    using ActiproSoftware.Text;
    using System;

    internal static class TextReaderExtensions {
        /// <summary>
        /// Walks backwards while the predicate holds; on return the reader sits just after the
        /// first character that failed, or at the start.
        /// </summary>
        internal static void ReadReverseWhile(this ITextBufferReader reader, Func<ITextBufferReader, char, bool> predicate) {
            bool matches;
            if (reader.IsAtStart) return; // Nothing left to read...

            do {
                char c = reader.ReadReverse();
                matches = predicate(reader, c);
            }
            while (!reader.IsAtStart && matches);

            // Step forward again over the character that did not match...
            if (!matches) reader.Read();
        }
    }
}
