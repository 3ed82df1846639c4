// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ActiproSoftware.Windows
{
    /// <summary>Helpers for resource locations.</summary>
    public static class ResourceHelper
    {
        /// <summary>The pack URI base of an assembly's resources: "/AssemblyName;component", to which a "/path" is added.</summary>
        public static string GetLocationUriStringBase(Assembly assembly) =>
            "/" + assembly.GetName().Name + ";component";
    }
}

namespace ActiproSoftware.Windows.Themes
{
    /// <summary>Names of the built-in themes.</summary>
    public enum ThemeName { ExpressionLight, ExpressionDark, Vista }

    /// <summary>A set of resource dictionaries that belong to themes.</summary>
    public abstract class ThemeCatalogBase
    {
        protected ThemeCatalogBase() { }

        public abstract IEnumerable<ThemedResourceDictionaryReference> DictionaryReferences { get; }
    }

    /// <summary>A resource dictionary location and the themes it applies to.</summary>
    public class ThemedResourceDictionaryReference
    {
        public Uri LocationUri { get; set; }
        public IList<string> Themes { get; set; }
    }

    /// <summary>Keeps the registered theme catalogs and the current theme name.</summary>
    public static class ThemeManager
    {
        private static readonly Dictionary<string, ThemeCatalogBase> catalogs = new Dictionary<string, ThemeCatalogBase>();

        public static bool AreNativeThemesEnabled { get; set; } = true;
        public static string CurrentTheme { get; set; }

        public static void RegisterThemeCatalog(string key, ThemeCatalogBase catalog)
        {
            lock (catalogs) catalogs[key ?? string.Empty] = catalog;
        }
    }
}
