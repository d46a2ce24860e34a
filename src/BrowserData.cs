/*
 * Loads the networks listed in the client's database file and tracks which one the user has
 * picked. BrowserData takes a file path from the client, reads the network descriptions through a
 * COMdbLib database manager, and wraps each one in a NetworkInfoItem. An item is enabled when its
 * network type matches one of the client's bus types. The first enabled item becomes the initial
 * selection, and later changes come through SetSelectedItem, which raises OnSelectedItemChanged.
 * GetSelectedNetwork turns an enabled selection into a NetworkSelectInfo that carries the name and
 * the bus type mapped back from the network type.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Vector.COMdbLib;

namespace Vector.CANalyzer.NetworkBrowser
{
    #region Public Interface

    internal class NetworkInfoItem
    {
        // INetworkInfo does not have a property whether the network type is enabled or not
        private INetworkInfo mNetworkInfo;
        /// <summary>
        /// Fixed at construction; BrowserData sets it to true only when the network's type matches
        /// a bus type the client asked for.
        /// </summary>
        private bool mEnabled;

        internal INetworkInfo Info
        {
            get
            {
                return mNetworkInfo;
            }
        }

        internal bool Enabled
        {
            get
            {
                return mEnabled;
            }
        }

        public NetworkInfoItem(INetworkInfo ni, bool enabled)
        {
            mNetworkInfo = ni;
            mEnabled = enabled;
        }
    }

    /// <summary>
    /// Captures the network's name and bus type once, at construction, so it does not follow later
    /// changes to the source item.
    /// </summary>
    internal class NetworkSelectInfo : INetworkItem
    {
        string mName;
        BusType mBus;

        public string Name
        {
            get
            {
                return mName;
            }
        }

        public BusType Bus
        {
            get
            {
                return mBus;
            }
        }

        public NetworkSelectInfo(NetworkInfoItem item)
        {
            mName = item.Info.NetworkName;
            // Network types other than CAN, FlexRay and Ethernet come out as BusType.NoBus.
            mBus = BrowserData.GetBusType(item.Info.TypeOfNetwork);
        }
    }

    internal class BrowserData
    {
        public delegate void SelectionChangedHandler(object sender, NetworkInfoItem e);

        private INetworkBrowserClient mClient;
        private List<NetworkInfoItem> mItems;
        /// <summary>
        /// Stays null when the file yields no enabled network, so GetSelectedNetwork returns null
        /// and the dialog starts with OK disabled.
        /// </summary>
        private NetworkInfoItem mSelectedItem = null;

        internal List<NetworkInfoItem> Items
        {
            get
            {
                return mItems;
            }
        }

        internal String FilePath
        {
            get
            {
                return mClient.GetFilePath();
            }
        }

        internal NetworkInfoItem SelectedItem
        {
            private set
            {
                mSelectedItem = value;
            }

            get
            {
                return mSelectedItem;
            }
        }

        /// <summary>
        /// Reads the database straight away, so Items and SelectedItem are filled when construction
        /// returns; an unusable path leaves the list empty and the selection null.
        /// </summary>
        public BrowserData(INetworkBrowserClient client)
        {
            mClient = client;

            mItems = new List<NetworkInfoItem>();

            ReadNetworkInfos();
        }

        internal int GetEnabledNetworks()
        {
            int count = 0;
            foreach (NetworkInfoItem item in mItems)
            {
                if (item.Enabled)
                {
                    ++count;
                }
            }
            return count;
        }

        /// <summary>
        /// Only checks that FileInfo accepts the path string, and any exception counts as invalid;
        /// whether the file exists is not tested here.
        /// </summary>
        private bool IsValidPath(string path)
        {
            try
            {
                new FileInfo(path);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        private void ReadNetworkInfos()
        {
            // An unusable path returns before the database manager is created, leaving mItems
            // empty.
            if (!IsValidPath(mClient.GetFilePath()))
            {
                return;
            }
            IDBManager dbMgr = COMdbLibModule.CreateDBManager();
            INetworkInfoSet networkInfoSet = dbMgr.GetNetworkInfosOfDatabaseFile(mClient.GetFilePath());

            foreach (INetworkInfo networkInfo in networkInfoSet)
            {
                // A network is enabled if its type equals the NetworkType of any client bus type.
                // For example, with client bus types CAN and Ethernet, a FlexRay network is listed
                // but disabled. Unmapped bus types give UnknownNetwork and match only networks of
                // that type.
                bool matchType = false;
                foreach (BusType bt in mClient.GetBusTypes())
                {
                    if (networkInfo.TypeOfNetwork == GetNetworkType(bt))
                    {
                        matchType = true;
                    }
                }

                NetworkInfoItem item = new NetworkInfoItem(networkInfo, matchType);
                mItems.Add(item);

                // Preselects the first enabled network in file order; a disabled item is never the
                // initial selection.
                if ((mSelectedItem == null) && (item.Enabled))
                {
                    mSelectedItem = item;
                }
            }
        }

        internal NetworkSelectInfo GetSelectedNetwork()
        {
            // Returns null both when nothing is selected and when the selected row is a disabled
            // network.
            if ((mSelectedItem != null) && (mSelectedItem.Enabled))
            {
                return new NetworkSelectInfo(mSelectedItem);
            }
            return null;
        }

        /// <summary>
        /// Accepts disabled items too, so the selection can point at a network that
        /// GetSelectedNetwork will refuse; listeners receive the new item as the event argument.
        /// </summary>
        internal void SetSelectedItem(NetworkInfoItem item)
        {
            mSelectedItem = item;
            if (OnSelectedItemChanged != null)
            {
                OnSelectedItemChanged(this, item);
            }
        }

        /// <summary>
        /// Inverse of GetBusType for CAN, FlexRay and Ethernet; every other bus type maps to
        /// UnknownNetwork.
        /// </summary>
        private NetworkType GetNetworkType(BusType bt)
        {
            NetworkType networkType = NetworkType.UnknownNetwork;

            switch (bt)
            {
                case BusType.CAN:
                    networkType = NetworkType.CanNetwork;
                    break;
                case BusType.FlexRay:
                    networkType = NetworkType.FlexrayNetwork;
                    break;
                case BusType.Ethernet:
                    networkType = NetworkType.EthernetNetwork;
                    break;
                default:
                    break;
            }
            return networkType;
        }

        internal static BusType GetBusType(NetworkType networkType)
        {
            BusType busType = BusType.NoBus;

            switch (networkType)
            {
                case NetworkType.CanNetwork:
                    busType = BusType.CAN;
                    break;
                case NetworkType.FlexrayNetwork:
                    busType = BusType.FlexRay;
                    break;
                case NetworkType.EthernetNetwork:
                    busType = BusType.Ethernet;
                    break;
                default:
                    break;
            }
            return busType;
        }
        public event SelectionChangedHandler OnSelectedItemChanged;
    }
    #endregion // public interface
}
