using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace Vector.CANalyzer.NetworkBrowser
{
	public partial class NodeFilterForm : Form
	{
     #region private classes
		private INodeFilterClient mNodeFilterClient;
		private Dictionary<int, int> mColors;
       [DllImport("user32.dll", EntryPoint = "GetScrollBarInfo", SetLastError = true)]
		private static extern int GetScrollBarInfo(IntPtr hWnd, OBJID idObject, ref SCROLLBARINFO sbi);
		private bool scrollbarVisible;
		#endregion

		public NodeFilterForm()
		{
			InitializeComponent();
			mColors = new Dictionary<int, int>();
			scrollbarVisible = true;
		}

		#region public methods
		public void InitItems(List<string> allNodes, INodeFilterClient nodeFilterClient, Dictionary<string, List<string>> variants, string[] ignoredNodes)
		{
			mNodeFilterClient = nodeFilterClient;
         // Nodes with variants are placed first as groups, then the remaining nodes alone in
         // sorted order. The caller's allNodes list is sorted and emptied of grouped names in
         // place.
         List<string> nodesWithVariants = new List<string>(variants.Keys);
			List<List<string>> variantsOfVariants = new List<List<string>> ();

			allNodes.Sort();

			//Sort the variants, so the nodes, which have a variant are grouped
			foreach (var name in nodesWithVariants)
			{
				List<string> nodeGroup = new List<string>();
				// A group is formed only when the base node itself is in allNodes; variants are
				// taken only once, so a name listed under two bases joins the first group.
				if (allNodes.Contains(name))
				{
					allNodes.Remove(name);
					nodeGroup.Add(name);
					foreach (var s in variants[name])
					{
						if (allNodes.Contains(s))
						{
							allNodes.Remove(s);
							nodeGroup.Add(s);
						}
					}
				}
				if (nodeGroup.Count > 0)
				{
					variantsOfVariants.Add(nodeGroup);
				}
			}

			//Add the nodes, which don't have variants, each in a new list.
			foreach (var name in allNodes)
				variantsOfVariants.Add(new List<string> { name });

			int colorCounter = 0;
			// Add all entries to the list view.
			foreach (List<string> variant in variantsOfVariants)
			{
				foreach (var name in variant)
				{
					ListViewItem item = new ListViewItem(name);
					if (ignoredNodes.Contains(name))
					{
						item.Checked = true;
					}
					else
					{
						item.Checked = false;
					}

					// Color the variants.
					if (variant.Count != 1)
					{
						if (colorCounter % 2 == 0)
						{
							item.BackColor = Color.FromArgb(224, 224, 224);
						}
						else
						{
							item.BackColor = Color.FromArgb(245, 245, 245);
						}
					}
					listView1.Items.Add(item);
				}
				colorCounter++;
			}

			//make the Columne as wide as the List.
			//use a manuell if because the property autosize of the columne didn't work well -> the greater column were only half sized
			if (columnHeader1.Width != listView1.ClientSize.Width)
			{
				columnHeader1.Width = listView1.ClientSize.Width;
			}

			// Set the checkbox.
			mCheckBoxFilterUnrecognized.Checked = mNodeFilterClient.GetFilterUnrecognizedNodes();
		}

		/// <summary>
		/// Gets the checked nodes from the GUI.
		/// </summary>
		/// <returns>the names of the checked nodes</returns>
		public List<string> GetCheckedNodes()
		{
			List<string> forbiddenNodes = new List<string>();

			foreach (ListViewItem item in listView1.Items)
			{
				//the node is checked -> add it to the forbidden list
				if (item.Checked)
				{
					forbiddenNodes.Add(item.Text);
				}
			}
			return forbiddenNodes;
		}


		/// <summary>
		/// Gets the node filter option from the GUI.
		/// </summary>
		/// <returns>filters out unrecognized nodes</returns>
		public bool GetFilterUnrecognizedNodes()
		{
			return mCheckBoxFilterUnrecognized.Checked;
		}

     #endregion

		#region Button Events
		private void NodeFilterForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			mNodeFilterClient.ShowHelp();
		}

		private void HelpButton_MouseClick(object sender, MouseEventArgs e)
		{
			mNodeFilterClient.ShowHelp();
		}

		private void mSelectAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in listView1.Items)
			{
				if (!item.Checked)
				{
					item.Checked = true;
				}
			}
		}

		private void unselectToolStripMenuItem_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in listView1.Items)
			{
				if (item.Checked)
				{
					item.Checked = false;
				}
			}
		}

		private void invertSelectionToolStripMenuItem_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in listView1.Items)
			{
				if (!item.Checked)
				{
					item.Checked = true;
				}
				else
				{
					item.Checked = false;
				}
			}
		}

		private void listView1_SizeChanged(object sender, EventArgs e)
		{
			bool bVisible = IsScrollBarVisible(listView1.Handle, OBJID.VSCROLL);
			// A scroll bar appearing or disappearing resizes the client area and raises this event
			// again, so the first call only records the new state and the repeated call sets the
			// width.
			if (bVisible != scrollbarVisible)
			{
				scrollbarVisible = bVisible;
				//the scroll bar appears or disappears -> the list view change his size -> this event is fired -> return to avoid an endless loop
				return;
			}

			//make the Columne as wide as the List.
			//use a manuell if because the property autosize of the columne didn't work well -> the greater column were only half sized
			if (columnHeader1.Width != listView1.ClientSize.Width)
			{
				columnHeader1.Width = listView1.ClientSize.Width;
			}
		}

		private enum OBJID : uint
		{
			HSCROLL = 0xFFFFFFFA,
			VSCROLL = 0xFFFFFFFB
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int Left;        // x position of upper-left corner
			public int Top;         // y position of upper-left corner
			public int Right;       // x position of lower-right corner
			public int Bottom;      // y position of lower-right corner
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct SCROLLBARINFO
		{
			public int cbSize;
			public RECT rcScrollBar;
			public int dxyLineButton;
			public int xyThumbTop;
			public int xyThumbBottom;
			public int reserved;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
			public int[] rgstate;
		}



		private bool IsScrollBarVisible(IntPtr handle, OBJID scrollBar)
		{
			SCROLLBARINFO vscrollbarInfo = new SCROLLBARINFO();

			// cbSize must hold the struct size before the call.
			vscrollbarInfo.cbSize = Marshal.SizeOf(vscrollbarInfo);
			int vresult = GetScrollBarInfo(handle, scrollBar, ref vscrollbarInfo);
			// GetScrollBarInfo returns zero on failure; Win32Exception then picks up the error
			// code because SetLastError is set on the import.
			if (vresult == 0)
				throw new Win32Exception();

			/* 
			  For Details:
			  http://msdn.microsoft.com/library/default.asp?url=/library/en-us/winui/winui/windowsuserinterface/windowing/scrollbars/aboutscrollbars.asp
			*/

			return vscrollbarInfo.rgstate[0] == 0;
		}

		#endregion

		/// <summary>
		/// If only one node is selected, the "VectorSimulationNode" can't be deselected -> it's forbidden to unselect all nodes.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void listView1_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			var unselected = new List<string>();
			foreach (ListViewItem item in listView1.Items)
			{
				if (!item.Checked)
				{
					unselected.Add(item.Text);
				}
			}

			// Keeps at least one node unchecked: when VectorSimulationNode is the only one left
			// unchecked, checking it is undone, and the node just unchecked is checked again.
			if (unselected.Count == 1 && unselected[0] == "VectorSimulationNode")
			{
				if (e.Item.Text == "VectorSimulationNode")
				{
					//you can't deselect it
					e.Item.Checked = true;
				}
				else
				{
					// unselect all nodes not allowed
					e.Item.Checked = false;
				}
			}
		}
	}
}
