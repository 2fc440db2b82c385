/*
 * Dialog that shows the IP addresses the caller loads with mIPClear and mIPADDItem. Aceptar stores
 * the chosen one in saciConfig.IPAddressSelected and closes the dialog.
 */
using System;
using System.Windows.Forms;

namespace ConfiguradorSaci
{
    // Pregunta qué dirección IP del equipo se publica cuando tiene varias
    public partial class FrmSeleccionIP : Form
    {
        public FrmSeleccionIP()
        {
            InitializeComponent();
        }

        public void mIPClear()
        {
            cmbIP.Items.Clear();
        }

        public void mIPADDItem(string ip)
        {
            cmbIP.Items.Add(ip);
        }

        public void mIPADDtext(string ip)
        {
            cmbIP.Text = ip;
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // cmbIP is a DropDownList, so Text holds the text of the chosen item.
            saciConfig.IPAddressSelected = cmbIP.Text;
            Close();
        }
    }
}
