/*
 * A dialog that lists the networks of a BrowserData model and lets the user pick one. SetData must
 * be called after construction: it stores the model and the client, subscribes to the model's
 * selection event and fills the list. A row selection flows from the list's SelectedIndexChanged
 * to BrowserData.SetSelectedItem. The model's event then comes back and enables the OK button only
 * for an enabled network. Help requests go to the client.
 */
using System;
using System.Windows.Forms;

using Vector.COMdbLib;

namespace Vector.CANalyzer.NetworkBrowser
{
    public partial class BrowserForm : Form
    {
        #region Public Interface

        public BrowserForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call this once per form: each call adds another event subscription and appends every row
        /// again.
        /// </summary>
        internal void SetData(BrowserData data, INetworkBrowserClient client)
        {
            mModel = data;
            mClient = client;

            mModel.OnSelectedItemChanged += new BrowserData.SelectionChangedHandler(mModel_OnSelectedItemChanged);

            Initialize();
        }

        private void mModel_OnSelectedItemChanged(object sender, NetworkInfoItem e)
        {
            // Disabled networks can still be selected in the list, but they leave OK greyed out.
            mButtonOK.Enabled = e.Enabled;
        }
        #endregion // public interface

        #region Private classes

        BrowserData mModel;
        INetworkBrowserClient mClient;

        private void Initialize()
        {
            mLabelFile.Text = mModel.FilePath;

            foreach (NetworkInfoItem networkInfoItem in mModel.Items)
            {
                ListViewItem lvItem = new ListViewItem();
                // Disabled networks are still listed, only drawn in gray.
                if (!networkInfoItem.Enabled)
                {
                    lvItem.ForeColor = System.Drawing.Color.Gray;
                }
                lvItem.Text = networkInfoItem.Info.NetworkName;
                lvItem.SubItems.Add(GetNetworkTypeString(networkInfoItem.Info.TypeOfNetwork));
                // The tag links the row back to its model item; UpdateSelectedNetwork reads it to
                // tell the model which network was picked.
                lvItem.Tag = networkInfoItem;
                this.mListView.Items.Add(lvItem);

                // Marking the preselected row fires SelectedIndexChanged, which calls
                // SetSelectedItem with the same item; the handler is already attached by SetData,
                // so this is harmless.
                if (mModel.SelectedItem == networkInfoItem)
                {
                    lvItem.Selected = true;
                    lvItem.Focused = true;
                }
            }

            // The model preselects only enabled items, so a non-null selection here is an enabled
            // one; with no enabled network, OK starts disabled.
            mButtonOK.Enabled = mModel.SelectedItem != null;
        }

        private void mListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateSelectedNetwork();
        }

        private void UpdateSelectedNetwork()
        {
            // When nothing is selected, the model's selection stays as it was; MultiSelect is off,
            // so index 0 is the only selected row.
            if (this.mListView.SelectedItems.Count > 0)
            {
                ListViewItem lvItem = this.mListView.SelectedItems[0];
                mModel.SetSelectedItem(lvItem.Tag as NetworkInfoItem);
            }
        }

        /// <summary>
        /// Builds the display text for the type column; any type without a case, including
        /// UnknownNetwork, shows a dash.
        /// </summary>
        private String GetNetworkTypeString(NetworkType type)
        {
            String nwType;

            switch (type)
            {
                case NetworkType.FlexrayNetwork:
                    nwType = "FlexRay";
                    break;

                case NetworkType.CanNetwork:
                    nwType = "CAN";
                    break;

                case NetworkType.LINNetwork:
                    nwType = "LIN";
                    break;

                case NetworkType.EthernetNetwork:
                    nwType = "Ethernet";
                    break;

                default:
                    nwType = "-";
                    break;
            }

            return nwType;
        }
        private NetworkType GetNetworkType(BusType bt)
        {
            NetworkType networkType = NetworkType.UnknownNetwork;

            switch(bt)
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

        // a general help button in the navigation bar of the window
        private void BrowserForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            mClient.ShowHelp();
        }
        #endregion // Private classess
    }
}
