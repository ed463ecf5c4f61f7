// PLACEHOLDER: to be replaced by the real form.
using System.Windows.Forms;
namespace WedgeShots
{
    public class HistoryDisplayForm : Form
    {
        private static HistoryDisplayForm _instance;
        public static HistoryDisplayForm Instance { get { if (_instance == null || _instance.IsDisposed) _instance = new HistoryDisplayForm(); return _instance; } }
    }
}
