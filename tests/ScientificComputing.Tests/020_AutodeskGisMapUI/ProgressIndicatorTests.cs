/*
 * Tests ProgressIndicator's dialog: Start opens it only after a delay, End closes it or prevents
 * it from appearing, and the Cancel button sets IsCanceled. The test thread only sleeps and polls
 * while the dialog opens and closes on its own. FindOpen looks for a visible form with the given
 * title, and WaitFor repeats a check every 20 ms until it holds or the time runs out.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Gis.Map.UI;
using Xunit;

namespace ScientificComputing.Tests.MapUI
{
    public class ProgressIndicatorTests
    {
        private static Form FindOpen(string title)
        {
            // The collection is enumerated under a lock, because the dialog opens and closes while
            // the test thread is polling.
            lock (Application.OpenForms)
                return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.IsHandleCreated && f.Visible);
        }

        private static bool WaitFor(Func<bool> condition, int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // WaitFor returns false instead of throwing, so the Assert.True around it reports
                // the timeout.
                if (watch.ElapsedMilliseconds > milliseconds)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }

        [Fact]
        public void DialogAppearsOnlyAfterTheDelayAndEndClosesIt()
        {
            using (ProgressIndicator progress = new ProgressIndicator())
            {
                // The third argument is 1 here: the dialog must still be missing after half a
                // second, yet appear within three seconds. The cancel test passes 0 and waits for
                // the dialog at once.
                progress.Start("Delayed", "Working", 1, new Point(300, 300));
                Assert.True(progress.IsInProgress());
                Thread.Sleep(500);
                Assert.Null(FindOpen("Delayed"));
                Assert.True(WaitFor(() => FindOpen("Delayed") != null, 3000));
                progress.End();
                Assert.False(progress.IsInProgress());
                Assert.True(WaitFor(() => FindOpen("Delayed") == null, 3000));
            }
        }

        [Fact]
        public void EndBeforeTheDelayNeverShowsTheDialog()
        {
            using (ProgressIndicator progress = new ProgressIndicator())
            {
                progress.Start("Quick", "Working", 1, new Point(300, 300));
                progress.End();
                Thread.Sleep(1500);
                Assert.Null(FindOpen("Quick"));
            }
        }

        [Fact]
        public void CancelIsReportedByIsCanceled()
        {
            using (ProgressIndicator progress = new ProgressIndicator())
            {
                progress.ShowCancel = true;
                progress.Start("Cancelable", "Working", 0, new Point(300, 300));
                Assert.True(WaitFor(() => FindOpen("Cancelable") != null, 3000));
                Assert.False(progress.IsCanceled());
                Form dialog = FindOpen("Cancelable");
                // The click goes through Invoke so it runs on the dialog's own thread. Single()
                // requires the dialog to have exactly one button.
                dialog.Invoke((Action)(() => dialog.Controls.OfType<Button>().Single().PerformClick()));
                Assert.True(WaitFor(progress.IsCanceled, 3000));
                Assert.Null(FindOpen("Cancelable"));
            }
        }
    }
}
