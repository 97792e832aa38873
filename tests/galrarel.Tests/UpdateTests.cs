using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace galrarel.Tests
{
    public class UpdateTests
    {
        const BindingFlags B = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        // Only setups numbered below or at the running version (3.0 -> 30) on the FTP: none is
        // fetched and GALRAREL frissítése stays hidden.
        [Fact]
        public void Regebbi_setup_nem_toltodik_le_es_nincs_frissites()
        {
            VendorTests.Futtat((tmp, f) =>
            {
                typeof(Form1).GetField("RFoVerzio", B).SetValue(f, "3.0");
                typeof(Form1).GetMethod("vaneujabbverzio", B).Invoke(f, null);
                var menu = (ToolStripMenuItem)typeof(Form1).GetField("galraRelFrissítéseToolStripMenuItem", B).GetValue(f);
                Assert.False(VendorTests.Var(() => menu.Available || Directory.GetFiles(tmp + "/prog/tmp").Length > 0, 3));
            }, "galrarel29_setup.exe", "galrarel30_setup.exe");
        }
    }
}
