using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;


namespace FileTree
{
    /// <summary>
    /// Cointains a list of system icons with the ability to search for system icons mached to a file.
    /// </summary>
    public class IconLib
    {
        /// <summary>
        /// Cache of small icons keyed by extension string, compared case-sensitively, so ".TXT" and
        /// ".txt" are stored as separate entries.
        /// </summary>
        private Dictionary<string, System.Drawing.Icon> IconDict = new Dictionary<string, Icon>();
        private static Icon IcoToReturn;

        /// <summary>
        /// If it doesn't already exist add an icon to the list of icons with its extension as reference
        /// </summary>
        /// <param name="extension">extension of associated icon</param>
        /// <param name="icon">icon to be added</param>
        public void addIcon(string extension, Icon icon)
        {
            // The first icon stored for an extension wins; later adds for the same key are
            // ignored, and a null extension is swallowed by the catch.
            try
            {
                if (!IconDict.ContainsKey(extension))
                {
                    IconDict.Add(extension, icon);
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns an icon (if one is in the list) for a file wiht given extension
        /// </summary>
        /// <param name="extension">extetnension of file</param>
        /// <returns>icon</returns>
         public Icon readIcon(string extension)
        {
            if (IconDict.ContainsKey(extension))
            {
                return IconDict[extension];
            }
            else
            {
                // An extension with no cached icon yields the shared placeholder icon, not null.
                return Resource1.noIcon;
            }
        }



        /// <summary>
        /// Returns an icon for a given file, either by searching list through stored extension list or getting an icon from an CS wrapper for win32 api
        /// </summary>
       
        /// <param name="FullName">full path of an file, need by win32 api</param>
        /// <param name="Extension">file extension, need to found an icon if one already is stored in list</param>
        /// <returns>returns an icon</returns>
        public Icon getFileIcon(string FullName, string Extension)
        {
            // Executables, shortcuts and icon files each carry their own icon, so they are read
            // per file and never cached by extension, whatever the case of the extension.
            string lowerExtension = Extension.ToLowerInvariant();
            if (lowerExtension == ".exe" || lowerExtension == ".lnk" || lowerExtension == ".ico")
            {
                try
                {
                    // Get the small icon for the given file
                    // IcoToReturn is static, so it is shared by every IconLib instance and is
                    // overwritten on each call.
                    IcoToReturn = IconHelper.IconReader.GetFileIcon(FullName, IconHelper.IconReader.IconSize.Small, false);
                }
                catch (Exception)
                {
                    // Any failure reading the file's icon falls back to a 16x16 copy of the
                    // placeholder.
                    return new Icon(Resource1.noIcon, new Size(16, 16));
                }
                if (IcoToReturn != null)
                    return IcoToReturn;

                
                return new Icon(Resource1.noIcon, new Size(16, 16));

                
            }
            else 
            {
                // The first file seen with an extension supplies the icon that every later file
                // with that extension reuses.
                if (!IconDict.ContainsKey(Extension))
                {
                    // A failure here is not caught, and a null result is still cached for this
                    // extension.
                    Icon icox = IconHelper.IconReader.GetFileIcon(FullName, IconHelper.IconReader.IconSize.Small, false);
                    addIcon(Extension, icox);
                    return icox;
                }
                else {
                    return IconDict[Extension];
                }
            }
        }

    }
}
