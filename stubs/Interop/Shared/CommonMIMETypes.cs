// Stand-in for the host's sibling assembly NationalInstruments.MISAZA.Shared, written from the project's calls.
namespace NationalInstruments.MISAZA
{
    /// <summary>Drag-and-drop formats of the host's other components, which the editor declines.</summary>
    public static class CommonMIMETypes
    {
        public const string TienFPSForDragDrop = "TienFPSForDragDrop";
        public const string TienMessageForDrag = "TienMessageForDrag";
    }
}

namespace NationalInstruments.MISAZA.Shared
{
    // The project imports this namespace; nothing in it is called.
    internal static class NamespacePlaceholder
    {
    }
}
