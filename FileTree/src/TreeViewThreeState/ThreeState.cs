#region Using Directives


#endregion// Using Directives

namespace TreeViewThreeState
{
	/// <summary>
	/// The three check states a node can be in
	/// </summary>
	public enum ThreeState
	{ 
        /// <summary>
        /// Indeterminate marks a node whose children are only partly checked.
        /// </summary>
        Unchecked = 0,
	    Checked = 1,
        Indeterminate = 2
	}
}
