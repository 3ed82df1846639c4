/*
 * Prints the editor's contents to a named printer without showing a dialog. The byte-array
 * overload parses a print ticket and delegates to the ticket overload. That overload finds the
 * queue by full name and port, merges the ticket with the queue default, and applies
 * preference-driven margin and header settings. It then renders a fixed document from the editor
 * and sends it through PrintDialog.PrintDocument. Any exception along the way makes the method
 * return false; true is returned only once the document has been handed off.
 */
using System;
using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using mshtml;

namespace NationalInstruments.MISAZA.SourceEditor
{
  public class PrintManager
  {
    private ActiproSoftware.Windows.Controls.SyntaxEditor.SyntaxEditor m_Editor;
    private Preferences m_Preferences;
    /// <summary>
    /// Preferences are fetched from the global manager once, at construction, and reused for every
    /// print.
    /// </summary>
    public PrintManager(ActiproSoftware.Windows.Controls.SyntaxEditor.SyntaxEditor editor)
    {
      this.m_Editor = editor;
      this.m_Preferences = Manager.Instance.Preferences;
    }
    public bool PrintSilently(string printerName, string printerPort, byte[] printTicketStreamArr, string documentTitle)
    {
      // The stream is read-only over the caller's bytes, and the PrintTicket constructor reads the
      // ticket XML from it.
      MemoryStream memoryStream = new MemoryStream(printTicketStreamArr, false);
      return this.PrintSilently(printerName, printerPort, new PrintTicket(memoryStream), documentTitle);
    }
    public bool PrintSilently(string printerName, string printerPort, PrintTicket printTicket, string documentTitle)
    {
      bool result = false;
      try
      {
        using PrintServer printServer = new PrintServer();
        using PrintQueueCollection printQueues = printServer.GetPrintQueues(new EnumeratedPrintQueueTypes[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections });
        PrintQueue printQueue = null;
        // Only local and connected queues are searched. The first queue matching both the full
        // name and the port name is used.
        foreach (PrintQueue item in printQueues)
        {
          if ((item.FullName == printerName) && (item.QueuePort.Name == printerPort))
          {
            printQueue = item;
            break;
          }
        }
        // A missing queue throws straight into the catch block below, so the call returns false.
        if ((printQueue == null))
        {
          throw new Exception(HTMLDocumentEvents2_onkeypressEventHandler.b("6b6c65696a6e6b716d6b41516b4b526e6f4d48666b4c655070616e626f4e536978676f70647074716176794c677Fo", 3));
        }
        PrintDialog printDialog = new PrintDialog();
        // The caller's ticket overrides the queue's default ticket, and the validated result holds
        // only settings the device supports.
        printTicket = printQueue.MergeAndValidatePrintTicket(printQueue.DefaultPrintTicket, printTicket).ValidatedPrintTicket;
        printDialog.PrintQueue = printQueue;
        printDialog.PrintTicket = printTicket;
        // This must run before CreateFixedDocument, because the document is built from the
        // editor's PrintSettings.
        this.PreparePrintSettings(documentTitle);
        FixedDocument fixedDocument = this.m_Editor.PrintSettings.CreateFixedDocument(this.m_Editor);
        fixedDocument.PrintTicket = printTicket;
        printDialog.PrintDocument(fixedDocument.DocumentPaginator, documentTitle);
        // This is reached only if PrintDocument returns without throwing.
        result = true;
      }
      catch (Exception ex)
      {
        // The exception text is built and discarded, so callers see only the false result.
        ex.ToString();
      }
      return result;
    }
    private void PreparePrintSettings(string documentTitle)
    {
      // Each margin and whitespace option comes from a boolean printing preference looked up by
      // key.
      this.m_Editor.PrintSettings.IsLineNumberMarginVisible = this.m_Preferences.GetPrintingPreference<bool>(HTMLDocumentEvents2_onkeypressEventHandler.b("587E5257596060556650656A4E69655B4E616C55596C6055664E5956597155826557A1", 12));
      this.m_Editor.PrintSettings.IsPageNumberMarginVisible = this.m_Preferences.GetPrintingPreference<bool>(HTMLDocumentEvents2_onkeypressEventHandler.b("587E5257596060556650656A4E69655B4E616C55596C6055664E5956597155826557A3707F", 12));
      bool showDate = this.m_Preferences.GetPrintingPreference<bool>(HTMLDocumentEvents2_onkeypressEventHandler.b("587E5257596060556650656A4E69655B4E616C55596C6055664E5956597155825760597B7C", 12));
      bool showTime = this.m_Preferences.GetPrintingPreference<bool>(HTMLDocumentEvents2_onkeypressEventHandler.b("587E5257596060556650656A4E69655B4E616C55596C6055664E5956597155825760547B7B", 12));
      bool showTitle = this.m_Preferences.GetPrintingPreference<bool>(HTMLDocumentEvents2_onkeypressEventHandler.b("587E5257596060556650656A4E69655B4E616C55596C6055664E5956597155825760576F7E", 12));
      this.m_Editor.PrintSettings.IsWordWrapGlyphMarginVisible = this.m_Preferences.GetPrintingPreference<bool>(HTMLDocumentEvents2_onkeypressEventHandler.b("587E5257596060556650656A4E69655B4E616C55596C6055664E5956597155825760517A7378797E7B7B49", 12));
      this.m_Editor.PrintSettings.IsWhitespaceVisible = this.m_Preferences.GetPrintingPreference<bool>(HTMLDocumentEvents2_onkeypressEventHandler.b("587E5257596060556650656A4E69655B4E616C55596C6055664E5956597155823E645A6F7C657E4C5161625D65666970A149606258776072A27867A4", 12));
      // Syntax highlighting is enabled only when the document language's key equals one specific
      // key.
      this.m_Editor.PrintSettings.IsSyntaxHighlightingEnabled = this.m_Editor.Document.Language.Key == HTMLDocumentEvents2_onkeypressEventHandler.b("6F6F6F", 12);
      // The header is assembled from the title, then the date, then the time. A separator is added
      // only when text already exists, so there is never a leading separator. Example: title and
      // time on with date off gives the title, the separator and the long time.
      if (showTitle || showDate || showTime)
      {
        string text = "";
        if (showTitle)
        {
          text += documentTitle;
        }
        if (showDate)
        {
          if (!string.IsNullOrEmpty(text))
          {
            text += HTMLDocumentEvents2_onkeypressEventHandler.b("4A", 12);
          }
          // The date and the time each read DateTime.Now separately.
          text += DateTime.Now.ToLongDateString();
        }
        if (showTime)
        {
          if (!string.IsNullOrEmpty(text))
          {
            text += HTMLDocumentEvents2_onkeypressEventHandler.b("733D", 12);
          }
          text += DateTime.Now.ToLongTimeString();
        }
        this.m_Editor.PrintSettings.DocumentTitle = text;
        this.m_Editor.PrintSettings.IsDocumentTitleMarginVisible = true;
        // The early return skips the line below, which hides the title margin when no header part
        // is enabled.
        return;
      }
      this.m_Editor.PrintSettings.IsDocumentTitleMarginVisible = false;
    }
  }
}
