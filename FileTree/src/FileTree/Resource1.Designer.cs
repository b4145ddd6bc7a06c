namespace FileTree {
    /// <summary>
    ///   A strongly-typed resource class for the icon shown when a file has none.
    /// </summary>
    internal class Resource1 {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("FileTree.Resource1", typeof(Resource1).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Icon noIcon { get { return (System.Drawing.Icon)ResourceManager.GetObject("noIcon"); } }
    }
}
