/*
 * xUnit tests of aboutForm check three things: its label text and 64 × 64 picture, that it closes
 * itself about three seconds after its first ShowDialog but not on a later one, and that its two
 * link labels start the web page and the mail address. The link test swaps the browser and the
 * mail client for shell scripts that log their own path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The link test changes the working folder and PATH, and the forms share one display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImageCompare2.Tests
{
    public class AboutFormTests
    {
        [Fact]
        public void ShowsTheAssemblyAttributesAndItsPicture()
        {
            using (aboutForm form = new aboutForm())
            {
                // LinkLabel derives from Label, so the links must be left out or Single would
                // throw on finding more than one match.
                Label label = form.Controls.OfType<Label>().Single(l => !(l is LinkLabel));
                Assert.Equal("ImageCompare2 V1.0\nCopyright 2010\nSam Sample", label.Text);
                PictureBox picture = form.Controls.OfType<PictureBox>().Single();
                Assert.Equal(new System.Drawing.Size(64, 64), picture.Image.Size);
            }
        }

        [Fact]
        public void ClosesItselfThreeSecondsAfterItIsFirstShown()
        {
            using (aboutForm form = new aboutForm())
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                // Closes the form if it stays open; started anew for each showing.
                timer.Interval = 6000;
                timer.Tick += (sender, e) => { timer.Stop(); form.Close(); };
                Stopwatch sw = Stopwatch.StartNew();
                timer.Start();
                form.ShowDialog();
                long firstShowing = sw.ElapsedMilliseconds;
                timer.Stop();
                // The upper bound stays below the 6000 ms timer, so a pass means the form closed
                // itself and the timer did not close it.
                Assert.InRange(firstShowing, 3000, 5500);

                sw.Restart();
                timer.Start();
                form.ShowDialog();
                // Only the timer closes it on the second showing; 5900 leaves 100 ms of slack for
                // timer granularity.
                Assert.True(sw.ElapsedMilliseconds >= 5900, "shown again, the form closed after " + sw.ElapsedMilliseconds + " ms");
            }
        }

        [Fact]
        public void LinksOpenTheWebPageAndTheEmailAddress()
        {
            // Stand-ins for the browser and the mail client: Mono runs the link text itself, the
            // web address as a path under the working folder, the mailto address from PATH.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string log = Path.Combine(dir, "calls.log");
            string script = "#!/bin/sh\necho \"$0\" >> '" + log + "'\n";
            Directory.CreateDirectory(Path.Combine(dir, "http:"));
            string web = Path.Combine(dir, "http:", "sample-site.example");
            string mail = Path.Combine(dir, "mailto:contact@sample-site.example");
            File.WriteAllText(web, script);
            File.WriteAllText(mail, script);
            // Without execute permission neither script could be started.
            Process.Start("chmod", "+x '" + web + "' '" + mail + "'").WaitForExit();

            string oldDir = Environment.CurrentDirectory;
            string oldPath = Environment.GetEnvironmentVariable("PATH");
            try
            {
                Environment.CurrentDirectory = dir;
                // Prepending dir lets the mailto script be found before any program of that name
                // in the older PATH entries.
                Environment.SetEnvironmentVariable("PATH", dir + ":" + oldPath);
                using (aboutForm form = new aboutForm())
                {
                    // OnLinkClicked is protected, so it is reached by reflection; invoking it
                    // raises LinkClicked as a real click would, without showing the form.
                    MethodInfo onLinkClicked = typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic);
                    foreach (LinkLabel link in form.Controls.OfType<LinkLabel>())
                    {
                        onLinkClicked.Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                    }
                }
                // The scripts run in separate processes, so this waits up to 50 × 100 ms = 5 s for
                // both log lines to appear.
                for (int i = 0; i < 50 && (!File.Exists(log) || File.ReadAllLines(log).Length < 2); i++)
                {
                    Thread.Sleep(100);
                }
                // The two scripts may finish in either order, so the lines are sorted ordinally
                // before the comparison.
                Assert.Equal(new[] { dir + "/http://sample-site.example", mail }, File.ReadAllLines(log).OrderBy(l => l, StringComparer.Ordinal));
            }
            finally
            {
                // Restoring these in finally keeps a failed assertion from leaving later tests in
                // the temporary folder with a changed PATH.
                Environment.CurrentDirectory = oldDir;
                Environment.SetEnvironmentVariable("PATH", oldPath);
                Directory.Delete(dir, true);
            }
        }
    }
}
