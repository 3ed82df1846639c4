// Stand-in for the host's sibling assembly NationalInstruments.MISAZA.GUI.Wpf, written from the project's calls.
// The host's art is not available: every image is a blank (transparent) 16x16 PNG placeholder.
using System;

namespace NationalInstruments.MISAZA.GUI.Wpf
{
    /// <summary>Hands out the bytes of the host's native images.</summary>
    public static class ActiproNativeImageResourceManager
    {
        private const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAEklEQVR42mNgGAWjYBSMAggAAAQQAAGvRYgsAAAAAElFTkSuQmCC";

        public static byte[] GetImageResource_globals() => Convert.FromBase64String(BlankPng);

        public static byte[] GetImageResource_IDB_CODE_SNIPPET_FOLDER() => Convert.FromBase64String(BlankPng);
    }
}
