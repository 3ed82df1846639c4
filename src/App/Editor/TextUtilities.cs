using System;
using System.Runtime.CompilerServices;
using System.Text;
using ActiproSoftware.Text;

namespace App.Editor
{
    // text helpers: tab-expanded columns, code pages and the host's colour values
    internal static class TextUtilities
    {
        // code pages other than UTF-8 come from the code-pages provider on .NET; it is registered when the library loads
        [ModuleInitializer]
        internal static void RegisterCodePagesEncodingProvider()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        // 65001 is UTF-8 without and 65002 UTF-8 with a byte order mark; other values are code pages
        public static Encoding GetEncodingForCodepage(int codepage)
        {
            if (codepage == 65001 || codepage == 65002)
                return new UTF8Encoding(codepage == 65002);
            return Encoding.GetEncoding(codepage);
        }

        // the tab-expanded column of the character at charIndex
        public static int GetVisualColumn(string lineText, int charIndex, int tabSize)
        {
            int column = 0;
            for (int i = 0; i < charIndex; i++)
                column = i < lineText.Length && lineText[i] == '\t' ? column + tabSize - column % tabSize : column + 1;
            return column;
        }

        // the index of the first character whose tab-expanded column reaches column
        public static int GetCharIndexAtColumn(string lineText, int column, int tabSize)
        {
            int visualColumn = 0;
            int index = 0;
            for (; index < lineText.Length && visualColumn < column; index++)
                visualColumn = lineText[index] == '\t' ? visualColumn + tabSize - visualColumn % tabSize : visualColumn + 1;
            return index + Math.Max(0, column - visualColumn);
        }

        public static TextPositionRange ToVisualRange(TextPositionRange range, ITextSnapshot snapshot, int tabSize)
        {
            return new TextPositionRange(ToVisualPosition(range.StartPosition, snapshot, tabSize), ToVisualPosition(range.EndPosition, snapshot, tabSize));
        }

        public static TextPositionRange ToCharacterRange(TextPositionRange visualRange, ITextSnapshot snapshot, int tabSize)
        {
            return new TextPositionRange(ToCharacterPosition(visualRange.StartPosition, snapshot, tabSize), ToCharacterPosition(visualRange.EndPosition, snapshot, tabSize));
        }

        private static TextPosition ToVisualPosition(TextPosition position, ITextSnapshot snapshot, int tabSize)
        {
            return new TextPosition(position.Line, GetVisualColumn(snapshot.Lines[position.Line].Text, position.Character, tabSize));
        }

        private static TextPosition ToCharacterPosition(TextPosition position, ITextSnapshot snapshot, int tabSize)
        {
            return new TextPosition(position.Line, GetCharIndexAtColumn(snapshot.Lines[position.Line].Text, position.Character, tabSize));
        }

        // the host passes colours as 0xAARRGGBB; the alpha byte counts only when asked for
        public static System.Windows.Media.Color ToColor(int argb, bool useAlpha)
        {
            return System.Windows.Media.Color.FromArgb(useAlpha ? (byte)(argb >> 24) : (byte)255, (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        // relative luminance, from 0 (black) to 1 (white)
        public static double GetLuminance(System.Windows.Media.Color color)
        {
            return (0.2126 * color.R + 0.7152 * color.G + 0.0722 * color.B) / 255;
        }
    }
}
