// Stand-in for CefSharp.WinForms' ChromiumWebBrowser (Chromium is not served here): a plain control that paints its
// address, raises FrameLoadEnd from a worker thread, then takes the page's calls from standard input on that thread;
// every script run in the page is written to standard output.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control
    {
        private bool loaded;

        public ChromiumWebBrowser()
        {
        }

        public ChromiumWebBrowser(string address) => Address = address;

        public string Address { get; }

        public IContextMenuHandler MenuHandler { get; set; }

        public BrowserSettings BrowserSettings { get; set; }

        public JavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public void ExecuteScriptAsync(string script) => Console.WriteLine(script);

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (Address == null || loaded)
                return;
            loaded = true;
            // The page loads once the window is up, as Chromium's does.
            BeginInvoke(new Action(() => new Thread(() =>
            {
                FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs());
                string line;
                while ((line = Console.In.ReadLine()) != null)
                    JavascriptObjectRepository.Call(line);
            }) { IsBackground = true }.Start()));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Address, Font, ClientRectangle, Color.Silver);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right)
                return;
            var model = new MenuModel("Back", "Forward", "Reload", "View source");
            MenuHandler?.OnBeforeContextMenu(model);
            var menu = new ContextMenuStrip();
            model.Labels.ForEach(label => menu.Items.Add(label));
            if (menu.Items.Count > 0)
                menu.Show(this, e.Location);
        }
    }
}
