/*
 * Keeps the database browser's edit controls in step with the selected tree node and with database
 * changes queued from elsewhere. UpdateUI reads the selected tab and the edit flag from
 * CurrentTabEditing, paints the selected node red while its object is being edited, and enables
 * each save button unless the object belongs to a running Plan. refreshTimer_Tick drains
 * m_PndChgEvts under its SyncRoot lock, removes nodes for deleted rows, refreshes modified objects
 * and their icons, and replays a mouse-down on the selected node so its tab reloads. The two
 * not-after date pickers mirror each other's checkbox through m_DtpCheckboxLock.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ALRINO.Scheduler
{
    /// <summary>
    /// Database Browser for ALRINO observatory scheduler
    /// </summary>
    public partial class BrowserForm : System.Windows.Forms.Form
    {
	/// <summary>
	/// Copies the check state to the twin picker. m_DtpCheckboxLock is held during the copy so
	/// that, if setting Checked raises dtpNotAfter2_CheckedChanged, that handler returns at once
	/// instead of copying back and reporting the change a second time. Nothing is mirrored or
	/// reported while m_LoadingPage is set.
	/// </summary>
	private void dtpNotAfter_CheckedChanged(object sender, System.EventArgs e)
	{
	    if (m_LoadingPage || m_DtpCheckboxLock)
		return;
	    m_DtpCheckboxLock = true;
	    dtpNotAfter2.Checked = dtpNotAfter.Checked;
	    m_DtpCheckboxLock = false;
	    MainForm_FieldChanged(sender, e);
	}
	
	/// <summary>
	/// Twin of dtpNotAfter_CheckedChanged, copying in the other direction under the same lock.
	/// </summary>
	private void dtpNotAfter2_CheckedChanged(object sender, System.EventArgs e)
	{
	    if (m_LoadingPage || m_DtpCheckboxLock)
		return;
	    m_DtpCheckboxLock = true;
	    dtpNotAfter.Checked = dtpNotAfter2.Checked;
	    m_DtpCheckboxLock = false;
	    MainForm_FieldChanged(sender, e);
	}
	
	/// <summary>
	/// Tab index 5 is the user tab, whose edit flag comes from the selected user page rather than
	/// from the tree; the other non-root tabs take it from the selected node's Tag object.
	/// </summary>
	private void UpdateUI()
	{
	    bool canSave = false;
	    
	    if (tabBrowse.SelectedIndex != (int)NodeType.Root && tabBrowse.SelectedIndex != 5)
	    {
		TreeNode cur_node = tvDB.SelectedNode;
		if (cur_node != null)
		{
		    canSave = CurrentTabEditing;
		    if (canSave)
		    {
			// Red marks a node with unsaved edits; otherwise the standard selection colours are
			// restored.
			cur_node.ForeColor = Color.White;
			cur_node.BackColor = Color.Red;
		    }
		    else
		    {
			cur_node.ForeColor = System.Drawing.SystemColors.HighlightText;
			cur_node.BackColor = System.Drawing.SystemColors.Highlight;
		    }
		}
	    }
	    else if (tabBrowse.SelectedIndex == 5)	// User tab
		canSave = (gpUserPanel.SelectedTab.Tag != null) ? ((User)gpUserPanel.SelectedTab.Tag).Editing : false;
	    
	    switch (tabBrowse.SelectedIndex)
	    {
		case (int)NodeType.Project:
		    btnSaveProject.Enabled = canSave;
		    break;
		    
		case (int)NodeType.Plan:
		{
		    Plan cp = (Plan)tvDB.SelectedNode.Tag;
		    // Best efforts is offered only when there is something to drop: more than one
		    // observation, or a first observation set above one. A plan with one observation and a
		    // set count of 1 disables it.
		    chkBestEfforts.Enabled = ((cp.ObservationCount > 1) || (cp.FirstObservationSetCount > 1));
		    // Edits to a running Plan are refused: a balloon warns and the save button stays
		    // disabled even though the object is in editing state.
		    if (canSave && (cp.Status == Plan.StatusValue.Running))
		    {
			ShowBalloon(btnSavePlan, "Can't change running Plan", "Schedule Database", SystemIcons.Warning);
			btnSavePlan.Enabled = false;
		    }
		    else
			btnSavePlan.Enabled = canSave;

		// Without a valid earliest time, run-at-time is cleared as well as disabled so a stale
		// check cannot persist; priority is then editable again.
		if (cp.EarliestValid)
		    chkRunAtTime.Enabled = true;
		else
		{
		    chkRunAtTime.Checked = false;
		    chkRunAtTime.Enabled = false;
		}
		txtPriority.Enabled = !chkRunAtTime.Checked;		
		}
		break;
		
		case (int)NodeType.Observation:
		{
		    Observation cp = (Observation)tvDB.SelectedNode.Tag;
		    // Sequence 0 is the first observation, which has no predecessor, so the
		    // time-from-previous and tolerance fields are hidden; they are also hidden when the
		    // observation runs immediately after the previous one.
		    if (cp.Sequence == 0)
		    {
			chkImmAftPrev.Visible = false;
			lblTFP.Visible = false;
			lblTol.Visible = false;
			txtTFP.Visible = false;
			txtTol.Visible = false;
		    }
		    else
		    {
			chkImmAftPrev.Visible = true;
			if (chkImmAftPrev.Checked)
			{
			    lblTFP.Visible = false;
			    lblTol.Visible = false;
			    txtTFP.Visible = false;
			    txtTol.Visible = false;
			}
			else
			{
			    lblTFP.Visible = true;
			    lblTol.Visible = true;
			    txtTFP.Visible = true;
			    txtTol.Visible = true;
			}
		    }

		    if (canSave && (cp.Plan.Status == Plan.StatusValue.Running))
		    {
			ShowBalloon(btnSaveObs, "Can't change Observation in running Plan", "Schedule Database", SystemIcons.Warning);
			btnSaveObs.Enabled = false;
		    }
		    else
			btnSaveObs.Enabled = canSave;
		}
		break;
		
		case (int)NodeType.ImageSet:
		    if (canSave && ((Image)tvDB.SelectedNode.Tag).Observation.Plan.Status == Plan.StatusValue.Running)
		    {
			ShowBalloon(btnSaveImage, "Can't change ImageSet in running Plan", "Schedule Database", SystemIcons.Warning);
			btnSaveImage.Enabled = false;
		    }
		    else
			btnSaveImage.Enabled = canSave;

		    // Text that is empty, non-numeric or outside the short range (for example "40000")
		    // makes Convert.ToInt16 throw and is treated as 1, which unchecks and disables
		    // auto-stack and disables dither; "3" enables both.
		    short repCount;
		    try
		    {
		    	repCount = Convert.ToInt16(txtRepeatCount.Text);
		    }
		    catch
		    {
		    	repCount = 1;
		    }
		    if (repCount >= 2)
		    	chkAutoStack.Enabled = txtDither.Enabled = true;
		    else
		    	chkAutoStack.Checked = chkAutoStack.Enabled = txtDither.Enabled = false;
		    		    
		    // a dark frame disables the filter and dither boxes and the calibration options
		    txtDither.Enabled &= (!chkDarkFrame.Checked);
		    // The &= on dither keeps it disabled when the repeat count already disabled it; a dark
		    // frame additionally clears and locks every calibration option.
		    txtFilter.Enabled = (!chkDarkFrame.Checked);
		    chkBias.Checked &= (! chkDarkFrame.Checked);
		    chkBias.Enabled = (! chkDarkFrame.Checked);
		    chkDark.Checked &= (! chkDarkFrame.Checked);
		    chkDark.Enabled = (! chkDarkFrame.Checked);
		    chkFlat.Checked &= (! chkDarkFrame.Checked);
		    chkFlat.Enabled = (! chkDarkFrame.Checked);
		    chkHotPix.Checked &= (! chkDarkFrame.Checked);
		    chkHotPix.Enabled = (! chkDarkFrame.Checked);
		    break;
		
		case 5:	// Users
		    btnSaveUser.Enabled = canSave;
		    break;
	    }
	}
    	
	/// <summary>
	/// Runs on the UI thread and processes every queued change event before returning, redrawing at
	/// most once.
	/// </summary>
	private void refreshTimer_Tick(object sender, System.EventArgs e)
	{	    
	    Database.ChangeEventArgs ceArgs = null;
	    TreeNode sn;
	    bool forceRedraw = false;
	    
	    while (true)
	    {
		ceArgs = null;
		// The lock is held only while taking one event, so other threads can keep queuing while
		// the tree is updated.
		lock (this.m_PndChgEvts.SyncRoot)
		{
		    if (this.m_PndChgEvts.Count > 0)
		    {
		    	ceArgs = (Database.ChangeEventArgs)this.m_PndChgEvts[0];
		    	this.m_PndChgEvts.RemoveAt(0);
		    }
		}
		if (ceArgs == null)
		    break;
		    
		// Events with an ID of 0 are discarded without touching the tree.
		if (ceArgs.ID == 0)
		    continue;
				    	    
	    	switch (ceArgs.ChangeType)
	    	{
		    // Additions are ignored; no node is created for them here.
		    case Database.ChangeTypeValue.Addition:
			break;

		    case Database.ChangeTypeValue.Deletion:
			sn = TreeFindEventNode(ceArgs);
			if (sn == null)
			    break;
			// TreeDeleteSelectedNode works on the selection, so the found node is selected first
			// and m_SelectedNode is kept in step.
			m_SelectedNode = tvDB.SelectedNode = sn;
			TreeDeleteSelectedNode();
			forceRedraw = true;
			break;

		    case Database.ChangeTypeValue.Modification:
		    	sn = TreeFindEventNode(ceArgs);
			if (sn == null)
			    break;
			switch (ceArgs.ObjectType)
			{
			    case Database.ObjectTypeValue.Project:
				Project gProject = (Project)sn.Tag;
				gProject.Refresh();
				forceRedraw = true;
				break;
			    case Database.ObjectTypeValue.Plan:
				Plan gPlan = (Plan)sn.Tag;
				gPlan.Refresh();
				SetPlanIcon(sn);
				forceRedraw = true;
				break;
			    case Database.ObjectTypeValue.Observation:
				Observation gObs = (Observation)sn.Tag;
				gObs.Refresh();
				SetObservationIcon(sn);
				forceRedraw = true;
				break;
			    case Database.ObjectTypeValue.Image:
				Image gImage = (Image)sn.Tag;
				gImage.Refresh();
				SetImageIcon(sn);
				forceRedraw = true;
				break;
			}
			// When the changed node is the selected one, a synthetic left click just inside its
			// top-left corner is sent to tvDB_MouseDown so the tab reloads from the refreshed
			// object.
			if (m_SelectedNode == sn)
			{
			    Rectangle eR = sn.Bounds;
			    MouseEventArgs eM = new MouseEventArgs(MouseButtons.Left, 1, eR.Left + 1, eR.Top + 1, 0);
			    tvDB_MouseDown(sender, eM);
			}
			break;
		}
	    }
	    if (forceRedraw)
		Refresh();
	}
   
	/// <summary>
	/// Shows a two-second, fading balloon with a close button at a screen point; the Control
	/// overload below anchors it to a control instead.
	/// </summary>
	private void ShowBalloon(Point P, string Text, string Caption, Icon Icon)
	{
	    Rilling.Common.UI.Forms.MessageBalloon.Show(Text, Caption, Icon,
		Rilling.Common.UI.Forms.MessageBalloonOptions.Duration2Seconds |
		Rilling.Common.UI.Forms.MessageBalloonOptions.CloseButton |
		Rilling.Common.UI.Forms.MessageBalloonOptions.FadeOut |
		Rilling.Common.UI.Forms.MessageBalloonOptions.TransparentBackground,
		P);
	    BringToFront();	// probably only necessary for IE browser window
	}
	
	private void ShowBalloon(Control C, string Text, string Caption, Icon Icon)
	{
	    Rilling.Common.UI.Forms.MessageBalloon.Show(Text, Caption, Icon,
		Rilling.Common.UI.Forms.MessageBalloonOptions.Duration2Seconds |
		Rilling.Common.UI.Forms.MessageBalloonOptions.CloseButton |
		Rilling.Common.UI.Forms.MessageBalloonOptions.FadeOut |
		Rilling.Common.UI.Forms.MessageBalloonOptions.TransparentBackground,
		C);
	    BringToFront();	// probably only necessary for IE browser window
	}
	
	private void UserBalloon(string Text, string Caption, Icon Icon)
	{
	    // The page centre is in panel coordinates and is converted to screen coordinates before
	    // being passed to the point overload.
	    Point P = gpUserPanel.SelectedTab.CenterPoint;
	    P = gpUserPanel.PointToScreen(P);
	    ShowBalloon(P, Text, Caption, Icon);
	    BringToFront();	// probably only necessary for IE browser window
	}
	
	private void TreeBalloon(string Text, string Caption, Icon Icon)
	{
	    Rectangle B = tvDB.SelectedNode.Bounds;
	    // Centre of the node's bounds: bounds at (10,20) sized 100x16 give (60,28) in tree
	    // coordinates, then converted to screen coordinates.
	    Point P = B.Location + new Size(B.Width/2, B.Height/2);
	    P = tvDB.PointToScreen(P);
	    ShowBalloon(P, Text, Caption, Icon);
	    this.BringToFront();	// probably only necessary for IE browser window
	}
	
	/// <summary>
	/// Reads or writes the Editing flag of the object shown on the current tab; the Root tab and
	/// unknown indexes read as false.
	/// </summary>
	private bool CurrentTabEditing
	{
	    get
	    {
		TreeNode n = tvDB.SelectedNode;
		// The user tab does not depend on the tree, so a missing selection only short-circuits the
		// other tabs.
		if ((n == null) && (tabBrowse.SelectedIndex != 5))
		    return false;
		
		switch (tabBrowse.SelectedIndex)
		{
		    case (int)NodeType.Root:
			return false;
		    case (int)NodeType.Project:
			return ((Project)n.Tag).Editing;
		    case (int)NodeType.Plan:
			return ((Plan)n.Tag).Editing;
		    case (int)NodeType.Observation:
			return ((Observation)n.Tag).Editing;
		    case (int)NodeType.ImageSet:
			return ((Image)n.Tag).Editing;
		    case 5:		// user tab
			return ((User)gpUserPanel.SelectedTab.Tag).Editing;
		}
		return false;
	    }
	    
	    set
	    {
		TreeNode n = tvDB.SelectedNode;
		// With no selected node outside the user tab, the setter silently does nothing.
		if ((n == null) && (tabBrowse.SelectedIndex != 5))
		    return;
		
		switch (tabBrowse.SelectedIndex)
		{
		    case (int)NodeType.Project:
			((Project)n.Tag).Editing = value;
			break;
		    case (int)NodeType.Plan:
			((Plan)n.Tag).Editing = value;
			break;
		    case (int)NodeType.Observation:
			((Observation)n.Tag).Editing = value;
			break;
		    case (int)NodeType.ImageSet:
			((Image)n.Tag).Editing = value;
			break;
		    case 5:		// user tab
			((User)gpUserPanel.SelectedTab.Tag).Editing = value;
			break;
		}
	    }
	}
    }
}
