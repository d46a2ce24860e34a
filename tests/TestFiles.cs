/*
 * Writes small AUTOSAR and FIBEX files to the temp folder and drives the components' modal dialogs
 * for the tests. Each ECU gets a connector C with ports Tx and Rx, so port references such as
 * /ECUs/Engine/C/Tx resolve through the SHORT-NAME path. CanTriggering and FlexRayTriggering each
 * build one triggering, and Cluster and FlexRayChannel wrap them. Drive acts on a dialog from a
 * timer that ticks inside the dialog's own message loop. TestClient answers the component
 * callbacks from its fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Vector.CANalyzer.NetworkBrowser;
using Xunit;

// The dialogs share one display and one message loop: run one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NetworkBrowser.Tests
{
    /// <summary>
    /// Writes small description files: each ECU named has a frame port Tx that sends and Rx that
    /// receives.
    /// </summary>
    internal static class TestFiles
    {
        internal static string Write(string extension, string text)
        {
            // A new Guid for each file keeps the files of different tests from overwriting each
            // other.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
            File.WriteAllText(path, text);
            return path;
        }

        internal static string Autosar(string[] ecus, params string[] clusters)
        {
            string ports = "<FRAME-PORT><SHORT-NAME>Tx</SHORT-NAME><COMMUNICATION-DIRECTION>OUT</COMMUNICATION-DIRECTION></FRAME-PORT>"
                + "<FRAME-PORT><SHORT-NAME>Rx</SHORT-NAME><COMMUNICATION-DIRECTION>IN</COMMUNICATION-DIRECTION></FRAME-PORT>";
            // Frame Mapped has one PDU-TO-FRAME-MAPPING whose PDU path /Pdus/P names no element in
            // the file, so the database reads it as a frame with a mapping but an empty signal
            // list. Unmapped has no mapping and gets null signals.
            return Write(".arxml", "<?xml version=\"1.0\"?>\n<AUTOSAR xmlns=\"http://autosar.org/schema/r4.0\" xsi:schemaLocation=\"http://autosar.org/schema/r4.0 AUTOSAR_4-0-3.xsd\""
                + " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\n<AR-PACKAGES>"
                + "<AR-PACKAGE><SHORT-NAME>ECUs</SHORT-NAME><ELEMENTS>"
                + string.Concat(ecus.Select(ecu => "<ECU-INSTANCE><SHORT-NAME>" + ecu + "</SHORT-NAME><CONNECTORS><CONNECTOR><SHORT-NAME>C</SHORT-NAME>"
                    + ports + "</CONNECTOR></CONNECTORS></ECU-INSTANCE>\n"))
                + "</ELEMENTS></AR-PACKAGE><AR-PACKAGE><SHORT-NAME>Frames</SHORT-NAME><ELEMENTS>"
                + "<CAN-FRAME><SHORT-NAME>Mapped</SHORT-NAME><PDU-TO-FRAME-MAPPING><PDU-REF>/Pdus/P</PDU-REF></PDU-TO-FRAME-MAPPING></CAN-FRAME>"
                + "<CAN-FRAME><SHORT-NAME>Unmapped</SHORT-NAME></CAN-FRAME></ELEMENTS></AR-PACKAGE>\n"
                + string.Concat(clusters) + "</AR-PACKAGES>\n</AUTOSAR>\n");
        }

        internal static string Cluster(string kind, string name, params string[] content)
        {
            // Kind CAN gives CAN-CLUSTER, one of the element names the database reader looks for;
            // the content goes after the SHORT-NAME.
            return "<" + kind + "-CLUSTER><SHORT-NAME>" + name + "</SHORT-NAME>" + string.Concat(content) + "</" + kind + "-CLUSTER>\n";
        }

        private static string Ports(string sender, string receiver)
        {
            // Both ECUs become nodes of the cluster because every port reference counts. Only the
            // sender's Tx port is OUT, so only the sender sends the triggering.
            return "<FRAME-PORT-REF>/ECUs/" + sender + "/C/Tx</FRAME-PORT-REF><FRAME-PORT-REF>/ECUs/" + receiver + "/C/Rx</FRAME-PORT-REF>";
        }

        /// <summary>
        /// A triggering of the frame Mapped or Unmapped.
        /// </summary>
        internal static string CanTriggering(string frame, string sender, string receiver)
        {
            return "<CAN-FRAME-TRIGGERING>" + Ports(sender, receiver) + "<FRAME-REF>/Frames/" + frame + "</FRAME-REF></CAN-FRAME-TRIGGERING>";
        }

        internal static string FlexRayChannel(string channelName, params string[] triggerings)
        {
            // CHANNEL-A and CHANNEL-B are read as channel 1 and channel 2; any other name gives 0.
            return "<FLEXRAY-PHYSICAL-CHANNEL><CHANNEL-NAME>" + channelName + "</CHANNEL-NAME>" + string.Concat(triggerings) + "</FLEXRAY-PHYSICAL-CHANNEL>";
        }

        internal static string FlexRayTriggering(int slot, int baseCycle, int repetition, string sender, string receiver)
        {
            return "<FLEXRAY-FRAME-TRIGGERING><SLOT-ID>" + slot + "</SLOT-ID><BASE-CYCLE>" + baseCycle + "</BASE-CYCLE><CYCLE-REPETITION>"
                + repetition + "</CYCLE-REPETITION>" + Ports(sender, receiver) + "</FLEXRAY-FRAME-TRIGGERING>";
        }

        /// <summary>
        /// Calls show, and acts on the dialog of type TForm once it is open. An exception thrown by
        /// act closes the dialog and is thrown again here.
        /// </summary>
        internal static bool Drive<TForm>(Func<bool> show, Action<TForm> act) where TForm : Form
        {
            Exception failure = null;
            // A Windows Forms timer ticks on this thread's message loop, so its ticks still run
            // while show blocks in the modal dialog, and they can find the dialog.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) =>
            {
                // Waits for a visible dialog, so ticks before it appears do nothing; if it never
                // appears, act never runs and the timer ticks until it is disposed.
                TForm form = Application.OpenForms.OfType<TForm>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    // Stopped before act so that act runs only once.
                    timer.Stop();
                    try
                    {
                        act(form);
                    }
                    catch (Exception exception)
                    {
                        failure = exception;
                        // Closing ends the modal loop, so show returns instead of waiting for a
                        // button press that never came.
                        form.Close();
                    }
                }
            };
            timer.Start();
            bool result = show();
            timer.Dispose();
            if (failure != null)
            {
                // Rethrown with its original stack trace, after the dialog has closed.
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
            return result;
        }

        internal static ListView List(Form form)
        {
            // Single throws unless the form holds exactly one list view.
            return form.Controls.OfType<ListView>().Single();
        }

        internal static void Press(IButtonControl button)
        {
            ((Button)button).PerformClick();
        }
    }

    /// <summary>
    /// Answers the components' calls as a host program would.
    /// </summary>
    internal class TestClient : INetworkBrowserClient, INodeFilterClient
    {
        /// <summary>
        /// Only mIgnoredNodes gets the empty-string initializer; the other three start as null
        /// until a test sets them.
        /// </summary>
        internal string mFilePath, mNetworkName, mCurrentNodes, mIgnoredNodes = string.Empty;
        internal List<BusType> mBusTypes = new List<BusType>();
        internal bool mFilterUnrecognizedNodes;

        public void ShowHelp()
        {
        }

        public string GetFilePath()
        {
            return mFilePath;
        }

        public List<BusType> GetBusTypes()
        {
            return mBusTypes;
        }

        public string GetNetworkName()
        {
            return mNetworkName;
        }

        public string GetIgnoredNodes()
        {
            return mIgnoredNodes;
        }

        public string GetCurrentNodes()
        {
            return mCurrentNodes;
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
    }
}
