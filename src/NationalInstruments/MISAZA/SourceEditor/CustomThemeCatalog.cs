/*
 * Supplies a theme catalog that points at a single editor-colors XAML dictionary stored beside the
 * executing assembly, used for the light and dark Expression themes. The reference array is built
 * on the first read of DictionaryReferences. It is then held in a static field, so every instance
 * returns that same array.
 */
using System;
using System.Collections.Generic;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Themes;

namespace NationalInstruments.MISAZA.SourceEditor
{
    public class CustomThemeCatalog : ThemeCatalogBase
    {
        /// <summary>
        /// Static, so it is built once for the whole process rather than once per catalog instance.
        /// </summary>
        private static IEnumerable<ThemedResourceDictionaryReference> m_DictionaryReferences;
        public override IEnumerable<ThemedResourceDictionaryReference> DictionaryReferences
        {
            get
            {
                if (m_DictionaryReferences == null)
                {
                    // Get the base URL of the directory that contains this assembly
                    string locationUriStringBase = ResourceHelper.GetLocationUriStringBase(System.Reflection.Assembly.GetExecutingAssembly());

                    // Define the set of dictionary references for this theme catalog
                    m_DictionaryReferences = new ThemedResourceDictionaryReference[]
                        {
                            new ThemedResourceDictionaryReference()
                            {
                                // The file name is appended to the assembly's directory base.
                                // RelativeOrAbsolute accepts whichever URI form the helper
                                // returns.
                                LocationUri =
                                    new Uri(locationUriStringBase + "/SourceEditor_EditorColors.xaml", UriKind.RelativeOrAbsolute),
                                Themes = new string[] {ThemeName.ExpressionLight.ToString(), ThemeName.ExpressionDark.ToString() }
                            }
                        };
                }

                return m_DictionaryReferences;
            }
        }
    }
}
