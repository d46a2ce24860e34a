using System.Windows.Forms;

namespace Vector.CANalyzer.NetworkBrowser
{
    /// <summary>
    /// The host's native window as the owner of a dialog, also when no NativeWindow of this
    /// process wraps the handle.
    /// </summary>
    internal class ParentWindow : IWin32Window
    {
        private System.IntPtr mHandle;

        private ParentWindow(System.IntPtr handle)
        {
            mHandle = handle;
        }

        public System.IntPtr Handle
        {
            get { return mHandle; }
        }

        /// <summary>
        /// Returns null for IntPtr.Zero, so that the active window owns the dialog as before.
        /// </summary>
        internal static IWin32Window FromHandle(System.IntPtr handle)
        {
            return (System.IntPtr.Zero == handle) ? null : new ParentWindow(handle);
        }
    }
}
