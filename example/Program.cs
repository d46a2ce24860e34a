/*
 * Runs one of three modes chosen by the first argument and prints what comes back: browse opens
 * the network chooser, filter opens the node filter, and scan reads a file's type, version and bus
 * kinds. One Program object is the client of both components. It answers their callbacks from the
 * argument array and holds the ignored nodes and the unrecognized-node flag so the filter can
 * write them back. Main checks each mode's argument count before any getter indexes the array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.CANalyzer.NetworkBrowser;

namespace NetworkBrowserExample
{
    /// <summary>
    /// Plays the host program's part: its client interfaces answer from the command-line
    /// arguments, and it prints what the components hand back.
    /// </summary>
    internal class Program : INetworkBrowserClient, INodeFilterClient
    {
        /// <summary>
        /// Kept whole because each getter reads a fixed position, so args[2] is the bus list in
        /// browse mode but the network name in filter mode.
        /// </summary>
        private string[] mArgs;
        private string mIgnoredNodes;
        private bool mFilterUnrecognizedNodes;

        private Program(string[] args)
        {
            mArgs = args;
            // Optional, so browse and scan, which pass fewer arguments, still get an empty ignored
            // list.
            mIgnoredNodes = args.Length > 4 ? args[4] : string.Empty;
            // Only the exact word unrecognized turns the flag on; any other sixth argument leaves
            // it false.
            mFilterUnrecognizedNodes = args.Length > 5 && args[5] == "unrecognized";
        }

        public void ShowHelp()
        {
            Console.WriteLine("Help: choose a network, or check the nodes to ignore, then press OK.");
        }

        public string GetFilePath()
        {
            return mArgs[1];
        }

        public List<BusType> GetBusTypes()
        {
            // Splits on commas and parses each name, so "CAN,FlexRay" gives [CAN, FlexRay];
            // Enum.Parse is case-sensitive here and throws on a name that is not a BusType member.
            return mArgs[2].Split(',').Select(bus => (BusType)Enum.Parse(typeof(BusType), bus)).ToList();
        }

        public string GetNetworkName()
        {
            return mArgs[2];
        }

        public string GetCurrentNodes()
        {
            return mArgs[3];
        }

        public string GetIgnoredNodes()
        {
            return mIgnoredNodes;
        }

        public void SetIgnoredNodes(string ignoredNodes)
        {
            mIgnoredNodes = ignoredNodes;
        }

        public bool GetFilterUnrecognizedNodes()
        {
            return mFilterUnrecognizedNodes;
        }

        public void SetFilterUnrecognizedNodes(bool filterUnrecognizedNodes)
        {
            mFilterUnrecognizedNodes = filterUnrecognizedNodes;
        }

        /// <summary>
        /// Windows Forms dialogs expect a single-threaded apartment on the thread that shows them.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            Program client = new Program(args);
            string mode = args.Length > 0 ? args[0] : string.Empty;
            if (mode == "browse" && args.Length == 3)
            {
                NetworkBrowserComponent browser = new NetworkBrowserComponent(client);
                // A console program has no host window, so the zero handle is passed as the owner.
                Console.WriteLine("SelectNetwork: " + browser.SelectNetwork(IntPtr.Zero));
                INetworkItem network = browser.GetSelectedNetwork();
                Console.WriteLine(network == null ? "no network selected" : "network: " + network.Name + " (" + network.Bus + ")");
            }
            else if (mode == "filter" && (args.Length == 5 || args.Length == 6))
            {
                NodeFilterComponent filter = new NodeFilterComponent(client);
                Console.WriteLine("SetNodeFilter: " + filter.SetNodeFilter(IntPtr.Zero));
                Console.WriteLine("ignored nodes: " + filter.GetIgnoredNodes());
                Console.WriteLine("filter unrecognized nodes: " + filter.GetFilterUnrecognizedNodes());
            }
            else if (mode == "scan" && args.Length == 2)
            {
                FileScanner scanner = new FileScanner(args[1]);
                Console.WriteLine("file type: " + scanner.GetXMLFileType());
                Console.WriteLine("AUTOSAR version: " + scanner.GetASRFileVersion() + " " + scanner.GetASRVersionString());
                Console.WriteLine("bus kinds: " + string.Join(",", scanner.GetContainedNetworks()));
            }
            else
            {
                Console.WriteLine("usage: browse FILE BUSES | filter FILE NETWORK CURRENT_NODES IGNORED_NODES [unrecognized] | scan FILE");
                return 1;
            }
            return 0;
        }
    }
}
