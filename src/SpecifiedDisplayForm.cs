// PLACEHOLDER: to be replaced by the real form.
using System.Windows.Forms;
namespace WedgeShots
{
    public class SpecifiedDisplayForm : Form
    {
        private static SpecifiedDisplayForm _instance;
        public static SpecifiedDisplayForm Instance { get { if (_instance == null || _instance.IsDisposed) _instance = new SpecifiedDisplayForm(); return _instance; } }
    }
}
