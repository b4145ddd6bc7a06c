using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;

namespace TreeViewThreeState {
    /// <summary>
    /// A <see cref="TreeView"/> with tristate checkboxes.
    /// </summary>
    public class ThreeStateTreeView : TreeView {

        /// <summary>
        /// The state image list must hold the four checkbox images in this order. Bits 12–15 of a
        /// node's state select the image: 0x1000 picks index 1 (Checked1), 0x2000 index 2, 0x3000
        /// index 3.
        /// </summary>
        private const int TVM_SETIMAGELIST = 0x1109;
        private const int TVSIL_STATE = 2;
        private const int WM_LBUTTONDBLCLK = 0x0203;

        private ImageList _imageList;


        #region Constructors

        public ThreeStateTreeView() {
            _imageList = new ImageList();
            _imageList.ImageSize = new Size(16, 16);
            _imageList.ColorDepth = ColorDepth.Depth32Bit;
            _imageList.TransparentColor = Color.Transparent;
            // Color.White is the transparent colour for each bitmap, so white pixels are not
            // drawn.
            _imageList.Images.Add(FileRestoreTree.Images.Checked0, Color.White);
            _imageList.Images.Add(FileRestoreTree.Images.Checked1, Color.White);
            _imageList.Images.Add(FileRestoreTree.Images.Checked2, Color.White);
            _imageList.Images.Add(FileRestoreTree.Images.Checked3, Color.White);

        }
        #endregion

        #region Methods

        ///<summary>
        /// Assigns the state image list once the window handle has been created.
        ///</summary>
        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            // This must run after base.OnHandleCreated, when Handle exists. It runs again whenever
            // the handle is recreated, replacing the state images the base control set.
            NativeMethods.SendMessage(new HandleRef(this, Handle), TVM_SETIMAGELIST, TVSIL_STATE, (int)_imageList.Handle);

        }

        ///<summary>
        /// The state image list belongs to this control and goes with it.
        ///</summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                _imageList.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        /// <summary>
        /// Called by a node after its native state image was written, so handlers see the new
        /// image.
        /// </summary>
        internal void TreeViewAfterThreeStateCheckUpdate(ThreeStateTreeNode node) {
            ThreeStateCheckedEventArgs e = new ThreeStateCheckedEventArgs(node, node.ThreeStateChecked);
            OnAfterThreeStateCheck(e);
        }

        /// <summary>
        /// Fires <see cref="TreeView.AfterCheck"/> and 
        /// <see cref="AfterThreeStateCheck"/> event.
        /// </summary>
        protected override void OnAfterCheck(TreeViewEventArgs e) {
            base.OnAfterCheck(e);

            ThreeStateTreeNode node = e.Node as ThreeStateTreeNode;
            if (node == null)
                return;
            // The state image is changed _before_ this event is fired.
            if (e.Node.Checked) {
                node.ThreeStateChecked = ThreeState.Checked;
            }
            else {
                node.ThreeStateChecked = ThreeState.Unchecked;
            }
        }

        protected virtual void OnAfterThreeStateCheck(ThreeStateCheckedEventArgs e) {
            if (AfterThreeStateCheck != null)
                AfterThreeStateCheck(this, e);
        }

        /// <summary>
        /// This event gets raised after the three state of a node has been
        /// updated and is passed a <see cref="ThreeStateCheckedEventArgs"/>.
        /// </summary>
        public event EventHandler<ThreeStateCheckedEventArgs> AfterThreeStateCheck;



        #region WndProc
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m) {
            switch (m.Msg) {
                // The message never reaches the base control, so it performs none of its own
                // double-click handling.
                case WM_LBUTTONDBLCLK:
                    // Double clicks are ignored.
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
        #endregion
    }

    /// <summary>
    /// The three states for the checkbox.
    /// </summary>
    public enum ThreeState {
        Unchecked = 0,
        Checked = 1,
        Indeterminate = 2
    }

}
