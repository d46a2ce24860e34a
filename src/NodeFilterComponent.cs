/*
 * Shows a modal dialog in which the user checks the nodes of one network to be ignored, and
 * reports whether the ignored-node list or the filter-unrecognized flag changed. On construction
 * it copies the client's values into a NodeFilterData and opens the network's database once to
 * group nodes that send matching frames; the dialog receives these as variant groups.
 * SetNodeFilter runs the dialog, and after OK the new settings are written into the
 * NodeFilterData, where GetIgnoredNodes and GetFilterUnrecognizedNodes read them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vector.COMdbLib;

namespace Vector.CANalyzer.NetworkBrowser
{
    public interface INodeFilterClient
    {
        void ShowHelp();
        string GetFilePath();
        string GetNetworkName();
        string GetIgnoredNodes();
        string GetCurrentNodes();
        void SetIgnoredNodes(string ignoredNodes);
        bool GetFilterUnrecognizedNodes();
        void SetFilterUnrecognizedNodes(bool filterUnrecognizedNodes);
    }

    public class NodeFilterComponent
    {
        private IWin32Window mParentWindow;
        private NodeFilterForm mForm;
        private NodeFilterData mData;
        /// <summary>
        /// Maps one node name to the names of nodes found to share frames with it; stays empty when
        /// no network matches or it is neither FlexRay nor CAN.
        /// </summary>
        private Dictionary<string, List<string>> mVariantGroups;
        private INodeFilterClient mNodeFilterClient;


        public NodeFilterComponent(INodeFilterClient client)
        {
            mData = new NodeFilterData(client.GetFilePath(), client.GetNetworkName(), client.GetCurrentNodes(), client.GetIgnoredNodes(), client.GetFilterUnrecognizedNodes());
            mNodeFilterClient = client;
            InitVariantGroups();
        }

        /// <summary>
        /// Only the first network info whose name equals the stored network name is added to a
        /// separate set, with its ignored-node list cleared first, and only that set is opened.
        /// With no name match the set and the groups stay empty. Every database listed by the
        /// manager is closed at the end.
        /// </summary>
        private void InitVariantGroups()
        {
            mVariantGroups = new Dictionary<string, List<string>>();
            IDBManager dbManager = COMdbLibModule.CreateDBManagerEx(false);
            INetworkInfoSet networkInfos = dbManager.GetNetworkInfosOfDatabaseFile(mData.FilePath);
            INetworkInfoSet teilSet = dbManager.CreateEmptyNetworkInfoSet();

            foreach (INetworkInfo networkInfo in networkInfos)
            {
                if (networkInfo.NetworkName == mData.NetworkName)
                {
                    networkInfo.IgnoredNodes = string.Empty;
                    teilSet.AddNetworkInfo(networkInfo);
                    break;
                }
            }

            dbManager.OpenDatabasesByNetworkInfos(teilSet);
            if (teilSet.Count() > 0)
            {
                INetworkInfo info = teilSet.First();
                if ((info.Database != null) && (info.Database.DBNetwork != null))
                { 
                   mVariantGroups = FindVariantPairs(info.Database.DBNetwork);
                }
            } 
            foreach (IDatabase db in dbManager.Databases)
            {
                dbManager.CloseDatabase(db);
            }
        }

        /// <summary>
        /// Compares every ordered pair of distinct nodes, so each pair is seen twice and AddNames
        /// keeps names from repeating. FlexRay nodes pair up when a static-slot frame of the first
        /// (slot ID not above the static slot count) has the same slot ID, cycle repetition, base
        /// cycle and channel mask as a frame the second sends. CAN nodes pair up when both send the
        /// same frame object, compared by reference, and its signal list is non-null. Results go
        /// into mVariantGroups, which is also returned.
        /// </summary>
        private Dictionary<string, List<string>> FindVariantPairs(IDBNetwork network)
        {
            IFlexRayCluster flexrayCluster = network as IFlexRayCluster;
            if (null != flexrayCluster)
            {
                foreach (IFlexRayNode nodeA in flexrayCluster.FlexRayNodes)
                {
                    foreach (IFlexRayNode nodeB in flexrayCluster.FlexRayNodes)
                    {
                        if (nodeA != nodeB)
                        {
                            foreach (IFlexRayFrame frameA in nodeA.TxFlexRayFrames)
                            {
                                if (frameA.SlotID <= flexrayCluster.NumberOfStaticSlots)
                                {
                                    foreach (IFlexRayFrame frameB in nodeB.TxFlexRayFrames)
                                    {
                                        // check Tx slot-IDs and base cycle, cycle repetition, ...
                                        if ((frameA.SlotID == frameB.SlotID) && (frameA.CycleRepetition == frameB.CycleRepetition) && (frameA.BaseCycle == frameB.BaseCycle) && (frameA.ChannelMask == frameB.ChannelMask))
                                        {
                                            AddNames(nodeA.Name, nodeB.Name, mVariantGroups);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Reached only when the network is not a FlexRay cluster; any other kind leaves
                // the groups unchanged.
                ICANBus canBus = network as ICANBus;
                if (null != canBus)
                {
                    foreach (ICANNode nodeA in canBus.CANNodes)
                    {
                        foreach (ICANNode nodeB in canBus.CANNodes)
                        {
                            if (nodeA != nodeB)
                            {
                                foreach (ICANFrame frameA in nodeA.TxCANFrames)
                                {
                                    if (frameA.MappedSignals != null)
                                    {
                                        foreach (ICANFrame frameB in nodeB.TxCANFrames)
                                        {
                                            // Check for same frame
                                            if (frameA == frameB)
                                            {
                                                AddNames(nodeA.Name, nodeB.Name, mVariantGroups);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return mVariantGroups;
        }

        /// <summary>
        /// Adds the pair to a group keyed by the first name, else to one keyed by the second, and
        /// opens a new group keyed by the first only when neither is a key. Example: (A,B) gives
        /// {A:[B]}; then (B,A) finds A as key with B listed, so nothing changes. A name that is
        /// only a list member is no key, so (B,C) then opens {B:[C]}.
        /// </summary>
        private void AddNames(string name, string name2, Dictionary<string, List<string>> variants)
        {
            if (variants.Keys.Contains(name))
            {
                var entry = variants[name];
                if (!entry.Contains(name2))
                {
                    entry.Add(name2);
                }
            }
            else if (variants.Keys.Contains(name2))
            {
                var entry = variants[name2];
                if (!entry.Contains(name))
                {
                    entry.Add(name);
                }
            }
            else
            {
                variants.Add(name, new List<string>() { name2 });
            }
        }

        /// <summary>
        /// The form must stay undisposed until its flag and checked nodes are read; it is disposed
        /// on both exits, and cancel leaves the stored data untouched.
        /// </summary>
        private bool ShowWindow(System.IntPtr parentWndHandle)
        {
            mParentWindow = ParentWindow.FromHandle(parentWndHandle);
            mForm = new NodeFilterForm();

            // Offers the union of current and ignored nodes, so ignored nodes stay listed even
            // when they are not among the current ones.
            List<string> nodes = mData.GetAllNodes();
            // Empty entries are dropped, so that no ignored node compares equal to no checked node
            // in IgnoredNodesChanged.
            string[] ignoredNodes = mData.GetIgnoredNodes().Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            mForm.InitItems(nodes, mNodeFilterClient, mVariantGroups, ignoredNodes);
            DialogResult result = mForm.ShowDialog(mParentWindow);
            if (result != DialogResult.OK)
            {
                mForm.Dispose();
                return false;
            }
            // True when either the flag or the ignored list changed; the flag is stored whether or
            // not it changed.
            bool filterSettingChanged = false;
            if (mData.FilterUnrecognizedNodes != mForm.GetFilterUnrecognizedNodes())
            {
                filterSettingChanged = true;
            }
            mData.FilterUnrecognizedNodes = mForm.GetFilterUnrecognizedNodes();
            if (IgnoredNodesChanged(new List<string>(ignoredNodes)))
            {
                filterSettingChanged = true;
            }
            mForm.Dispose();
            return filterSettingChanged;
        }

        /// <summary>
        /// Returns whether a setting changed, not whether OK was pressed, so OK without changes
        /// also gives false.
        /// </summary>
        public bool SetNodeFilter(System.IntPtr parentWndHandle)
        {
            return ShowWindow(parentWndHandle);
        }

        public string GetIgnoredNodes()
        {
            return mData.GetIgnoredNodes();
        }

        public bool GetFilterUnrecognizedNodes()
        {
            return mData.FilterUnrecognizedNodes;
        }

        /// <summary>
        /// Sorting both sides makes order irrelevant: stored "B;A" against checked B and A counts
        /// as unchanged, and the string keeps its old order. When they differ the sorted checked
        /// list is stored, e.g. checked C and A become "A;C".
        /// </summary>
        private bool IgnoredNodesChanged(List<string> oldIgnoredNodes)
        {
            List<string> newChecksItems = mForm.GetCheckedNodes();

            // sort to avoid different order
            newChecksItems.Sort();
            oldIgnoredNodes.Sort();

            if (newChecksItems.SequenceEqual(oldIgnoredNodes))
            {
                return false;
            }
             
            mData.SetIgnoredNodes(newChecksItems);
            return true;
        }
    }
}
