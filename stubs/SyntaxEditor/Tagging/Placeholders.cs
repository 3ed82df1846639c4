// Stand-in for the editor framework, written from the project's calls.

namespace ActiproSoftware.Text.Analysis.Classification
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace ActiproSoftware.Text.Logging
{
    internal static class NamespacePlaceholder
    {
    }
}
