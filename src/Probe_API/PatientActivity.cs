using System;
using System.Drawing;
using System.Windows.Forms;
using Probe_API.Model;
using Probe_API.Utils;

namespace Probe_API
{
    /// <summary>
    /// Shows the current patient (DeviceConnActivity.curPM) for reading and editing. Save writes
    /// the fields back to the patient and stores the record; Back (or closing the window) returns
    /// to the scan screen that opened this form.
    /// </summary>
    public class PatientActivity : Form
    {
        private readonly MainActivity2 caller;

        private TextBox textBox_MRN;
        private TextBox textBox_LastName;
        private TextBox textBox_FirstName;
        private TextBox textBox_MiddleName;
        private TextBox textBox_Birthday;
        private ComboBox comboBox_Sex;
        private TextBox textBox_PerformedBy;
        private TextBox textBox_ReferringPhysician;
        private TextBox textBox_AccessionNumber;
        private TextBox textBox_Indication;
        private TextBox textBox_StudyDescription;
        private Label label_Status;
        private Button button_Save;
        private Button button_Back;

        private int nextRowY = 20;

        public PatientActivity(MainActivity2 caller)
        {
            this.caller = caller;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Name = "PatientActivity";
            Text = "Patient information";
            BackColor = Color.Black;
            ForeColor = Color.White;
            Font = new Font(FontFamily.GenericSansSerif, 11f);
            ClientSize = new Size(560, 560);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;

            textBox_MRN = AddTextRow("MRN");
            textBox_LastName = AddTextRow("Last name");
            textBox_FirstName = AddTextRow("First name");
            textBox_MiddleName = AddTextRow("Middle name");
            textBox_Birthday = AddTextRow("Birthday");

            // Sex is a fixed choice: exporting the record takes its first letter, so it must not
            // be empty.
            AddRowLabel("Sex");
            comboBox_Sex = new ComboBox();
            comboBox_Sex.Name = "comboBox_Sex";
            comboBox_Sex.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_Sex.FlatStyle = FlatStyle.Flat;
            comboBox_Sex.BackColor = Color.FromArgb(40, 40, 40);
            comboBox_Sex.ForeColor = Color.White;
            comboBox_Sex.Items.AddRange(new object[] { PatientInfo.SEX_MALE, PatientInfo.SEX_FEMALE, PatientInfo.SEX_OTHER });
            comboBox_Sex.SetBounds(210, nextRowY, 320, 28);
            Controls.Add(comboBox_Sex);
            nextRowY += 40;

            textBox_PerformedBy = AddTextRow("Performed by");
            textBox_ReferringPhysician = AddTextRow("Referring physician");
            textBox_AccessionNumber = AddTextRow("Accession number");
            textBox_Indication = AddTextRow("Indication");
            textBox_StudyDescription = AddTextRow("Study description");

            label_Status = new Label();
            label_Status.Name = "label_Status";
            label_Status.AutoSize = false;
            label_Status.SetBounds(20, nextRowY, 510, 28);
            Controls.Add(label_Status);

            button_Save = new Button();
            button_Save.Name = "button_Save";
            button_Save.Text = "Save";
            button_Save.FlatStyle = FlatStyle.Flat;
            button_Save.SetBounds(210, 490, 150, 45);
            button_Save.Click += button_Save_Click;
            Controls.Add(button_Save);

            button_Back = new Button();
            button_Back.Name = "button_Back";
            button_Back.Text = "Back";
            button_Back.FlatStyle = FlatStyle.Flat;
            button_Back.SetBounds(380, 490, 150, 45);
            button_Back.Click += button_Back_Click;
            Controls.Add(button_Back);

            FormClosed += PatientActivity_FormClosed;
        }

        private void AddRowLabel(string text)
        {
            Label label = new Label();
            label.AutoSize = false;
            label.Text = text;
            label.TextAlign = ContentAlignment.MiddleLeft;
            label.SetBounds(20, nextRowY, 180, 28);
            Controls.Add(label);
        }

        private TextBox AddTextRow(string labelText)
        {
            AddRowLabel(labelText);
            TextBox textBox = new TextBox();
            textBox.BorderStyle = BorderStyle.FixedSingle;
            textBox.BackColor = Color.FromArgb(40, 40, 40);
            textBox.ForeColor = Color.White;
            textBox.SetBounds(210, nextRowY, 320, 28);
            Controls.Add(textBox);
            nextRowY += 40;
            return textBox;
        }

        /// <summary>
        /// Fills the fields from the current patient.
        /// </summary>
        public void FormInitialize()
        {
            PatientModel pm = DeviceConnActivity.curPM;
            textBox_MRN.Text = pm.get_MRN();
            textBox_LastName.Text = pm.get_lastName();
            textBox_FirstName.Text = pm.get_firstName();
            textBox_MiddleName.Text = pm.get_middleName();
            textBox_Birthday.Text = pm.get_birthday();
            // A sex outside the three choices shows as the first one, Male, the new patient's
            // default.
            int sexIndex = comboBox_Sex.Items.IndexOf(pm.get_sex());
            comboBox_Sex.SelectedIndex = sexIndex >= 0 ? sexIndex : 0;
            textBox_PerformedBy.Text = pm.get_performedBy();
            textBox_ReferringPhysician.Text = pm.get_referring_physician_name();
            textBox_AccessionNumber.Text = pm.get_accessionNumber();
            textBox_Indication.Text = pm.get_indication();
            textBox_StudyDescription.Text = pm.get_study_description();
            label_Status.Text = "";
        }

        /// <summary>
        /// Writes the fields to the current patient, stores the record and shows the MRN on the
        /// scan screen's title.
        /// </summary>
        private void button_Save_Click(object sender, EventArgs e)
        {
            PatientModel pm = DeviceConnActivity.curPM;
            pm.set_MRN(textBox_MRN.Text);
            pm.set_lastName(textBox_LastName.Text);
            pm.set_firstName(textBox_FirstName.Text);
            pm.set_middleName(textBox_MiddleName.Text);
            pm.set_birthday(textBox_Birthday.Text);
            pm.set_sex((string)comboBox_Sex.SelectedItem);
            pm.set_performedBy(textBox_PerformedBy.Text);
            pm.set_referring_physician_name(textBox_ReferringPhysician.Text);
            pm.set_accessionNumber(textBox_AccessionNumber.Text);
            pm.set_indication(textBox_Indication.Text);
            pm.set_study_description(textBox_StudyDescription.Text);

            bool stored = new PatientInfo().updatePatientInfo(pm.get_patientId(), pm);
            caller.label_MRN_Top_Title.Text = pm.get_MRN();
            label_Status.Text = stored ? "Saved." : "Saved to the exam, but the record could not be stored.";
        }

        private void button_Back_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Back and the window's close button both return to scanning: the scan screen was only
        /// hidden and frozen, so it is initialized again (timers restarted, layout redone), set
        /// live, and shown without the loading indicator, which no probe event would close. A
        /// close made while ActivityMonitorControl closes all forms does not bring it back.
        /// </summary>
        private void PatientActivity_FormClosed(object sender, FormClosedEventArgs e)
        {
            ActivityMonitorControl.RemoveActivity(this);
            if (!ActivityMonitorControl.isRemoveAllActivity)
            {
                caller.FormInitialize(Name);
                caller.button_Freeze_Param_Set_Click(this, EventArgs.Empty, true, false);
                caller.CloseLoading();
                caller.Show();
            }
        }
    }
}
