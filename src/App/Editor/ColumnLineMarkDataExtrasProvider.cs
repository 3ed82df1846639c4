namespace App.Editor
{
    // names the document property under which a LineBreakPlan keeps the lines it marks
    internal static class ColumnLineMarkDataExtrasProvider
    {
    }
}
