using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace ScientificComputing.Tests
{
    /// <summary>The user's answers to modal dialogs that open one after another.</summary>
    internal static class Dialogs
    {
        internal static IEnumerable<Control> All(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        internal static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        internal static void Click(Form form, string text)
        {
            All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        /// <summary>
        /// Answers the dialogs on another thread, so that the answers also reach dialogs opened
        /// inside other dialogs' events: each step waits for its dialog, then acts on it.
        /// </summary>
        internal static Thread Respond(params Tuple<Func<Form, bool>, Action<Form>>[] steps)
        {
            Thread user = new Thread(() =>
            {
                foreach (Tuple<Func<Form, bool>, Action<Form>> step in steps)
                {
                    Form dialog = null;
                    for (int i = 0; i < 500 && dialog == null; i++)
                    {
                        Thread.Sleep(20);
                        lock (Application.OpenForms)
                            dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.IsHandleCreated && f.Visible && step.Item1(f));
                    }
                    if (dialog == null)
                    {
                        // A dialog the user did not expect is closed, so that the test fails instead of waiting.
                        lock (Application.OpenForms)
                            dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.IsHandleCreated && f.Visible && f.Modal);
                        if (dialog != null)
                            dialog.Invoke((Action)dialog.Close);
                        return;
                    }
                    try
                    {
                        dialog.Invoke((Action)(() => step.Item2(dialog)));
                    }
                    catch (Exception)
                    {
                        // A dialog the user cannot answer as expected is closed, so that the test fails instead of waiting.
                        dialog.Invoke((Action)dialog.Close);
                        return;
                    }
                    Thread.Sleep(50);
                }
            });
            user.Start();
            return user;
        }

        internal static Tuple<Func<Form, bool>, Action<Form>> Step<T>(string button) where T : Form
        {
            return Tuple.Create<Func<Form, bool>, Action<Form>>(f => f is T, f => Click(f, button));
        }

        /// <summary>A message box: its text goes to the list, then the button is clicked.</summary>
        internal static Tuple<Func<Form, bool>, Action<Form>> Message(List<string> messages, string button)
        {
            return Tuple.Create<Func<Form, bool>, Action<Form>>(f => f.GetType().Name == "MessageBoxForm", f =>
            {
                messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                Click(f, button);
            });
        }

        /// <summary>Lets the dialogs run until the user is done.</summary>
        internal static void WaitFor(Thread user)
        {
            while (user.IsAlive)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
