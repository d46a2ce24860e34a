// Stand-in for the host maker's database library, which no registry serves. It holds only the
// members that BrowserData and NodeFilterComponent call, and reads the networks, their nodes and
// the frames those nodes send from the AUTOSAR 4 file it is given, by local element names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Vector.COMdbLib
{
    public enum NetworkType { UnknownNetwork, CanNetwork, FlexrayNetwork, EthernetNetwork, LINNetwork }

    public interface IDBNetwork { }

    public interface ICANFrame
    {
        /// <summary>
        /// The paths of the signals in the PDUs mapped into the frame; null when the frame has no
        /// PDU-TO-FRAME-MAPPING.
        /// </summary>
        IEnumerable<string> MappedSignals { get; }
    }

    public interface ICANNode
    {
        string Name { get; }
        IEnumerable<ICANFrame> TxCANFrames { get; }
    }

    public interface ICANBus : IDBNetwork
    {
        IEnumerable<ICANNode> CANNodes { get; }
    }

    public interface IFlexRayFrame
    {
        int SlotID { get; }
        int BaseCycle { get; }
        int CycleRepetition { get; }
        /// <summary>
        /// 1 for channel A, 2 for channel B.
        /// </summary>
        int ChannelMask { get; }
    }

    public interface IFlexRayNode
    {
        string Name { get; }
        IEnumerable<IFlexRayFrame> TxFlexRayFrames { get; }
    }

    public interface IFlexRayCluster : IDBNetwork
    {
        IEnumerable<IFlexRayNode> FlexRayNodes { get; }
        int NumberOfStaticSlots { get; }
    }

    public interface IDatabase
    {
        IDBNetwork DBNetwork { get; }
    }

    public interface INetworkInfo
    {
        string NetworkName { get; }
        NetworkType TypeOfNetwork { get; }
        /// <summary>
        /// Node names with ';' between them that the database opened from this info leaves out.
        /// </summary>
        string IgnoredNodes { get; set; }
        /// <summary>
        /// Null until the info is opened.
        /// </summary>
        IDatabase Database { get; }
    }

    public interface INetworkInfoSet : IEnumerable<INetworkInfo>
    {
        void AddNetworkInfo(INetworkInfo info);
    }

    public interface IDBManager
    {
        INetworkInfoSet GetNetworkInfosOfDatabaseFile(string path);
        INetworkInfoSet CreateEmptyNetworkInfoSet();
        void OpenDatabasesByNetworkInfos(INetworkInfoSet networkInfos);
        IEnumerable<IDatabase> Databases { get; }
        void CloseDatabase(IDatabase database);
    }

    public static class COMdbLibModule
    {
        public static IDBManager CreateDBManager()
        {
            return new DBManager();
        }

        /// <summary>
        /// The flag's meaning is not known from the callers: it is taken and changes nothing here.
        /// </summary>
        public static IDBManager CreateDBManagerEx(bool flag)
        {
            return new DBManager();
        }
    }

    internal class DBManager : IDBManager
    {
        private static readonly Dictionary<string, NetworkType> sClusterTypes = new Dictionary<string, NetworkType>
        {
            { "CAN-CLUSTER", NetworkType.CanNetwork },
            { "FLEXRAY-CLUSTER", NetworkType.FlexrayNetwork },
            { "ETHERNET-CLUSTER", NetworkType.EthernetNetwork },
            { "LIN-CLUSTER", NetworkType.LINNetwork }
        };
        private List<IDatabase> mDatabases = new List<IDatabase>();

        /// <summary>
        /// A copy, so that closing databases while walking it is safe.
        /// </summary>
        public IEnumerable<IDatabase> Databases
        {
            get { return mDatabases.ToArray(); }
        }

        /// <summary>
        /// One info for each cluster, in file order; a missing file or one that is not XML gives
        /// an empty set.
        /// </summary>
        public INetworkInfoSet GetNetworkInfosOfDatabaseFile(string path)
        {
            NetworkInfoSet networkInfos = new NetworkInfoSet();
            XDocument document;
            try
            {
                document = XDocument.Load(path);
            }
            catch (Exception e) when (e is IOException || e is XmlException || e is ArgumentException || e is UnauthorizedAccessException)
            {
                return networkInfos;
            }
            AutosarFile file = new AutosarFile(document);
            foreach (XElement element in document.Descendants())
            {
                NetworkType type;
                if (sClusterTypes.TryGetValue(element.Name.LocalName, out type))
                {
                    networkInfos.AddNetworkInfo(new NetworkInfo(file, element, type));
                }
            }
            return networkInfos;
        }

        public INetworkInfoSet CreateEmptyNetworkInfoSet()
        {
            return new NetworkInfoSet();
        }

        public void OpenDatabasesByNetworkInfos(INetworkInfoSet networkInfos)
        {
            foreach (NetworkInfo info in networkInfos)
            {
                info.Database = new Database(info.Open());
                mDatabases.Add(info.Database);
            }
        }

        public void CloseDatabase(IDatabase database)
        {
            mDatabases.Remove(database);
        }
    }

    internal class NetworkInfoSet : List<INetworkInfo>, INetworkInfoSet
    {
        public void AddNetworkInfo(INetworkInfo info)
        {
            Add(info);
        }
    }

    /// <summary>
    /// A file's elements by reference path: the SHORT-NAMEs from the outermost named element
    /// down, each after a '/'.
    /// </summary>
    internal class AutosarFile
    {
        private Dictionary<string, XElement> mPaths = new Dictionary<string, XElement>();

        internal AutosarFile(XDocument document)
        {
            Index(document.Root, string.Empty);
        }

        private void Index(XElement element, string path)
        {
            XElement shortName = element.Elements().FirstOrDefault(child => child.Name.LocalName == "SHORT-NAME");
            if (shortName != null)
            {
                path += "/" + shortName.Value.Trim();
                mPaths[path] = element;
            }
            foreach (XElement child in element.Elements())
            {
                Index(child, path);
            }
        }

        /// <summary>
        /// The element a reference (an element whose text is a path) points to, or null.
        /// </summary>
        internal XElement Resolve(XElement reference)
        {
            XElement target;
            mPaths.TryGetValue(reference.Value.Trim(), out target);
            return target;
        }

        /// <summary>
        /// The ECU-INSTANCE that a reference points into, or null.
        /// </summary>
        internal XElement EcuOf(XElement reference)
        {
            XElement target = Resolve(reference);
            return target == null ? null : target.AncestorsAndSelf().FirstOrDefault(e => e.Name.LocalName == "ECU-INSTANCE");
        }

        internal static IEnumerable<XElement> Find(XElement element, string localName)
        {
            return element.Descendants().Where(e => e.Name.LocalName == localName);
        }

        /// <summary>
        /// The trimmed text of the first element of that name inside, or null.
        /// </summary>
        internal static string Text(XElement element, string localName)
        {
            XElement found = Find(element, localName).FirstOrDefault();
            return found == null ? null : found.Value.Trim();
        }

        internal static int Number(XElement element, string localName)
        {
            int number;
            int.TryParse(Text(element, localName), out number);
            return number;
        }
    }

    internal class NetworkInfo : INetworkInfo
    {
        private AutosarFile mFile;
        private XElement mCluster;

        internal NetworkInfo(AutosarFile file, XElement cluster, NetworkType type)
        {
            mFile = file;
            mCluster = cluster;
            NetworkName = AutosarFile.Text(cluster, "SHORT-NAME");
            TypeOfNetwork = type;
            IgnoredNodes = string.Empty;
        }

        public string NetworkName { get; }
        public NetworkType TypeOfNetwork { get; }
        public string IgnoredNodes { get; set; }
        public IDatabase Database { get; internal set; }

        /// <summary>
        /// Builds the network: its nodes are the ECU instances that the cluster's frame ports
        /// point into, less the ignored ones; a CAN frame is one object for all its senders.
        /// </summary>
        internal IDBNetwork Open()
        {
            string[] ignored = (IgnoredNodes ?? string.Empty).Split(';');
            List<XElement> ecus = AutosarFile.Find(mCluster, "FRAME-PORT-REF").Select(mFile.EcuOf)
                .Where(ecu => ecu != null && !ignored.Contains(AutosarFile.Text(ecu, "SHORT-NAME"))).Distinct().ToList();
            if (TypeOfNetwork == NetworkType.CanNetwork)
            {
                Dictionary<string, CANFrame> frames = new Dictionary<string, CANFrame>();
                return new CANBus(ecus.Select(ecu => new CANNode(AutosarFile.Text(ecu, "SHORT-NAME"),
                    Sent(ecu, "CAN-FRAME-TRIGGERING").SelectMany(t => AutosarFile.Find(t, "FRAME-REF").Take(1))
                        .Select(frameRef => GetCANFrame(frameRef, frames)).ToList())).ToList());
            }
            if (TypeOfNetwork == NetworkType.FlexrayNetwork)
            {
                return new FlexRayCluster(ecus.Select(ecu => new FlexRayNode(AutosarFile.Text(ecu, "SHORT-NAME"),
                    Sent(ecu, "FLEXRAY-FRAME-TRIGGERING").Select(t => new FlexRayFrame(t)).ToList())).ToList(),
                    AutosarFile.Number(mCluster, "NUMBER-OF-STATIC-SLOTS"));
            }
            return new OtherNetwork();
        }

        /// <summary>
        /// The cluster's triggerings of that kind that one of the ECU's frame ports sends out.
        /// </summary>
        private IEnumerable<XElement> Sent(XElement ecu, string triggeringName)
        {
            return AutosarFile.Find(mCluster, triggeringName).Where(t => AutosarFile.Find(t, "FRAME-PORT-REF")
                .Select(mFile.Resolve)
                .Any(port => port != null && port.Name.LocalName == "FRAME-PORT" && port.Ancestors().Contains(ecu)
                    && AutosarFile.Text(port, "COMMUNICATION-DIRECTION") == "OUT"));
        }

        private CANFrame GetCANFrame(XElement frameRef, Dictionary<string, CANFrame> frames)
        {
            string path = frameRef.Value.Trim();
            if (!frames.ContainsKey(path))
            {
                XElement frame = mFile.Resolve(frameRef);
                List<XElement> mappings = frame == null ? new List<XElement>() : AutosarFile.Find(frame, "PDU-TO-FRAME-MAPPING").ToList();
                frames[path] = new CANFrame(mappings.Count == 0 ? null : mappings
                    .SelectMany(m => AutosarFile.Find(m, "PDU-REF")).Select(mFile.Resolve).Where(pdu => pdu != null)
                    .SelectMany(pdu => AutosarFile.Find(pdu, "I-SIGNAL-REF")).Select(s => s.Value.Trim()).ToList());
            }
            return frames[path];
        }
    }

    internal class Database : IDatabase
    {
        internal Database(IDBNetwork network)
        {
            DBNetwork = network;
        }

        public IDBNetwork DBNetwork { get; }
    }

    /// <summary>
    /// A network that is neither CAN nor FlexRay.
    /// </summary>
    internal class OtherNetwork : IDBNetwork
    {
    }

    internal class CANBus : ICANBus
    {
        internal CANBus(IEnumerable<ICANNode> nodes)
        {
            CANNodes = nodes;
        }

        public IEnumerable<ICANNode> CANNodes { get; }
    }

    internal class CANNode : ICANNode
    {
        internal CANNode(string name, IEnumerable<ICANFrame> frames)
        {
            Name = name;
            TxCANFrames = frames;
        }

        public string Name { get; }
        public IEnumerable<ICANFrame> TxCANFrames { get; }
    }

    internal class CANFrame : ICANFrame
    {
        internal CANFrame(List<string> mappedSignals)
        {
            MappedSignals = mappedSignals;
        }

        public IEnumerable<string> MappedSignals { get; }
    }

    internal class FlexRayCluster : IFlexRayCluster
    {
        internal FlexRayCluster(IEnumerable<IFlexRayNode> nodes, int numberOfStaticSlots)
        {
            FlexRayNodes = nodes;
            NumberOfStaticSlots = numberOfStaticSlots;
        }

        public IEnumerable<IFlexRayNode> FlexRayNodes { get; }
        public int NumberOfStaticSlots { get; }
    }

    internal class FlexRayNode : IFlexRayNode
    {
        internal FlexRayNode(string name, IEnumerable<IFlexRayFrame> frames)
        {
            Name = name;
            TxFlexRayFrames = frames;
        }

        public string Name { get; }
        public IEnumerable<IFlexRayFrame> TxFlexRayFrames { get; }
    }

    /// <summary>
    /// The timing of one FLEXRAY-FRAME-TRIGGERING, and the channel of the physical channel that
    /// holds it.
    /// </summary>
    internal class FlexRayFrame : IFlexRayFrame
    {
        internal FlexRayFrame(XElement triggering)
        {
            SlotID = AutosarFile.Number(triggering, "SLOT-ID");
            BaseCycle = AutosarFile.Number(triggering, "BASE-CYCLE");
            CycleRepetition = AutosarFile.Number(triggering, "CYCLE-REPETITION");
            XElement channel = triggering.Ancestors().FirstOrDefault(e => e.Name.LocalName == "FLEXRAY-PHYSICAL-CHANNEL");
            string channelName = channel == null ? null : AutosarFile.Text(channel, "CHANNEL-NAME");
            ChannelMask = channelName == "CHANNEL-A" ? 1 : channelName == "CHANNEL-B" ? 2 : 0;
        }

        public int SlotID { get; }
        public int BaseCycle { get; }
        public int CycleRepetition { get; }
        public int ChannelMask { get; }
    }
}
