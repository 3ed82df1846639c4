// Stand-in for the editor framework, written from the project's calls.
using System;
using ActiproSoftware.Text.Utility;

namespace ActiproSoftware.Text.Parsing
{
    /// <summary>The result of a parse (a marker).</summary>
    public interface IParseData
    {
    }

    /// <summary>A request to parse a snapshot.</summary>
    public interface IParseRequest
    {
        ITextSnapshot Snapshot { get; }
    }

    /// <summary>Parses snapshots; registered as a language service.</summary>
    public interface IParser
    {
        IParseData Parse(IParseRequest request);
    }

    /// <summary>Runs parse requests.</summary>
    public interface IParseRequestDispatcher : IDisposable
    {
    }
}

namespace ActiproSoftware.Text.Parsing.Implementation
{
    /// <summary>The base of parsers.</summary>
    public abstract class ParserBase : IParser
    {
        protected ParserBase(string key) => Key = key;

        public string Key { get; }

        public abstract IParseData Parse(IParseRequest request);
    }

    /// <summary>A dispatcher; documents parse synchronously when their ParseData is read, so it only needs disposing.</summary>
    public class ThreadedParseRequestDispatcher : DisposableObject, IParseRequestDispatcher
    {
    }

    /// <summary>The application-wide parse request dispatcher (may be null).</summary>
    public static class AmbientParseRequestDispatcherProvider
    {
        public static IParseRequestDispatcher Dispatcher { get; set; }
    }
}
