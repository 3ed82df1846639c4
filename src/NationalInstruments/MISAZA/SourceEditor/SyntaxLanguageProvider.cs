/*
 * Hands out one lazily created, cached instance each of a plain-text and a C syntax language
 * through static properties. It also resolves a language from a string by reflection over those
 * properties, so the name must exactly match a public static property.
 */
namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// A central syntax language provider.
    /// </summary>
    public class SyntaxLanguageProvider
    {

        #region Functions

        public static ActiproSoftware.Text.ISyntaxLanguage GetLanguageByName(string name)
        {
            // GetProperty yields null for an unknown or case-mismatched name, which then ends in a
            // NullReferenceException; GetValue takes null because the property is static.
            return (ActiproSoftware.Text.ISyntaxLanguage)typeof(SyntaxLanguageProvider).GetProperty(name).GetValue(null);
        }

        #endregion Functions

        #region private member variables

        static PlainTextSyntaxLanguage plainTextLanguage;
        static CSyntaxLanguage cSyntaxLanguage;

        #endregion private member variables

        #region public properties

        #region PlainTextSyntaxLanguage Property

        public static PlainTextSyntaxLanguage PlainTextSyntaxLanguage
        {
            get
            {
                if (plainTextLanguage == null)
                    plainTextLanguage = new PlainTextSyntaxLanguage();
                return plainTextLanguage;
            }
        }

        #endregion

        #region CSyntaxLanguage Property

        public static CSyntaxLanguage CSyntaxLanguage
        {
            get
            {
                if (cSyntaxLanguage == null)
                    cSyntaxLanguage = new CSyntaxLanguage();
                return cSyntaxLanguage;
            }
        }
        #endregion

        #endregion

    }
}
