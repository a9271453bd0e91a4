// Stand-in for the program's hidden images: each getter returns a blank image.
using System.Drawing;

namespace TalraLio.Properties
{
    internal static class Resources
    {
        // hidden image of the chooser's browse button
        internal static Image BrowseIcon { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return new Bitmap(16, 16); } }

        // save icon
        internal static Image SaveIcon { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return new Bitmap(16, 16); } }
    }
}
