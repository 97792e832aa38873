using System.Drawing;
using System.Reflection;

namespace galrarel.Properties
{
    /// <summary>
    /// The program's icons, embedded from Resources/*.ico (blank placeholders): galrarel (normal) and dvnavp2 (error).
    /// </summary>
    internal static class Resources
    {
        // One object per icon: the timer sets the tray icon every 2 s, and a new Icon each time
        // made Mono's tray window paint with a bitmap the setter had just disposed.
        private static Icon mGalrarel, mDvnavp2;

        private static Icon ikon(string nev)
        {
            using (System.IO.Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("galrarel." + nev + ".ico"))
                return new Icon(s);
        }

        internal static Icon galrarel
        {
            get { return mGalrarel ?? (mGalrarel = ikon("galrarel")); }
        }

        internal static Icon dvnavp2
        {
            get { return mDvnavp2 ?? (mDvnavp2 = ikon("dvnavp2")); }
        }
    }
}
