using System;

namespace TreeViewThreeState {

    /// <summary>
    /// A <see cref="EventArgs"/> class for applications handling the
    /// <see cref="ThreeStateTreeView.AfterThreeStateCheck"/> event.
    /// </summary>
    public class ThreeStateCheckedEventArgs : EventArgs {

        /// <summary>
        /// Both fields are set only in the constructor, so the arguments cannot change after the
        /// event is raised.
        /// </summary>
        private ThreeState _threeStateChecked;
        private ThreeStateTreeNode _node;

        /// <summary>
        /// Gets the state of the checkbox at the clicked node.
        /// </summary>
        public ThreeState ThreeStateChecked {
            get {
                return this._threeStateChecked;
            }
        }

        /// <summary>
        /// Gets the node the checkbox belongs to.
        /// </summary>
        public ThreeStateTreeNode Node {
            get {
                return this._node;
            }
        }

        /// <summary>
        /// The state is an enum value copied here, so it does not follow later changes to the node.
        /// </summary>
        public ThreeStateCheckedEventArgs(ThreeStateTreeNode node, ThreeState threeStateChecked) {
            this._node = node;
            this._threeStateChecked = threeStateChecked;
        }

    }

}
