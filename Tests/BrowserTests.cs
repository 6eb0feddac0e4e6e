/*
 * Runs the browser form in the test process and drives it through its private event handlers, then
 * checks the database afterwards. Browser serves a FakeScheduler over an IPC remoting channel at
 * the address the browser connects to, and it does this once per process. A Windows Forms timer
 * answers modal dialogs from the Answers queue while their message loops run. Tests queue the
 * answers before the click that opens the dialogs. Most tests start from the tree that Build
 * creates through the same menu handlers a user would click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Windows.Forms;
using ALRINO.Scheduler;
using Xunit;

namespace ALRINO.Tests
{
	/// <summary>
	/// A BrowserForm built directly (behind the licence check), with a scheduler served in this
	/// process at the address the browser uses. Dialogs it opens are answered by Answer.
	/// </summary>
	class Browser : IDisposable
	{
		/// <summary>
		/// Lets Get and Call reach private fields and methods of BrowserForm by name.
		/// </summary>
		static readonly BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
		/// <summary>
		/// One scheduler for the whole process. Tests raise change events on it, and the browser
		/// receives them over remoting.
		/// </summary>
		public static readonly FakeScheduler Scheduler = new FakeScheduler();
		/// <summary>
		/// The channel and the served object are registered only on the first construction. Later
		/// Browser instances reuse them.
		/// </summary>
		static bool s_Served;

		public BrowserForm Form;
		public Database Db;
		/// <summary>Texts of the buttons that answer the next dialogs, in order; a file name to type first.</summary>
		public Queue<string> Answers = new Queue<string>();
		/// <summary>
		/// For each dialog answered, its caption followed by the text of its labels. Tests check
		/// the last entry to tell which message appeared.
		/// </summary>
		public List<string> Dialogs = new List<string>();
		/// <summary>
		/// A Windows Forms timer ticks on the UI thread. Its ticks are therefore delivered by a
		/// modal dialog's own message loop, which is blocking the handler that opened the dialog.
		/// </summary>
		Timer m_Answerer = new Timer();

		public Browser()
		{
			if (!s_Served)
			{
				BinaryServerFormatterSinkProvider p = new BinaryServerFormatterSinkProvider();
				// Full lets the binary formatter accept every serializable type in calls made to
				// the served scheduler.
				p.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
				Hashtable props = new Hashtable();
				props["name"] = "test scheduler";
				props["portName"] = SchedulerRemoteAddress.Url.Split('/')[2];
				ChannelServices.RegisterChannel(new IpcServerChannel(props, p), false);
				RemotingServices.Marshal(Scheduler, SchedulerRemoteAddress.Url.Split('/')[3], typeof(ISchedulerRemote));
				s_Served = true;
			}
			Db = RtmlImportTests.ConnectWithPlugIns();
			Form = new BrowserForm();
			BrowserForm.frmMain = Form;
			Form.Show();
			// Lets the form handle the messages from Show before tests read its controls.
			Application.DoEvents();
			m_Answerer.Interval = 100;
			m_Answerer.Tick += Answer;
			m_Answerer.Start();
		}

		// Answers a modal dialog: types a file name where one is wanted, then presses the button.
		void Answer(object sender, EventArgs e)
		{
			// Takes a copy of OpenForms, because clicking a button closes its dialog and changes
			// the collection.
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
			{
				// Skips the main form and non-modal forms. When the queue is empty, dialogs are
				// left open.
				if (f == Form || !f.Modal || Answers.Count == 0)
					continue;
				List<Control> all = new List<Control>();
				Walk(f, all);
				Dialogs.Add(f.Text + ": " + string.Join(" ", all.OfType<Label>().Select(l => l.Text)));
				string a = Answers.Dequeue();
				// An answer starting with "/" is a path. It is typed into the editable combo box
				// of a file dialog, and the next answer in the queue names the button to press.
				if (a.StartsWith("/"))
				{
					all.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = a;
					a = Answers.Dequeue();
				}
				// The '&' mnemonic is removed before matching, so "&Yes" matches the answer "Yes".
				all.OfType<Button>().First(b => b.Text.Replace("&", "") == a).PerformClick();
			}
		}

		/// <summary>
		/// Adds every descendant control depth-first. The root itself is not added.
		/// </summary>
		static void Walk(Control c, List<Control> all)
		{
			foreach (Control k in c.Controls) { all.Add(k); Walk(k, all); }
		}

		public T Get<T>(string field) { return (T)typeof(BrowserForm).GetField(field, Any).GetValue(Form); }
		/// <summary>
		/// Invoke wraps an exception from the handler in a TargetInvocationException. This is why
		/// tests expect failures with ThrowsAny.
		/// </summary>
		public object Call(string method, params object[] a) { return typeof(BrowserForm).GetMethod(method, Any).Invoke(Form, a); }
		/// <summary>
		/// Calls a handler as a menu click would, with the form as sender and empty arguments.
		/// </summary>
		public void Click(string handler) { Call(handler, Form, EventArgs.Empty); }

		public TreeView Tree { get { return Get<TreeView>("tvDB"); } }
		public GroupPanel Panel { get { return Get<GroupPanel>("gpUserPanel"); } }

		/// <summary>Left- or right-clicks a tree node, as the mouse would.</summary>
		public void Select(TreeNode n, MouseButtons b = MouseButtons.Left)
		{
			// The node must be on screen and laid out before its Bounds give a point inside it.
			n.EnsureVisible();
			Application.DoEvents();
			// Checks that the point passed to the mouse-down handler falls on this node.
			Assert.Same(n, Tree.GetNodeAt(n.Bounds.Left + 1, n.Bounds.Top + 1));
			Call("tvDB_MouseDown", Tree, new MouseEventArgs(b, 1, n.Bounds.Left + 1, n.Bounds.Top + 1, 0));
		}

		public void SelectObserver(int index)
		{
			// (5, 5) lies inside the tab page's own area.
			Call("gpUserPanel_TabPageMouseDown", Panel.TabPages[index], new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
		}

		/// <summary>Types into a bound text box and leaves it, as the user does.</summary>
		public void Type(string box, string text)
		{
			TextBox t = Get<TextBox>(box);
			t.Text = text;
			// Pushes the text into the bound object at once, without waiting for focus to leave
			// the box.
			t.DataBindings[0].WriteValue();
		}

		public void Rename(TreeNode n, string label)
		{
			Call("tvDB_AfterLabelEdit", Tree, new NodeLabelEditEventArgs(n, label));
		}

		public void Dispose()
		{
			// The timer is stopped first so that it cannot answer anything while the form closes.
			// The connection is closed last.
			m_Answerer.Stop();
			Form.Close();
			Form.Dispose();
			Db.Disconnect();
		}
	}

	public class BrowserTests
	{
		/// <summary>
		/// Gives a unique name in the temp folder: 32 hex digits with no hyphens, followed by ext.
		/// </summary>
		static string Temp(string ext) { return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ext); }

		/// <summary>An observer with a project of two plans; the first plan has an observation with two image sets.</summary>
		static void Build(Browser b)
		{
			// Tab 0 is All Observers, so the new observer's tab is index 1. New plans go to the
			// end of the project, which keeps "Night one" at index 0.
			b.Click("mnuAddNewUser_Click");
			Assert.Equal("New Observer", b.Panel.TabPages[1].Text);
			b.SelectObserver(1);
			b.Click("mnuAddNewProject_Click");
			TreeNode prj = b.Tree.Nodes[0];
			b.Select(prj);
			b.Rename(prj, "Survey");
			b.Click("mnuAddNew_Click");
			b.Rename(prj.Nodes[0], "Night one");
			b.Select(prj);
			b.Click("mnuAddNew_Click");
			b.Select(prj.Nodes[0]);
			b.Click("mnuAddNew_Click");
			TreeNode obs = prj.Nodes[0].Nodes[0];
			b.Rename(obs, "M 42");
			b.Select(obs);
			b.Click("mnuAddNew_Click");
			b.Select(obs);
			b.Click("mnuAddNew_Click");
		}

		[Fact]
		public void ObserverTreeIsBuiltEditedAndSaved()
		{
			using (Browser b = new Browser())
			{
				Assert.True(b.Form.StartupOK);
				Assert.Equal("All Observers", b.Panel.TabPages[0].Text);
				Build(b);
				Database db = b.Db;
				User u = (User)db.Users()[0];
				// The new observer is made current before Projects() is read.
				db.CurrentUser = u.ID;
				Project p = (Project)db.Projects()[0];
				Assert.Equal("Survey", p.Name);
				Assert.Equal(new[] { "Night one", "New Plan" }, p.Plans.Cast<Plan>().Select(x => x.Name));
				Observation o = (Observation)((Plan)p.Plans[0]).Observations[0];
				Assert.Equal("M 42", o.Name);
				Assert.Equal(2, o.Images.Count);

				// the tree of another observer is loaded when its tab is picked
				b.SelectObserver(0);
				// After tab 0 is picked, the tree is reloaded and holds a single top node.
				Assert.Single(b.Tree.Nodes);
				b.SelectObserver(1);
				Assert.Equal("Survey", b.Tree.Nodes[0].Text);

				// the observer page
				b.Type("txtOrganization", "Example Observatory");
				b.Click("btnSaveUser_Click");
				Assert.Equal("Example Observatory", new User(u.ID, db).Organization);

				// the project page
				TreeNode prj = b.Tree.Nodes[0];
				b.Select(prj);
				// Selecting a project switches the browse tabs to the project page, at index 1.
				Assert.Equal(1, b.Get<TabControl>("tabBrowse").SelectedIndex);
				b.Type("txtProjDesc", "A survey");
				b.Click("btnSaveProject_Click");
				Assert.Equal("A survey", db.Project(p.ID).Description);

				// the plan page
				TreeNode pl = prj.Nodes[0];
				b.Select(pl);
				b.Type("txtPriority", "4");
				Umbrae.Windows.Forms.DateTimeSlicker nb = b.Get<Umbrae.Windows.Forms.DateTimeSlicker>("dtpNotBefore");
				nb.Value = new DateTime(2026, 12, 20, 2, 0, 0);
				nb.Checked = true;
				// The date picker has two bindings, and both are written so that the plan gets the
				// date and its checked state.
				nb.DataBindings[0].WriteValue();
				nb.DataBindings[1].WriteValue();
				b.Click("btnSavePlan_Click");
				Plan saved = db.Plan(((Plan)pl.Tag).ID);
				Assert.Equal(4, saved.BasePriority);
				Assert.Equal(new DateTime(2026, 12, 20, 2, 0, 0), saved.Earliest);

				// the observation page: sexagesimal coordinates and a constraint from the list
				TreeNode on = pl.Nodes[0];
				b.Select(on);
				b.Type("txtRA", "05:35:17.3");
				b.Type("txtDec", "-05 23 28");
				CheckedListBox clb = b.Get<CheckedListBox>("clbConstraints");
				// The constraint is selected before it is checked, so that the two parameter boxes
				// belong to MoonAvoid.
				int moon = clb.Items.Cast<Constraint>().ToList().FindIndex(c => c.Name == "MoonAvoid");
				clb.SelectedIndex = moon;
				clb.SetItemChecked(moon, true);
				b.Get<TextBox>("txtConstraint1").Text = "45";
				b.Get<TextBox>("txtConstraint2").Text = "3";
				b.Click("btnSaveObs_Click");
				Observation so = db.Observation(o.ID);
				// 5 + 35/60 + 17.3/3600 is about 5.588139 hours. The space-separated Dec works out
				// to about -5.391111 degrees.
				Assert.Equal(5 + 35 / 60.0 + 17.3 / 3600, so.RA, 6);
				Assert.Equal(-(5 + 23 / 60.0 + 28 / 3600.0), so.Dec, 6);
				Assert.Equal(new object[] { 45, 3 }, so.Constraints["MoonAvoid"].ParamValue);
				Assert.Equal("05:35:17.30", b.Get<TextBox>("txtRA").Text == "" ? "" : Sexagesimal.FormatHMS(so.RA, 2));

				// the image set page; a new image set copies the one above it
				b.Select(on.Nodes[1]);
				b.Type("txtExposure", "30");
				b.Type("txtRepeatCount", "3");
				b.Click("btnSaveImage_Click");
				// An image set label ends with its repeat count in brackets.
				Assert.Equal("New ImageSet (3)", on.Nodes[1].Text);
				b.Select(on);
				b.Click("mnuAddNew_Click");
				// The third image set was added below the one just saved, and its exposure of 30
				// was copied from that set.
				Image copy = (Image)on.Nodes[2].Tag;
				Assert.Equal(30f, db.Image(copy.ID).ExposureInterval);
			}
		}

		[Fact]
		public void LabelRulesAndInputChecks()
		{
			using (Browser b = new Browser())
			{
				Build(b);
				TreeNode prj = b.Tree.Nodes[0];
				b.Select(prj);
				// A blank name and names containing '.', '/' or '?' are refused.
				foreach (string bad in new[] { "  ", "a.b", "x/y", "q?" })
				{
					ValidateLabelEditEventArgs e = new ValidateLabelEditEventArgs(bad);
					b.Call("tvDB_ValidateLabelEdit", b.Tree, e);
					Assert.True(e.Cancel, bad);
				}
				ValidateLabelEditEventArgs ok = new ValidateLabelEditEventArgs("Fine name");
				b.Call("tvDB_ValidateLabelEdit", b.Tree, ok);
				Assert.False(ok.Cancel);

				// the repeat suffix is taken off before a label is edited
				TreeNode img = prj.Nodes[0].Nodes[0].Nodes[0];
				((Image)img.Tag).RepeatCount = 4;
				b.Call("SetImageLabel", img);
				Assert.Equal("New ImageSet (4)", img.Text);
				b.Call("tvDB_BeforeLabelEdit", b.Tree, new NodeLabelEditEventArgs(img));
				Assert.Equal("New ImageSet", img.Text);

				// time from previous at least 180 s, tolerance 120 s, numbers non-zero
				TextBox t = new TextBox();
				foreach (var c in new[] { Tuple.Create("txtTFP_Validate", "179", true), Tuple.Create("txtTFP_Validate", "180", false),
					Tuple.Create("txtTol_Validate", "119", true), Tuple.Create("txtTol_Validate", "", true),
					Tuple.Create("MainForm_ValidateNumericNonZero", "0", true), Tuple.Create("MainForm_ValidateNumericNonZero", "x", true),
					Tuple.Create("MainForm_ValidateNumericNonZero", "2.5", false), Tuple.Create("MainForm_ValidateNonBlank", "", true),
					Tuple.Create("MainForm_ValidateString255", new string('x', 256), true), Tuple.Create("MainForm_ValidateString255", new string('x', 255), false) })
				{
					t.Text = c.Item2;
					System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
					b.Call(c.Item1, t, e);
					Assert.True(e.Cancel == c.Item3, c.Item1 + " " + c.Item2);
				}

				// the field's binding handles Validating too, and the check still refuses
				b.Select(prj.Nodes[0].Nodes[0]);
				TextBox tfp = b.Get<TextBox>("txtTFP");
				tfp.Text = "100";
				System.ComponentModel.CancelEventArgs v = new System.ComponentModel.CancelEventArgs();
				// Raises Validating through the control itself, so every handler runs, the
				// binding's handler among them, just as when focus leaves the box.
				typeof(Control).GetMethod("OnValidating", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tfp, new object[] { v });
				Assert.True(v.Cancel);

				// an observer can't be renamed to nothing
				b.SelectObserver(1);
				// The label edit is for item 1, the observer's tab.
				LabelEditEventArgs le = new LabelEditEventArgs(1, "");
				b.Call("gpUserPanel_AfterLabelEdit", b.Panel, le);
				Assert.True(le.CancelEdit);
				// Surrounding spaces are trimmed before the name is saved.
				b.Call("gpUserPanel_AfterLabelEdit", b.Panel, new LabelEditEventArgs(1, " Carol "));
				Assert.Equal("Carol", ((User)b.Db.Users()[0]).Name);
			}
		}

		[Fact]
		public void DisableResubmitDeleteCompletedAndDelete()
		{
			using (Browser b = new Browser())
			{
				Build(b);
				Database db = b.Db;
				TreeNode prj = b.Tree.Nodes[0];
				Plan p1 = (Plan)prj.Nodes[0].Tag, p2 = (Plan)prj.Nodes[1].Tag;

				b.Select(prj.Nodes[0], MouseButtons.Right);
				// A right-click on a plan gives the tree the plan context menu.
				Assert.Same(b.Get<ContextMenu>("mnuPlan"), b.Tree.ContextMenu);
				// a deferred plan can't be disabled, and a running one picked next can be stopped
				p2.Status = Plan.StatusValue.Deferred;
				p2.Update(false);
				b.Select(prj.Nodes[1], MouseButtons.Right);
				Assert.False(b.Get<MenuItem>("mnuDisablePlan").Enabled);
				p1.Status = Plan.StatusValue.Running;
				p1.Update(false);
				b.Select(prj.Nodes[0], MouseButtons.Right);
				Assert.True(b.Get<MenuItem>("mnuDisablePlan").Enabled);
				p1.Status = p2.Status = Plan.StatusValue.Pending;
				p1.Update(false);
				p2.Update(false);
				b.Select(prj.Nodes[0], MouseButtons.Right);
				b.Click("mnuDisablePlan_Click");
				Assert.Equal(Plan.StatusValue.Disabled, db.Plan(p1.ID).Status);
				b.Select(prj.Nodes[0]);
				b.Click("mnuResubmit_Click");
				Assert.Equal(Plan.StatusValue.Pending, db.Plan(p1.ID).Status);
				b.Select(prj.Nodes[0]);
				b.Click("mnuDisablePlan_Click");
				// Resubmit All asks for confirmation first, and "Yes" answers it.
				b.Answers.Enqueue("Yes");
				b.Click("mnuResubmitAll_Click");					// everything back to pending
				Assert.Equal(Plan.StatusValue.Pending, db.Plan(p1.ID).Status);
				b.Select(prj);
				// Disabling a project also disables its plans, and Resubmit on the project turns
				// both back.
				b.Click("mnuDisableProject_Click");
				Assert.True(db.Project(((Project)prj.Tag).ID).Disabled);
				Assert.Equal(Plan.StatusValue.Disabled, db.Plan(p2.ID).Status);
				b.Click("mnuResubmit_Click");
				Assert.False(db.Project(((Project)prj.Tag).ID).Disabled);
				Assert.Equal(Plan.StatusValue.Pending, db.Plan(p2.ID).Status);

				p2.Status = Plan.StatusValue.Completed;
				p2.Update(false);
				b.Select(prj);
				// Only the completed plan goes, both from the tree and from the project's plan
				// list.
				b.Click("mnuDelCompleted_Click");
				Assert.Single(prj.Nodes);
				Assert.Single(((Project)prj.Tag).Plans);

				// delete asks first; an observation goes with its image sets
				prj.Expand();
				TreeNode obs = prj.Nodes[0].Nodes[0];
				b.Select(obs);
				b.Answers.Enqueue("No");
				b.Click("mnuDelete_Click");
				Assert.Single(p1.Observations);
				b.Select(obs);
				b.Answers.Enqueue("Yes");
				b.Click("mnuDelete_Click");
				// The dialog texts are shown if the observation was not deleted.
				Assert.True(p1.Observations.Count == 0, string.Join(" / ", b.Dialogs));
				b.Db.Command.CommandText = "SELECT Count(*) FROM Image_;";
				// Build made only the two image sets under this observation, so none should
				// remain.
				Assert.Equal(0, (int)b.Db.SafeExecuteScalar(b.Db.Command));

				// File > Delete All Completed Plans: the tree shows what is left
				p1.Status = Plan.StatusValue.Completed;
				p1.Update(false);
				b.Answers.Enqueue("Yes");
				b.Click("mnuDeleteAllCompleted_Click");
				// The tree is rebuilt, so the project node is fetched again.
				prj = b.Tree.Nodes[0];
				Assert.Empty(prj.Nodes);
				Assert.Empty(db.Plans());
				b.Select(prj);
				b.Answers.Enqueue("Yes");
				b.Click("mnuDelete_Click");
				Assert.Empty(b.Tree.Nodes);
			}
		}

		[Fact]
		public void ExportThenImportAPlanAndTheDatabaseWithTheVersionCheck()
		{
			using (Browser b = new Browser())
			{
				Build(b);
				TreeNode prj = b.Tree.Nodes[0];
				string plan = Temp(".xml");
				b.Select(prj.Nodes[0]);
				// Answers are taken in this order: the file name, the Save button, then OK on the
				// message that follows.
				b.Answers.Enqueue(plan); b.Answers.Enqueue("Save"); b.Answers.Enqueue("OK");
				b.Click("mnuExport_Click");
				Assert.Contains("<Plan>", File.ReadAllText(plan));

				b.Select(prj);
				b.Answers.Enqueue(plan); b.Answers.Enqueue("Open"); b.Answers.Enqueue("OK");
				b.Click("mnuImport_Click");
				// An imported plan is added after the existing plans.
				Assert.Equal(new[] { "Night one", "New Plan", "Night one" }, prj.Nodes.Cast<TreeNode>().Select(n => n.Text));
				Plan imported = (Plan)prj.Nodes[2].Tag;
				Assert.Equal("M 42", ((Observation)imported.Observations[0]).Name);

				// a file of a newer database version is refused
				string newer = Temp(".xml");
				// Raises the version attribute in the file above the database's own version.
				File.WriteAllText(newer, File.ReadAllText(plan).Replace("version=\"1.80\"", "version=\"1.95\""));
				b.Select(prj);
				b.Answers.Enqueue(newer); b.Answers.Enqueue("Open"); b.Answers.Enqueue("OK");
				b.Click("mnuImport_Click");
				Assert.StartsWith("Database Import", b.Dialogs.Last());
				Assert.Equal(3, prj.Nodes.Count);

				// a file that is no export is refused at each level; one with no items imports nothing
				string rtml = Path.Combine(TestInstall.Here, "Data", "Import.rtml"), none = Temp(".xml");
				File.WriteAllText(none, "<?xml version=\"1.0\"?>\n<SchedulerData version=\"1.80\">\n</SchedulerData>\n");
				b.Select(prj);
				b.Answers.Enqueue(rtml); b.Answers.Enqueue("Open"); b.Answers.Enqueue("OK");
				b.Click("mnuImport_Click");
				Assert.StartsWith("Database Import", b.Dialogs.Last());
				b.Select(prj);
				// Only two answers are queued, because an import of an empty file shows no
				// message.
				b.Answers.Enqueue(none); b.Answers.Enqueue("Open");
				b.Click("mnuImport_Click");
				Assert.Equal(3, prj.Nodes.Count);
				b.Answers.Enqueue(rtml); b.Answers.Enqueue("Open"); b.Answers.Enqueue("OK");
				b.Click("mnuImportProject_Click");
				Assert.StartsWith("Database Import", b.Dialogs.Last());
				// Import Database asks for confirmation before it opens the file dialog.
				b.Answers.Enqueue("Yes"); b.Answers.Enqueue(rtml); b.Answers.Enqueue("Open"); b.Answers.Enqueue("OK");
				b.Click("mnuImportDatabase_Click");
				Assert.StartsWith("Database Import", b.Dialogs.Last());
				Assert.Single(b.Tree.Nodes);

				string all = Temp(".xml");
				b.Answers.Enqueue(all); b.Answers.Enqueue("Save"); b.Answers.Enqueue("OK");
				b.Click("mnuExportDatabase_Click");
				b.Answers.Enqueue("Yes"); b.Answers.Enqueue(all); b.Answers.Enqueue("Open"); b.Answers.Enqueue("OK");
				b.Click("mnuImportDatabase_Click");
				User u = (User)b.Db.Users().Cast<User>().Single();
				b.Db.CurrentUser = u.ID;
				Project p = (Project)b.Db.Projects()[0];
				Assert.Equal("Survey", p.Name);
				Assert.Equal(3, p.Plans.Count);
				Assert.Equal("New Observer", b.Panel.TabPages[1].Text);

				// an observer's export is no project export, and no success follows the refusal
				b.SelectObserver(1);
				// Four answers are queued. The refusal uses the first OK, so exactly one answer
				// left over shows that no success message followed.
				b.Answers.Enqueue(all); b.Answers.Enqueue("Open"); b.Answers.Enqueue("OK"); b.Answers.Enqueue("OK");
				b.Click("mnuImportProject_Click");
				Assert.StartsWith("Database Import", b.Dialogs.Last());
				Assert.Single(b.Answers);
				Assert.Single(b.Db.Projects());

				// imports that fail partway still close the file and let the browser refresh again
				b.Answers.Clear();
				Timer refresh = b.Get<Timer>("refreshTimer");
				string badPlan = Temp(".xml"), badAll = Temp(".xml");
				// A priority that is not a number makes the import fail partway through.
				File.WriteAllText(badPlan, Regex.Replace(File.ReadAllText(plan), "<Priority>[^<]*</Priority>", "<Priority>high</Priority>"));
				File.WriteAllText(badAll, Regex.Replace(File.ReadAllText(all), "<Priority>[^<]*</Priority>", "<Priority>high</Priority>"));
				b.Select(b.Tree.Nodes[0]);
				b.Answers.Enqueue(badPlan); b.Answers.Enqueue("Open");
				Assert.ThrowsAny<Exception>(() => b.Click("mnuImport_Click"));
				// The refresh timer is enabled again even though the import threw.
				Assert.True(refresh.Enabled);
				b.Answers.Enqueue("Yes"); b.Answers.Enqueue(badAll); b.Answers.Enqueue("Open");
				Assert.ThrowsAny<Exception>(() => b.Click("mnuImportDatabase_Click"));
				Assert.True(refresh.Enabled);
			}
		}

		[Fact]
		public void RtmlImportAddsItsObserverTab()
		{
			using (Browser b = new Browser())
			{
				b.Answers.Enqueue(Path.Combine(TestInstall.Here, "Data", "Import.rtml"));
				b.Answers.Enqueue("Open");
				b.Click("mnuImportRTML_Click");
				Assert.Equal("Alice", b.Panel.TabPages[1].Text);
				b.SelectObserver(1);
				// The RTML file gives a project and a plan labelled with today's UTC date followed
				// by " UTC".
				Assert.Equal(new[] { "SurveyOne", DateTime.UtcNow.ToString("yyyy-MM-dd") + " UTC" }, b.Tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
				// File > Exit closes the browser, though the pages not shown were never filled
				b.Click("mnuBrowserExit_Click");
				Assert.True(b.Form.IsDisposed);
			}
		}

		[Fact]
		public void SchedulerChangeEventsRefreshTheirNodes()
		{
			using (Browser b = new Browser())
			{
				Build(b);
				TreeNode pl = b.Tree.Nodes[0].Nodes[0];
				Plan p = (Plan)pl.Tag;
				Assert.Equal(1, pl.ImageIndex);		// pending

				// the dispatcher runs the plan: its database object reports the change
				Database engine = new Database();
				engine.ConnectNoConstraints();
				engine.OnObjectChange += (s, e) => Browser.Scheduler.Raise(e);
				Plan ep = engine.Plan(p.ID);
				ep.Status = Plan.StatusValue.Running;
				ep.UpdateStatus();
				engine.Disconnect();

				// Polls for the queued event for up to 50 × 100 ms, which is 5 s. The refresh tick
				// then applies it to the tree.
				for (int i = 0; i < 50 && b.Get<ArrayList>("m_PndChgEvts").Count == 0; i++)
					System.Threading.Thread.Sleep(100);
				b.Click("refreshTimer_Tick");
				Assert.Equal(Plan.StatusValue.Running, p.Status);
				Assert.Equal(2, pl.ImageIndex);		// running
			}
		}
	}
}
