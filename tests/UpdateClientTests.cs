/*
 * Tests the update check end to end. A local HttpListener, reached through the default web proxy,
 * serves a manifest naming one application. A Forms timer closes whatever form the check opens and
 * records its text. The theory expects a dialog only for the newer versions of a matching name.
 */
using System;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Suction
{
    public class UpdateClientTests
    {
        // runs the check, closing each dialog it opens; returns what the last one showed
        static string check()
        {
            // Stays null if no form was open at any tick, which the theory reads as no dialog
            // shown.
            string shown = null;
            Timer timer = new Timer();
            timer.Interval = 100;
            // A Forms timer ticks only while a message loop runs, such as a modal dialog's, so it
            // can close a dialog that would block checkForUpdates.
            timer.Tick += (s, e) =>
            {
                if (Application.OpenForms.Count > 0)
                {
                    Form form = Application.OpenForms[0];
                    // From an update dialog the label text is recorded; from any other form only
                    // its title.
                    shown = form is UpdateForm ? form.Controls[0].Text : form.Text;
                    form.Close();
                }
            };
            timer.Start();
            new UpdateClient().checkForUpdates();
            timer.Stop();
            return shown;
        }

        [Theory]
        [InlineData("UpdateClient", "1.0.1", true)]
        [InlineData("UpdateClient", "1.1.0", true)]
        [InlineData("UpdateClient", "2.0.0", true)]
        [InlineData("UpdateClient", "1.0.0", false)]
        [InlineData("OtherApp", "2.0.0", false)]
        public void showsUpdateDialogOnlyForNewerVersion(string name, string version, bool newer)
        {
            // answer the manifest request as the client's proxy
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:18931/");
            listener.Start();
            // Answers a single request with the manifest built from the test's name and version.
            listener.BeginGetContext(r =>
            {
                HttpListenerResponse response = listener.EndGetContext(r).Response;
                byte[] body = Encoding.UTF8.GetBytes("<apps><application><name>" + name + "</name><version>" + version + "</version></application></apps>");
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }, null);
            // Sending requests through this proxy makes the listener receive the client's manifest
            // request.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:18931/");
            string shown = check();
            listener.Close();
            Assert.Equal(newer, shown != null);
            if (newer)
            {
                Assert.Contains("New version: " + version, shown);
            }
        }

        [Fact]
        public void showsErrorWhenServerUnreachable()
        {
            // Nothing listens on this port, so the request fails.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:18932/");
            Assert.Equal("Error in Update Client", check());
        }
    }
}
