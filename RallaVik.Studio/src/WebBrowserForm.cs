using System;
using System.Drawing;
using System.Windows.Forms;

namespace RallaVik.Studio
{
	/// <summary>
	/// A window that shows one web page, e.g. the page a desktop message names.
	/// </summary>
	public class WebBrowserForm : Form
	{
		private WebBrowser browser;

		public WebBrowserForm(string url)
		{
			browser = new WebBrowser();
			browser.Dock = DockStyle.Fill;
			Controls.Add(browser);
			ClientSize = new Size(800, 600);
			Text = url;
			browser.Navigate(url);
		}
	}
}
