/*
 * Tests whether two flag-style kind values share at least one set bit.
 */
namespace NationalInstruments.MISAZA.SourceEditor
{
    public static class EncloserExtensions
    {
        public static bool MatchesKinds(this EncloserKind kind, EncloserKind other)
        {
            return (kind & other) != 0;
        }
    }
}
