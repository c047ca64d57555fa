/*
 * Reads the version resource of a given executable and joins its four file version parts into a
 * dotted string such as 1.1.0.0.
 */
using System.Diagnostics;
 

namespace Jp.Velrivan.Checker.Common.Reader
{
    public class PropertyFileReader
    {
        /// <summary>
        /// EXEファイルのバージョンを取得する。
        /// </summary>
        /// <returns>
        /// バージョン。4つの区間は、自動バージョニングの際の区間名と同じ。
        /// 例　1.1.0.0。
        /// </returns>
        public static string GetExeFileVersion(string fileName)
        {
            FileVersionInfo ver = FileVersionInfo.GetVersionInfo(fileName);

            // Uses the file version fields, not the product version fields, of the resource.
            return string.Format("{0}.{1}.{2}.{3}", ver.FileMajorPart, ver.FileMinorPart, ver.FileBuildPart, ver.FilePrivatePart);
        }
    }
}
