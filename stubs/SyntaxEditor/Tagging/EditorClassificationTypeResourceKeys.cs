// Stand-in for the editor framework, written from the project's calls.

namespace ActiproLanguages
{
    /// <summary>Resource keys of the language resources.</summary>
    public static class LanguageResourceFactoryHelper
    {
        /// <summary>Keys of the editor classification types; each value is its own name.</summary>
        public static class EditorClassificationTypeResourceKeys
        {
            public const string Comment = "Comment";
            public const string DelimiterMatching = "DelimiterMatching";
            public const string Error = "Error";
            public const string Identifier = "Identifier";
            public const string IdentifierTokenType = "IdentifierTokenType";
            public const string IndicatorMargin = "IndicatorMargin";
            public const string IntegerNumber = "IntegerNumber";
            public const string Keyword = "Keyword";
            public const string LineNumbers = "LineNumbers";
            public const string Operator = "Operator";
            public const string PlainText = "PlainText";
            public const string PreprocessorKeyword = "PreprocessorKeyword";
            public const string RealNumber = "RealNumber";
            public const string String = "String";
            public const string VisibleWhitespace = "VisibleWhitespace";
            public const string XmlDefinedEntity = "XmlDefinedEntity";
            public const string XmlElementNameType = "XmlElementNameType";
            public const string XmlProcessingDirective = "XmlProcessingDirective";
            public const string XmlQuotedLiteral = "XmlQuotedLiteral";
            public const string XmlSCHEMADefinedElementKeyword = "XmlSCHEMADefinedElementKeyword";
            public const string XmlSCHEMADefinedElementName = "XmlSCHEMADefinedElementName";
            public const string XmlStartTag = "XmlStartTag";
            public const string XmlUserDefinedDTDElementKeyword = "XmlUserDefinedDTDElementKeyword";
            public const string XmlUserDefinedDTDElementLiteral = "XmlUserDefinedDTDElementLiteral";
            public const string XmlVersionLiteralType = "XmlVersionLiteralType";
        }
    }
}
