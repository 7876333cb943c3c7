using System.IO;

namespace Mars.Common
{
    /// <summary>
    /// Products built on this framework.
    /// </summary>
    public enum ProductType
    {
        QuariVia,
        Mya
    }

    /// <summary>
    /// Facts about the running program that the libraries read.
    /// </summary>
    public static class AppInfo
    {
        /// <summary>
        /// Set by the program at start; this build is quariVia.
        /// </summary>
        public static ProductType Product { get; set; } = ProductType.QuariVia;

        /// <summary>
        /// Folder for captured and intermediate files.
        /// </summary>
        public static string TempDir => Path.Combine(Path.GetTempPath(), "quariVia");
    }
}
