/*
 * Stores a three-state check value on a tree node. When the node sits in a ThreeStateTreeView
 * whose window and item handle exist, the value is also written into the native item's state
 * image, and the tree then raises its AfterThreeStateCheck event. Without those handles, the value
 * is only stored in the field.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;

namespace TreeViewThreeState {
    /// <summary>
    /// A tree node that can have checkboxes with three states.
    /// </summary>
    public class ThreeStateTreeNode : TreeNode {
        private const int TVIF_STATE_HANDLE = 0x0018;
        private const int TVIS_STATEIMAGEMASK = 0xF000;
        private const int TVIS_STATEIMAGEUNCHECKED = 0x1000;
        private const int TVIS_STATEIMAGECHECKEDBLUE = 0x2000;
        private const int TVIS_STATEIMAGEINDIETERMINATE = 0x3000;
        private const int TVM_SETITEM = 0x110D;

        /// <summary>
        /// SetState writes the value here first, so the property reads back correctly even while no
        /// native item exists.
        /// </summary>
        private ThreeState _threeStateChecked;

        // This property can get the state before the node is added to the TreeView.
        /// <summary>
        /// Gets or sets the three state state of the checkbox.
        /// </summary>
        public ThreeState ThreeStateChecked {
            get {
                return _threeStateChecked;
            }
            set {
                // A repeated assignment of the same value is skipped entirely, so it sends no
                // native message and raises no event.
                if (_threeStateChecked != value) {
                    SetState(value);
                }
            }
        }

        #region Constructors
        public ThreeStateTreeNode() : base() {
        }

        public ThreeStateTreeNode(string text) : base(text) {
        }

        public ThreeStateTreeNode(SerializationInfo serializationInfo, StreamingContext context) :
            base(serializationInfo, context) {
        }

        public ThreeStateTreeNode(string text, TreeNode[] children)
            : base(text, children) {
        }

        public ThreeStateTreeNode(string text, int imageIndex, int selectedImageIndex)
            : base(text, imageIndex, selectedImageIndex) {
        }

        public ThreeStateTreeNode(string text, int imageIndex, int selectedImageIndex, TreeNode[] children)
            : base(text, imageIndex, selectedImageIndex, children) {
        }

        #endregion

        #region Internal methods for updating 

        // Sets the current state
        private void SetState(ThreeState state) {
            _threeStateChecked = state;
            // The native update needs both the tree's window and this item's handle.
            if (TreeView != null && TreeView.IsHandleCreated && Handle != IntPtr.Zero)
                SetInternalState(state);
        }
        // Sets the new three state status to the interal tree node.
        private void SetInternalState(ThreeState state) {
            // Bail if this is not a ThreeStateTreeView
            ThreeStateTreeView tree = TreeView as ThreeStateTreeView;
            // Nodes placed in a plain TreeView keep the stored value but get no image change and
            // no event.
            if (tree == null)
                return;

            NativeMethods.TVITEM tvi = new NativeMethods.TVITEM();
            tvi.mask = TVIF_STATE_HANDLE;
            tvi.hItem = Handle;
            // The mask limits the update to the state-image bits 12 to 15. For example, Checked
            // sets 0x2000, which is state image index 2, the third image the tree adds to its
            // list.
            tvi.stateMask = TVIS_STATEIMAGEMASK;
            switch (state) {
                case ThreeState.Unchecked:
                    tvi.state |= TVIS_STATEIMAGEUNCHECKED;
                    break;
                case ThreeState.Checked:
                    tvi.state |= TVIS_STATEIMAGECHECKEDBLUE;
                    break;
                case ThreeState.Indeterminate:
                    tvi.state |= TVIS_STATEIMAGEINDIETERMINATE;
                    break;
                default:
                    // Any other value throws here, and the field keeps the value already assigned
                    // in SetState.
                    throw new ArgumentOutOfRangeException("state");
            }
            NativeMethods.SendMessage(new HandleRef(TreeView, TreeView.Handle), TVM_SETITEM, 0, ref tvi);
            // The event is raised only after the native image has been updated.
            tree.TreeViewAfterThreeStateCheckUpdate(this);
        }
        #endregion
    }
}
