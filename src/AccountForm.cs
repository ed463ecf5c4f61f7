// PLACEHOLDER: to be replaced by the real form.
using System.Windows.Forms;
namespace WedgeShots
{
    public class AccountForm : Form
    {
        private static AccountForm _instance;
        public static AccountForm Instance { get { if (_instance == null || _instance.IsDisposed) _instance = new AccountForm(); return _instance; } }
    }
}
