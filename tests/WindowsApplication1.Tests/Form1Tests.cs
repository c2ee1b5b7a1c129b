/*
 * Drives Form1 through its buttons and inputs, then checks three things: the text in its boxes,
 * the lines in the card file and the beep and LED signals printed during each click. Each test
 * gets a fresh copy of the sample card from Ui.NewCard before the form is built and shown, so a
 * test can edit or delete its card file without touching the others. Clicks go through Click,
 * which returns the console text of the signals so it can be compared with the expected lines.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AxSolviNia;
using Xunit;

namespace WindowsApplication1.Tests
{
    public class Form1Tests
    {
        /// <summary>
        /// Finds the button by name anywhere in the form, clicks it in code and returns all
        /// standard output written meanwhile; an empty string means the click gave no signal.
        /// </summary>
        private static string Click(Form form, string button)
        {
            return Ui.Signals(() => Ui.Find<Button>(form, button).PerformClick());
        }

        /// <summary>
        /// The card copy is made before the form is constructed, so CARD_FILE already names this
        /// test's file when Form1 starts; the path is handed back so tests can rewrite or delete
        /// it.
        /// </summary>
        private static Form1 ShowForm1(out string card)
        {
            card = Ui.NewCard();
            Form1 form = new Form1();
            Ui.Show(form);
            return form;
        }

        [Fact]
        public void ActivationOpensTheDeviceWithFid9999AndFidSub00()
        {
            using (Form1 form = ShowForm1(out string card))
            {
                AxCardReader reader = Ui.Find<AxCardReader>(form, "axCardReader1");
                Assert.True(reader.DeviceReady);
                Assert.Equal("9999", reader.FID);
                Assert.Equal("00", reader.FID_SUB);
            }
        }

        [Fact]
        public void GetUniqueNumberShowsTheCardsUniqueNumber()
        {
            using (Form1 form = ShowForm1(out string card))
            {
                Click(form, "BReadUniqueNbr");
                Assert.Equal("04A3F21B6C5D80", Ui.Find<TextBox>(form, "tbUniqueNbr").Text);
            }
        }

        [Fact]
        public void ReadCash1ValueShowsTheCashOfSegment2()
        {
            using (Form1 form = ShowForm1(out string card))
            {
                // Segment 2's cash is changed in the file while the form is open, so 4321 can only
                // appear if the click reads the file; if the text Cash.2=1500 is absent, nothing
                // changes and the assertion fails.
                File.WriteAllText(card, File.ReadAllText(card).Replace("Cash.2=1500", "Cash.2=4321"));
                Click(form, "BReadCash1Value");
                Assert.Equal("4321", Ui.Find<TextBox>(form, "tbCashValue").Text);

                // With the card file gone, the same button must put the missing-card message in
                // the value box instead of a number.
                File.Delete(card);
                Click(form, "BReadCash1Value");
                Assert.Equal("no card on the reader", Ui.Find<TextBox>(form, "tbCashValue").Text);
            }
        }

        [Fact]
        public void ChoosingASegmentEnablesReadAndWriteBlock()
        {
            using (Form1 form = ShowForm1(out string card))
            {
                // The block buttons start disabled and only choosing a segment turns them on.
                Assert.False(Ui.Find<Button>(form, "bBlockDataRead").Enabled);
                Ui.Find<ComboBox>(form, "comboBox1").SelectedIndex = 1;
                Assert.True(Ui.Find<Button>(form, "bBlockDataRead").Enabled);
                Assert.True(Ui.Find<Button>(form, "bBlockDataWrite").Enabled);
            }
        }

        [Fact]
        public void ReadBlockShowsTheBlockWithAShortBeepAndGreenLed()
        {
            using (Form1 form = ShowForm1(out string card))
            {
                Ui.Find<ComboBox>(form, "comboBox1").SelectedIndex = 1;
                // Segment index 1 with block 2 is the entry whose text the box must show; a
                // successful read prints a 200 ms beep and then a 1000 ms green LED.
                Ui.Find<NumericUpDown>(form, "numericUpDown1").Value = 2;
                string signals = Click(form, "bBlockDataRead");
                Assert.Equal("VALID TO 2027-06-30", Ui.Find<TextBox>(form, "tbBlockRead").Text);
                Assert.Equal("Beep 200 ms" + Environment.NewLine + "LED green 1000 ms" + Environment.NewLine, signals);
            }
        }

        [Fact]
        public void WriteBlockWritesTheDataBoxIntoTheCardFile()
        {
            using (Form1 form = ShowForm1(out string card))
            {
                Ui.Find<ComboBox>(form, "comboBox1").SelectedIndex = 0;
                Ui.Find<NumericUpDown>(form, "numericUpDown1").Value = 3;
                Ui.Find<TextBox>(form, "tbBlockRead").Text = "LOCKER 17";
                string signals = Click(form, "bBlockDataWrite");
                // Segment index 0 and block 3 must appear as the line Block.0.3=LOCKER 17, so the
                // key is built from both numbers.
                Assert.Contains("Block.0.3=LOCKER 17", File.ReadAllLines(card));
                Assert.Equal("Beep 200 ms" + Environment.NewLine + "LED green 1000 ms" + Environment.NewLine, signals);
            }
        }

        [Fact]
        public void BlockErrorsShowTheStatusTextWithALongBeepAndRedLed()
        {
            using (Form1 form = ShowForm1(out string card))
            {
                ComboBox segment = Ui.Find<ComboBox>(form, "comboBox1");
                TextBox data = Ui.Find<TextBox>(form, "tbBlockRead");
                // A failure prints a 1000 ms beep and a red LED, where a success prints a 200 ms
                // beep and a green LED.
                string longBeepRedLed = "Beep 1000 ms" + Environment.NewLine + "LED red 1000 ms" + Environment.NewLine;
                segment.SelectedIndex = 1;
                // Block 3 of segment index 1 is expected to be missing, so the status text
                // replaces the box content.
                Ui.Find<NumericUpDown>(form, "numericUpDown1").Value = 3;
                Assert.Equal(longBeepRedLed, Click(form, "bBlockDataRead"));
                Assert.Equal("block not found", data.Text);

                // Index 4 names a segment the card lacks; the write must fail and leave LOCKER 17
                // out of the file.
                segment.SelectedIndex = 4;
                data.Text = "LOCKER 17";
                Assert.Equal(longBeepRedLed, Click(form, "bBlockDataWrite"));
                Assert.Equal("segment not on card", data.Text);
                Assert.DoesNotContain("LOCKER 17", File.ReadAllText(card));

                // Typing a value that is not in the list gives another outcome: no beep or LED at
                // all, and the status shown in capitals.
                segment.Text = "?";
                Assert.Equal("", Click(form, "bBlockDataRead"));
                Assert.Equal("BLOCK NOT FOUND", data.Text);
            }
        }

        [Fact]
        public void LedRedLedGreenAndBeepReachTheDevice()
        {
            using (Form1 form = ShowForm1(out string card))
            {
                // button1, button3 and button2 give the red LED, the green LED and the beep, each
                // lasting 1000 ms.
                Assert.Equal("LED red 1000 ms" + Environment.NewLine, Click(form, "button1"));
                Assert.Equal("LED green 1000 ms" + Environment.NewLine, Click(form, "button3"));
                Assert.Equal("Beep 1000 ms" + Environment.NewLine, Click(form, "button2"));
            }
        }
    }
}
