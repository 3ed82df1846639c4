/*
 * Supplies custom behaviour for a syntax editor: a parser that wraps each request's snapshot in a
 * parse result, an indent provider that disables automatic indentation, a mouse sink for
 * triple-click line selection, a word-break finder that treats '$' as a word character, and a
 * manager that places breakpoint indicators on document lines. The breakpoint manager works on one
 * document and can group indicator changes between BeginBatch and EndBatch.
 */
namespace App.Editor
{using ActiproSoftware.Text.Parsing;using ActiproSoftware.Text.Parsing.Implementation;
internal class SourceParser : ParserBase
{
public SourceParser() : base(nameof(SourceParser))
{
}
public override IParseData Parse(IParseRequest request)
{    if (request.Snapshot == null)
        return null;

    // The result carries only the snapshot as its source; no syntax tree or errors are produced.
    var parseData = new ParseResult();
    parseData.SetSource(new SnapshotSource(request.Snapshot));
    return parseData;
}
}
}

namespace App.Editor
{using ActiproSoftware.Windows.Controls.SyntaxEditor;internal class ZeroIndentProvider : IIndentProvider
{public IndentMode Mode
{    get { return IndentMode.None; }
}
/// <summary>
/// The default amount is ignored, so every new line starts at column 0.
/// </summary>
public int GetIndentAmount(ActiproSoftware.Text.TextSnapshotOffset snapshotOffset, int defaultAmount)
{    return 0;
}
}
}

namespace App.Editor
{
using System.Windows;using System.Windows.Input;using ActiproSoftware.Windows.Controls;using ActiproSoftware.Windows.Controls.SyntaxEditor;internal class LineSelectMouseSink : IEditorViewMouseInputEventSink
{public void NotifyMouseDown(IEditorView view, MouseButtonEventArgs e)
{    if (e.LeftButton == MouseButtonState.Pressed)
    {
        // A click count of four or more is also marked handled, so it leaves the selection
        // unchanged instead of running the default handling.
        if (e.ClickCount >= 3)
        {
            if (e.ClickCount == 3)  // Triple click
            {
                // The selection's end position picks the view line, so the start is moved to that
                // line's start and then extended to its end.
                var lineViewLine = view.GetViewLine(view.Selection.EndPosition);
                view.Selection.StartPosition = lineViewLine.StartPosition;
                view.Selection.SelectToLineEnd();
            }
            e.Handled = true;
        }
    }
}
public void NotifyMouseEnter(IEditorView view, MouseEventArgs e)
{
}
public void NotifyMouseHover(IEditorView view, MouseEventArgs e)
{
}
public void NotifyMouseLeave(IEditorView view, MouseEventArgs e)
{
}
public void NotifyMouseMove(IEditorView view, MouseEventArgs e)
{
}
public void NotifyMouseUp(IEditorView view, MouseButtonEventArgs e)
{
}
public void NotifyMouseWheel(IEditorView view, MouseWheelEventArgs e)
{
}
}
}

namespace App.Editor
{using ActiproSoftware.Text.Implementation;internal class DollarWordBreakFinder : DefaultWordBreakFinder
{public DollarWordBreakFinder()
{    WordContainsAdditionalCharacters.Add('$');
}
}
}

namespace App.Editor
{using System;using NationalInstruments.MISAZA.SourceEditor;using ActiproSoftware.Text;using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;using ActiproSoftware.Text.Tagging;using ActiproSoftware.Text.Tagging.Implementation;internal class BreakpointIndicatorManager
{
private IEditorDocument m_document;
private IDisposable m_batch;
public BreakpointIndicatorManager(IEditorDocument document)
{    this.m_document = document;
}
/// <summary>
/// The line number is a zero-based index into the document's current snapshot lines.
/// </summary>
public void AddBreakpoint(int lineNumber, bool isEnabled, bool isEnabledInDoc, string hoverText)
{var breakpointTag = new BreakpointIndicatorTag(isEnabledInDoc, isEnabled);breakpointTag.ContentProvider = new PlainTextContentProvider(hoverText);m_document.IndicatorManager.Add<BreakpointIndicatorTagger, BreakpointIndicatorTag>(m_document.CurrentSnapshot.Lines[lineNumber], breakpointTag);
}
public void ClearBreakpoints()
{    m_document.IndicatorManager.Clear<BreakpointIndicatorTagger, BreakpointIndicatorTag>();
}
/// <summary>
/// EndBatch must follow this call, because it disposes the stored batch and clears the field.
/// </summary>
public void BeginBatch()
{    m_batch = m_document.GetTagger<BreakpointIndicatorTagger, BreakpointIndicatorTag>(true).CreateBatch();
}
public void EndBatch()
{    m_batch.Dispose();
    // Clearing the field shows that no batch is open.
    m_batch = null;
}
}
}
