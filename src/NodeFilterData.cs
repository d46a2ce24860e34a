/*
 * Holds the node-filter settings of one network: file path, network name, the current and ignored
 * nodes as semicolon-separated strings, and the filter-unrecognized flag. Only the ignored nodes
 * and the flag change after construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Vector.CANalyzer.NetworkBrowser
{
    internal class NodeFilterData
    {
        private string mFilePath, mNetworkName, mCurrentNodes, mIgnoredNodes;
        private bool mFilterUnrecognizedNodes;

        public NodeFilterData(string filePath, string networkName, string currentNodes, string ignoredNodes, bool filterUnrecNodes)
        {
            mFilePath = filePath;
            mNetworkName = networkName;
            mCurrentNodes = currentNodes;
            mIgnoredNodes = ignoredNodes;
            mFilterUnrecognizedNodes = filterUnrecNodes;
        }

        public bool FilterUnrecognizedNodes
        {
            get { return mFilterUnrecognizedNodes; }
            set { mFilterUnrecognizedNodes = value; }
        }

        public string NetworkName
        {
            get { return mNetworkName; }
        }

        public string FilePath
        {
            get { return mFilePath; }
        }

        public string GetIgnoredNodes()
        {
            return mIgnoredNodes;
        }

        /// <summary>
        /// Joins with ';' and no trailing separator: A and C give "A;C", an empty list gives an
        /// empty string.
        /// </summary>
        public void SetIgnoredNodes(List<string> newCheckItems)
        {
            var sb = new StringBuilder();
            
            foreach (var item in newCheckItems)
            {
                if (sb.Length > 0)
                {
                    sb.Append(";");
                }
                sb.Append(item);
            }
            mIgnoredNodes = sb.ToString();
        }

        /// <summary>
        /// Null or empty strings are skipped, so two empty ones give an empty list. Union keeps
        /// first-seen order and drops repeats: current "A;B" with ignored "B;C" gives A, B, C.
        /// </summary>
        public List<string> GetAllNodes()
        {
            List<string> allNodes = new List<string>();
            if (mCurrentNodes != null && mCurrentNodes != string.Empty)
            {
                allNodes = mCurrentNodes.Split(';').ToList();
            }
            if (mIgnoredNodes != null && mIgnoredNodes != string.Empty)
            {
                var unrecognizedNodes = mIgnoredNodes.Split(';').ToList();
                allNodes = allNodes.Union(unrecognizedNodes).ToList();
            }
            return allNodes;
        }
    }
}
