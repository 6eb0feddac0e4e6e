/*
 * Exposes the form's install folder and database to other windows, shows a refreshed tab for a
 * given observer, and opens the plan import dialog from the menu.
 */
using System;
using System.Windows.Forms;

namespace ALRINO.Scheduler
{
	public partial class BrowserForm
	{
		/// <summary>The install folder.</summary>
		public string AppPath { get { return m_AppPath; } }

		public Database Database { get { return m_DB; } }

		/// <summary>Shows the observer's tab and loads its tree again.</summary>
		public void UpdateTreeUser(User u)
		{
			TabPage page = null;
			// The search starts at index 1, so the first tab is never treated as an observer tab,
			// and its Tag is never cast to User.
			for (int i = 1; i < gpUserPanel.TabPages.Count; i++)
				if (((User)gpUserPanel.TabPages[i].Tag).ID == u.ID)
					page = gpUserPanel.TabPages[i];
			if (page == null)
			{
				page = new TabPage(u.Name);
				page.Tag = u;
				gpUserPanel.TabPages.Add(page);
			}
			// Selecting the tab that is already selected raises no change event, so the handler is
			// called directly to reload its tree.
			if (gpUserPanel.SelectedTab == page)
				gpUserPanel_SelectedIndexChanged(page, EventArgs.Empty);
			else
				page.Select();
		}

		private void mnuTest_Click(object sender, EventArgs e)
		{
			using (ImportPlanForm frm = new ImportPlanForm(this))
				frm.ShowDialog(this);
		}
	}
}
