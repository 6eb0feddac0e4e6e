using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace ALRINO.Scheduler
{
	/// <summary>
	/// The kind of a tree node, counted by the depth of its path; also the index of its page.
	/// </summary>
	public enum NodeType
	{
		Root = 0,
		Project = 1,
		Plan = 2,
		Observation = 3,
		ImageSet = 4
	}

	/// <summary>A display name with its value, for list controls.</summary>
	public class NameValue
	{
		private string m_Name;
		private int m_Value;

		public NameValue(string name, int value)
		{
			m_Name = name;
			m_Value = value;
		}

		public string Name { get { return m_Name; } }
		public int Value { get { return m_Value; } }
	}

	public class ValidateLabelEditEventArgs : EventArgs
	{
		private string m_Label;
		public bool Cancel;

		public ValidateLabelEditEventArgs(string label)
		{
			m_Label = label;
		}

		public string Label { get { return m_Label; } }
	}

	/// <summary>
	/// A tree view whose label edits are validated before they are taken: a cancelled edit stays
	/// open for another try, and AfterLabelEdit only sees labels that passed.
	/// </summary>
	public class TreeLE : TreeView
	{
		public delegate void ValidateLabelEditEventHandler(object sender, ValidateLabelEditEventArgs e);

		public event ValidateLabelEditEventHandler ValidateLabelEdit;

		/// <summary>Starts editing the label of the selected node.</summary>
		public void BeginEdit()
		{
			if (SelectedNode != null)
				SelectedNode.BeginEdit();
		}

		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
		{
			if (e.Label != null && ValidateLabelEdit != null)
			{
				ValidateLabelEditEventArgs v = new ValidateLabelEditEventArgs(e.Label);
				ValidateLabelEdit(this, v);
				if (v.Cancel)
				{
					e.CancelEdit = true;
					TreeNode node = e.Node;
					BeginInvoke(new MethodInvoker(delegate { node.BeginEdit(); }));
					return;
				}
			}
			base.OnAfterLabelEdit(e);
		}
	}

	/// <summary>A title bar over the detail pages.</summary>
	public class BlockerBar : Label
	{
		public BlockerBar()
		{
			Dock = DockStyle.Top;
			Height = 24;
			TextAlign = ContentAlignment.MiddleLeft;
			BackColor = SystemColors.ActiveCaption;
			ForeColor = SystemColors.ActiveCaptionText;
			Font = new Font(SystemFonts.DefaultFont.FontFamily, 10f, FontStyle.Bold);
		}

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}
	}

	/// <summary>
	/// A text box bound to a number that it shows and takes as sexagesimal text.
	/// </summary>
	public abstract class SexagesimalTextBox : TextBox
	{
		protected abstract string Format(double value);

		public override string Text
		{
			get { return (base.Text.Trim() == "") ? base.Text : Sexagesimal.Parse(base.Text).ToString(CultureInfo.CurrentCulture); }
			set
			{
				double d;
				base.Text = double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out d) ? Format(d) : value;
			}
		}
	}

	/// <summary>A text box bound to a right ascension in hours, shown and typed as h:m:s.</summary>
	public class HmsTextBox : SexagesimalTextBox
	{
		protected override string Format(double value) { return Sexagesimal.FormatHMS(value, 2); }
	}

	/// <summary>A text box bound to a declination in degrees, shown and typed as d:m:s.</summary>
	public class DmsTextBox : SexagesimalTextBox
	{
		protected override string Format(double value) { return Sexagesimal.FormatDMS(value, 1); }
	}

	/// <summary>
	/// A stack of pages, each with a header: the headers of the pages up to the selected one stand
	/// at the top, the rest at the bottom, and the selected page's content fills the space between.
	/// </summary>
	public class GroupPanel : Panel
	{
		private TabPageCollection m_Pages;
		private int m_Selected = -1;

		public event EventHandler SelectedIndexChanged;		// sender: the page
		public event MouseEventHandler TabPageMouseDown;	// sender: the page
		public event LabelEditEventHandler AfterLabelEdit;

		public GroupPanel()
		{
			m_Pages = new TabPageCollection(this);
		}

		public TabPageCollection TabPages { get { return m_Pages; } }

		public TabPage SelectedTab { get { return (m_Selected >= 0 && m_Selected < m_Pages.Count) ? m_Pages[m_Selected] : null; } }

		public int SelectedIndex
		{
			get { return m_Selected; }
			set
			{
				if (value == m_Selected)
					return;
				m_Selected = value;
				PerformLayout();
				if (SelectedIndexChanged != null && SelectedTab != null)
					SelectedIndexChanged(SelectedTab, EventArgs.Empty);
			}
		}

		internal void OnPageRemoved(int index)
		{
			if (index < m_Selected || m_Selected >= m_Pages.Count)
				m_Selected--;
			PerformLayout();
		}

		internal void OnHeaderMouseDown(TabPage page, MouseEventArgs e)
		{
			if (TabPageMouseDown != null)
				TabPageMouseDown(page, e);
		}

		internal bool OnLabelEdited(TabPage page, string label)
		{
			LabelEditEventArgs e = new LabelEditEventArgs(page.Index, label);
			if (AfterLabelEdit != null)
				AfterLabelEdit(this, e);
			return !e.CancelEdit;
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			int top = 0, bottom = ClientSize.Height;
			for (int i = m_Pages.Count - 1; i > m_Selected; i--)
			{
				bottom -= TabPage.HeaderHeight;
				m_Pages[i].SetBounds(0, bottom, ClientSize.Width, TabPage.HeaderHeight);
			}
			for (int i = 0; i < m_Pages.Count && i <= m_Selected; i++)
			{
				int h = (i == m_Selected) ? Math.Max(TabPage.HeaderHeight, bottom - top) : TabPage.HeaderHeight;
				m_Pages[i].SetBounds(0, top, ClientSize.Width, h);
				top += h;
			}
		}

		public class TabPageCollection : IEnumerable
		{
			private GroupPanel m_Owner;
			private ArrayList m_List = new ArrayList();

			internal TabPageCollection(GroupPanel owner)
			{
				m_Owner = owner;
			}

			public int Count { get { return m_List.Count; } }
			public TabPage this[int index] { get { return (TabPage)m_List[index]; } }

			public void Add(TabPage page)
			{
				page.Owner = m_Owner;
				m_List.Add(page);
				m_Owner.Controls.Add(page);
				m_Owner.PerformLayout();
			}

			public void Remove(int index)
			{
				TabPage page = this[index];
				m_List.RemoveAt(index);
				m_Owner.Controls.Remove(page);
				m_Owner.OnPageRemoved(index);
			}

			public void Remove(TabPage page)
			{
				Remove(m_List.IndexOf(page));
			}

			public void Clear()
			{
				foreach (TabPage page in m_List)
					m_Owner.Controls.Remove(page);
				m_List.Clear();
				m_Owner.m_Selected = -1;
				m_Owner.PerformLayout();
			}

			public int IndexOf(TabPage page) { return m_List.IndexOf(page); }

			public IEnumerator GetEnumerator() { return m_List.GetEnumerator(); }
		}
	}

	/// <summary>A page of a GroupPanel: a header with its name, and the content shown when selected.</summary>
	public class TabPage : Panel
	{
		internal const int HeaderHeight = 24;
		internal GroupPanel Owner;
		private Label m_Header = new Label();
		private Panel m_Content = new Panel();
		private TextBox m_Edit;

		public TabPage(string text)
		{
			m_Header.Text = text;
			m_Header.Dock = DockStyle.Top;
			m_Header.Height = HeaderHeight;
			m_Header.TextAlign = ContentAlignment.MiddleCenter;
			m_Header.BorderStyle = BorderStyle.FixedSingle;
			m_Header.BackColor = SystemColors.ControlDark;
			m_Header.ForeColor = SystemColors.ControlLightLight;
			m_Header.MouseDown += delegate(object s, MouseEventArgs e) { Owner.OnHeaderMouseDown(this, e); };
			m_Content.Dock = DockStyle.Fill;
			Controls.Add(m_Content);
			Controls.Add(m_Header);
		}

		public override string Text
		{
			get { return m_Header.Text; }
			set { m_Header.Text = value; }
		}

		public int Index { get { return Owner.TabPages.IndexOf(this); } }

		/// <summary>The centre of the header, in the panel's coordinates.</summary>
		public Point CenterPoint { get { return new Point(Left + Width / 2, Top + HeaderHeight / 2); } }

		/// <summary>Selects this page in its panel.</summary>
		public new void Select()
		{
			Owner.SelectedIndex = Index;
		}

		/// <summary>Shows the control as this page's content.</summary>
		public void AddControl(Control c)
		{
			c.Dock = DockStyle.Fill;
			m_Content.Controls.Add(c);
		}

		/// <summary>Edits the page's name in place; the panel's AfterLabelEdit may refuse it.</summary>
		public void BeginEdit()
		{
			if (m_Edit != null)
				return;
			m_Edit = new TextBox();
			m_Edit.Text = Text;
			m_Edit.Bounds = m_Header.Bounds;
			m_Edit.KeyDown += delegate(object s, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter) EndEdit(true);
				else if (e.KeyCode == Keys.Escape) EndEdit(false);
			};
			m_Edit.Leave += delegate { EndEdit(true); };
			Controls.Add(m_Edit);
			m_Edit.BringToFront();
			m_Edit.Focus();
			m_Edit.SelectAll();
		}

		private void EndEdit(bool accept)
		{
			TextBox edit = m_Edit;
			if (edit == null)
				return;
			m_Edit = null;
			if (accept && Owner.OnLabelEdited(this, edit.Text))
				Text = edit.Text;
			Controls.Remove(edit);
			edit.Dispose();
		}
	}
}
