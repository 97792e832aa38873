using System.Windows.Forms;

namespace galrarel
{
    /// <summary>
    /// The list box of the log lists; every member used is ListBox's.
    /// </summary>
    public class ScrollingListBox : ListBox
    {
    }
}
