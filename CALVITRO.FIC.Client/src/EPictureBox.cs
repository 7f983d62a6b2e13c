using System.Windows.Forms;

namespace CALVITRO.FIC.Client
{
    /// <summary>
    /// Shows an image in the Source, Target and Diff tabs.
    /// </summary>
    public class EPictureBox : PictureBox
    {
    }
}
