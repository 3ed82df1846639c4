// Stand-in for the editor framework, written from the project's calls.
// Namespaces the project imports but takes no type from.
namespace ActiproSoftware.Windows.Controls { internal static class NamespacePlaceholder { } }
namespace ActiproSoftware.Windows.Extensions { internal static class NamespacePlaceholder { } }
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining.UI { internal static class NamespacePlaceholder { } }
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments.Renderers { internal static class NamespacePlaceholder { } }
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Commands { internal static class NamespacePlaceholder { } }
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Tagging { internal static class NamespacePlaceholder { } }
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.WindowsServices { internal static class NamespacePlaceholder { } }
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Indicators { internal static class NamespacePlaceholder { } }
