/*
 * Tests the two wrappers of the card reader control, each held by a shown form. Most tests use the
 * AxSolviNia.AxCardReader wrapper through WithOpenReader, which opens the device, runs the calls
 * and then disposes the form. The last two tests build an AxLorriVik.AxCardReader themselves.
 * Clicks and key presses are sent with xdotool to the control's place on screen, so those tests
 * need an X server. The expected status codes and texts follow CardReaderControl's rules for an
 * open device, a card present, segments and write locks.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AxSolviNia;
using LorriVik;
using Stubs;
using Xunit;

// WinForms runs on one thread
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsApplication1.Tests
{
    public class AxCardReaderTests
    {
        // A form holding the wrapper as a program does, shown.
        private static Form Hold(Control reader)
        {
            Form form = new Form();
            ((ISupportInitialize)reader).BeginInit();
            // Dock and parent are set between BeginInit and EndInit, in the same order ReaderForm
            // uses. The form is returned undisposed, so callers dispose it with using, which also
            // disposes the reader it holds.
            reader.Dock = DockStyle.Fill;
            form.Controls.Add(reader);
            ((ISupportInitialize)reader).EndInit();
            Ui.Show(form);
            return form;
        }

        // Makes the calls on an AxSolviNia wrapper held by a shown form, with the device open and a card of its own.
        private static void WithOpenReader(Action<AxCardReader, string> calls)
        {
            // The tests treat card as a file path, moving or deleting it when they need no card on
            // the reader. The device is opened first because the stub refuses card access and
            // signals while it is closed.
            string card = Ui.NewCard();
            AxCardReader reader = new AxCardReader();
            using (Hold(reader))
            {
                reader.OpenDevice();
                calls(reader, card);
            }
        }

        // Input as a person gives it: through the X server, to the control's window.
        private static void Xdotool(string arguments)
        {
            // WaitForExit holds the test until xdotool has sent the input, though the control may
            // handle it later.
            Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }).WaitForExit();
        }

        private static void ClickOn(Control control)
        {
            // xdotool takes screen coordinates, so the control's centre is mapped from client to
            // screen. For example, a 200 by 24 control has client centre (100, 12), which is then
            // offset by the control's place on screen.
            Point center = control.PointToScreen(new Point(control.Width / 2, control.Height / 2));
            Xdotool("mousemove " + center.X + " " + center.Y + " click 1");
        }

        // Presses 'a' on the control, whose wrapper's handler makes it 'A': the control goes on with the key handed back.
        private static void PressAOn(Control control)
        {
            char key = ' ';
            // The handler is on the control's KeyPress, which the stub raises in base.OnKeyPress
            // only after the sinks have changed e.KeyChar. So it sees the key as handed back: 'a'
            // (97) becomes 'A' (65).
            control.KeyPress += (sender, e) => key = e.KeyChar;
            // Focus lets the keystroke from the X server reach this control.
            control.Focus();
            Xdotool("key a");
            Ui.WaitFor(() => key == 'A');
        }

        [Fact]
        public void CallBeforeTheActiveXControlIsCreatedThrowsInvalidActiveXState()
        {
            // The wrapper is never put on a form, so no control is behind it when the call is
            // made.
            AxCardReader reader = new AxCardReader();
            Exception ex = Assert.ThrowsAny<Exception>(() => reader.GetUniqueNumber());
            // The expected type is looked up by name among the nested types of the wrapper's base
            // class and compared exactly, so a derived exception type fails.
            Assert.Equal(typeof(AxCardReader).BaseType.GetNestedType("InvalidActiveXStateException"), ex.GetType());
        }

        [Fact]
        public void AClickOnTheControlRaisesOnClick()
        {
            WithOpenReader((reader, card) =>
            {
                int clicks = 0;
                reader.OnClick += (sender, e) => clicks++;
                // The click goes to the inner control's window, and the stub's OnClick passes it
                // to the advised sinks. Exactly one counted click is expected.
                ClickOn((Control)reader.GetOcx());
                Ui.WaitFor(() => clicks == 1);
            });
        }

        [Fact]
        public void AKeyPressedOnTheControlRaisesOnKeyPressAndTheKeyAHandlerLeavesGoesBack()
        {
            WithOpenReader((reader, card) =>
            {
                // The handler upper-cases the key it receives; PressAOn then checks that the
                // control went on with 'A'.
                reader.OnKeyPress += (sender, e) => e.key = (short)char.ToUpper((char)e.key);
                PressAOn((Control)reader.GetOcx());
            });
        }

        [Fact]
        public void ACardArrivingUnderAutoScanRaisesOnCIR()
        {
            WithOpenReader((reader, card) =>
            {
                // The card goes away before AutoScanEnable is set, because setting it records
                // whether a card is present. Scan raises OnCIR only when a card appears after
                // being absent, so putting it back must give exactly one arrival. A 50 ms cycle
                // keeps the wait short.
                File.Move(card, card + ".away");
                int arrivals = 0;
                reader.OnCIR += (sender, e) => arrivals++;
                reader.AutoScanCycle = 50;
                reader.AutoScanEnable = true;
                Assert.False(reader.CIR);
                File.Move(card + ".away", card);
                Ui.WaitFor(() => arrivals == 1);
                Assert.True(reader.CIR);
            });
        }

        [Fact]
        public void DeviceInformationCommandsAndRelay()
        {
            WithOpenReader((reader, card) =>
            {
                // This only checks that the three texts are not all empty.
                Assert.NotEqual("", reader.GetVersion() + reader.GetDeviceName() + reader.GetDeviceID());
                reader.DeviceSerialNumber = "SN-0815";
                Assert.Equal("SN-0815", reader.DeviceSerialNumber);
                // ResetDevice reports whether the device is open, so it is true here and false
                // after CloseDevice.
                Assert.True(reader.ResetDevice());
                // With the device open, the stub's Signal writes the one line "Relay 500 ms".
                // After CloseDevice it writes nothing and leaves DeviceNotOpen as last status,
                // hence the empty string and "device not open" below.
                Assert.Equal("Relay 500 ms" + Environment.NewLine, Ui.Signals(() => reader.SetRelay(500)));
                string command = "02A0";
                // The stub does not support SendCommandHEX: it returns an empty string and sets
                // status 6, whose text is "not supported".
                Assert.Equal("", reader.SendCommandHEX(ref command));
                Assert.Equal("not supported", reader.GetStatusText(reader.LastStatus));
                Assert.True(reader.CloseDevice());
                Assert.False(reader.DeviceReady);
                Assert.False(reader.ResetDevice());
                Assert.Equal("", Ui.Signals(() => reader.SetRelay(500)));
                Assert.Equal("device not open", reader.GetStatusText(reader.LastStatus));
            });
        }

        [Fact]
        public void CardIdentityIsTheCardsOnTheReaderAndNoneWithoutACard()
        {
            WithOpenReader((reader, card) =>
            {
                Assert.True(reader.CIR);
                Assert.Equal("1000234567", reader.GetCardNumber());
                Assert.Equal("0042-1000234567", reader.GetCardNumberKGH("", "0042"));
                Assert.Equal("3", reader.GetCardType());
                // With the card file deleted, CIR is false and Check stops reads with status 2, so
                // GetCardNumber gives an empty string.
                File.Delete(card);
                Assert.False(reader.CIR);
                Assert.Equal("", reader.GetCardNumber());
                Assert.Equal("no card on the reader", reader.GetStatusText(reader.LastStatus));
            });
        }

        [Fact]
        public void SegmentsAndCashAreWrittenToTheCardAndReadBack()
        {
            WithOpenReader((reader, card) =>
            {
                // WriteSegment needs no existing segment and stores its data as block 1, which
                // ReadSegementBlock_NoCRC reads back. WriteCash needs the segment on the card
                // already, so the write to segment 4 is refused with SegmentNotOnCard when the
                // card has neither a block nor a cash value for it.
                Assert.Equal(0, reader.WriteSegment(3, "LOCKER 17"));
                Assert.Equal(0, reader.ReadSegementBlock_NoCRC(3, 1, out string data));
                Assert.Equal("LOCKER 17", data);
                Assert.Equal(0, reader.WriteCash(5, 99));
                Assert.Equal(0, reader.ReadCash(5, out int cash));
                Assert.Equal(99, cash);
                Assert.Equal(CardReaderControl.SegmentNotOnCard, reader.WriteCash(4, 1));
                Assert.Equal("segment not on card", reader.GetStatusText(reader.LastStatus));
            });
        }

        [Fact]
        public void HexAndDateRoundTripAndWhatCannotConvertIsRefused()
        {
            WithOpenReader((reader, card) =>
            {
                // 255 is FF in hex, padded to 4 digits. ConvertHexToInt reads 4 characters from
                // the 1-based position 3 of "0A00FF", which is "00FF", again 255.
                Assert.Equal("00FF", reader.ConvertIntToHEX(255, 4));
                Assert.Equal(255, reader.ConvertHexToInt("0A00FF", 3, 4));
                // 2026-12-11 14:30 becomes one hex byte each for 26, 12, 11, 14 and 30, giving
                // "1A0C0B0E1E", which parses back from position 1.
                Assert.Equal(0, reader.ConvertDateTimeToHEX(DateTimeFormat.dtfDateTime, 2026, 12, 11, 14, 30, out string hex));
                Assert.Equal(0, reader.ConvertHEXToDateTime(hex, 1, DateTimeFormat.dtfDateTime, out int year, out int month, out int day, out int hour, out int minute));
                Assert.Equal(new[] { 2026, 12, 11, 14, 30 }, new[] { year, month, day, hour, minute });
                // "1A0D0B" reads as 26, 13, 11; month 13 fails IsDate, so the conversion is
                // refused with CannotConvert.
                Assert.Equal(CardReaderControl.CannotConvert, reader.ConvertHEXToDateTime("1A0D0B", 1, DateTimeFormat.dtfDate, out year, out month, out day, out hour, out minute));
                Assert.Equal("cannot convert", reader.GetStatusText(reader.LastStatus));
            });
        }

        [Fact]
        public void AWrongPasswordLeavesTheWriterLocked()
        {
            WithOpenReader((reader, card) =>
            {
                // A password lock stops writes even after a wrong unlock attempt, and Check
                // refuses WriteCash with WriterLocked before the segment is looked at.
                Assert.True(reader.LockByPassword("1234"));
                Assert.False(reader.UnLockByPassword("4321"));
                Assert.Equal(CardReaderControl.WriterLocked, reader.WriteCash(2, 1));
                Assert.True(reader.UnLockByPassword("1234"));
                // WriterLock is a lock separate from the password and is reported as lock status
                // 1. With both released, WriteCash on segment 2 succeeds, provided that segment is
                // on the card.
                reader.WriterLock();
                Assert.Equal(1, reader.GetLockStatus());
                reader.WriterUnlock();
                Assert.Equal(0, reader.WriteCash(2, 1));
            });
        }

        [Fact]
        public void AuthorisationsAreAddedReadAndDeleted()
        {
            WithOpenReader((reader, card) =>
            {
                // Each AddAuthorization appends FID/FID_SUB, so the list becomes
                // "9999/00,9999/01". Numbering is 1-based, so after number 1 is deleted the second
                // item moves to position 1.
                reader.FID = "9999";
                reader.FID_SUB = "00";
                Assert.True(reader.AddAuthorization());
                reader.FID_SUB = "01";
                Assert.True(reader.AddAuthorization());
                Assert.Equal("9999/01", reader.ReadAutorisation(2));
                Assert.True(reader.DeleteAuthorisationSelective(1));
                Assert.Equal("9999/01", reader.ReadAutorisation(1));
                // DeleteAuthorisation empties the list, so position 1 no longer exists and the
                // read sets AuthorisationNotFound.
                Assert.True(reader.DeleteAuthorisation());
                Assert.Equal("", reader.ReadAutorisation(1));
                Assert.Equal("authorisation not found", reader.GetStatusText(reader.LastStatus));
            });
        }

        [Fact]
        public void ControlPropertiesReachTheControl()
        {
            WithOpenReader((reader, card) =>
            {
                // Caption, Enabled and CtlVisible are set on the wrapper and read on the inner
                // control, so each assertion checks that the value reached it. Font is read back
                // from the wrapper.
                Control control = (Control)reader.GetOcx();
                reader.Caption = "Reader 1";
                Assert.Equal("Reader 1", control.Text);
                reader.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
                Assert.True(reader.Font.Bold);
                Assert.Equal(12, reader.Font.SizeInPoints);
                reader.Enabled = false;
                Assert.False(control.Enabled);
                reader.CtlVisible = false;
                Assert.False(control.Visible);
            });
        }

        [Fact]
        public void LorriVikSearchFindsTheTransponderOnTheReaderAndNoneWithout()
        {
            // This test and the next use the AxLorriVik wrapper, which WithOpenReader does not
            // take, so they build and hold it themselves.
            string card = Ui.NewCard();
            AxLorriVik.AxCardReader reader = new AxLorriVik.AxCardReader();
            using (Hold(reader))
            {
                reader.OpenDevice();
                reader.BC_Search_TXP(out sbyte status, out sbyte count, out byte type, out string uid);
                Assert.Equal(new object[] { (sbyte)0, (sbyte)1, (byte)3, "04A3F21B6C5D80" }, new object[] { status, count, type, uid });
                File.Delete(card);
                // With the card gone, the stub's search gives status NoCard, a count of 0 and an
                // empty unique number; the test asks only for a non-zero status.
                reader.BC_Search_TXP(out status, out count, out type, out uid);
                Assert.NotEqual(0, status);
                Assert.Equal(0, count);
                Assert.Equal("", uid);
            }
        }

        [Fact]
        public void LorriVikKeyPressReachesTheHandlerAndTheKeyGoesBack()
        {
            // No OpenDevice here: the stub passes key presses to sinks whether or not the device
            // is open.
            Ui.NewCard();
            AxLorriVik.AxCardReader reader = new AxLorriVik.AxCardReader();
            using (Hold(reader))
            {
                reader.OnKeyPress += (sender, e) => e.key = (short)char.ToUpper((char)e.key);
                PressAOn((Control)reader.GetOcx());
            }
        }
    }
}
