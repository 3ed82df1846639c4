namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// The part of the editor a hit test landed on.
    /// </summary>
    public enum EditorHitType
    {
        Other,
        EditorTextArea,
        EditorLineNumbers,
        EditorLineIcons,
        EditorCollapsibleRegions
    }
}
