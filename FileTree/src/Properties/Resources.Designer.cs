namespace FileTree.Properties {
    /// <summary>
    ///   A strongly-typed resource class for the tree's check-state images.
    /// </summary>
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("FileTree.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap Checked0 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Checked0"); } }
        internal static System.Drawing.Bitmap Checked1 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Checked1"); } }
        internal static System.Drawing.Bitmap Checked2 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Checked2"); } }
        internal static System.Drawing.Bitmap Checked3 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Checked3"); } }
    }
}
