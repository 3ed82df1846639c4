/*
 * Builds a WPF Path whose geometry is parsed from path markup; malformed markup throws.
 */
namespace App.Editor {
    using System.Windows.Media;
    using System.Windows.Shapes;

    internal static class PathFactory {
        public static Path CreatePath(string pathData) => new Path { Data = Geometry.Parse(pathData) };
    }
}
