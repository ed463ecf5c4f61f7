// PLACEHOLDER: to be replaced by the real form.
using System.Windows.Forms;
namespace WedgeShots
{
    public class LoginForm : Form
    {
        private static LoginForm _instance;
        public static LoginForm Instance { get { if (_instance == null || _instance.IsDisposed) _instance = new LoginForm(); return _instance; } }
    }
}
