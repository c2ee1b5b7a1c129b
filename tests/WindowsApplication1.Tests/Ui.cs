/*
 * Test helpers that make a card file for each test, show a form and pump its message loop until it
 * is activated, find controls by name in nested containers, and capture standard output during an
 * action. Form1Tests calls NewCard before building a form, Show after it, and wraps each click in
 * Signals.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WindowsApplication1.Tests
{
    // Shows forms on the display as a program does, each test with its own copy of the sample card in CARD_FILE.
    internal static class Ui
    {
        public static string NewCard()
        {
            // GetTempFileName already creates an empty file, which is why the copy passes
            // overwrite true.
            string file = Path.GetTempFileName();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "card.txt"), file, true);
            // CARD_FILE is shared by the whole process, so the latest NewCard call decides which
            // copy is named.
            Environment.SetEnvironmentVariable("CARD_FILE", file);
            return file;
        }

        public static void Show(Form form)
        {
            bool activated = false;
            // The handler is attached before Show so an activation during Show is not missed.
            form.Activated += (sender, e) => activated = true;
            form.Show();
            WaitFor(() => activated);
        }

        public static void WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // DoEvents lets queued window messages, activation among them, run on this thread;
            // after 10 seconds the test fails.
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 10000, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants; with no match, index 0 throws, and a control of another
            // type makes the cast throw.
            return (T)parent.Controls.Find(name, true)[0];
        }

        // What the device shows or sounds, read from standard output.
        public static string Signals(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                // Restoring in finally keeps a throwing action from leaving Console redirected for
                // later tests.
                Console.SetOut(console);
            }
            return output.ToString();
        }
    }
}
