/*
 * The images the main window's designer takes from the project resources (Resources.resx beside
 * this file, embedded as RensaTec.Properties.Resources).
 */
using System.Drawing;
using System.Resources;

namespace RensaTec.Properties
{
    internal static class Resources
    {
        static readonly ResourceManager s_resourceManager = new ResourceManager("RensaTec.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap tick => (Bitmap)s_resourceManager.GetObject("tick");

        internal static Bitmap folder_icon => (Bitmap)s_resourceManager.GetObject("folder_icon");
    }
}
