// STAND-IN for the outside Rilling MessageBalloon: shows a caption and text in a small window near
// a screen point or a control, closing itself after about two seconds (or on a click).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Rilling.Common.UI.Forms
{
	[Flags]
	public enum MessageBalloonOptions
	{
		None = 0,
		Duration2Seconds = 1,
		CloseButton = 2,
		FadeOut = 4,
		TransparentBackground = 8
	}

	public class MessageBalloon : Form
	{
		private MessageBalloon(string text, string caption, Icon icon)
		{
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			TopMost = true;
			StartPosition = FormStartPosition.Manual;
			Text = caption;
			BackColor = SystemColors.Info;
			Label l = new Label();
			l.Text = text;
			l.Dock = DockStyle.Fill;
			l.Padding = new Padding(icon != null ? 40 : 6, 6, 6, 6);
			l.Image = (icon != null) ? icon.ToBitmap() : null;
			l.ImageAlign = ContentAlignment.MiddleLeft;
			l.Click += delegate { Close(); };
			Controls.Add(l);
			Size = new Size(280, 90);
			Timer t = new Timer();
			t.Interval = 2000;
			t.Tick += delegate { t.Stop(); Close(); };
			t.Start();
		}

		public static void Show(string text, string caption, Icon icon, MessageBalloonOptions options, Point p)
		{
			MessageBalloon b = new MessageBalloon(text, caption, icon);
			b.Location = p;
			b.Show();
		}

		public static void Show(string text, string caption, Icon icon, MessageBalloonOptions options, Control c)
		{
			Show(text, caption, icon, options, c.PointToScreen(new Point(c.Width / 2, c.Height / 2)));
		}
	}
}
