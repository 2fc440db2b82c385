/*
 * Checks that the modal IP selection form, when Aceptar is clicked, stores the chosen address in
 * the shared saciConfig.IPAddressSelected and closes.
 */
using System.Windows.Forms;
using Xunit;

namespace ConfiguradorSaci.Tests
{
    public class SeleccionIPTests
    {
        [Fact]
        public void AceptarPublicaLaDireccionElegidaYCierra()
        {
            using (FrmSeleccionIP f = new FrmSeleccionIP())
            {
                f.mIPClear();
                f.mIPADDItem("127.0.0.2");
                f.mIPADDItem("127.0.0.3");
                // Presetting the shared value to a different address shows that the assertion sees
                // the new choice.
                saciConfig.IPAddressSelected = "127.0.0.2";
                f.mIPADDtext(saciConfig.IPAddressSelected);
                // ShowDialog blocks, so selection and click run from Shown inside the modal loop.
                f.Shown += (s, e) =>
                {
                    ((ComboBox)f.Controls["cmbIP"]).SelectedIndex = 1;
                    ((Button)f.Controls["btnAceptar"]).PerformClick();
                };

                f.ShowDialog();

                Assert.Equal("127.0.0.3", saciConfig.IPAddressSelected);
                Assert.False(f.Visible);
            }
        }
    }
}
