/*
 * Drives the node filter dialog on generated files and checks what it shows and hands back. Rows
 * come from the client's current nodes and check marks from its ignored nodes. Shading marks nodes
 * that share a frame: on CAN a frame with mapped signals, on FlexRay the same static slot timing.
 * The tests also expect OK to report a change only when the ignored nodes or the unrecognized-node
 * flag differ. A check is expected to be refused when it would leave only the simulation node
 * unchecked.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vector.CANalyzer.NetworkBrowser;
using Xunit;

namespace NetworkBrowser.Tests
{
    public class NodeFilterTests
    {
        private static TestClient Client(string path, string network, string currentNodes, string ignoredNodes)
        {
            TestClient client = new TestClient();
            client.mFilePath = path;
            client.mNetworkName = network;
            client.mCurrentNodes = currentNodes;
            client.mIgnoredNodes = ignoredNodes;
            return client;
        }

        /// <summary>
        /// Takes the last row's background as the plain colour, so the result is right only when
        /// the last row is not shaded.
        /// </summary>
        private static string[] Shaded(ListView list)
        {
            return list.Items.Cast<ListViewItem>().Where(item => item.BackColor != list.Items[list.Items.Count - 1].BackColor)
                .Select(item => item.Text).ToArray();
        }

        [Fact]
        public void NodesSendingTheSameFrameAreGroupedAndCheckedOnesIgnored()
        {
            // Engine and Gearbox send the same mapped frame; Brake and Dash one without signals.
            string path = TestFiles.Autosar(new[] { "Engine", "Gearbox", "Brake", "Dash" }, TestFiles.Cluster("CAN", "Powertrain",
                TestFiles.CanTriggering("Mapped", "Engine", "Dash"), TestFiles.CanTriggering("Mapped", "Gearbox", "Dash"),
                TestFiles.CanTriggering("Unmapped", "Brake", "Engine"), TestFiles.CanTriggering("Unmapped", "Dash", "Engine")));
            // Wipers is in the current nodes but not in the file, and Brake starts out ignored.
            NodeFilterComponent filter = new NodeFilterComponent(Client(path, "Powertrain", "Dash;Brake;Gearbox;Engine;Wipers", "Brake"));
            string[] rows = null, shaded = null, checkedRows = null;
            NodeFilterForm shown = null;

            bool changed = TestFiles.Drive<NodeFilterForm>(() => filter.SetNodeFilter(System.IntPtr.Zero), form =>
            {
                shown = form;
                ListView list = TestFiles.List(form);
                rows = list.Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
                shaded = Shaded(list);
                checkedRows = list.CheckedItems.Cast<ListViewItem>().Select(item => item.Text).ToArray();
                // Row 3 is Dash, so checking it adds Dash to the ignored nodes.
                list.Items[3].Checked = true;
                TestFiles.Press(form.AcceptButton);
            });

            Assert.Equal(new[] { "Engine", "Gearbox", "Brake", "Dash", "Wipers" }, rows);
            // Brake and Dash also share a frame, but Unmapped has no PDU mapping, so sharing it
            // alone is not expected to shade them.
            Assert.Equal(new[] { "Engine", "Gearbox" }, shaded);
            Assert.Equal(new[] { "Brake" }, checkedRows);
            Assert.True(changed);
            Assert.True(shown.IsDisposed);
            // The ignored names come back joined by ';', with Brake before Dash as in the rows.
            Assert.Equal("Brake;Dash", filter.GetIgnoredNodes());
        }

        [Fact]
        public void OnlyAChangeIsReported()
        {
            string path = TestFiles.Autosar(new[] { "Engine" }, TestFiles.Cluster("CAN", "Powertrain"));
            NodeFilterComponent filter = new NodeFilterComponent(Client(path, "Powertrain", "Engine;Dash", string.Empty));
            // OK with nothing changed is expected to return false and keep the ignored nodes
            // empty.
            bool changed = TestFiles.Drive<NodeFilterForm>(() => filter.SetNodeFilter(System.IntPtr.Zero), form => TestFiles.Press(form.AcceptButton));
            Assert.False(changed);
            Assert.Equal(string.Empty, filter.GetIgnoredNodes());

            changed = TestFiles.Drive<NodeFilterForm>(() => filter.SetNodeFilter(System.IntPtr.Zero), form =>
            {
                // The dialog has a single check box, the unrecognized-node flag, and Single throws
                // if there is not exactly one; ticking it alone counts as a change.
                form.Controls.OfType<CheckBox>().Single().Checked = true;
                TestFiles.Press(form.AcceptButton);
            });
            Assert.True(changed);
            Assert.True(filter.GetFilterUnrecognizedNodes());
        }

        [Fact]
        public void FlexRayNodesPairOnlyOnTheSameStaticSlotTiming()
        {
            // Only B shares all of A's slot, base cycle, repetition and channel; F and G share a
            // dynamic slot.
            string path = TestFiles.Autosar(new[] { "A", "B", "C", "D", "E", "F", "G", "H" }, TestFiles.Cluster("FLEXRAY", "Chassis",
                "<NUMBER-OF-STATIC-SLOTS>50</NUMBER-OF-STATIC-SLOTS>",
                TestFiles.FlexRayChannel("CHANNEL-A", TestFiles.FlexRayTriggering(5, 0, 1, "A", "H"), TestFiles.FlexRayTriggering(5, 0, 1, "B", "H"),
                    TestFiles.FlexRayTriggering(5, 1, 1, "C", "H"), TestFiles.FlexRayTriggering(5, 0, 2, "D", "H"),
                    TestFiles.FlexRayTriggering(6, 0, 1, "H", "A"), TestFiles.FlexRayTriggering(60, 0, 1, "F", "H"),
                    TestFiles.FlexRayTriggering(60, 0, 1, "G", "H")),
                TestFiles.FlexRayChannel("CHANNEL-B", TestFiles.FlexRayTriggering(5, 0, 1, "E", "H"))));
            NodeFilterComponent filter = new NodeFilterComponent(Client(path, "Chassis", "H;G;F;E;D;C;B;A", string.Empty));
            string[] shaded = null;

            TestFiles.Drive<NodeFilterForm>(() => filter.SetNodeFilter(System.IntPtr.Zero), form =>
            {
                shaded = Shaded(TestFiles.List(form));
                TestFiles.Press(form.CancelButton);
            });

            // F and G share slot 60, which lies beyond the 50 static slots. C differs in base
            // cycle, D in repetition, E in channel and H in slot, so only A and B are expected to
            // be shaded.
            Assert.Equal(new[] { "A", "B" }, shaded);
        }

        [Fact]
        public void SimulationNodeIsNeverTheOnlyUncheckedNode()
        {
            string path = TestFiles.Autosar(new[] { "Engine" }, TestFiles.Cluster("CAN", "Powertrain"));
            // With Dash ignored, checking Engine would leave the simulation node as the only
            // unchecked one.
            NodeFilterComponent filter = new NodeFilterComponent(Client(path, "Powertrain", "VectorSimulationNode;Engine;Dash", "Dash"));
            bool engineChecked = true;

            TestFiles.Drive<NodeFilterForm>(() => filter.SetNodeFilter(System.IntPtr.Zero), form =>
            {
                ListViewItem engine = TestFiles.List(form).Items.Cast<ListViewItem>().Single(item => item.Text == "Engine");
                engine.Checked = true;
                engineChecked = engine.Checked;
                TestFiles.Press(form.CancelButton);
            });

            // The check is expected to be undone at once, as read back within the same action.
            Assert.False(engineChecked);
        }
    }
}
