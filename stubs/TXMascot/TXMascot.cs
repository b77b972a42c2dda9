// Stand-in for TX Mascot.exe, the product's main program, which is not in this code: one window
// titled BRIVERIAMascot that closes, and so ends the process, on WM_CLOSE.
using System.Windows.Forms;

static class TXMascot
{
    static void Main()
    {
        Application.Run(new Form { Text = "BRIVERIAMascot" });
    }
}
