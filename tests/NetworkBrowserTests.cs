/*
 * Drives the network chooser through TestFiles.Drive on one file that holds a CAN, a LIN and a
 * FlexRay network. The tests expect the rows in file order, grey rows for bus kinds the client
 * does not offer, and the first row preselected. They also expect the choice made on OK to come
 * back, OK to be disabled on a grey row, and no dialog at all when only one network fits.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vector.CANalyzer.NetworkBrowser;
using Xunit;

namespace NetworkBrowser.Tests
{
    public class NetworkBrowserTests
    {
        private static TestClient Client(params BusType[] busTypes)
        {
            TestClient client = new TestClient();
            client.mFilePath = TestFiles.Autosar(new[] { "Engine", "Dash" },
                TestFiles.Cluster("CAN", "Powertrain", TestFiles.CanTriggering("Mapped", "Engine", "Dash")),
                TestFiles.Cluster("LIN", "Body"),
                TestFiles.Cluster("FLEXRAY", "Chassis"));
            // The offered kinds decide which rows are greyed; LIN is never offered here.
            client.mBusTypes = new List<BusType>(busTypes);
            return client;
        }

        [Fact]
        public void ChosenNetworkIsReturned()
        {
            NetworkBrowserComponent browser = new NetworkBrowserComponent(Client(BusType.CAN, BusType.FlexRay));
            string[] rows = null;
            Color linColor = Color.Empty;
            string preselected = null;
            BrowserForm shown = null;

            bool selected = TestFiles.Drive<BrowserForm>(() => browser.SelectNetwork(System.IntPtr.Zero), form =>
            {
                shown = form;
                ListView list = TestFiles.List(form);
                rows = list.Items.Cast<ListViewItem>().Select(item => item.Text + " " + item.SubItems[1].Text).ToArray();
                // Row 1 is the LIN network Body, which is outside the offered kinds.
                linColor = list.Items[1].ForeColor;
                preselected = list.SelectedItems[0].Text;
                // Row 2 is Chassis, so its name and its FlexRay bus are expected back after OK.
                list.Items[2].Selected = true;
                TestFiles.Press(form.AcceptButton);
            });

            Assert.Equal(new[] { "Powertrain CAN", "Body LIN", "Chassis FlexRay" }, rows);
            Assert.Equal(Color.Gray, linColor);
            Assert.Equal("Powertrain", preselected);
            Assert.True(selected);
            // The dialog is expected to be disposed, not only hidden, once SelectNetwork returns.
            Assert.True(shown.IsDisposed);
            Assert.Equal("Chassis", browser.GetSelectedNetwork().Name);
            Assert.Equal(BusType.FlexRay, browser.GetSelectedNetwork().Bus);
        }

        [Fact]
        public void CancelGreyedRowsAndASingleChoice()
        {
            NetworkBrowserComponent browser = new NetworkBrowserComponent(Client(BusType.CAN, BusType.FlexRay));
            bool okEnabled = true;
            bool selected = TestFiles.Drive<BrowserForm>(() => browser.SelectNetwork(System.IntPtr.Zero), form =>
            {
                TestFiles.List(form).Items[1].Selected = true;
                // Read after selecting the grey LIN row and before Cancel closes the dialog.
                okEnabled = ((Button)form.AcceptButton).Enabled;
                TestFiles.Press(form.CancelButton);
            });
            Assert.False(okEnabled);
            Assert.False(selected);

            bool shown = false;
            NetworkBrowserComponent canOnly = new NetworkBrowserComponent(Client(BusType.CAN));
            // Powertrain is the only CAN network, so the dialog is expected to be skipped: Drive's
            // action never runs, shown stays false, and the single match counts as chosen.
            selected = TestFiles.Drive<BrowserForm>(() => canOnly.SelectNetwork(System.IntPtr.Zero), form =>
            {
                shown = true;
                TestFiles.Press(form.CancelButton);
            });
            Assert.False(shown);
            Assert.True(selected);
            Assert.Equal("Powertrain", canOnly.GetSelectedNetwork().Name);
        }
    }
}
