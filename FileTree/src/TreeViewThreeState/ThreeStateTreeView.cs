/*
 * Turns a WinForms tree view into one whose nodes show three check states by swapping the native
 * state image. The view loads four state images and hands them to the native control once its
 * handle exists. A ThreeStateTreeNode stores its ThreeState and, when attached to a live
 * ThreeStateTreeView, sets the item's state image through TVM_SETITEM and then has the view raise
 * AfterThreeStateCheck. Ordinary checkbox clicks reach the nodes through OnAfterCheck as Checked
 * or Unchecked. Indeterminate only comes from code that sets ThreeStateChecked.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;

namespace TreeViewThreeState
{
    /// <summary>
    /// Provides tristate functionality. The tristate behaviour is accomplished by dynamically managing the image list and
    /// the state index values according to the current state index of the node.
    /// </summary>
    public class ThreeStateTreeView : TreeView
    {
        private ImageList _imageList;

        public ThreeStateTreeView()
        {
            // Check boxes must be on so the native control shows state images and raises check
            // events.
            CheckBoxes = true;
            _imageList = new ImageList();
            _imageList.ImageSize = new System.Drawing.Size(16, 16);
            // Insertion order fixes the indices 0 to 3. Native state image index 0 means no image,
            // so the three states use entries 1, 2 and 3.
            _imageList.Images.Add(FileTree.Properties.Resources.Checked0, System.Drawing.Color.White);
            _imageList.Images.Add(FileTree.Properties.Resources.Checked1, System.Drawing.Color.White);
            _imageList.Images.Add(FileTree.Properties.Resources.Checked2, System.Drawing.Color.White);
            _imageList.Images.Add(FileTree.Properties.Resources.Checked3, System.Drawing.Color.White);

        }

        /// <summary>
        /// The state image list belongs to this control and goes with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _imageList.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // The base call runs first so that Handle is valid. The list is sent again each time a
            // handle is created.
            base.OnHandleCreated(e);
            
            /* Set the state image list of the native control to the custom image list. */
            NativeMethods.SendMessage(new System.Runtime.InteropServices.HandleRef(this, Handle), NativeMethods.TVM_SETIMAGELIST, NativeMethods.TVSIL_STATE, (int)_imageList.Handle);
        }


        /// <summary>
        /// Called by a node only after its native state image has been updated.
        /// </summary>
        internal void TreeViewAfterThreeStateCheckUpdate(ThreeStateTreeNode node)
        {
            var eventArgs = new ThreeStateCheckedEventArgs(node, node.ThreeStateChecked);
            OnAfterThreeStateCheck(eventArgs);
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);

            // Nodes that are plain TreeNode objects keep only the normal checked flag.
            var node = e.Node as ThreeStateTreeNode;
            if (node == null)
            {
                return;
            }

            /* Update the three state value after a normal check */


            if (e.Node.Checked) { node.ThreeStateChecked = ThreeState.Checked; }
            else { node.ThreeStateChecked = ThreeState.Unchecked  ; }

        }

        protected virtual void OnAfterThreeStateCheck(ThreeStateCheckedEventArgs e)
        {
            if (AfterThreeStateCheck != null)
            {
                AfterThreeStateCheck(this, e);
            }
        }

        public event EventHandler<ThreeStateCheckedEventArgs> AfterThreeStateCheck;

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            // A left double click never reaches the base control, so its default double-click
            // handling does not run.
            switch (m.Msg)
            {
                case NativeMethods.WM_LBUTTONDBLCLK:
                    
                    return; // eat lb dbl click
            }
            base.WndProc(ref m);
        }
    }



    // Event args for the three state check
    public class ThreeStateCheckedEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are set once in the constructor and can only be read afterwards.
        /// </summary>
        ThreeState _threeStateChecked;
        ThreeStateTreeNode _node;

        public ThreeState ThreeStateChecked
        {
            get
            {
                return _threeStateChecked;
            }
        }

        public ThreeStateTreeNode Node
        {
            get
            {
                return _node;
            }
        }


        public ThreeStateCheckedEventArgs(ThreeStateTreeNode node
            , ThreeState threeStateChecked)
        {
            _node = node;
            _threeStateChecked = threeStateChecked;
        }
    }

    public class ThreeStateTreeNode : TreeNode
    {
        /// <summary>
        /// Holds the state even while the node has no native item, so it can be read before the
        /// node is shown.
        /// </summary>
        ThreeState _threeStateChecked;

        public ThreeState ThreeStateChecked
        {
            get
            {
                return _threeStateChecked;
            }
            set
            {
                SetState(value);
            }
        }

        public ThreeStateTreeNode()
            : base()
        {
        }

        public ThreeStateTreeNode(string text)
            : base(text)
        {
        }

        public ThreeStateTreeNode(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext context)
            : base(serializationInfo, context)
        {
        }

        public ThreeStateTreeNode(string text, TreeNode[] children)
            : base(text, children)
        {
        }

        public ThreeStateTreeNode(string text, int imageIndex, int selectedImageIndex)
            : base(text, imageIndex, selectedImageIndex)
        {
        }

        public ThreeStateTreeNode(string text, int imageIndex, int selectedImageIndex, TreeNode[] children)
            : base(text, imageIndex, selectedImageIndex, children)
        {
        }


        private void SetState(ThreeState state)
        {
            _threeStateChecked = state;

            // Before the node is in a tree with a live handle, the value is only stored. No image
            // changes and no event is raised.
            if ((TreeView != null) && TreeView.IsHandleCreated && (Handle != IntPtr.Zero))
            {
                SetInternalState(state);
            }
        }


        private void SetInternalState(ThreeState state)
        {

            // Only a ThreeStateTreeView has the extra image used for the indeterminate state.
            var tree = (TreeView as ThreeStateTreeView);
            // In any other kind of tree view, the native state and the event are both skipped.
            if (tree == null)
            {
                return;
            }
            NativeMethods.TVITEM tvItem = new NativeMethods.TVITEM();
            tvItem.mask = 0x0018; // TVIF_HANDLE | TVIF_STATE
            tvItem.hItem = Handle;
            // The state image index sits in bits 12 to 15 of state. 0x1000 is index 1, 0x2000 is
            // index 2 and 0x3000 is index 3, matching the entries in _imageList.
            tvItem.stateMask = NativeMethods.TVIS_STATEIMAGEMASK;

            switch (state)
            {
                case ThreeState.Unchecked:
                    tvItem.state |= 0x1000; // state image 1
                    break;
                case ThreeState.Checked:
                    tvItem.state |= 0x2000; // state image 2
                    break;
                case ThreeState.Indeterminate:
                    tvItem.state |= 0x3000; // state image 3
                    break;

                default:
                    // An undefined value throws here, after SetState has already stored it in the
                    // field.
                    throw new ArgumentOutOfRangeException("state");
            }

            NativeMethods.SendMessage(new System.Runtime.InteropServices.HandleRef(TreeView, TreeView.Handle), NativeMethods.TVM_SETITEM, 0, ref tvItem);

            // The event fires after the field and the native image both hold the new state.
            tree.TreeViewAfterThreeStateCheckUpdate(this);

        }
    }


}
