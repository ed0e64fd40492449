using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// One window at a time: the windows and their modal loops share the test thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives a window as a user does: clicks its buttons and answers the modal windows that they
    /// open (message boxes, file dialogs, forms), as Mono's Windows Forms shows them.
    /// </summary>
    public static class Dialogs
    {
        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Clicks the button and answers, in order, each modal window that opens meanwhile (one
        /// more is cancelled); gives each window's title and the text that it shows.
        /// </summary>
        public static List<string> Click(Button button, params Action<Form>[] answers)
        {
            var shown = new List<string>();
            var pending = new Queue<Action<Form>>(answers);
            var seen = new List<Form>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !seen.Contains(f));
                    if (form == null)
                        return;
                    seen.Add(form);
                    shown.Add(form.Text + ": " + Message(form));
                    // Answered outside the tick: Mono's timer does not tick again until its handler
                    // returns, and an answer may open a window of its own.
                    Action<Form> answer = pending.Count > 0 ? pending.Dequeue() : Answer(DialogResult.Cancel);
                    form.BeginInvoke(new Action(() => answer(form)));
                };
                timer.Start();
                button.PerformClick();
            }
            Assert.Empty(pending);
            return shown;
        }

        static string Message(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text != null ? (string)text.GetValue(form) : form.Controls.OfType<TextBox>().FirstOrDefault()?.Text;
        }

        public static Action<Form> Answer(DialogResult result)
        {
            return form => form.DialogResult = result;
        }

        public static readonly Action<Form> Close = Answer(DialogResult.OK);

        /// <summary>
        /// Types the path into a file dialog's name box and presses its Open or Save button.
        /// </summary>
        public static Action<Form> Choose(string path)
        {
            return form =>
            {
                form.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                form.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            };
        }
    }
}
