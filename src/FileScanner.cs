/*
 * Classifies a database file as AUTOSAR or FIBEX and reports which bus kinds its clusters use,
 * working on raw text lines instead of parsing the XML. The constructor stores the path, builds a
 * FileInfo and classifies the file at once, so the type, version and version-string getters are
 * fixed once construction returns. Classification picks a scan by file extension and looks for a
 * root tag near the top of the file. GetContainedNetworks later reopens the file and runs the
 * reader that matches the stored type. Each reader opens its own StreamReader on the shared
 * FileInfo and closes it at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Vector.CANalyzer.NetworkBrowser
{
    /// <summary>
    /// Undefined is kept when the file is missing, its extension is neither .arxml nor .xml, or no
    /// root tag is found in the scanned lines.
    /// </summary>
    public enum XMLFileType { Undefined, FIBEX, AUTOSAR };
    /// <summary>
    /// ASRVersion3x is set by a line containing "&lt;autosar" and is replaced by
    /// ASRVersion40OrHigher once a release-4 schema reference is seen; ASRVersionUnspec stays for
    /// FIBEX and unrecognised files.
    /// </summary>
    public enum AUTOSARVersion { ASRVersionUnspec, ASRVersion3x, ASRVersion40OrHigher };

    public class FileScanner
    {
        private string mFilePath;
        /// <summary>
        /// Null when the FileInfo constructor threw; the public paths check for null or a missing
        /// file before any reader runs.
        /// </summary>
        private FileInfo mFileInfo;
        private XMLFileType mFileType;
        private AUTOSARVersion mASRVersion;
        /// <summary>
        /// Set only by the version readers, and only when enough characters follow the match; a
        /// later match in the AUTOSAR scan overwrites an earlier one.
        /// </summary>
        private string mASRVersionString = null;

        /// <summary>
        /// An exception from FileInfo, for example for an empty or malformed path, is shown in a
        /// message box and swallowed, leaving mFileInfo null so the file ends up Undefined instead
        /// of throwing.
        /// </summary>
        public FileScanner(string filePath)
        {
            mFilePath = filePath;
            try
            {
                mFileInfo = new FileInfo(mFilePath);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            GetFileTypeAndVersion();
        }

        public XMLFileType GetXMLFileType()
        {
            return mFileType;
        }

        public AUTOSARVersion GetASRFileVersion()
        {
            return mASRVersion;
        }

        /// <summary>
        /// The version string read from the file, such as "3.2.1" or "4-0-3"; null when none was
        /// read.
        /// </summary>
        public string GetASRVersionString()
        {
            return mASRVersionString;
        }

        /// <summary>
        /// Builds a fresh list and rereads the file on every call; the list is empty when the file
        /// is missing or its type is Undefined.
        /// </summary>
        public List<BusType> GetContainedNetworks()
        {
            List<BusType> networksSet = new List<BusType>();
            if ((null == mFileInfo) || (!mFileInfo.Exists))
            {
                return networksSet;
            }

            if (XMLFileType.AUTOSAR == mFileType)
            {
                ReadAutosarNetworks(networksSet);
            }
            else if (XMLFileType.FIBEX == mFileType)
            {
                ReadFIBEXNetworks(networksSet);
            }
            return networksSet;
        }

        private void GetFileTypeAndVersion()
        {
            // Defaults come first so that a missing file, or an extension that takes neither
            // branch, still leaves defined values.
            mFileType = XMLFileType.Undefined;
            mASRVersion = AUTOSARVersion.ASRVersionUnspec;
            if ((null == mFileInfo) || (!mFileInfo.Exists))
            {
                return;
            }
            // Extension includes the leading dot and is lowered first, so "Bus.ARXML" takes the
            // AUTOSAR branch.
            if (0 == String.CompareOrdinal(mFileInfo.Extension.ToLower(), ".arxml"))
            {
                //AUTOSAR file type
                GetAutosarFileTypeAndVersion(mFileInfo);
            }
            else if (0 == String.CompareOrdinal(mFileInfo.Extension.ToLower(), ".xml"))
            {
                //FIBEX file type
                GetFibexFileTypeAndVersion(mFileInfo);
            }
        }

        private void GetAutosarFileTypeAndVersion(FileInfo fi)
        {
            string patternAUTOSAR = "<autosar";
            string patternAUTOSAR40 = @"autosar.org/schema/r4.";
            int lineCounter = 0;
            StreamReader sr = mFileInfo.OpenText();
            string line = sr.ReadLine();
            while (line != null)
            {
                lineCounter++;
                if (Regex.IsMatch(line, patternAUTOSAR, RegexOptions.IgnoreCase))
                {
                    mFileType = XMLFileType.AUTOSAR;
                    mASRVersion = AUTOSARVersion.ASRVersion3x;
                    ReadASR3Version(line);
                }
                // A release-4 schema reference settles the version, so the scan stops here; the
                // dots in the pattern are regex wildcards.
                if (Regex.IsMatch(line, patternAUTOSAR40, RegexOptions.IgnoreCase))
                {
                    mFileType = XMLFileType.AUTOSAR;
                    mASRVersion = AUTOSARVersion.ASRVersion40OrHigher;
                    ReadASR4Version(line);
                    break;
                }
                if (lineCounter > 200)
                {
                    break;
                }
                line = sr.ReadLine();
            }
            sr.Close();
        }

        /// <summary>
        /// Same 201-line limit as the AUTOSAR scan; the first line with an opening fibex tag, with
        /// or without the fx prefix and in any case, sets FIBEX and stops. No version is read.
        /// </summary>
        private void GetFibexFileTypeAndVersion(FileInfo fi)
        {
            string patternFIBEX = @"(<fibex)|(<fx:fibex)";
            int lineCounter = 0;
            StreamReader sr = mFileInfo.OpenText();
            string line = sr.ReadLine();
            while (line != null)
            {
                lineCounter++;
                if (Regex.IsMatch(line, patternFIBEX, RegexOptions.IgnoreCase))
                {
                    mFileType = XMLFileType.FIBEX;
                    break;
                }
                if (lineCounter > 200)
                {
                    break;
                }
                line = sr.ReadLine();
            }
            sr.Close();
        }

        private void ReadASR3Version(string text)
        {
            string patternAUTOSAR = "http://autosar.org/";
            Match asrMatch = Regex.Match(text, patternAUTOSAR, RegexOptions.IgnoreCase);
            if (asrMatch.Success)
            {
                int verStartIndex = asrMatch.Index + patternAUTOSAR.Length;
                // Five characters that end the line are read too.
                if (text.Length >= (verStartIndex + 5))
                {
                    mASRVersionString = text.Substring(verStartIndex, 5);
                }
            }
        }

        /// <summary>
        /// Takes the first run of digit, dash or underscore separators, digit, separators, digit,
        /// e.g. "AUTOSAR_4-0-3.xsd" gives "4-0-3", while "r4.0" does not match since a dot is no
        /// separator here. Only the first five characters are kept.
        /// </summary>
        private void ReadASR4Version(string text)
        {
            string patternAUTOSAR = @"\d[-_]+\d[-_]+\d";
            Match asrMatch = Regex.Match(text, patternAUTOSAR, RegexOptions.IgnoreCase);
            if (asrMatch.Success && (asrMatch.Value.Length >= 5))
            {
                mASRVersionString = asrMatch.Value.Substring(0, 5);
            }
        }

        /// <summary>
        /// Reads the whole file and records a bus kind when its cluster element name occurs
        /// anywhere in a line, in any case. The dictionary serves as a set, its stored 0 never
        /// read, so repeated clusters add one entry; reading stops once all three kinds are seen.
        /// </summary>
        private void ReadAutosarNetworks(List<BusType> networksSet)
        {
            string patternCAN = "CAN-CLUSTER";
            string patternFlexRay = "FLEXRAY-CLUSTER";
            string patternEthernet = "ETHERNET-CLUSTER";

            Dictionary<BusType, int> networksDict = new Dictionary<BusType, int>();

            StreamReader sr = mFileInfo.OpenText();
            string line = sr.ReadLine();
            while (line != null)
            {
                if (Regex.IsMatch(line, patternCAN, RegexOptions.IgnoreCase))
                {
                    networksDict[BusType.BUS_CAN] = 0;
                }
                if (Regex.IsMatch(line, patternFlexRay, RegexOptions.IgnoreCase))
                {
                    networksDict[BusType.BUS_FLEXRAY] = 0;
                }
                if (Regex.IsMatch(line, patternEthernet, RegexOptions.IgnoreCase))
                {
                    networksDict[BusType.BUS_ETHERNET] = 0;
                }

                if (networksDict.Count >= 3)
                {
                    break;
                }

                line = sr.ReadLine();
            }
            sr.Close();

            networksSet.AddRange(networksDict.Keys);
        }

        /// <summary>
        /// Splitting on angle brackets alternates tag contents and text: "&lt;fx:PROTOCOL
        /// xsi:type="x"&gt;CAN&lt;/fx:PROTOCOL&gt;" yields "", "fx:PROTOCOL xsi:type="x"", "CAN",
        /// "/fx:PROTOCOL", "". The word after a protocol tag is tested for can, then flexray, then
        /// ethernet; the closing tag also contains fx:protocol, but here the word after it is empty
        /// and matches nothing.
        /// </summary>
        private void ReadFIBEXNetworks(List<BusType> networksSet)
        {
            Dictionary<BusType, int> networksDict = new Dictionary<BusType, int>();
            StringBuilder sb = new StringBuilder();
            ReadClusters(sb);

            char[] separators = new char[] { '<', '>' };
            string[] words = (sb.ToString()).Split(separators);

            // Stops one short of the end so words[i + 1] stays in range; empty cluster text splits
            // into one word and gives no iterations.
            for(int i = 0; i < words.Length - 1; i++)
            {
                if (words[i].ToLower().Contains("fx:protocol"))
                {
                    if (words[i + 1].ToLower().Contains("can"))
                    {
                        networksDict[BusType.BUS_CAN] = 0;
                    }
                    else if (words[i + 1].ToLower().Contains("flexray"))
                    {
                        networksDict[BusType.BUS_FLEXRAY] = 0;
                    }
                    else if (words[i + 1].ToLower().Contains("ethernet"))
                    {
                        networksDict[BusType.BUS_ETHERNET] = 0;
                    }
                }

                if (networksDict.Count >= 3)
                {
                    break;
                }
            }          
            networksSet.AddRange(networksDict.Keys);
        }

        /// <summary>
        /// Appends, without line breaks, every line from the first one holding
        /// "&lt;fx:CLUSTERS&gt;" through the first holding "&lt;/fx:CLUSTERS&gt;"; the closing line
        /// is included because the loop test runs after the append. A closing tag before any
        /// opening one ends reading with nothing collected, and a missing one reads to end of file.
        /// </summary>
        private void ReadClusters(StringBuilder sb)
        {
            StreamReader sr = mFileInfo.OpenText();
            string line = string.Empty;
            bool startReading = false;
            do
            {
                line = sr.ReadLine();
                if (line == null)
                {
                    break;
                }
                if (ContainsEx(line, "<fx:CLUSTERS>"))
                {
                    startReading = true;
                }
                if (startReading)
                {
                    sb.Append(line);
                }
            }
            while(!ContainsEx(line, "</fx:CLUSTERS>"));
            sr.Close();
        }

        /// <summary>
        /// Both patterns passed here contain no regex metacharacters, so this acts as a
        /// case-insensitive substring test.
        /// </summary>
        private bool ContainsEx(string line, string pattern)
        {
            return Regex.IsMatch(line, pattern, RegexOptions.IgnoreCase);
        }
    }
}
