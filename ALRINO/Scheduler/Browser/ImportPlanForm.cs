/*
 * Imports an ACP observing plan into the scheduler database in two steps the user drives. Compile
 * runs the chosen plan file through the ACP plan compiler, writes every message to the read-only
 * log box, drops targets that cannot be scheduled, and checks the ";ACPS"/";ACPX" constraint
 * comments; the surviving targets go into m_UsableTargets, and only a compile with no errors
 * enables Import. Import replays those targets in the same order inside one database transaction.
 * It creates a project named after the file, plans and observations per target repeat (or one plan
 * per image folder in POSS mode), and one image record per image set. Constraint and priority
 * values are form state that carries forward: a comment changes them for its target and every
 * later one until changed again or cancelled with "none".
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace ALRINO.Scheduler
{
  public class ImportPlanForm : Form
  {
    /// <summary>
    /// Totals for one target's image sets, used only to warn about targets that take very long.
    /// </summary>
    private class TargetStats
    {
      public int GroupCount;
      public int ImageCount;
      /// <summary>
      /// Sum of Interval times Count over all sets; the compile warning divides it by 3600 to
      /// report hours.
      /// </summary>
      public float ImageTime;

      public TargetStats()
      {
        GroupCount = 0;
        ImageCount = 0;
        ImageTime = 0;
      }
    }

    private System.ComponentModel.IContainer components;
    private Label label1;
    private Button btnCompile;
    private ComboBox cbUsers;
    private Label label2;
    private Button btnImport;
    private TextBox txtLog;
    private OpenFileDialog ofnImport;
    private CheckBox chkPossMode;
    private LinkLabel lnkShowHelp;

    /// <summary>
    /// Owner browser; supplies the database, the user list, the help path and the tree refresh
    /// after import.
    /// </summary>
    private BrowserForm m_Parent;
    /// <summary>
    /// Targets accepted by the last successful compile, in plan order; Import walks this list, so
    /// its order decides how the carried-forward constraints replay.
    /// </summary>
    private List<ALRINO.ACP.Target> m_UsableTargets;

    /// <summary>
    /// Each Valid flag says whether the value or values after it are in force; an invalid
    /// constraint is left untouched on new observations.
    /// </summary>
    private bool m_HorizonValid;
    private double m_Horizon;
    
    private bool m_HourAngleValid;
    private double m_HourAngleEast;
    private double m_HourAngleWest;
    
    private bool m_MoonDownValid;
    private bool m_MoonDown;
    
    private bool m_MoonAvoidValid;
    private double m_MoonAvoidDist;
    private double m_MoonAvoidWidth;
    
    private bool m_AirMassValid;
    private double m_AirMass;
    
    private bool m_AirmassRangeValid;
    private double m_AirmassHigh;
    private double m_AirmassLow;
    
    private bool m_SkyConditionValid;
    private double m_SkyCondition;
    
    private bool m_TimeRangeValid;
    private double m_TimeRangeEarly;
    private double m_TimeRangeLate;

    private bool m_PriorityValid;
    private int m_Priority;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the fixed-size dialog; the explanatory text of label1 and the icon come from the
    /// form's resources.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(ImportPlanForm));
      label1 = new Label();
      btnCompile = new Button();
      cbUsers = new ComboBox();
      label2 = new Label();
      btnImport = new Button();
      txtLog = new TextBox();
      ofnImport = new OpenFileDialog();
      chkPossMode = new CheckBox();
      lnkShowHelp = new LinkLabel();
      SuspendLayout();

      label1.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular);
      label1.Location = new Point(12, 9);
      label1.Name = "label1";
      label1.Size = new Size(392, 131);
      label1.TabIndex = 1;
      label1.Text = resources.GetString("label1.Text");
      
      btnCompile.Location = new Point(433, 12);
      btnCompile.Name = "btnCompile";
      btnCompile.Size = new Size(155, 24);
      btnCompile.TabIndex = 1;
      btnCompile.Text = "Compile...";
      btnCompile.Click += new System.EventHandler(this.btnCompile_Click);
      
      cbUsers.DropDownStyle = ComboBoxStyle.DropDownList;
      cbUsers.FormattingEnabled = true;
      cbUsers.Location = new Point(433, 57);
      cbUsers.Name = "cbUsers";
      cbUsers.Size = new Size(155, 21);
      cbUsers.TabIndex = 2;

      label2.AutoSize = true;
      label2.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular);
      label2.Location = new Point(430, 39);
      label2.Name = "label2";
      label2.Size = new Size(158, 15);
      label2.TabIndex = 11;
      label2.Text = "Owner of imported requests";

      btnImport.Location = new Point(433, 93);
      btnImport.Name = "btnImport";
      btnImport.Size = new Size(155, 24);
      btnImport.TabIndex = 3;
      btnImport.Text = "Import Plan";
      btnImport.Click += new System.EventHandler(this.btnImport_Click);
                                                                                                                                      
      txtLog.BackColor = SystemColors.Window;
      txtLog.Font = new Font("Lucida Console", 8.25F, FontStyle.Regular);
      txtLog.Location = new Point(12, 168);
      txtLog.Multiline = true;
      txtLog.Name = "txtLog";
      txtLog.ReadOnly = true;
      txtLog.ScrollBars = ScrollBars.Both;
      txtLog.Size = new Size(576, 304);
      txtLog.TabIndex = 5;
      txtLog.WordWrap = false;

      ofnImport.DefaultExt = "txt";
      ofnImport.Filter = "ACP Observing Plans (*.txt; *.plan)|*.txt;*.plan|All Documents (*.*)|*.*";
      ofnImport.ReadOnlyChecked = true;
      ofnImport.ShowHelp = true;
      ofnImport.ShowReadOnly = true;
      ofnImport.Title = "Select ACP Observing Plan to Import";
      
      chkPossMode.AutoSize = true;
      chkPossMode.Location = new Point(445, 123);
      chkPossMode.Name = "chkPossMode";
      chkPossMode.Size = new Size(129, 17);
      chkPossMode.TabIndex = 4;
      chkPossMode.Text = "POSS mode importing";
      chkPossMode.UseVisualStyleBackColor = true;

      lnkShowHelp.AutoSize = true;
      lnkShowHelp.Location = new Point(442, 143);
      lnkShowHelp.Name = "lnkShowHelp";
      lnkShowHelp.Size = new Size(127, 13);
      lnkShowHelp.TabIndex = 12;
      lnkShowHelp.TabStop = true;
      lnkShowHelp.Text = "Help me with this process";
      lnkShowHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkShowHelp_LinkClicked);

      AutoScaleDimensions = new SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(602, 488);
      Controls.Add(lnkShowHelp);
      Controls.Add(chkPossMode);
      Controls.Add(txtLog);
      Controls.Add(btnImport);
      Controls.Add(label2);
      Controls.Add(cbUsers);
      Controls.Add(btnCompile);
      Controls.Add(label1);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      HelpButton = true;
      Icon = (Icon)resources.GetObject("$this.Icon");
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "ImportPlanForm";
      SizeGripStyle = SizeGripStyle.Hide;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Import ACP Observing Plan";
      HelpRequested += new HelpEventHandler(ImportPlanForm_HelpRequested);
      ResumeLayout(false);
      PerformLayout();
    }

    // ------------------------------------
    // Constraint processing code
    // ------------------------------------
    private void ResetConstraintsAttributes()
    {
      // Puts every constraint and the priority back to "not set", so each compile or import pass
      // starts from the same state before replaying targets.
      m_HorizonValid = m_MoonAvoidValid = m_HourAngleValid =
      m_AirMassValid = m_AirmassRangeValid = m_SkyConditionValid =
      m_TimeRangeValid = m_MoonDownValid = m_PriorityValid = false;
    }

    /// <summary>
    /// Reads the constraint comments attached to one target and updates the carried-forward fields;
    /// returns false if any comment was bad, after logging each bad one. With compile true it also
    /// logs what changed.
    /// </summary>
    private bool ProcessConstraintsAttributes(ALRINO.ACP.Target tgt, bool compile)
    {
      bool ok = true;
      bool conStart = false;

      // Comments that do not match the pattern are ignored, so ordinary plan comments pass
      // through. Processing goes on after a bad comment, so every error in a target gets reported.
      foreach (string cmnt in tgt.Comments)
      {
        // A comment must start with ';', then "ACPS" or "ACPX", a name, '=' and a value. For
        // example "; ACPS MoonAvoid = 15, 7" gives name "MoonAvoid" and value "15, 7".
        Match m = Regex.Match(cmnt, @";\s*ACP[SX]\s+(.+)\s*\=\s*(.+)");
        if (m.Success)
        {
          try
          {
            string cname = m.Groups[1].ToString().Trim();
            string cvalue = m.Groups[2].ToString().Trim();
            // "none", in any letter case, cancels the named constraint instead of setting it.
            bool cancel = (cvalue.ToLower() == "none");

            // Names match in any letter case. Any unknown name, unparsable number or missing
            // second value throws, and the catch below turns that into a logged error.
            switch (cname.ToLower())
            {
              case "horizon":
                if (cancel) { m_HorizonValid = false; }
                else
                {
                  m_Horizon = double.Parse(cvalue);
                  m_HorizonValid = true;
                }
                break;

              case "hourangle":
                if (cancel) { m_HourAngleValid = false; }
                else
                {
                  // Two-value constraints split on the comma: "-3, 3" sets East to -3 and West to
                  // 3; a value without a comma throws when index 1 is read.
                  string[] hourangles = cvalue.Split(',');
                  m_HourAngleEast = double.Parse(hourangles[0].Trim());
                  m_HourAngleWest = double.Parse(hourangles[1].Trim());
                  m_HourAngleValid = true;
                }
                break;

              case "moondown":
                if (cancel) { m_MoonDownValid = false; }
                else
                {
                  // Only "true" turns the constraint on; "false" (parsed in any case) acts the
                  // same as "none", so m_MoonDown is only ever stored as true.
                  if (bool.Parse(cvalue))
                  {
                    m_MoonDown = true;
                    m_MoonDownValid = true;
                  }
                  else { m_MoonDownValid = false; }
                }
                break;

              case "moonavoid":
                if (cancel) { m_MoonAvoidValid = false; }
                else
                {
                  string[] moonavoid = cvalue.Split(',');
                  m_MoonAvoidDist = double.Parse(moonavoid[0].Trim());
                  m_MoonAvoidWidth = double.Parse(moonavoid[1].Trim());
                  m_MoonAvoidValid = true;
                }
                break;

              case "airmass":
                if (cancel) { m_AirMassValid = false; }
                else
                {
                  m_AirMass = double.Parse(cvalue);
                  m_AirMassValid = true;
                }
                break;

              case "airmassrange":
                if (cancel) { m_AirmassRangeValid = false; }
                else
                {
                  string[] Airmassrg = cvalue.Split(',');
                  m_AirmassHigh = double.Parse(Airmassrg[0].Trim());
                  m_AirmassLow = double.Parse(Airmassrg[1].Trim());
                  m_AirmassRangeValid = true;
                }
                break;

              case "skycondition":
                if (cancel) { m_SkyConditionValid = false; }
                else
                {
                  // Sky names map to numbers from 3 (excellent) down to 0 (poor); any other word
                  // throws.
                  switch (cvalue.ToLower())
                  {
                    case "excellent":
                      m_SkyCondition = 3.0;
                      break;
                    case "good":
                      m_SkyCondition = 2.0;
                      break;
                    case "fair":
                      m_SkyCondition = 1.0;
                      break;
                    case "poor":
                      m_SkyCondition = 0.0;
                      break;
                    default:
                      throw new ArgumentException(cvalue + " is not a valid sky condition name");
                  }
                  m_SkyConditionValid = true;
                }
                break;

              case "timerange":
                if (cancel) { m_TimeRangeValid = false; }
                else
                {
                  string[] timerange = cvalue.Split(',');
                  m_TimeRangeEarly = double.Parse(timerange[0].Trim());
                  m_TimeRangeLate = double.Parse(timerange[1].Trim());
                  m_TimeRangeValid = true;
                }
                break;

              case "priority":
                if (cancel) { m_PriorityValid = false; m_Priority = 0; }
                else
                {
                  m_Priority = int.Parse(cvalue);
                  m_PriorityValid = true;
                }
                break;

              // Priority has no case in ApplyConstraints; it is used only as the plan's
              // BasePriority during import.
              default:
                throw new ArgumentException(cname + " is not a recognized constraint or attribute name.");
            }

            // Reached only when the comment parsed, so the log lists accepted changes; the header
            // prints once per target at most.
            if (compile)
            {
              if (!conStart) 
              {
                this.LogMessage("New constraint(s) (earlier ones still apply unless changed here):");
                conStart = true;
              }

              if (cancel) 
              {
                this.LogMessage("  " + cname + " cancelled");
              }
              else
              {
                this.LogMessage("  " + cname + " = " + cvalue + " (ok)");
              }
            }
          }
          catch (Exception x)
          {
            // The error names the target whose comments held the bad statement, then the statement
            // and the parser's message.
            this.LogMessage("ERROR: \"" + tgt.Name + "\" preceded by bad constraint.");
            this.LogMessage("       \"" + cmnt + "\" is not a valid constraint statement.");
            this.LogMessage("       " + x.Message);
            ok = false;
          }
        }
      }

      return ok;
    }

    /// <summary>
    /// Copies every constraint currently marked valid into the observation's named constraint
    /// entries; invalid ones are not written, so the observation keeps whatever values it already
    /// had for them.
    /// </summary>
    private void ApplyConstraints(Observation O)
    {
      if (m_HorizonValid)
      {
        O.Constraints["Horizon"].ParamValue[0] = m_Horizon;
      }

      if (m_HourAngleValid)
      {
        O.Constraints["HourAngle"].ParamValue[0] = m_HourAngleEast;
        O.Constraints["HourAngle"].ParamValue[1] = m_HourAngleWest;
      }

      if (m_MoonDownValid)
      {
        O.Constraints["MoonDown"].ParamValue[0] = m_MoonDown;
      }

      if (m_MoonAvoidValid)
      {
        O.Constraints["MoonAvoid"].ParamValue[0] = m_MoonAvoidDist;
        O.Constraints["MoonAvoid"].ParamValue[1] = m_MoonAvoidWidth;
      }

      if (m_AirMassValid)
      {
        O.Constraints["AirMass"].ParamValue[0] = m_AirMass;
      }

      if (m_AirmassRangeValid)
      {
        O.Constraints["AirmassRange"].ParamValue[0] = m_AirmassHigh;
        O.Constraints["AirmassRange"].ParamValue[1] = m_AirmassLow;
      }

      if (m_SkyConditionValid)
      {
        O.Constraints["SkyCondition"].ParamValue[0] = m_SkyCondition;
      }

      if (m_TimeRangeValid)
      {
        O.Constraints["TimeRange"].ParamValue[0] = m_TimeRangeEarly;
        O.Constraints["TimeRange"].ParamValue[1] = m_TimeRangeLate;
      }
    }

    private string SafeName(string n)
    {
      // Removes '@', '.', ',', '!' and '\' and trims the result; "M 31, core!" becomes "M 31
      // core".
      return Regex.Replace(n, @"[\@\.\,\!\\]", "").Trim();
    }

    /// <summary>
    /// Two sets of 300 s × 10 and 600 s × 10 give GroupCount 2, ImageCount 20 and ImageTime 9000,
    /// which is 2.5 hours and above the two-hour warning limit.
    /// </summary>
    private TargetStats GetStats(ALRINO.ACP.Target Tgt)
    {
      TargetStats ts = new TargetStats();

      foreach (ALRINO.ACP.ImageSet IS in Tgt.ImageSets)
      {
        ts.GroupCount++;
        ts.ImageCount += IS.Count;
        ts.ImageTime += IS.Interval * IS.Count;
      }

      return ts;
    }

    private void openHelp()
    {
      // Opens the help topic about plan import, at an anchor inside the compiled help file found
      // under the parent's AppPath.
      String HelpFile = @"file://" + m_Parent.AppPath + @"\Help\ACP Scheduler Help.chm";
      HelpNavigator Page = HelpNavigator.Topic;
      Object Parameter = "ImportExport.htm#plans";
      Help.ShowHelp(this, HelpFile, Page, Parameter);
    }

    // ------------------------------------
    // Winforms Form Code
    // ------------------------------------
    public ImportPlanForm(BrowserForm parentForm)
    {
      this.InitializeComponent();

      m_Parent = parentForm;
      // The combo lists user objects shown by Name; Import later builds the owner from the
      // selected text.
      cbUsers.DataSource = m_Parent.Database.Users();
      cbUsers.DisplayMember = "Name";
      // Import stays disabled until a compile succeeds.
      btnImport.Enabled = false;
    }

    private void ImportPlanForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      openHelp();
    }

    private void lnkShowHelp_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
    {
      openHelp();
    }

    /// <summary>
    /// Compiles the chosen plan and rebuilds m_UsableTargets. It keeps Import disabled unless every
    /// usable target's constraints parsed.
    /// </summary>
    private void btnCompile_Click(Object sender, EventArgs e)
    {
      // Required so you can't import before compiling (we always want a fresh list of targets.)
      btnCompile.Enabled = false;
      // Import is also disabled when the dialog is cancelled or compilation fails, so an older
      // target list cannot be imported after a failed re-compile.
      btnImport.Enabled = false;
      cbUsers.Enabled = false;

      ClearLog();

      // The dialog opens in the ACP Plans folder under the user's documents folder.
      ofnImport.InitialDirectory = 
        Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
        @"\ACP Astronomy\Plans";

      if (ofnImport.ShowDialog() != DialogResult.OK)
      {
        btnCompile.Enabled = true;
        cbUsers.Enabled = true;
        return;
      }

      ALRINO.ACP.Plan p = new ALRINO.ACP.Plan();
      // The compiler's messages go through LogMessage, so they appear in the same log box as this
      // form's messages.
      p.Init(new ALRINO.ACP.Plan.CompilerLogger(this.LogMessage), "ACP Scheduler");
      // Term is called on each path after Read, failed or not.
      if (!p.Read(ofnImport.FileName))
      {
        this.LogMessage("Compilation failed.");
        btnCompile.Enabled = true;
        cbUsers.Enabled = true;
        p.Term();
      }
      else
      {
        this.LogMessage("Compiled successfully: " + p.Targets.Count + " targets in plan");
        this.LogMessage("");
        // Started fresh on each successful read so no targets from a previous plan remain.
        m_UsableTargets = new List<ALRINO.ACP.Target>();

        bool ok = true;
        // Reset before walking targets, so only comments of this plan build the constraint state,
        // in file order.
        ResetConstraintsAttributes();
        // Starts empty, so a leading target with no folder logs nothing; each folder change after
        // that is logged once.
        string dir = "";

        foreach (ALRINO.ACP.Target tgt in p.Targets)
        {
          // Non-image, guide-camera and position-angle targets are skipped before their constraint
          // comments are read, so those comments never take effect.
          if ((tgt.NonImage) || (tgt.Type == ALRINO.ACP.Target.TargetType.GuideCamera) || (tgt.Type == ALRINO.ACP.Target.TargetType.PositionAngle))
          {
            this.LogMessage("Target \"" + tgt.TargetLine + "\" cannot be used, will be skipped.");
            continue;
          }

          // A deep-sky target whose catalog lookup left RA or Dec as NaN cannot be placed and is
          // skipped.
          if (tgt.Type == ALRINO.ACP.Target.TargetType.Deepsky)
          {
            if (double.IsNaN(tgt.RA) || double.IsNaN(tgt.Dec))
            {
              this.LogMessage("ERROR: Target \"" + tgt.Name + "\" failed Deep Sky Catalog lookup, will be skipped.");
              continue;
            }
          }

          // These directives are only reported; import does not copy them.
          if (tgt.WaitUntil.Count > 0)
          {
            this.LogMessage("Target \"" + tgt.Name + "\" has #waituntil(s), they will be ignored.");
          }
          if (tgt.WaitInLimits != 0) 
          { 
            this.LogMessage("Target \"" + tgt.Name + "\" has #waitinlimits, it will be ignored."); 
          }
          if (tgt.WaitFor != 0) 
          { 
            this.LogMessage("Target \"" + tgt.Name + "\" has #waitfor, it will be ignored."); 
          }
          if (tgt.AutoGuide) 
          { 
            this.LogMessage("Target \"" + tgt.Name + "\" has #autoguide, it will be ignored."); 
          }
          if (tgt.Pointing) 
          { 
            this.LogMessage("Target \"" + tgt.Name + "\" has #pointing, it will be ignored."); 
          }

          // The import loop makes one plan per repeat in normal mode.
          if (tgt.Repeat > 1)
          {
            this.LogMessage("NOTE: Target " + tgt.Name + " has #repeat " + tgt.Repeat + ". Each #repeat will be a separate Plan.");
          }

          TargetStats tstats = GetStats(tgt);

          // 2 * 60 * 60 = 7200 seconds, so a target with more than two hours of exposure triggers
          // the advice below.
          if (tstats.ImageTime > 2 * 60 * 60)
          {
            // Seconds to hours, printed with one decimal place.
            Single hrs = tstats.ImageTime / 3600;
            this.LogMessage("WARNING: Target " + tgt.Name + " has " + hrs.ToString("0.0") + " hours in " +
                             tstats.ImageCount + " image(s) and " + tstats.GroupCount + " group(s).");
            this.LogMessage("         You should really split this into several targets with less time.");
            if (tgt.Repeat > 1)
            {
              this.LogMessage("         The #repeats have already been split into separate plans but it's still large.");
            }
            if (tstats.GroupCount > 1) 
            {
              this.LogMessage("         Perhaps you can make separate targets for each filter?");
            }
            this.LogMessage("         Try to reduce the total time for each target to less than one hour.");
            this.LogMessage("         Consider this: If you request one target that lasts the entire night,");
            this.LogMessage("         what's the point of having a scheduler?");
          }

          if (dir != tgt.Directory)
          {
            this.LogMessage("Force subsequent images to \"" + tgt.Directory + "\"");
            dir = tgt.Directory;
          }

          // A target with a bad constraint is left out, and it also fails the whole compile
          // through ok.
          if (!ProcessConstraintsAttributes(tgt, true))
          {
            ok = false;
            continue;
          }

          // It's safe to import this target.
          m_UsableTargets.Add(tgt);

          this.LogMessage(" " + tgt.Name + " (" + tgt.Type.ToString() + ")" );
          // Lets the form repaint the log between targets of a long plan.
          Application.DoEvents();
        }

        // Any constraint error clears the usable list and leaves Import disabled, even though
        // other targets were fine.
        if (!ok)
        {
          this.LogMessage("");
          this.LogMessage("-----------------------------------------------------------------");
          this.LogMessage("ERROR: Constraint compilation failed, see error message(s) above.");
          this.LogMessage("-----------------------------------------------------------------");
          m_UsableTargets.Clear();
          btnCompile.Enabled = true;
          cbUsers.Enabled = true;
          p.Term();
        }
        else
        {
          this.LogMessage("");
          this.LogMessage("Will use " + m_UsableTargets.Count + " targets out of " + p.Targets.Count + " targets in ACP plan.");
          p.Term();

          // Places the caret at the start of the log after the summary is written.
          txtLog.SelectionStart = 0;
          txtLog.SelectionLength = 0;

          btnCompile.Enabled = true;
          btnImport.Enabled = true; // Only can import after compile.
          cbUsers.Enabled = true;
        }
      }
    }

    private void btnImport_Click(Object sender, EventArgs e)
    {
      // Kept outside the try so the catch can roll back only when the database was reached.
      Database db = null;
      User u;

      string safe_name; // For project name and Observation names.
      // Used for #dir import logic.
      bool poss = chkPossMode.Checked;
      string dir;

      // Stops before starting a transaction when the last compile left nothing to import.
      if (m_UsableTargets.Count == 0)
      {
        LogMessage("ERROR: No usable targets in ACP observing plan.");
        LogMessage("");
        LogMessage("Recompile and review the output in the console.");
        return;
      }

      try
      {
        db = m_Parent.Database;
        // Everything from here to CommitTransaction is one transaction; each early return and the
        // catch roll it back, so an import either completes or adds nothing.
        db.BeginTransaction();
        Cursor.Current = Cursors.WaitCursor;
        Application.DoEvents();

        // The owner is built from the combo's display text, and the database's current user is set
        // to it before the records are created.
        u = new User(cbUsers.Text, db);
        db.CurrentUser = u.ID;

        ClearLog();
        this.LogMessage(poss ? "POSS mode - Plan for each grid (targets following #dir in ACP plan)" : "Scheduler Plan for each ACP target");
        this.LogMessage("For user \"" + u.Name + "\""); 

        // Create new project. 
        safe_name = SafeName(Path.GetFileNameWithoutExtension(ofnImport.FileName));
        // The project name comes from the file name: "M31.night.txt" gives "M31.night", which
        // SafeName turns into "M31night". A project with that exact name already present aborts
        // the import.
        foreach (Project p in db.Projects())
        {
          if (p.Name == safe_name)
          {
            this.LogMessage("ERROR: This ACP plan \"" + safe_name + "\" has the same name as");
            this.LogMessage("       an existing Scheduler Project.");
            this.LogMessage("Did you already import it? You can change the Scheduler Plan name"); 
            this.LogMessage("and then try importing again.");
            db.RollbackTransaction();
            Cursor.Current = Cursors.Default;
            return;
          }
        }
        // Update saves the name and description on the new project row.
        Project pr = db.AddNewProject();
        pr.Name = safe_name;
        pr.Description = "Project created from ACP observing plan.";
        pr.Update();

        // No folder yet, so the first target starts a plan even when its folder is empty.
        string last_grp = null;
        Plan TargetPlan =null;
        ResetConstraintsAttributes();

        foreach (ALRINO.ACP.Target tgt in m_UsableTargets)
        {
          // Each repeat gets its own pass, so its own observation and image records.
          for (int repeat = 1; repeat <= tgt.Repeat; repeat++)
          {
            Observation TargetObs = null; 

            // This replays the same comments that compile already accepted, so a failure here
            // throws and the catch below rolls back the whole import. It runs before the plan is
            // made, so that a priority above the target reaches its plan as its other constraints
            // reach its observation. For a target with several repeats it runs once per repeat,
            // which is harmless because it only overwrites fields.
            if (!ProcessConstraintsAttributes(tgt, false))
            {
              throw new ApplicationException("ASSERT: Constraint processing failed during import.");
            }

            if (poss)
            {
              // Uses the last folder name of the target's directory, with a trailing separator
              // removed first; "C:\Images\Grid12\" gives "Grid12".
              dir = Path.GetFileName(tgt.Directory.TrimEnd(Path.DirectorySeparatorChar));

              // Consecutive targets in the same folder share one plan; a change of folder first
              // logs the observation count of the plan just finished, then opens a new one.
              if (dir != last_grp)
              {
                if (TargetPlan != null)
                {
                  this.LogMessage(" (" + TargetPlan.ObservationCount + " targets)");
                }
                TargetPlan = db.AddNewPlan(pr.ID);
                TargetPlan.Name = SafeName(dir);
                // The priority in force when the plan is created is cast to short; with none in
                // force, the plan gets 0.
                TargetPlan.BasePriority = m_PriorityValid ? (short) m_Priority : (short) 0;
                TargetPlan.Description = "Targets for POSS grid " + dir;
                TargetPlan.Update(false);
                last_grp = dir;
                this.LogMessage("POSS grid " + dir + "...");
              }
              TargetObs = db.AddNewObservation(TargetPlan.ID);
              TargetObs.Name = tgt.Name;
              TargetObs.Description = "Target for POSS grid " + dir;
              // Every observation after the plan's first with a Sequence above 0 is marked to run
              // right after the one before.
              if (TargetObs.Sequence > 0)
              {
                TargetObs.ImmediatelyAfterPrevious = true;
              }
            }
            else
            {
              // Normal mode: a new plan and a single observation for every target repeat, both
              // with the same name and description.
              TargetPlan = db.AddNewPlan(pr.ID);
              TargetPlan.Name = SafeName(tgt.Name);
              // With Repeat 3 the plans are named "Name (1 of 3)", "Name (2 of 3)" and "Name (3 of
              // 3)".
              if (tgt.Repeat > 1)
              {
                TargetPlan.Name += " (" + repeat + " of " + tgt.Repeat + ")";
              }
              TargetPlan.BasePriority = m_PriorityValid ? (short) m_Priority : (short) 0;
              TargetPlan.Description = "Target " + tgt.Name + " from ACP plan " + safe_name;
              TargetPlan.Update(false);
              this.LogMessage("Plan " + tgt.Name + (tgt.Repeat > 1 ? " (repeats)" : ""));
              TargetObs = db.AddNewObservation(TargetPlan.ID);
              TargetObs.Name = TargetPlan.Name;
              TargetObs.Description = TargetPlan.Description;
            }

            // The target type decides which position fields the observation receives.
            switch (tgt.Type)
            {
              case ALRINO.ACP.Target.TargetType.Radec:
                TargetObs.RA = tgt.RA;
                TargetObs.Dec = tgt.Dec;
                TargetObs.PA = tgt.PA;
                break;

              case ALRINO.ACP.Target.TargetType.Deepsky:
                // The same check as in compile; if it fails here, the whole import is rolled back.
                if (double.IsNaN(tgt.RA) || double.IsNaN(tgt.Dec))
                {
                  this.LogMessage("ERROR: Deepsky target \"" + tgt.Name + "\" failed catalog lookup.");
                  this.LogMessage("");
                  this.LogMessage("Recompile your plan and review the output in the console.");
                  db.RollbackTransaction();
                  Cursor.Current = Cursors.Default;
                  return;
                }
                TargetObs.RA = tgt.RA;
                TargetObs.Dec = tgt.Dec;
                TargetObs.PA = tgt.PA;
                break;

              case ALRINO.ACP.Target.TargetType.MpcOrb:
              case ALRINO.ACP.Target.TargetType.Ephemeris:
              case ALRINO.ACP.Target.TargetType.NakedEphemeris:
              case ALRINO.ACP.Target.TargetType.TleElements:
                // Orbit-element targets need element text; an empty string aborts and rolls back
                // the import.
                if (tgt.Elements == "")
                {
                  this.LogMessage("ERROR: MPCORB target \"" + tgt.Name + "\" failed elements lookup.");
                  this.LogMessage("");
                  this.LogMessage("Recompile your plan and review the output in the console.");
                  db.RollbackTransaction();
                  Cursor.Current = Cursors.Default;
                  return;
                }
                TargetObs.Elements = tgt.Elements;
                if (tgt.OrbTrack) 
                { 
                  TargetObs.OrbitalTracking = true;
                }
                break;

              // Planet targets store the target name as the planet.
              case ALRINO.ACP.Target.TargetType.Planetary:
                TargetObs.Planet = tgt.Name;
                break;

              // Types not handled above roll back the whole import instead of creating a partial
              // observation.
              default:
                this.LogMessage("ERROR: Unexpected target type " + tgt.TargetLine);
                this.LogMessage("Contact the developer...");
                Cursor.Current = Cursors.Default;
                db.RollbackTransaction();
                return;
            }

            // Applied after the position is set, using the constraint state built from this and
            // all earlier usable targets.
            ApplyConstraints(TargetObs);

            if (tgt.AutoFocus)
            {
              TargetObs.AutoFocus = true;
            }

            TargetObs.Update(false);

            // Numbers only the image sets without a filter: sets L, none, none give names "L",
            // "Image 1" and "Image 2".
            int n = 1;
            foreach (ALRINO.ACP.ImageSet IS in tgt.ImageSets)
            {
              Image I = db.AddNewImage(TargetObs.ID);
              I.ExposureInterval = IS.Interval;
              I.Binning = IS.Binning;
              I.RepeatCount = IS.Count;
              I.Dither = tgt.Dither;
              I.AutoStack = tgt.Stack;
              // An empty directory is not written, so the image keeps its existing Directory.
              if (tgt.Directory != "")
              {
                I.Directory = tgt.Directory;
              }

              // Calibration turns on dark, flat, bias and hot-pixel handling together.
              if (tgt.Calibrate)
              {
                I.Dark = I.Flat = I.Bias = I.HotPix = true;
              }

              // The filter name is kept unchanged for the Filter field; only the display name is
              // stripped by SafeName.
              if (IS.FilterName != "")
              {
                I.Name = SafeName(IS.FilterName);
                I.Filter = IS.FilterName;
              }
              else
              {
                I.Name = "Image " + n++;
              }
              // Directives are stored as space-separated tags in the description; POSS mode always
              // adds "#nopreview" and "#nosolve", so with a 0.5 subframe the text becomes
              // "#nopreview #nosolve #subframe 0.5".
              if (poss || tgt.NoPreview)
              {
                if (I.Description != "")
                {
                  I.Description += " ";
                }
                I.Description += "#nopreview";
              }
              if (poss || tgt.NoSolve)
              {
                if (I.Description != "")
                {
                  I.Description += " ";
                }
                I.Description += "#nosolve";
              }
              // Only a partial frame (below 1.0) adds a tag, written with one decimal place.
              if (IS.SubFrame < 1.0f)
              {
                if (I.Description != "")
                {
                  I.Description += " ";
                }
                I.Description += "#subframe " + IS.SubFrame.ToString("0.0");
              }
              I.Update(false);
              // The defocus tag is added after the first save, and the second Update stores the
              // description including it.
              if (tgt.Defocus != 0)
              {
                if (I.Description != "")
                {
                  I.Description += " ";
                }
                I.Description += "#defocus " + tgt.Defocus;
              }
              I.Update(false);
            }
          }
          Application.DoEvents();
        }
        // Logs the observation count of the last plan, which no later folder change reported.
        if (TargetPlan != null)
        {
          this.LogMessage(" (" + TargetPlan.ObservationCount + " targets)");
        }
        // Reached only when every target and repeat was written without an early return or
        // exception.
        db.CommitTransaction();
        Cursor.Current = Cursors.Default;
      }
      catch (Exception x)
      {
        // Any exception, including the constraint assertion above, rolls back all project, plan,
        // observation and image records of this import.
        if (db != null)
        {
          db.RollbackTransaction();
        }
        this.LogMessage("ERROR:");
        this.LogMessage("  Source: " + x.Source);
        this.LogMessage("  " + x.Message);
        return;
      }

      // Printed only after a commit, because every failure path returns before here.
      this.LogMessage("New project " + safe_name + " imported successfully.");
      this.LogMessage("");
      this.LogMessage("You must enable it (\"Resubmit all plans\") before it will be eligible to run.");

      // Passes the importing user to the parent's UpdateTreeUser after the commit.
      m_Parent.UpdateTreeUser(u);
    }

    private void LogMessage(string msg)
    {
      // Each message becomes its own line in the log box.
      txtLog.AppendText(msg + "\r\n");
    }

    private void ClearLog()
    {
      txtLog.Clear();
    }
  }
}
