using System;
using System.Windows.Forms;

namespace DownloadBar
{
    public partial class LoginForm : Form
    {
        public LoginForm()
        {
            InitializeComponent();
            txtPasta.Text = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
        }

        private void btnBaixar_Click(object sender, EventArgs e)
        {
            // Form2 fecha a si mesma no Load quando a URL é inválida; só uma janela modal aguenta isso.
            using (var form2 = new Downloader.Form2(txtUrl.Text, txtPasta.Text))
            {
                form2.ShowDialog(this);
            }
        }
    }
}
