// PLACEHOLDER: to be replaced by the real form.
using System.Windows.Forms;
namespace WedgeShots
{
    public class ConfigForm : Form
    {
        private static ConfigForm _instance;
        public static ConfigForm Instance { get { if (_instance == null || _instance.IsDisposed) _instance = new ConfigForm(); return _instance; } }
    }
}
