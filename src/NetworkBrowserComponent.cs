/*
 * Lets a host pick one network from a database file through a modal browser dialog. The dialog is
 * skipped when the shared BrowserData already has a selection and GetEnabledNetworks returns 1.
 * The client goes both to BrowserData at construction and to every new form, so data and dialogs
 * share it.
 */
using System.Windows.Forms;

namespace Vector.CANalyzer.NetworkBrowser
{
    public interface INetworkBrowserClient
    {
        void ShowHelp();
        string GetFilePath();
        System.Collections.Generic.List<BusType> GetBusTypes();
    }

    public class NetworkBrowserComponent
    {
        private IWin32Window mParentWindow;
        private BrowserForm mForm;
        private INetworkBrowserClient mClient;
        private BrowserData mData;

        public NetworkBrowserComponent(INetworkBrowserClient client)
        {
            mClient = client;
            mData = new BrowserData(mClient);
        }
        public INetworkItem GetSelectedNetwork()
        {
            return mData.GetSelectedNetwork();
        }

        /// <summary>
        /// Returns true when a network is selected afterwards; false on cancel, or on OK with
        /// nothing selected.
        /// </summary>
        public bool SelectNetwork(System.IntPtr parentWndHandle)
        {
            if ((null != mData.SelectedItem) && (1 == mData.GetEnabledNetworks()))
            {
                return true;
            }
            else
            {
                return ShowWindow(parentWndHandle);
            }
        }

        private bool ShowWindow(System.IntPtr parentWndHandle)
        {
            mParentWindow = ParentWindow.FromHandle(parentWndHandle);
            // A new form per call, disposed right after its modal loop ends; the selection is read
            // from mData, so it outlasts the form.
            mForm = new BrowserForm();
            mForm.SetData(mData, mClient);
            DialogResult result = mForm.ShowDialog(mParentWindow);
            mForm.Dispose();
            if (result != DialogResult.OK)
            {
                return false;
            }
            if (null == mData.GetSelectedNetwork())
            {
                return false;
            }
            return true;
        }
    }
}
