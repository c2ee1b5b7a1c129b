// Example: a form holding AxLorriVik.AxCardReader, the older wrapper of the card reader's ActiveX control.
// Once shown, it opens the device and searches the transponder; it writes each OnClick and OnKeyPress to standard output.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LorriVikReader
{
    public class ReaderForm : Form
    {
        private readonly AxLorriVik.AxCardReader cardReader = new AxLorriVik.AxCardReader();
        private readonly Label result = new Label();

        public ReaderForm()
        {
            Text = "AxLorriVik card reader";
            ((ISupportInitialize)cardReader).BeginInit();
            cardReader.Dock = DockStyle.Bottom;
            cardReader.Height = 24;
            result.Dock = DockStyle.Fill;
            Controls.Add(result);
            Controls.Add(cardReader);
            ((ISupportInitialize)cardReader).EndInit();
            cardReader.OnClick += (sender, e) => Console.WriteLine("OnClick");
            cardReader.OnKeyPress += (sender, e) => Console.WriteLine("OnKeyPress " + (char)e.key);
            Shown += ReaderForm_Shown;
        }

        private void ReaderForm_Shown(object sender, EventArgs e)
        {
            sbyte status, count;
            byte type;
            string uniqueNumber;

            cardReader.OpenDevice();
            cardReader.BC_Search_TXP(out status, out count, out type, out uniqueNumber);
            result.Text = "Status: " + status + Environment.NewLine + "Unique number: " + uniqueNumber
                + Environment.NewLine + "Card number: " + cardReader.GetCardNumber();
        }

        [STAThread]
        static void Main()
        {
            Application.Run(new ReaderForm());
        }
    }
}
