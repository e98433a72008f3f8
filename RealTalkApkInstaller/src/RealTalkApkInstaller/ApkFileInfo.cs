/*
 * Holds what the installer shows about one Android package, as parsed from aapt's badging output:
 * the product name (Chinese or plain label), the English label, the version name, the lowest
 * Android version it needs, and the file length in the unit the size label shows (KB or MB).
 */
namespace RealTalkApkInstaller
{
    public class ApkFileInfo
    {
        public string ProductName { get; set; }
        public string ProductNameEnglish { get; set; }
        public string Version { get; set; }
        public string SdkLowestVersion { get; set; }
        public float FileLength { get; set; }
    }
}
