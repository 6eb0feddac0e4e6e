// STAND-IN for the outside Umbrae DateTimeSlicker control: a date-time picker with a check box
// that says whether the value is set. Value and Checked are bindable (ValueChanged and
// CheckedChanged).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Umbrae.Windows.Forms
{
	public class DateTimeSlicker : UserControl
	{
		private CheckBox m_Check = new CheckBox();
		private DateTimePicker m_Picker = new DateTimePicker();

		public event EventHandler ValueChanged;
		public event EventHandler CheckedChanged;

		public DateTimeSlicker()
		{
			m_Check.Dock = DockStyle.Left;
			m_Check.Width = 18;
			m_Picker.Dock = DockStyle.Fill;
			m_Picker.Format = DateTimePickerFormat.Custom;
			m_Picker.CustomFormat = "yyyy-MM-dd HH:mm:ss";
			m_Picker.Enabled = false;
			Controls.Add(m_Picker);
			Controls.Add(m_Check);
			Height = m_Picker.PreferredHeight;
			m_Check.CheckedChanged += delegate
			{
				m_Picker.Enabled = m_Check.Checked;
				if (CheckedChanged != null) CheckedChanged(this, EventArgs.Empty);
			};
			m_Picker.ValueChanged += delegate { if (ValueChanged != null) ValueChanged(this, EventArgs.Empty); };
		}

		public DateTime Value
		{
			get { return m_Picker.Value; }
			set { m_Picker.Value = (value < m_Picker.MinDate) ? m_Picker.MinDate : value; }
		}

		public bool Checked
		{
			get { return m_Check.Checked; }
			set { m_Check.Checked = value; }
		}
	}
}
