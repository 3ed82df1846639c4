namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// How the view is scrolled after the selection has been set (see EditorControl.SetSelection).
    /// </summary>
    public enum ScrollAdjustmentMode
    {
        Flush,
        OneOver,
        Center
    }
}
