using System.Windows.Forms;

namespace SdlBase
{
    /// <summary>
    /// Base of the program's windows.
    /// </summary>
    public class FormTemplate : Form
    {
    }
}
