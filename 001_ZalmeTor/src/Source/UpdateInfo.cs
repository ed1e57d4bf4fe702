/*
 * Describes an update: a version label, a numeric VersionCode, and feature text.
 */
namespace ZalmeTor.Source
{
    public class UpdateInfo
    {
        public string Version { get; set; }
        public int VersionCode { get; set; }
        public string Features { get; set; }
    }
}
