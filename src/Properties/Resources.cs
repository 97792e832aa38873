using System.Drawing;
using System.Reflection;

namespace galrarel.Properties
{
    /// <summary>
    /// The program's icons, embedded from Resources/*.ico (placeholders): galrarel (normal, blank) and dvnavp2 (error, plain red).
    /// </summary>
    internal static class Resources
    {
        private static Icon ikon(string nev)
        {
            using (System.IO.Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("galrarel." + nev + ".ico"))
                return new Icon(s);
        }

        internal static Icon galrarel
        {
            get { return ikon("galrarel"); }
        }

        internal static Icon dvnavp2
        {
            get { return ikon("dvnavp2"); }
        }
    }
}
