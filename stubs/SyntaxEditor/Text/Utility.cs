// Stand-in for the editor framework, written from the project's calls.
using System;

namespace ActiproSoftware.Text.Utility;

/// <summary>Where an item goes relative to the one named by an <see cref="Ordering"/>.</summary>
public enum OrderPlacement
{
    Before,
    After,
}

/// <summary>Places an item before or after the item with the given key.</summary>
public class Ordering
{
    public Ordering(string key, OrderPlacement placement)
    {
        Key = key;
        Placement = placement;
    }

    public string Key { get; }
    public OrderPlacement Placement { get; }
    public override string ToString() => Placement + " " + Key;
}

/// <summary>The base of disposable objects: Dispose() calls Dispose(true) once.</summary>
public abstract class DisposableObject : IDisposable
{
    protected bool IsDisposed { get; private set; }

    public void Dispose()
    {
        if (IsDisposed)
            return;
        Dispose(true);
        IsDisposed = true;
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
    }
}

/// <summary>String helpers.</summary>
public static class StringHelper
{
    /// <summary>Indentation that reaches the visual column: tabs then spaces, or spaces only.</summary>
    public static string GetIndentText(bool convertTabsToSpaces, int tabSize, int column)
    {
        if (column <= 0)
            return string.Empty;
        if (convertTabsToSpaces || tabSize <= 0)
            return new string(' ', column);
        return new string('\t', column / tabSize) + new string(' ', column % tabSize);
    }
}
