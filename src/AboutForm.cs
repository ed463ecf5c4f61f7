// PLACEHOLDER
using System.Windows.Forms;
namespace WedgeShots { public class AboutForm : Form { } }
