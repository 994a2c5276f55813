/*
 * Runs a whole LoginForm session on its own STA thread under Application.Run and blocks the caller
 * until that loop ends. A WinForms timer ticks every 100 ms on the same UI thread. On each tick it
 * records and closes any Mono message box, finds Form2 once, copies its progress text, label and
 * list items into public fields, and calls WhileForm2Open. When Form2 has been disposed or the
 * deadline passes, it records the outcome, stops itself and closes LoginForm, ending
 * Application.Run so Run can return this object with the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Downloader.Tests
{
    /// <summary>
    /// Runs LoginForm as Program does, types the URL and the folder, presses Baixar, and watches
    /// Form2 from a timer on the UI thread until it closes; message boxes are read and closed.
    /// </summary>
    sealed class LoginDriver
    {
        /// <summary>
        /// Text of every message box seen, in the order the ticks found them.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        public string Progress = "", Label = "";
        public string[] Items = new string[0];
        public bool Form2Closed, LoginOpenAfterForm2;
        /// <summary>Called on each tick while Form2 is open.</summary>
        public Action<Form> WhileForm2Open = form2 => { };

        /// <summary>
        /// Reads a private instance field by reflection, such as Form2's ytDlpProcess or a message
        /// box's msgbox_text; a name that matches no field makes GetField return null and this call
        /// throw.
        /// </summary>
        public static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        public LoginDriver Run(string url, string folder, int timeoutSeconds = 60)
        {
            var thread = new Thread(() =>
            {
                var login = new DownloadBar.LoginForm();
                // Controls[...] looks controls up by their Name, which the designer sets to the
                // field names.
                login.Controls["txtUrl"].Text = url;
                login.Controls["txtPasta"].Text = folder;
                // Once the deadline passes, the tick stops watching Form2 and shuts everything
                // down, so a hung download ends the run with Form2Closed false.
                DateTime deadline = DateTime.Now.AddSeconds(timeoutSeconds);
                Form form2 = null;

                var watch = new System.Windows.Forms.Timer { Interval = 100 };
                watch.Tick += (s, e) =>
                {
                    // ToList copies the matches first because closing forms changes OpenForms;
                    // BeginInvoke posts each Close to the box's own message loop instead of
                    // closing it inside the tick.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        Messages.Add(Field<string>(box, "msgbox_text"));
                        box.BeginInvoke(new MethodInvoker(box.Close));
                    }
                    // Form2 is kept once found, so after it leaves OpenForms the tick can still
                    // see that it is disposed.
                    form2 = form2 ?? Application.OpenForms.OfType<Form2>().FirstOrDefault();
                    bool form2Open = form2 != null && !form2.IsDisposed && Application.OpenForms.Cast<Form>().Contains(form2);
                    if (form2Open && DateTime.Now < deadline)
                    {
                        Progress = form2.Controls["txtProgress"].Text;
                        Label = form2.Controls["labelMusicaAtual"].Text;
                        Items = ((ListBox)form2.Controls["listBoxMusicasBaixadas"]).Items.Cast<string>().ToArray();
                        WhileForm2Open(form2);
                    }
                    // LoginForm closes once Baixar has disposed Form2: closing it inside Form2's modal
                    // loop leaves Mono's Application.Run running.
                    else if (form2 != null && form2.IsDisposed || DateTime.Now > deadline)
                    {
                        // && binds before ||, so this branch runs when Form2 was found and
                        // disposed, or after the deadline in any case; on timeout Form2 is still
                        // open, so Form2Closed comes out false.
                        Form2Closed = form2 != null && !form2Open;
                        LoginOpenAfterForm2 = !login.IsDisposed && login.Visible;
                        watch.Stop();
                        // On timeout Form2 is closed first so its modal loop ends and
                        // btnBaixar_Click can dispose it and return.
                        if (form2Open) form2.Close();
                        login.Close();
                    }
                };
                login.Shown += (s, e) =>
                {
                    watch.Start();
                    // BeginInvoke queues the click so Form2's modal loop starts after Shown
                    // returns, once the timer is already running.
                    login.BeginInvoke(new MethodInvoker(((Button)login.Controls["btnBaixar"]).PerformClick));
                };
                Application.Run(login);
            });
            // Windows Forms needs a single-threaded apartment; Join keeps the test waiting until
            // LoginForm has closed.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            return this;
        }
    }
}
