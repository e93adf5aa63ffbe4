namespace Probe_API
{
    public partial class MainActivity2
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainActivity2));
            this.panel_top_bar = new System.Windows.Forms.Panel();
            this.label_socketPort = new System.Windows.Forms.Label();
            this.label_fps = new System.Windows.Forms.Label();
            this.label_temperature = new System.Windows.Forms.Label();
            this.label_battery_level = new System.Windows.Forms.Label();
            this.label_MRN_Top_Title = new System.Windows.Forms.Label();
            this.label_end_exam = new System.Windows.Forms.Label();
            this.timer_loop = new System.Windows.Forms.Timer(this.components);
            this.panel_Modes = new System.Windows.Forms.Panel();
            this.button_PD = new Probe_API.CustomView.ModeButton();
            this.button_PW = new Probe_API.CustomView.ModeButton();
            this.button_B = new Probe_API.CustomView.ModeButton();
            this.button_Freeze = new System.Windows.Forms.Button();
            this.button_M = new Probe_API.CustomView.ModeButton();
            this.button_CF = new Probe_API.CustomView.ModeButton();
            this.flowLayoutPanel_Controls = new System.Windows.Forms.FlowLayoutPanel();
            this.button_multifocus = new System.Windows.Forms.Button();
            this.button_multifocus_depth = new System.Windows.Forms.Button();
            this.button_THI = new System.Windows.Forms.Button();
            this.button_Spatial_Compd = new System.Windows.Forms.Button();
            this.button_Freq = new System.Windows.Forms.Button();
            this.button_Gain = new System.Windows.Forms.Button();
            this.button_m_prf = new System.Windows.Forms.Button();
            this.button_Enhance = new System.Windows.Forms.Button();
            this.button_FPS = new System.Windows.Forms.Button();
            this.button_Dynamic_Range = new System.Windows.Forms.Button();
            this.button_Color_PRF = new System.Windows.Forms.Button();
            this.button_Color_Gain = new System.Windows.Forms.Button();
            this.button_Steering_Angle = new System.Windows.Forms.Button();
            this.button_Color_Wall_Filter = new System.Windows.Forms.Button();
            this.button_Color_Threshold = new System.Windows.Forms.Button();
            this.button_PW_Enter = new System.Windows.Forms.Button();
            this.button_PW_Angle = new System.Windows.Forms.Button();
            this.button_PW_Baseline = new System.Windows.Forms.Button();
            this.button_PW_Reverse = new System.Windows.Forms.Button();
            this.button_PW_Gate = new System.Windows.Forms.Button();
            this.button_PW_PRF = new System.Windows.Forms.Button();
            this.button_PW_Gain = new System.Windows.Forms.Button();
            this.button_PW_Wall_Filter = new System.Windows.Forms.Button();
            this.button_PW_Auto_Envelope = new System.Windows.Forms.Button();
            this.button_PW_Auto_Measure = new System.Windows.Forms.Button();
            this.button_Adv_Setting = new System.Windows.Forms.Button();
            this.button_GrayMap = new System.Windows.Forms.Button();
            this.button_Freeze_Timer = new System.Windows.Forms.Button();
            this.button_Mirror = new System.Windows.Forms.Button();
            this.button_Persistence = new System.Windows.Forms.Button();
            this.button_Voltage = new System.Windows.Forms.Button();
            this.button_RegRW = new System.Windows.Forms.Button();
            this.button_lineDensity = new System.Windows.Forms.Button();
            this.flowLayoutPanel_Right_Panel = new System.Windows.Forms.FlowLayoutPanel();
            this.label_RP_ProbeType_Title = new System.Windows.Forms.Label();
            this.label_RP_ProbeType = new System.Windows.Forms.Label();
            this.label_RP_Gain_Title = new System.Windows.Forms.Label();
            this.label_RP_Gain = new System.Windows.Forms.Label();
            this.label_RP_Dynamic_Range_Title = new System.Windows.Forms.Label();
            this.label_RP_Dynamic_Range = new System.Windows.Forms.Label();
            this.label_RP_Depth_Title = new System.Windows.Forms.Label();
            this.label_RP_Depth = new System.Windows.Forms.Label();
            this.label_RP_Curr_Preset_Title = new System.Windows.Forms.Label();
            this.label_RP_Curr_Preset = new System.Windows.Forms.Label();
            this.label_RP_Freq_Title = new System.Windows.Forms.Label();
            this.label_RP_Freq = new System.Windows.Forms.Label();
            this.label_RP_MHz = new System.Windows.Forms.Label();
            this.label_RP_MI_Title = new System.Windows.Forms.Label();
            this.label_RP_MI = new System.Windows.Forms.Label();
            this.label_RP_TI_Title = new System.Windows.Forms.Label();
            this.label_RP_TI = new System.Windows.Forms.Label();
            this.label_RP_Voltage_Title = new System.Windows.Forms.Label();
            this.label_RP_Voltage = new System.Windows.Forms.Label();
            this.label_RP_GrayMap_Title = new System.Windows.Forms.Label();
            this.label_RP_GrayMap = new System.Windows.Forms.Label();
            this.panel_zoom = new System.Windows.Forms.Panel();
            this.trackBar_zoom = new System.Windows.Forms.TrackBar();
            this.label_RP_HR = new System.Windows.Forms.Label();
            this.label_RP_PSV = new System.Windows.Forms.Label();
            this.label_RP_EDV = new System.Windows.Forms.Label();
            this.label_RP_PI = new System.Windows.Forms.Label();
            this.label_RP_RI = new System.Windows.Forms.Label();
            this.label_RP_VTI = new System.Windows.Forms.Label();
            this.label_RP_TAV_MAX = new System.Windows.Forms.Label();
            this.label_RP_SB = new System.Windows.Forms.Label();
            this.label_RP_SD = new System.Windows.Forms.Label();
            this.label_RP_ACCL = new System.Windows.Forms.Label();
            this.label_RP_ACCT = new System.Windows.Forms.Label();
            this.label_RP_VFM = new System.Windows.Forms.Label();
            this.label_RP_VFM_Max = new System.Windows.Forms.Label();
            this.label_RP_Diam = new System.Windows.Forms.Label();
            this.label_RP_blank = new System.Windows.Forms.Label();
            this.label_RP_blank2 = new System.Windows.Forms.Label();
            this.timer_Delay = new System.Windows.Forms.Timer(this.components);
            this.comboBox_depth = new System.Windows.Forms.ComboBox();
            this.timer_loop_1s = new System.Windows.Forms.Timer(this.components);
            this.timer_PW_Measure = new System.Windows.Forms.Timer(this.components);
            this.timer_eng_mode = new System.Windows.Forms.Timer(this.components);
            this.timer_toast = new System.Windows.Forms.Timer(this.components);
            this.timer_Delay_no_close = new System.Windows.Forms.Timer(this.components);
            this.timer_Gsensor_freeze = new System.Windows.Forms.Timer(this.components);
            this.timer_hook_mouse = new System.Windows.Forms.Timer(this.components);
            this.timer_fps = new System.Windows.Forms.Timer(this.components);
            this.timer_toast_live = new System.Windows.Forms.Timer(this.components);
            this.timer_inference = new System.Windows.Forms.Timer(this.components);
            this.toastLabel = new Probe_API.CustomView.ToastLabel();
            this.pictureBox_loading = new System.Windows.Forms.PictureBox();
            this.pictureBox_split_screen = new System.Windows.Forms.PictureBox();
            this.pictureBox_CenterLine = new System.Windows.Forms.PictureBox();
            this.pictureBox_zoom_in = new System.Windows.Forms.PictureBox();
            this.pictureBox_zoom_out = new System.Windows.Forms.PictureBox();
            this.pictureBox_screenShot = new System.Windows.Forms.PictureBox();
            this.pictureBox_bladder_meas = new System.Windows.Forms.PictureBox();
            this.pictureBox_Temperature = new System.Windows.Forms.PictureBox();
            this.pictureBox_WiFi = new System.Windows.Forms.PictureBox();
            this.pictureBox_Battery = new System.Windows.Forms.PictureBox();
            this.pictureBox_Green_Line = new System.Windows.Forms.PictureBox();
            this.pictureBox_icon_menu = new System.Windows.Forms.PictureBox();
            this.panel_top_bar.SuspendLayout();
            this.panel_Modes.SuspendLayout();
            this.flowLayoutPanel_Controls.SuspendLayout();
            this.flowLayoutPanel_Right_Panel.SuspendLayout();
            this.panel_zoom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_zoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_loading)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_split_screen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_CenterLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_zoom_in)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_zoom_out)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_screenShot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_bladder_meas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Temperature)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_WiFi)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Battery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Green_Line)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_icon_menu)).BeginInit();
            this.SuspendLayout();
            // 
            // panel_top_bar
            // 
            this.panel_top_bar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_top_bar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.panel_top_bar.Controls.Add(this.label_socketPort);
            this.panel_top_bar.Controls.Add(this.label_fps);
            this.panel_top_bar.Controls.Add(this.label_temperature);
            this.panel_top_bar.Controls.Add(this.label_battery_level);
            this.panel_top_bar.Controls.Add(this.pictureBox_Temperature);
            this.panel_top_bar.Controls.Add(this.pictureBox_WiFi);
            this.panel_top_bar.Controls.Add(this.pictureBox_Battery);
            this.panel_top_bar.Controls.Add(this.label_MRN_Top_Title);
            this.panel_top_bar.Controls.Add(this.pictureBox_Green_Line);
            this.panel_top_bar.Controls.Add(this.label_end_exam);
            this.panel_top_bar.Controls.Add(this.pictureBox_icon_menu);
            this.panel_top_bar.Location = new System.Drawing.Point(0, 0);
            this.panel_top_bar.Name = "panel_top_bar";
            this.panel_top_bar.Size = new System.Drawing.Size(1444, 86);
            this.panel_top_bar.TabIndex = 0;
            // 
            // label_socketPort
            // 
            this.label_socketPort.AutoSize = true;
            this.label_socketPort.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_socketPort.ForeColor = System.Drawing.Color.White;
            this.label_socketPort.Location = new System.Drawing.Point(421, 34);
            this.label_socketPort.Name = "label_socketPort";
            this.label_socketPort.Size = new System.Drawing.Size(187, 32);
            this.label_socketPort.TabIndex = 7;
            this.label_socketPort.Text = "5001/5002 OK";
            // 
            // label_fps
            // 
            this.label_fps.AutoSize = true;
            this.label_fps.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_fps.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(172)))), ((int)(((byte)(0)))));
            this.label_fps.Location = new System.Drawing.Point(614, 34);
            this.label_fps.Name = "label_fps";
            this.label_fps.Size = new System.Drawing.Size(205, 32);
            this.label_fps.TabIndex = 6;
            this.label_fps.Text = "FPS : 15_K, 15_U";
            // 
            // label_temperature
            // 
            this.label_temperature.AutoSize = true;
            this.label_temperature.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.label_temperature.ForeColor = System.Drawing.Color.White;
            this.label_temperature.Location = new System.Drawing.Point(825, 34);
            this.label_temperature.Name = "label_temperature";
            this.label_temperature.Size = new System.Drawing.Size(86, 32);
            this.label_temperature.TabIndex = 5;
            this.label_temperature.Text = "100°C";
            this.label_temperature.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_temperature.Visible = false;
            // 
            // label_battery_level
            // 
            this.label_battery_level.AutoSize = true;
            this.label_battery_level.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.label_battery_level.ForeColor = System.Drawing.Color.White;
            this.label_battery_level.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_battery_level.Location = new System.Drawing.Point(935, 34);
            this.label_battery_level.Name = "label_battery_level";
            this.label_battery_level.Size = new System.Drawing.Size(82, 32);
            this.label_battery_level.TabIndex = 4;
            this.label_battery_level.Text = "100%";
            this.label_battery_level.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_battery_level.Visible = false;
            // 
            // label_MRN_Top_Title
            // 
            this.label_MRN_Top_Title.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_MRN_Top_Title.ForeColor = System.Drawing.Color.White;
            this.label_MRN_Top_Title.Location = new System.Drawing.Point(102, 22);
            this.label_MRN_Top_Title.Name = "label_MRN_Top_Title";
            this.label_MRN_Top_Title.Size = new System.Drawing.Size(400, 38);
            this.label_MRN_Top_Title.TabIndex = 3;
            this.label_MRN_Top_Title.Text = "Quick ID";
            this.label_MRN_Top_Title.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_end_exam
            // 
            this.label_end_exam.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label_end_exam.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_end_exam.ForeColor = System.Drawing.Color.White;
            this.label_end_exam.Location = new System.Drawing.Point(1109, 22);
            this.label_end_exam.Name = "label_end_exam";
            this.label_end_exam.Size = new System.Drawing.Size(163, 38);
            this.label_end_exam.TabIndex = 1;
            this.label_end_exam.Text = "End Exam";
            this.label_end_exam.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_end_exam.Click += new System.EventHandler(this.label_end_exam_Click);
            // 
            // timer_loop
            // 
            this.timer_loop.Interval = 10;
            this.timer_loop.Tick += new System.EventHandler(this.timer_loop_Tick);
            // 
            // panel_Modes
            // 
            this.panel_Modes.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(44)))), ((int)(((byte)(44)))));
            this.panel_Modes.Controls.Add(this.button_PD);
            this.panel_Modes.Controls.Add(this.button_PW);
            this.panel_Modes.Controls.Add(this.button_B);
            this.panel_Modes.Controls.Add(this.button_Freeze);
            this.panel_Modes.Controls.Add(this.button_M);
            this.panel_Modes.Controls.Add(this.button_CF);
            this.panel_Modes.Location = new System.Drawing.Point(0, 86);
            this.panel_Modes.Name = "panel_Modes";
            this.panel_Modes.Size = new System.Drawing.Size(245, 268);
            this.panel_Modes.TabIndex = 1;
            // 
            // button_PD
            // 
            this.button_PD.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_PD.FlatAppearance.BorderSize = 3;
            this.button_PD.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_PD.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_PD.ForeColor = System.Drawing.Color.White;
            this.button_PD.Location = new System.Drawing.Point(125, 179);
            this.button_PD.Name = "button_PD";
            this.button_PD.Size = new System.Drawing.Size(95, 70);
            this.button_PD.TabIndex = 7;
            this.button_PD.Text = "PD";
            this.button_PD.UseVisualStyleBackColor = false;
            this.button_PD.Click += new System.EventHandler(this.button_PD_Click);
            // 
            // button_PW
            // 
            this.button_PW.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_PW.FlatAppearance.BorderSize = 3;
            this.button_PW.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_PW.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_PW.ForeColor = System.Drawing.Color.White;
            this.button_PW.Location = new System.Drawing.Point(8, 180);
            this.button_PW.Name = "button_PW";
            this.button_PW.Size = new System.Drawing.Size(95, 70);
            this.button_PW.TabIndex = 6;
            this.button_PW.Text = "PW";
            this.button_PW.UseVisualStyleBackColor = false;
            this.button_PW.Click += new System.EventHandler(this.button_PW_Click);
            // 
            // button_B
            // 
            this.button_B.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_B.FlatAppearance.BorderSize = 3;
            this.button_B.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_B.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_B.ForeColor = System.Drawing.Color.White;
            this.button_B.Location = new System.Drawing.Point(8, 98);
            this.button_B.Name = "button_B";
            this.button_B.Size = new System.Drawing.Size(60, 70);
            this.button_B.TabIndex = 1;
            this.button_B.Text = "B";
            this.button_B.UseVisualStyleBackColor = false;
            this.button_B.Click += new System.EventHandler(this.button_B_Click);
            // 
            // button_Freeze
            // 
            this.button_Freeze.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Freeze.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Freeze.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Freeze.ForeColor = System.Drawing.Color.White;
            this.button_Freeze.Location = new System.Drawing.Point(10, 12);
            this.button_Freeze.Name = "button_Freeze";
            this.button_Freeze.Size = new System.Drawing.Size(210, 70);
            this.button_Freeze.TabIndex = 0;
            this.button_Freeze.Text = "Freeze";
            this.button_Freeze.UseVisualStyleBackColor = false;
            this.button_Freeze.Click += new System.EventHandler(this.button_Freeze_Click);
            // 
            // button_M
            // 
            this.button_M.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_M.FlatAppearance.BorderSize = 3;
            this.button_M.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_M.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_M.ForeColor = System.Drawing.Color.White;
            this.button_M.Location = new System.Drawing.Point(160, 98);
            this.button_M.Name = "button_M";
            this.button_M.Size = new System.Drawing.Size(60, 70);
            this.button_M.TabIndex = 5;
            this.button_M.Text = "M";
            this.button_M.UseVisualStyleBackColor = false;
            this.button_M.Click += new System.EventHandler(this.button_M_Click);
            // 
            // button_CF
            // 
            this.button_CF.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_CF.FlatAppearance.BorderSize = 3;
            this.button_CF.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_CF.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_CF.ForeColor = System.Drawing.Color.White;
            this.button_CF.Location = new System.Drawing.Point(85, 98);
            this.button_CF.Name = "button_CF";
            this.button_CF.Size = new System.Drawing.Size(60, 70);
            this.button_CF.TabIndex = 4;
            this.button_CF.Text = "CF";
            this.button_CF.UseVisualStyleBackColor = false;
            this.button_CF.Click += new System.EventHandler(this.button_CF_Click);
            // 
            // flowLayoutPanel_Controls
            // 
            this.flowLayoutPanel_Controls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.flowLayoutPanel_Controls.AutoScroll = true;
            this.flowLayoutPanel_Controls.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(44)))), ((int)(((byte)(44)))));
            this.flowLayoutPanel_Controls.Controls.Add(this.button_multifocus);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_multifocus_depth);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_THI);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_Spatial_Compd);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_Freq);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_Gain);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_m_prf);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_Enhance);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_FPS);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_Dynamic_Range);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_Color_PRF);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_Color_Gain);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_Steering_Angle);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_Color_Wall_Filter);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_Color_Threshold);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_PW_Enter);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_PW_Angle);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_PW_Baseline);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_PW_Reverse);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_PW_Gate);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_PW_PRF);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_PW_Gain);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_PW_Wall_Filter);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_PW_Auto_Envelope);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_PW_Auto_Measure);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_Adv_Setting);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_GrayMap);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_Freeze_Timer);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_Mirror);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_Persistence);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_Voltage);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_RegRW);
            this.flowLayoutPanel_Controls.Controls.Add(this.button_lineDensity);
            this.flowLayoutPanel_Controls.Location = new System.Drawing.Point(0, 339);
            this.flowLayoutPanel_Controls.Name = "flowLayoutPanel_Controls";
            this.flowLayoutPanel_Controls.Padding = new System.Windows.Forms.Padding(5);
            this.flowLayoutPanel_Controls.Size = new System.Drawing.Size(245, 507);
            this.flowLayoutPanel_Controls.TabIndex = 2;
            // 
            // button_multifocus
            // 
            this.button_multifocus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_multifocus.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_multifocus.Font = new System.Drawing.Font("微軟正黑體", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_multifocus.ForeColor = System.Drawing.Color.White;
            this.button_multifocus.Location = new System.Drawing.Point(8, 15);
            this.button_multifocus.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_multifocus.Name = "button_multifocus";
            this.button_multifocus.Size = new System.Drawing.Size(210, 70);
            this.button_multifocus.TabIndex = 31;
            this.button_multifocus.Text = "Multi Focus (OFF)";
            this.button_multifocus.UseVisualStyleBackColor = false;
            this.button_multifocus.Click += new System.EventHandler(this.button_multifocus_Click);
            // 
            // button_multifocus_depth
            // 
            this.button_multifocus_depth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_multifocus_depth.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_multifocus_depth.Font = new System.Drawing.Font("微軟正黑體", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_multifocus_depth.ForeColor = System.Drawing.Color.White;
            this.button_multifocus_depth.Location = new System.Drawing.Point(8, 98);
            this.button_multifocus_depth.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_multifocus_depth.Name = "button_multifocus_depth";
            this.button_multifocus_depth.Size = new System.Drawing.Size(210, 70);
            this.button_multifocus_depth.TabIndex = 32;
            this.button_multifocus_depth.Text = "Multi Focus Depth";
            this.button_multifocus_depth.UseVisualStyleBackColor = false;
            this.button_multifocus_depth.Click += new System.EventHandler(this.button_multifocus_depth_Click);
            // 
            // button_THI
            // 
            this.button_THI.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_THI.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_THI.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_THI.ForeColor = System.Drawing.Color.White;
            this.button_THI.Location = new System.Drawing.Point(8, 181);
            this.button_THI.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_THI.Name = "button_THI";
            this.button_THI.Size = new System.Drawing.Size(210, 70);
            this.button_THI.TabIndex = 0;
            this.button_THI.Text = "THI (OFF)";
            this.button_THI.UseVisualStyleBackColor = false;
            this.button_THI.Click += new System.EventHandler(this.button_THI_Click);
            // 
            // button_Spatial_Compd
            // 
            this.button_Spatial_Compd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Spatial_Compd.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Spatial_Compd.Font = new System.Drawing.Font("微軟正黑體", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Spatial_Compd.ForeColor = System.Drawing.Color.White;
            this.button_Spatial_Compd.Location = new System.Drawing.Point(8, 264);
            this.button_Spatial_Compd.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_Spatial_Compd.Name = "button_Spatial_Compd";
            this.button_Spatial_Compd.Size = new System.Drawing.Size(210, 70);
            this.button_Spatial_Compd.TabIndex = 1;
            this.button_Spatial_Compd.Text = "Spatial Compd.\r\n(OFF)";
            this.button_Spatial_Compd.UseVisualStyleBackColor = false;
            this.button_Spatial_Compd.Click += new System.EventHandler(this.button_Spatial_Compd_Click);
            // 
            // button_Freq
            // 
            this.button_Freq.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Freq.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Freq.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Freq.ForeColor = System.Drawing.Color.White;
            this.button_Freq.Location = new System.Drawing.Point(8, 347);
            this.button_Freq.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_Freq.Name = "button_Freq";
            this.button_Freq.Size = new System.Drawing.Size(210, 70);
            this.button_Freq.TabIndex = 2;
            this.button_Freq.Text = "Freq";
            this.button_Freq.UseVisualStyleBackColor = false;
            this.button_Freq.Click += new System.EventHandler(this.button_Freq_Click);
            // 
            // button_Gain
            // 
            this.button_Gain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Gain.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Gain.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Gain.ForeColor = System.Drawing.Color.White;
            this.button_Gain.Location = new System.Drawing.Point(8, 430);
            this.button_Gain.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_Gain.Name = "button_Gain";
            this.button_Gain.Size = new System.Drawing.Size(210, 70);
            this.button_Gain.TabIndex = 3;
            this.button_Gain.Text = "Gain";
            this.button_Gain.UseVisualStyleBackColor = false;
            this.button_Gain.Click += new System.EventHandler(this.button_Gain_Click);
            // 
            // button_m_prf
            // 
            this.button_m_prf.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_m_prf.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_m_prf.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_m_prf.ForeColor = System.Drawing.Color.White;
            this.button_m_prf.Location = new System.Drawing.Point(8, 513);
            this.button_m_prf.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_m_prf.Name = "button_m_prf";
            this.button_m_prf.Size = new System.Drawing.Size(210, 70);
            this.button_m_prf.TabIndex = 13;
            this.button_m_prf.Text = "M PRF";
            this.button_m_prf.UseVisualStyleBackColor = false;
            this.button_m_prf.Visible = false;
            this.button_m_prf.Click += new System.EventHandler(this.button_m_prf_Click);
            // 
            // button_Enhance
            // 
            this.button_Enhance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Enhance.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Enhance.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Enhance.ForeColor = System.Drawing.Color.White;
            this.button_Enhance.Location = new System.Drawing.Point(8, 596);
            this.button_Enhance.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_Enhance.Name = "button_Enhance";
            this.button_Enhance.Size = new System.Drawing.Size(210, 70);
            this.button_Enhance.TabIndex = 4;
            this.button_Enhance.Text = "Enhancement";
            this.button_Enhance.UseVisualStyleBackColor = false;
            this.button_Enhance.Click += new System.EventHandler(this.button_Enhance_Click);
            // 
            // button_FPS
            // 
            this.button_FPS.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_FPS.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_FPS.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_FPS.ForeColor = System.Drawing.Color.White;
            this.button_FPS.Location = new System.Drawing.Point(8, 679);
            this.button_FPS.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_FPS.Name = "button_FPS";
            this.button_FPS.Size = new System.Drawing.Size(210, 70);
            this.button_FPS.TabIndex = 5;
            this.button_FPS.Text = "FPS";
            this.button_FPS.UseVisualStyleBackColor = false;
            this.button_FPS.Click += new System.EventHandler(this.button_FPS_Click);
            // 
            // button_Dynamic_Range
            // 
            this.button_Dynamic_Range.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Dynamic_Range.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Dynamic_Range.Font = new System.Drawing.Font("微軟正黑體", 22F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Dynamic_Range.ForeColor = System.Drawing.Color.White;
            this.button_Dynamic_Range.Location = new System.Drawing.Point(8, 762);
            this.button_Dynamic_Range.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_Dynamic_Range.Name = "button_Dynamic_Range";
            this.button_Dynamic_Range.Size = new System.Drawing.Size(210, 70);
            this.button_Dynamic_Range.TabIndex = 6;
            this.button_Dynamic_Range.Text = "Dynamic Range";
            this.button_Dynamic_Range.UseVisualStyleBackColor = false;
            this.button_Dynamic_Range.Click += new System.EventHandler(this.button_Dynamic_Range_Click);
            // 
            // button_Color_PRF
            // 
            this.button_Color_PRF.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Color_PRF.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Color_PRF.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Color_PRF.ForeColor = System.Drawing.Color.White;
            this.button_Color_PRF.Location = new System.Drawing.Point(8, 845);
            this.button_Color_PRF.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_Color_PRF.Name = "button_Color_PRF";
            this.button_Color_PRF.Size = new System.Drawing.Size(210, 70);
            this.button_Color_PRF.TabIndex = 14;
            this.button_Color_PRF.Text = "Color PRF";
            this.button_Color_PRF.UseVisualStyleBackColor = false;
            this.button_Color_PRF.Visible = false;
            this.button_Color_PRF.Click += new System.EventHandler(this.button_Color_PRF_Click);
            // 
            // button_Color_Gain
            // 
            this.button_Color_Gain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Color_Gain.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Color_Gain.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Color_Gain.ForeColor = System.Drawing.Color.White;
            this.button_Color_Gain.Location = new System.Drawing.Point(8, 928);
            this.button_Color_Gain.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_Color_Gain.Name = "button_Color_Gain";
            this.button_Color_Gain.Size = new System.Drawing.Size(210, 70);
            this.button_Color_Gain.TabIndex = 15;
            this.button_Color_Gain.Text = "Color Gain";
            this.button_Color_Gain.UseVisualStyleBackColor = false;
            this.button_Color_Gain.Visible = false;
            this.button_Color_Gain.Click += new System.EventHandler(this.button_Color_Gain_Click);
            // 
            // button_Steering_Angle
            // 
            this.button_Steering_Angle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Steering_Angle.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Steering_Angle.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Steering_Angle.ForeColor = System.Drawing.Color.White;
            this.button_Steering_Angle.Location = new System.Drawing.Point(8, 1011);
            this.button_Steering_Angle.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_Steering_Angle.Name = "button_Steering_Angle";
            this.button_Steering_Angle.Size = new System.Drawing.Size(210, 70);
            this.button_Steering_Angle.TabIndex = 28;
            this.button_Steering_Angle.Text = "Steering Angle";
            this.button_Steering_Angle.UseVisualStyleBackColor = false;
            this.button_Steering_Angle.Visible = false;
            this.button_Steering_Angle.Click += new System.EventHandler(this.button_Steering_Angle_Click);
            // 
            // button_Color_Wall_Filter
            // 
            this.button_Color_Wall_Filter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Color_Wall_Filter.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Color_Wall_Filter.Font = new System.Drawing.Font("微軟正黑體", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Color_Wall_Filter.ForeColor = System.Drawing.Color.White;
            this.button_Color_Wall_Filter.Location = new System.Drawing.Point(8, 1094);
            this.button_Color_Wall_Filter.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_Color_Wall_Filter.Name = "button_Color_Wall_Filter";
            this.button_Color_Wall_Filter.Size = new System.Drawing.Size(210, 70);
            this.button_Color_Wall_Filter.TabIndex = 16;
            this.button_Color_Wall_Filter.Text = "Color Wall Filter";
            this.button_Color_Wall_Filter.UseVisualStyleBackColor = false;
            this.button_Color_Wall_Filter.Visible = false;
            this.button_Color_Wall_Filter.Click += new System.EventHandler(this.button_Color_Wall_Filter_Click);
            // 
            // button_Color_Threshold
            // 
            this.button_Color_Threshold.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Color_Threshold.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Color_Threshold.Font = new System.Drawing.Font("微軟正黑體", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Color_Threshold.ForeColor = System.Drawing.Color.White;
            this.button_Color_Threshold.Location = new System.Drawing.Point(8, 1177);
            this.button_Color_Threshold.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_Color_Threshold.Name = "button_Color_Threshold";
            this.button_Color_Threshold.Size = new System.Drawing.Size(210, 70);
            this.button_Color_Threshold.TabIndex = 17;
            this.button_Color_Threshold.Text = "Color Threshold";
            this.button_Color_Threshold.UseVisualStyleBackColor = false;
            this.button_Color_Threshold.Visible = false;
            this.button_Color_Threshold.Click += new System.EventHandler(this.button_Color_Threshold_Click);
            // 
            // button_PW_Enter
            // 
            this.button_PW_Enter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_PW_Enter.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_PW_Enter.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_PW_Enter.ForeColor = System.Drawing.Color.White;
            this.button_PW_Enter.Location = new System.Drawing.Point(8, 1260);
            this.button_PW_Enter.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_PW_Enter.Name = "button_PW_Enter";
            this.button_PW_Enter.Size = new System.Drawing.Size(210, 70);
            this.button_PW_Enter.TabIndex = 18;
            this.button_PW_Enter.Text = "Enter";
            this.button_PW_Enter.UseVisualStyleBackColor = false;
            this.button_PW_Enter.Visible = false;
            this.button_PW_Enter.Click += new System.EventHandler(this.button_PW_Enter_Click);
            // 
            // button_PW_Angle
            // 
            this.button_PW_Angle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_PW_Angle.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_PW_Angle.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_PW_Angle.ForeColor = System.Drawing.Color.White;
            this.button_PW_Angle.Location = new System.Drawing.Point(8, 1343);
            this.button_PW_Angle.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_PW_Angle.Name = "button_PW_Angle";
            this.button_PW_Angle.Size = new System.Drawing.Size(211, 71);
            this.button_PW_Angle.TabIndex = 19;
            this.button_PW_Angle.Text = "Angle";
            this.button_PW_Angle.UseVisualStyleBackColor = false;
            this.button_PW_Angle.Visible = false;
            this.button_PW_Angle.Click += new System.EventHandler(this.button_PW_Angle_Click);
            // 
            // button_PW_Baseline
            // 
            this.button_PW_Baseline.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_PW_Baseline.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_PW_Baseline.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_PW_Baseline.ForeColor = System.Drawing.Color.White;
            this.button_PW_Baseline.Location = new System.Drawing.Point(8, 1427);
            this.button_PW_Baseline.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_PW_Baseline.Name = "button_PW_Baseline";
            this.button_PW_Baseline.Size = new System.Drawing.Size(211, 71);
            this.button_PW_Baseline.TabIndex = 21;
            this.button_PW_Baseline.Text = "Baseline";
            this.button_PW_Baseline.UseVisualStyleBackColor = false;
            this.button_PW_Baseline.Visible = false;
            this.button_PW_Baseline.Click += new System.EventHandler(this.button_PW_Baseline_Click);
            // 
            // button_PW_Reverse
            // 
            this.button_PW_Reverse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_PW_Reverse.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_PW_Reverse.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_PW_Reverse.ForeColor = System.Drawing.Color.White;
            this.button_PW_Reverse.Location = new System.Drawing.Point(8, 1511);
            this.button_PW_Reverse.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_PW_Reverse.Name = "button_PW_Reverse";
            this.button_PW_Reverse.Size = new System.Drawing.Size(211, 71);
            this.button_PW_Reverse.TabIndex = 22;
            this.button_PW_Reverse.Text = "Reverse";
            this.button_PW_Reverse.UseVisualStyleBackColor = false;
            this.button_PW_Reverse.Visible = false;
            this.button_PW_Reverse.Click += new System.EventHandler(this.button_PW_Reverse_Click);
            // 
            // button_PW_Gate
            // 
            this.button_PW_Gate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_PW_Gate.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_PW_Gate.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_PW_Gate.ForeColor = System.Drawing.Color.White;
            this.button_PW_Gate.Location = new System.Drawing.Point(8, 1595);
            this.button_PW_Gate.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_PW_Gate.Name = "button_PW_Gate";
            this.button_PW_Gate.Size = new System.Drawing.Size(211, 71);
            this.button_PW_Gate.TabIndex = 20;
            this.button_PW_Gate.Text = "Gate";
            this.button_PW_Gate.UseVisualStyleBackColor = false;
            this.button_PW_Gate.Visible = false;
            this.button_PW_Gate.Click += new System.EventHandler(this.button_PW_Gate_Click);
            // 
            // button_PW_PRF
            // 
            this.button_PW_PRF.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_PW_PRF.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_PW_PRF.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_PW_PRF.ForeColor = System.Drawing.Color.White;
            this.button_PW_PRF.Location = new System.Drawing.Point(8, 1679);
            this.button_PW_PRF.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_PW_PRF.Name = "button_PW_PRF";
            this.button_PW_PRF.Size = new System.Drawing.Size(211, 71);
            this.button_PW_PRF.TabIndex = 23;
            this.button_PW_PRF.Text = "PRF";
            this.button_PW_PRF.UseVisualStyleBackColor = false;
            this.button_PW_PRF.Visible = false;
            this.button_PW_PRF.Click += new System.EventHandler(this.button_PW_PRF_Click);
            // 
            // button_PW_Gain
            // 
            this.button_PW_Gain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_PW_Gain.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_PW_Gain.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_PW_Gain.ForeColor = System.Drawing.Color.White;
            this.button_PW_Gain.Location = new System.Drawing.Point(8, 1763);
            this.button_PW_Gain.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_PW_Gain.Name = "button_PW_Gain";
            this.button_PW_Gain.Size = new System.Drawing.Size(211, 71);
            this.button_PW_Gain.TabIndex = 24;
            this.button_PW_Gain.Text = "Gain";
            this.button_PW_Gain.UseVisualStyleBackColor = false;
            this.button_PW_Gain.Visible = false;
            this.button_PW_Gain.Click += new System.EventHandler(this.button_PW_Gain_Click);
            // 
            // button_PW_Wall_Filter
            // 
            this.button_PW_Wall_Filter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_PW_Wall_Filter.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_PW_Wall_Filter.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_PW_Wall_Filter.ForeColor = System.Drawing.Color.White;
            this.button_PW_Wall_Filter.Location = new System.Drawing.Point(8, 1847);
            this.button_PW_Wall_Filter.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_PW_Wall_Filter.Name = "button_PW_Wall_Filter";
            this.button_PW_Wall_Filter.Size = new System.Drawing.Size(211, 71);
            this.button_PW_Wall_Filter.TabIndex = 25;
            this.button_PW_Wall_Filter.Text = "Wall Filter";
            this.button_PW_Wall_Filter.UseVisualStyleBackColor = false;
            this.button_PW_Wall_Filter.Visible = false;
            this.button_PW_Wall_Filter.Click += new System.EventHandler(this.button_PW_Wall_Filter_Click);
            // 
            // button_PW_Auto_Envelope
            // 
            this.button_PW_Auto_Envelope.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_PW_Auto_Envelope.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_PW_Auto_Envelope.Font = new System.Drawing.Font("微軟正黑體", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_PW_Auto_Envelope.ForeColor = System.Drawing.Color.White;
            this.button_PW_Auto_Envelope.Location = new System.Drawing.Point(8, 1931);
            this.button_PW_Auto_Envelope.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_PW_Auto_Envelope.Name = "button_PW_Auto_Envelope";
            this.button_PW_Auto_Envelope.Size = new System.Drawing.Size(211, 71);
            this.button_PW_Auto_Envelope.TabIndex = 26;
            this.button_PW_Auto_Envelope.Text = "Auto Envelope\r\n(OFF)";
            this.button_PW_Auto_Envelope.UseVisualStyleBackColor = false;
            this.button_PW_Auto_Envelope.Visible = false;
            this.button_PW_Auto_Envelope.Click += new System.EventHandler(this.button_PW_Auto_Envelope_Click);
            // 
            // button_PW_Auto_Measure
            // 
            this.button_PW_Auto_Measure.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_PW_Auto_Measure.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_PW_Auto_Measure.Font = new System.Drawing.Font("微軟正黑體", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_PW_Auto_Measure.ForeColor = System.Drawing.Color.White;
            this.button_PW_Auto_Measure.Location = new System.Drawing.Point(8, 2015);
            this.button_PW_Auto_Measure.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_PW_Auto_Measure.Name = "button_PW_Auto_Measure";
            this.button_PW_Auto_Measure.Size = new System.Drawing.Size(211, 71);
            this.button_PW_Auto_Measure.TabIndex = 27;
            this.button_PW_Auto_Measure.Text = "Auto Measure\r\n(OFF)";
            this.button_PW_Auto_Measure.UseVisualStyleBackColor = false;
            this.button_PW_Auto_Measure.Visible = false;
            this.button_PW_Auto_Measure.Click += new System.EventHandler(this.button_PW_Auto_Measure_Click);
            // 
            // button_Adv_Setting
            // 
            this.button_Adv_Setting.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Adv_Setting.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Adv_Setting.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Adv_Setting.ForeColor = System.Drawing.Color.White;
            this.button_Adv_Setting.Location = new System.Drawing.Point(8, 2099);
            this.button_Adv_Setting.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_Adv_Setting.Name = "button_Adv_Setting";
            this.button_Adv_Setting.Size = new System.Drawing.Size(210, 70);
            this.button_Adv_Setting.TabIndex = 7;
            this.button_Adv_Setting.Text = "Adv. Settings";
            this.button_Adv_Setting.UseVisualStyleBackColor = false;
            this.button_Adv_Setting.Click += new System.EventHandler(this.button_Adv_Setting_Click);
            // 
            // button_GrayMap
            // 
            this.button_GrayMap.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_GrayMap.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_GrayMap.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_GrayMap.ForeColor = System.Drawing.Color.White;
            this.button_GrayMap.Location = new System.Drawing.Point(8, 2182);
            this.button_GrayMap.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_GrayMap.Name = "button_GrayMap";
            this.button_GrayMap.Size = new System.Drawing.Size(210, 70);
            this.button_GrayMap.TabIndex = 8;
            this.button_GrayMap.Text = "Gray Map";
            this.button_GrayMap.UseVisualStyleBackColor = false;
            this.button_GrayMap.Visible = false;
            this.button_GrayMap.Click += new System.EventHandler(this.button_GrayMap_Click);
            // 
            // button_Freeze_Timer
            // 
            this.button_Freeze_Timer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Freeze_Timer.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Freeze_Timer.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Freeze_Timer.ForeColor = System.Drawing.Color.White;
            this.button_Freeze_Timer.Location = new System.Drawing.Point(8, 2265);
            this.button_Freeze_Timer.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_Freeze_Timer.Name = "button_Freeze_Timer";
            this.button_Freeze_Timer.Size = new System.Drawing.Size(210, 70);
            this.button_Freeze_Timer.TabIndex = 9;
            this.button_Freeze_Timer.Text = "Freeze Timer";
            this.button_Freeze_Timer.UseVisualStyleBackColor = false;
            this.button_Freeze_Timer.Visible = false;
            this.button_Freeze_Timer.Click += new System.EventHandler(this.button_Freeze_Timer_Click);
            // 
            // button_Mirror
            // 
            this.button_Mirror.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Mirror.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Mirror.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Mirror.ForeColor = System.Drawing.Color.White;
            this.button_Mirror.Location = new System.Drawing.Point(8, 2348);
            this.button_Mirror.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_Mirror.Name = "button_Mirror";
            this.button_Mirror.Size = new System.Drawing.Size(210, 70);
            this.button_Mirror.TabIndex = 10;
            this.button_Mirror.Text = "Mirror";
            this.button_Mirror.UseVisualStyleBackColor = false;
            this.button_Mirror.Visible = false;
            this.button_Mirror.Click += new System.EventHandler(this.button_Mirror_Click);
            // 
            // button_Persistence
            // 
            this.button_Persistence.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Persistence.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Persistence.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Persistence.ForeColor = System.Drawing.Color.White;
            this.button_Persistence.Location = new System.Drawing.Point(8, 2431);
            this.button_Persistence.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_Persistence.Name = "button_Persistence";
            this.button_Persistence.Size = new System.Drawing.Size(210, 70);
            this.button_Persistence.TabIndex = 11;
            this.button_Persistence.Text = "Persistence";
            this.button_Persistence.UseVisualStyleBackColor = false;
            this.button_Persistence.Click += new System.EventHandler(this.button_Persistence_Click);
            // 
            // button_Voltage
            // 
            this.button_Voltage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_Voltage.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Voltage.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_Voltage.ForeColor = System.Drawing.Color.White;
            this.button_Voltage.Location = new System.Drawing.Point(8, 2514);
            this.button_Voltage.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_Voltage.Name = "button_Voltage";
            this.button_Voltage.Size = new System.Drawing.Size(210, 70);
            this.button_Voltage.TabIndex = 12;
            this.button_Voltage.Text = "Voltage";
            this.button_Voltage.UseVisualStyleBackColor = false;
            this.button_Voltage.Click += new System.EventHandler(this.button_Voltage_Click);
            // 
            // button_RegRW
            // 
            this.button_RegRW.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_RegRW.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_RegRW.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_RegRW.ForeColor = System.Drawing.Color.White;
            this.button_RegRW.Location = new System.Drawing.Point(8, 2597);
            this.button_RegRW.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_RegRW.Name = "button_RegRW";
            this.button_RegRW.Size = new System.Drawing.Size(210, 70);
            this.button_RegRW.TabIndex = 29;
            this.button_RegRW.Text = "RegRW";
            this.button_RegRW.UseVisualStyleBackColor = false;
            this.button_RegRW.Visible = false;
            this.button_RegRW.Click += new System.EventHandler(this.button_RegRW_Click);
            // 
            // button_lineDensity
            // 
            this.button_lineDensity.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.button_lineDensity.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_lineDensity.Font = new System.Drawing.Font("微軟正黑體", 24.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.button_lineDensity.ForeColor = System.Drawing.Color.White;
            this.button_lineDensity.Location = new System.Drawing.Point(8, 2680);
            this.button_lineDensity.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.button_lineDensity.Name = "button_lineDensity";
            this.button_lineDensity.Size = new System.Drawing.Size(210, 70);
            this.button_lineDensity.TabIndex = 30;
            this.button_lineDensity.Text = "Line Density";
            this.button_lineDensity.UseVisualStyleBackColor = false;
            this.button_lineDensity.Visible = false;
            this.button_lineDensity.Click += new System.EventHandler(this.button_lineDensity_Click);
            // 
            // flowLayoutPanel_Right_Panel
            // 
            this.flowLayoutPanel_Right_Panel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel_Right_Panel.AutoScroll = true;
            this.flowLayoutPanel_Right_Panel.BackColor = System.Drawing.Color.Black;
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_ProbeType_Title);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_ProbeType);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_Gain_Title);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_Gain);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_Dynamic_Range_Title);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_Dynamic_Range);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_Depth_Title);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_Depth);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_Curr_Preset_Title);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_Curr_Preset);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_Freq_Title);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_Freq);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_MHz);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_MI_Title);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_MI);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_TI_Title);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_TI);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_Voltage_Title);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_Voltage);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_GrayMap_Title);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_GrayMap);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.pictureBox_split_screen);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.pictureBox_CenterLine);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.panel_zoom);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.pictureBox_screenShot);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.pictureBox_bladder_meas);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_HR);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_PSV);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_EDV);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_PI);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_RI);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_VTI);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_TAV_MAX);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_SB);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_SD);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_ACCL);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_ACCT);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_VFM);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_VFM_Max);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_Diam);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_blank);
            this.flowLayoutPanel_Right_Panel.Controls.Add(this.label_RP_blank2);
            this.flowLayoutPanel_Right_Panel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel_Right_Panel.Location = new System.Drawing.Point(1294, 86);
            this.flowLayoutPanel_Right_Panel.Name = "flowLayoutPanel_Right_Panel";
            this.flowLayoutPanel_Right_Panel.Padding = new System.Windows.Forms.Padding(10, 15, 0, 0);
            this.flowLayoutPanel_Right_Panel.Size = new System.Drawing.Size(150, 760);
            this.flowLayoutPanel_Right_Panel.TabIndex = 3;
            this.flowLayoutPanel_Right_Panel.WrapContents = false;
            // 
            // label_RP_ProbeType_Title
            // 
            this.label_RP_ProbeType_Title.AutoSize = true;
            this.label_RP_ProbeType_Title.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_ProbeType_Title.ForeColor = System.Drawing.Color.Silver;
            this.label_RP_ProbeType_Title.Location = new System.Drawing.Point(13, 15);
            this.label_RP_ProbeType_Title.Name = "label_RP_ProbeType_Title";
            this.label_RP_ProbeType_Title.Size = new System.Drawing.Size(90, 19);
            this.label_RP_ProbeType_Title.TabIndex = 0;
            this.label_RP_ProbeType_Title.Text = "Transducer";
            // 
            // label_RP_ProbeType
            // 
            this.label_RP_ProbeType.AutoSize = true;
            this.label_RP_ProbeType.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_ProbeType.ForeColor = System.Drawing.Color.White;
            this.label_RP_ProbeType.Location = new System.Drawing.Point(13, 39);
            this.label_RP_ProbeType.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_ProbeType.Name = "label_RP_ProbeType";
            this.label_RP_ProbeType.Size = new System.Drawing.Size(53, 19);
            this.label_RP_ProbeType.TabIndex = 1;
            this.label_RP_ProbeType.Text = "Linear";
            // 
            // label_RP_Gain_Title
            // 
            this.label_RP_Gain_Title.AutoSize = true;
            this.label_RP_Gain_Title.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_Gain_Title.ForeColor = System.Drawing.Color.Silver;
            this.label_RP_Gain_Title.Location = new System.Drawing.Point(13, 63);
            this.label_RP_Gain_Title.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_Gain_Title.Name = "label_RP_Gain_Title";
            this.label_RP_Gain_Title.Size = new System.Drawing.Size(41, 19);
            this.label_RP_Gain_Title.TabIndex = 2;
            this.label_RP_Gain_Title.Text = "Gain";
            // 
            // label_RP_Gain
            // 
            this.label_RP_Gain.AutoSize = true;
            this.label_RP_Gain.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_Gain.ForeColor = System.Drawing.Color.White;
            this.label_RP_Gain.Location = new System.Drawing.Point(13, 87);
            this.label_RP_Gain.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_Gain.Name = "label_RP_Gain";
            this.label_RP_Gain.Size = new System.Drawing.Size(27, 19);
            this.label_RP_Gain.TabIndex = 3;
            this.label_RP_Gain.Text = "41";
            // 
            // label_RP_Dynamic_Range_Title
            // 
            this.label_RP_Dynamic_Range_Title.AutoSize = true;
            this.label_RP_Dynamic_Range_Title.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_Dynamic_Range_Title.ForeColor = System.Drawing.Color.Silver;
            this.label_RP_Dynamic_Range_Title.Location = new System.Drawing.Point(13, 111);
            this.label_RP_Dynamic_Range_Title.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_Dynamic_Range_Title.Name = "label_RP_Dynamic_Range_Title";
            this.label_RP_Dynamic_Range_Title.Size = new System.Drawing.Size(31, 19);
            this.label_RP_Dynamic_Range_Title.TabIndex = 4;
            this.label_RP_Dynamic_Range_Title.Text = "DR";
            // 
            // label_RP_Dynamic_Range
            // 
            this.label_RP_Dynamic_Range.AutoSize = true;
            this.label_RP_Dynamic_Range.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_Dynamic_Range.ForeColor = System.Drawing.Color.White;
            this.label_RP_Dynamic_Range.Location = new System.Drawing.Point(13, 135);
            this.label_RP_Dynamic_Range.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_Dynamic_Range.Name = "label_RP_Dynamic_Range";
            this.label_RP_Dynamic_Range.Size = new System.Drawing.Size(27, 19);
            this.label_RP_Dynamic_Range.TabIndex = 5;
            this.label_RP_Dynamic_Range.Text = "37";
            // 
            // label_RP_Depth_Title
            // 
            this.label_RP_Depth_Title.AutoSize = true;
            this.label_RP_Depth_Title.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_Depth_Title.ForeColor = System.Drawing.Color.Silver;
            this.label_RP_Depth_Title.Location = new System.Drawing.Point(13, 159);
            this.label_RP_Depth_Title.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_Depth_Title.Name = "label_RP_Depth_Title";
            this.label_RP_Depth_Title.Size = new System.Drawing.Size(55, 19);
            this.label_RP_Depth_Title.TabIndex = 6;
            this.label_RP_Depth_Title.Text = "Depth";
            // 
            // label_RP_Depth
            // 
            this.label_RP_Depth.AutoSize = true;
            this.label_RP_Depth.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_Depth.ForeColor = System.Drawing.Color.White;
            this.label_RP_Depth.Location = new System.Drawing.Point(13, 183);
            this.label_RP_Depth.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_Depth.Name = "label_RP_Depth";
            this.label_RP_Depth.Size = new System.Drawing.Size(57, 19);
            this.label_RP_Depth.TabIndex = 7;
            this.label_RP_Depth.Text = "3.9 cm";
            // 
            // label_RP_Curr_Preset_Title
            // 
            this.label_RP_Curr_Preset_Title.AutoSize = true;
            this.label_RP_Curr_Preset_Title.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_Curr_Preset_Title.ForeColor = System.Drawing.Color.Silver;
            this.label_RP_Curr_Preset_Title.Location = new System.Drawing.Point(13, 207);
            this.label_RP_Curr_Preset_Title.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_Curr_Preset_Title.Name = "label_RP_Curr_Preset_Title";
            this.label_RP_Curr_Preset_Title.Size = new System.Drawing.Size(55, 19);
            this.label_RP_Curr_Preset_Title.TabIndex = 8;
            this.label_RP_Curr_Preset_Title.Text = "Preset";
            // 
            // label_RP_Curr_Preset
            // 
            this.label_RP_Curr_Preset.AutoSize = true;
            this.label_RP_Curr_Preset.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_Curr_Preset.ForeColor = System.Drawing.Color.White;
            this.label_RP_Curr_Preset.Location = new System.Drawing.Point(13, 231);
            this.label_RP_Curr_Preset.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_Curr_Preset.Name = "label_RP_Curr_Preset";
            this.label_RP_Curr_Preset.Size = new System.Drawing.Size(63, 19);
            this.label_RP_Curr_Preset.TabIndex = 9;
            this.label_RP_Curr_Preset.Text = "Carotid";
            // 
            // label_RP_Freq_Title
            // 
            this.label_RP_Freq_Title.AutoSize = true;
            this.label_RP_Freq_Title.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_Freq_Title.ForeColor = System.Drawing.Color.Silver;
            this.label_RP_Freq_Title.Location = new System.Drawing.Point(13, 255);
            this.label_RP_Freq_Title.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_Freq_Title.Name = "label_RP_Freq_Title";
            this.label_RP_Freq_Title.Size = new System.Drawing.Size(42, 19);
            this.label_RP_Freq_Title.TabIndex = 10;
            this.label_RP_Freq_Title.Text = "Freq";
            // 
            // label_RP_Freq
            // 
            this.label_RP_Freq.AutoSize = true;
            this.label_RP_Freq.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_Freq.ForeColor = System.Drawing.Color.White;
            this.label_RP_Freq.Location = new System.Drawing.Point(13, 279);
            this.label_RP_Freq.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_Freq.Name = "label_RP_Freq";
            this.label_RP_Freq.Size = new System.Drawing.Size(40, 19);
            this.label_RP_Freq.TabIndex = 11;
            this.label_RP_Freq.Text = "12.5";
            // 
            // label_RP_MHz
            // 
            this.label_RP_MHz.AutoSize = true;
            this.label_RP_MHz.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_MHz.ForeColor = System.Drawing.Color.White;
            this.label_RP_MHz.Location = new System.Drawing.Point(13, 303);
            this.label_RP_MHz.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_MHz.Name = "label_RP_MHz";
            this.label_RP_MHz.Size = new System.Drawing.Size(43, 19);
            this.label_RP_MHz.TabIndex = 12;
            this.label_RP_MHz.Text = "MHz";
            // 
            // label_RP_MI_Title
            // 
            this.label_RP_MI_Title.AutoSize = true;
            this.label_RP_MI_Title.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_MI_Title.ForeColor = System.Drawing.Color.Silver;
            this.label_RP_MI_Title.Location = new System.Drawing.Point(13, 327);
            this.label_RP_MI_Title.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_MI_Title.Name = "label_RP_MI_Title";
            this.label_RP_MI_Title.Size = new System.Drawing.Size(29, 19);
            this.label_RP_MI_Title.TabIndex = 13;
            this.label_RP_MI_Title.Text = "MI";
            // 
            // label_RP_MI
            // 
            this.label_RP_MI.AutoSize = true;
            this.label_RP_MI.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_MI.ForeColor = System.Drawing.Color.White;
            this.label_RP_MI.Location = new System.Drawing.Point(13, 351);
            this.label_RP_MI.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_MI.Name = "label_RP_MI";
            this.label_RP_MI.Size = new System.Drawing.Size(40, 19);
            this.label_RP_MI.TabIndex = 14;
            this.label_RP_MI.Text = "0.54";
            // 
            // label_RP_TI_Title
            // 
            this.label_RP_TI_Title.AutoSize = true;
            this.label_RP_TI_Title.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_TI_Title.ForeColor = System.Drawing.Color.Silver;
            this.label_RP_TI_Title.Location = new System.Drawing.Point(13, 375);
            this.label_RP_TI_Title.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_TI_Title.Name = "label_RP_TI_Title";
            this.label_RP_TI_Title.Size = new System.Drawing.Size(23, 19);
            this.label_RP_TI_Title.TabIndex = 15;
            this.label_RP_TI_Title.Text = "TI";
            // 
            // label_RP_TI
            // 
            this.label_RP_TI.AutoSize = true;
            this.label_RP_TI.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_TI.ForeColor = System.Drawing.Color.White;
            this.label_RP_TI.Location = new System.Drawing.Point(13, 399);
            this.label_RP_TI.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_TI.Name = "label_RP_TI";
            this.label_RP_TI.Size = new System.Drawing.Size(40, 19);
            this.label_RP_TI.TabIndex = 16;
            this.label_RP_TI.Text = "0.56";
            // 
            // label_RP_Voltage_Title
            // 
            this.label_RP_Voltage_Title.AutoSize = true;
            this.label_RP_Voltage_Title.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_Voltage_Title.ForeColor = System.Drawing.Color.Silver;
            this.label_RP_Voltage_Title.Location = new System.Drawing.Point(13, 423);
            this.label_RP_Voltage_Title.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_Voltage_Title.Name = "label_RP_Voltage_Title";
            this.label_RP_Voltage_Title.Size = new System.Drawing.Size(66, 19);
            this.label_RP_Voltage_Title.TabIndex = 17;
            this.label_RP_Voltage_Title.Text = "Voltage";
            // 
            // label_RP_Voltage
            // 
            this.label_RP_Voltage.AutoSize = true;
            this.label_RP_Voltage.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_Voltage.ForeColor = System.Drawing.Color.White;
            this.label_RP_Voltage.Location = new System.Drawing.Point(13, 447);
            this.label_RP_Voltage.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_Voltage.Name = "label_RP_Voltage";
            this.label_RP_Voltage.Size = new System.Drawing.Size(44, 19);
            this.label_RP_Voltage.TabIndex = 18;
            this.label_RP_Voltage.Text = "High";
            // 
            // label_RP_GrayMap_Title
            // 
            this.label_RP_GrayMap_Title.AutoSize = true;
            this.label_RP_GrayMap_Title.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_GrayMap_Title.ForeColor = System.Drawing.Color.Silver;
            this.label_RP_GrayMap_Title.Location = new System.Drawing.Point(13, 471);
            this.label_RP_GrayMap_Title.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_GrayMap_Title.Name = "label_RP_GrayMap_Title";
            this.label_RP_GrayMap_Title.Size = new System.Drawing.Size(74, 19);
            this.label_RP_GrayMap_Title.TabIndex = 19;
            this.label_RP_GrayMap_Title.Text = "Graymap";
            // 
            // label_RP_GrayMap
            // 
            this.label_RP_GrayMap.AutoSize = true;
            this.label_RP_GrayMap.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_GrayMap.ForeColor = System.Drawing.Color.White;
            this.label_RP_GrayMap.Location = new System.Drawing.Point(13, 495);
            this.label_RP_GrayMap.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_GrayMap.Name = "label_RP_GrayMap";
            this.label_RP_GrayMap.Size = new System.Drawing.Size(27, 19);
            this.label_RP_GrayMap.TabIndex = 20;
            this.label_RP_GrayMap.Text = "14";
            // 
            // panel_zoom
            // 
            this.panel_zoom.BackColor = System.Drawing.Color.Transparent;
            this.panel_zoom.Controls.Add(this.pictureBox_zoom_in);
            this.panel_zoom.Controls.Add(this.pictureBox_zoom_out);
            this.panel_zoom.Controls.Add(this.trackBar_zoom);
            this.panel_zoom.Location = new System.Drawing.Point(13, 629);
            this.panel_zoom.Name = "panel_zoom";
            this.panel_zoom.Size = new System.Drawing.Size(144, 50);
            this.panel_zoom.TabIndex = 10;
            // 
            // trackBar_zoom
            // 
            this.trackBar_zoom.BackColor = System.Drawing.Color.Black;
            this.trackBar_zoom.Location = new System.Drawing.Point(-5, 5);
            this.trackBar_zoom.Maximum = 300;
            this.trackBar_zoom.Name = "trackBar_zoom";
            this.trackBar_zoom.Size = new System.Drawing.Size(110, 45);
            this.trackBar_zoom.TabIndex = 0;
            this.trackBar_zoom.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar_zoom.Scroll += new System.EventHandler(this.trackBar_zoom_Scroll);
            this.trackBar_zoom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trackBar_zoom_MouseDown);
            this.trackBar_zoom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_zoom_MouseUp);
            // 
            // label_RP_HR
            // 
            this.label_RP_HR.AutoSize = true;
            this.label_RP_HR.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_HR.ForeColor = System.Drawing.Color.Yellow;
            this.label_RP_HR.Location = new System.Drawing.Point(13, 799);
            this.label_RP_HR.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_HR.Name = "label_RP_HR";
            this.label_RP_HR.Size = new System.Drawing.Size(35, 19);
            this.label_RP_HR.TabIndex = 21;
            this.label_RP_HR.Text = "HR:";
            this.label_RP_HR.Visible = false;
            // 
            // label_RP_PSV
            // 
            this.label_RP_PSV.AutoSize = true;
            this.label_RP_PSV.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_PSV.ForeColor = System.Drawing.Color.White;
            this.label_RP_PSV.Location = new System.Drawing.Point(13, 823);
            this.label_RP_PSV.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_PSV.Name = "label_RP_PSV";
            this.label_RP_PSV.Size = new System.Drawing.Size(41, 19);
            this.label_RP_PSV.TabIndex = 22;
            this.label_RP_PSV.Text = "PSV:";
            this.label_RP_PSV.Visible = false;
            // 
            // label_RP_EDV
            // 
            this.label_RP_EDV.AutoSize = true;
            this.label_RP_EDV.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_EDV.ForeColor = System.Drawing.Color.White;
            this.label_RP_EDV.Location = new System.Drawing.Point(13, 847);
            this.label_RP_EDV.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_EDV.Name = "label_RP_EDV";
            this.label_RP_EDV.Size = new System.Drawing.Size(43, 19);
            this.label_RP_EDV.TabIndex = 23;
            this.label_RP_EDV.Text = "EDV:";
            this.label_RP_EDV.Visible = false;
            // 
            // label_RP_PI
            // 
            this.label_RP_PI.AutoSize = true;
            this.label_RP_PI.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_PI.ForeColor = System.Drawing.Color.White;
            this.label_RP_PI.Location = new System.Drawing.Point(13, 871);
            this.label_RP_PI.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_PI.Name = "label_RP_PI";
            this.label_RP_PI.Size = new System.Drawing.Size(27, 19);
            this.label_RP_PI.TabIndex = 24;
            this.label_RP_PI.Text = "PI:";
            this.label_RP_PI.Visible = false;
            // 
            // label_RP_RI
            // 
            this.label_RP_RI.AutoSize = true;
            this.label_RP_RI.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_RI.ForeColor = System.Drawing.Color.White;
            this.label_RP_RI.Location = new System.Drawing.Point(13, 895);
            this.label_RP_RI.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_RI.Name = "label_RP_RI";
            this.label_RP_RI.Size = new System.Drawing.Size(28, 19);
            this.label_RP_RI.TabIndex = 25;
            this.label_RP_RI.Text = "RI:";
            this.label_RP_RI.Visible = false;
            // 
            // label_RP_VTI
            // 
            this.label_RP_VTI.AutoSize = true;
            this.label_RP_VTI.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_VTI.ForeColor = System.Drawing.Color.LimeGreen;
            this.label_RP_VTI.Location = new System.Drawing.Point(13, 919);
            this.label_RP_VTI.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_VTI.Name = "label_RP_VTI";
            this.label_RP_VTI.Size = new System.Drawing.Size(37, 19);
            this.label_RP_VTI.TabIndex = 26;
            this.label_RP_VTI.Text = "VTI:";
            this.label_RP_VTI.Visible = false;
            // 
            // label_RP_TAV_MAX
            // 
            this.label_RP_TAV_MAX.AutoSize = true;
            this.label_RP_TAV_MAX.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_TAV_MAX.ForeColor = System.Drawing.Color.LimeGreen;
            this.label_RP_TAV_MAX.Location = new System.Drawing.Point(13, 943);
            this.label_RP_TAV_MAX.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_TAV_MAX.Name = "label_RP_TAV_MAX";
            this.label_RP_TAV_MAX.Size = new System.Drawing.Size(78, 19);
            this.label_RP_TAV_MAX.TabIndex = 27;
            this.label_RP_TAV_MAX.Text = "TAV Max:";
            this.label_RP_TAV_MAX.Visible = false;
            // 
            // label_RP_SB
            // 
            this.label_RP_SB.AutoSize = true;
            this.label_RP_SB.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_SB.ForeColor = System.Drawing.Color.LimeGreen;
            this.label_RP_SB.Location = new System.Drawing.Point(13, 967);
            this.label_RP_SB.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_SB.Name = "label_RP_SB";
            this.label_RP_SB.Size = new System.Drawing.Size(39, 19);
            this.label_RP_SB.TabIndex = 28;
            this.label_RP_SB.Text = "S/B:";
            this.label_RP_SB.Visible = false;
            // 
            // label_RP_SD
            // 
            this.label_RP_SD.AutoSize = true;
            this.label_RP_SD.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_SD.ForeColor = System.Drawing.Color.LimeGreen;
            this.label_RP_SD.Location = new System.Drawing.Point(13, 991);
            this.label_RP_SD.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_SD.Name = "label_RP_SD";
            this.label_RP_SD.Size = new System.Drawing.Size(34, 19);
            this.label_RP_SD.TabIndex = 29;
            this.label_RP_SD.Text = "SD:";
            this.label_RP_SD.Visible = false;
            // 
            // label_RP_ACCL
            // 
            this.label_RP_ACCL.AutoSize = true;
            this.label_RP_ACCL.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_ACCL.ForeColor = System.Drawing.Color.LimeGreen;
            this.label_RP_ACCL.Location = new System.Drawing.Point(13, 1015);
            this.label_RP_ACCL.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_ACCL.Name = "label_RP_ACCL";
            this.label_RP_ACCL.Size = new System.Drawing.Size(52, 19);
            this.label_RP_ACCL.TabIndex = 30;
            this.label_RP_ACCL.Text = "ACCL:";
            this.label_RP_ACCL.Visible = false;
            // 
            // label_RP_ACCT
            // 
            this.label_RP_ACCT.AutoSize = true;
            this.label_RP_ACCT.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_ACCT.ForeColor = System.Drawing.Color.LimeGreen;
            this.label_RP_ACCT.Location = new System.Drawing.Point(13, 1039);
            this.label_RP_ACCT.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_ACCT.Name = "label_RP_ACCT";
            this.label_RP_ACCT.Size = new System.Drawing.Size(53, 19);
            this.label_RP_ACCT.TabIndex = 31;
            this.label_RP_ACCT.Text = "ACCT:";
            this.label_RP_ACCT.Visible = false;
            // 
            // label_RP_VFM
            // 
            this.label_RP_VFM.AutoSize = true;
            this.label_RP_VFM.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_VFM.ForeColor = System.Drawing.Color.LimeGreen;
            this.label_RP_VFM.Location = new System.Drawing.Point(13, 1063);
            this.label_RP_VFM.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_VFM.Name = "label_RP_VFM";
            this.label_RP_VFM.Size = new System.Drawing.Size(46, 19);
            this.label_RP_VFM.TabIndex = 32;
            this.label_RP_VFM.Text = "VFM:";
            this.label_RP_VFM.Visible = false;
            // 
            // label_RP_VFM_Max
            // 
            this.label_RP_VFM_Max.AutoSize = true;
            this.label_RP_VFM_Max.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_VFM_Max.ForeColor = System.Drawing.Color.Yellow;
            this.label_RP_VFM_Max.Location = new System.Drawing.Point(13, 1087);
            this.label_RP_VFM_Max.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_VFM_Max.Name = "label_RP_VFM_Max";
            this.label_RP_VFM_Max.Size = new System.Drawing.Size(81, 19);
            this.label_RP_VFM_Max.TabIndex = 33;
            this.label_RP_VFM_Max.Text = "VFM Max:";
            this.label_RP_VFM_Max.Visible = false;
            // 
            // label_RP_Diam
            // 
            this.label_RP_Diam.AutoSize = true;
            this.label_RP_Diam.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_Diam.ForeColor = System.Drawing.Color.LimeGreen;
            this.label_RP_Diam.Location = new System.Drawing.Point(13, 1111);
            this.label_RP_Diam.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_Diam.Name = "label_RP_Diam";
            this.label_RP_Diam.Size = new System.Drawing.Size(47, 19);
            this.label_RP_Diam.TabIndex = 34;
            this.label_RP_Diam.Text = "Diam";
            this.label_RP_Diam.Visible = false;
            // 
            // label_RP_blank
            // 
            this.label_RP_blank.AutoSize = true;
            this.label_RP_blank.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_blank.ForeColor = System.Drawing.Color.White;
            this.label_RP_blank.Location = new System.Drawing.Point(13, 1135);
            this.label_RP_blank.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_blank.Name = "label_RP_blank";
            this.label_RP_blank.Size = new System.Drawing.Size(0, 19);
            this.label_RP_blank.TabIndex = 35;
            // 
            // label_RP_blank2
            // 
            this.label_RP_blank2.AutoSize = true;
            this.label_RP_blank2.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.label_RP_blank2.ForeColor = System.Drawing.Color.White;
            this.label_RP_blank2.Location = new System.Drawing.Point(13, 1159);
            this.label_RP_blank2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.label_RP_blank2.Name = "label_RP_blank2";
            this.label_RP_blank2.Size = new System.Drawing.Size(0, 19);
            this.label_RP_blank2.TabIndex = 36;
            // 
            // timer_Delay
            // 
            this.timer_Delay.Interval = 500;
            this.timer_Delay.Tick += new System.EventHandler(this.timer_Delay_Tick);
            // 
            // comboBox_depth
            // 
            this.comboBox_depth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBox_depth.BackColor = System.Drawing.Color.Black;
            this.comboBox_depth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBox_depth.Font = new System.Drawing.Font("微軟正黑體", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.comboBox_depth.ForeColor = System.Drawing.Color.White;
            this.comboBox_depth.FormattingEnabled = true;
            this.comboBox_depth.Location = new System.Drawing.Point(286, 781);
            this.comboBox_depth.Name = "comboBox_depth";
            this.comboBox_depth.Size = new System.Drawing.Size(57, 27);
            this.comboBox_depth.TabIndex = 10;
            this.comboBox_depth.Text = "18.9";
            this.comboBox_depth.Visible = false;
            this.comboBox_depth.SelectedIndexChanged += new System.EventHandler(this.comboBox_depth_SelectedIndexChanged);
            // 
            // timer_loop_1s
            // 
            this.timer_loop_1s.Interval = 1000;
            this.timer_loop_1s.Tick += new System.EventHandler(this.timer_loop_1s_Tick);
            // 
            // timer_PW_Measure
            // 
            this.timer_PW_Measure.Interval = 500;
            this.timer_PW_Measure.Tick += new System.EventHandler(this.timer_PW_Measure_Tick);
            // 
            // timer_eng_mode
            // 
            this.timer_eng_mode.Interval = 3000;
            this.timer_eng_mode.Tick += new System.EventHandler(this.timer_eng_mode_Tick);
            // 
            // timer_toast
            // 
            this.timer_toast.Interval = 10;
            this.timer_toast.Tick += new System.EventHandler(this.timer_toast_Tick);
            // 
            // timer_Delay_no_close
            // 
            this.timer_Delay_no_close.Interval = 500;
            this.timer_Delay_no_close.Tick += new System.EventHandler(this.timer_Delay_no_close_Tick);
            // 
            // timer_Gsensor_freeze
            // 
            this.timer_Gsensor_freeze.Interval = 500;
            this.timer_Gsensor_freeze.Tick += new System.EventHandler(this.timer_Gsensor_freeze_Tick);
            // 
            // timer_hook_mouse
            // 
            this.timer_hook_mouse.Interval = 10000;
            this.timer_hook_mouse.Tick += new System.EventHandler(this.timer_hook_mouse_Tick);
            // 
            // timer_fps
            // 
            this.timer_fps.Interval = 1000;
            this.timer_fps.Tick += new System.EventHandler(this.timer_fps_Tick);
            // 
            // timer_toast_live
            // 
            this.timer_toast_live.Interval = 10;
            this.timer_toast_live.Tick += new System.EventHandler(this.timer_toast_live_Tick);
            // 
            // timer_inference
            // 
            this.timer_inference.Interval = 1;
            this.timer_inference.Tick += new System.EventHandler(this.timer_inference_Tick);
            // 
            // toastLabel
            // 
            this.toastLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.toastLabel.CornerRadius = 15;
            this.toastLabel.Font = new System.Drawing.Font("微軟正黑體", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.toastLabel.ForeColor = System.Drawing.Color.White;
            this.toastLabel.Location = new System.Drawing.Point(530, 775);
            this.toastLabel.Name = "toastLabel";
            this.toastLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.toastLabel.Size = new System.Drawing.Size(500, 35);
            this.toastLabel.TabIndex = 11;
            this.toastLabel.Text = "Switched to B mode";
            this.toastLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toastLabel.Visible = false;
            // 
            // pictureBox_loading
            // 
            this.pictureBox_loading.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_loading.Image = global::Probe_API.Properties.Resources.Spin_loading_OK5;
            this.pictureBox_loading.Location = new System.Drawing.Point(702, 428);
            this.pictureBox_loading.Name = "pictureBox_loading";
            this.pictureBox_loading.Size = new System.Drawing.Size(50, 50);
            this.pictureBox_loading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_loading.TabIndex = 9;
            this.pictureBox_loading.TabStop = false;
            // 
            // pictureBox_split_screen
            // 
            this.pictureBox_split_screen.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_split_screen.BackgroundImage")));
            this.pictureBox_split_screen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox_split_screen.Location = new System.Drawing.Point(13, 517);
            this.pictureBox_split_screen.Name = "pictureBox_split_screen";
            this.pictureBox_split_screen.Size = new System.Drawing.Size(50, 50);
            this.pictureBox_split_screen.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_split_screen.TabIndex = 11;
            this.pictureBox_split_screen.TabStop = false;
            this.pictureBox_split_screen.Visible = false;
            this.pictureBox_split_screen.Click += new System.EventHandler(this.pictureBox_split_screen_Click);
            // 
            // pictureBox_CenterLine
            // 
            this.pictureBox_CenterLine.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_CenterLine.BackgroundImage")));
            this.pictureBox_CenterLine.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox_CenterLine.Location = new System.Drawing.Point(13, 573);
            this.pictureBox_CenterLine.Name = "pictureBox_CenterLine";
            this.pictureBox_CenterLine.Size = new System.Drawing.Size(50, 50);
            this.pictureBox_CenterLine.TabIndex = 11;
            this.pictureBox_CenterLine.TabStop = false;
            this.pictureBox_CenterLine.Click += new System.EventHandler(this.pictureBox_CenterLine_Click);
            // 
            // pictureBox_zoom_in
            // 
            this.pictureBox_zoom_in.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_zoom_in.BackgroundImage")));
            this.pictureBox_zoom_in.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox_zoom_in.Location = new System.Drawing.Point(76, 32);
            this.pictureBox_zoom_in.Name = "pictureBox_zoom_in";
            this.pictureBox_zoom_in.Size = new System.Drawing.Size(15, 15);
            this.pictureBox_zoom_in.TabIndex = 2;
            this.pictureBox_zoom_in.TabStop = false;
            // 
            // pictureBox_zoom_out
            // 
            this.pictureBox_zoom_out.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_zoom_out.BackgroundImage")));
            this.pictureBox_zoom_out.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox_zoom_out.Location = new System.Drawing.Point(15, 30);
            this.pictureBox_zoom_out.Name = "pictureBox_zoom_out";
            this.pictureBox_zoom_out.Size = new System.Drawing.Size(15, 15);
            this.pictureBox_zoom_out.TabIndex = 1;
            this.pictureBox_zoom_out.TabStop = false;
            // 
            // pictureBox_screenShot
            // 
            this.pictureBox_screenShot.BackgroundImage = global::Probe_API.Properties.Resources.btn_screenshot;
            this.pictureBox_screenShot.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox_screenShot.Location = new System.Drawing.Point(13, 685);
            this.pictureBox_screenShot.Name = "pictureBox_screenShot";
            this.pictureBox_screenShot.Size = new System.Drawing.Size(50, 50);
            this.pictureBox_screenShot.TabIndex = 37;
            this.pictureBox_screenShot.TabStop = false;
            this.pictureBox_screenShot.Click += new System.EventHandler(this.pictureBox_screenShot_Click);
            // 
            // pictureBox_bladder_meas
            // 
            this.pictureBox_bladder_meas.BackgroundImage = global::Probe_API.Properties.Resources.btn_screenshotForBladder1_0;
            this.pictureBox_bladder_meas.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox_bladder_meas.Location = new System.Drawing.Point(13, 741);
            this.pictureBox_bladder_meas.Name = "pictureBox_bladder_meas";
            this.pictureBox_bladder_meas.Size = new System.Drawing.Size(50, 50);
            this.pictureBox_bladder_meas.TabIndex = 38;
            this.pictureBox_bladder_meas.TabStop = false;
            this.pictureBox_bladder_meas.Click += new System.EventHandler(this.pictureBox_bladder_meas_Click);
            // 
            // pictureBox_Temperature
            // 
            this.pictureBox_Temperature.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox_Temperature.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_Temperature.BackgroundImage")));
            this.pictureBox_Temperature.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox_Temperature.Location = new System.Drawing.Point(905, 17);
            this.pictureBox_Temperature.Name = "pictureBox_Temperature";
            this.pictureBox_Temperature.Size = new System.Drawing.Size(55, 55);
            this.pictureBox_Temperature.TabIndex = 0;
            this.pictureBox_Temperature.TabStop = false;
            // 
            // pictureBox_WiFi
            // 
            this.pictureBox_WiFi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox_WiFi.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_WiFi.BackgroundImage")));
            this.pictureBox_WiFi.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox_WiFi.Location = new System.Drawing.Point(966, 17);
            this.pictureBox_WiFi.Name = "pictureBox_WiFi";
            this.pictureBox_WiFi.Size = new System.Drawing.Size(55, 55);
            this.pictureBox_WiFi.TabIndex = 1;
            this.pictureBox_WiFi.TabStop = false;
            // 
            // pictureBox_Battery
            // 
            this.pictureBox_Battery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox_Battery.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_Battery.BackgroundImage")));
            this.pictureBox_Battery.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox_Battery.Location = new System.Drawing.Point(1027, 17);
            this.pictureBox_Battery.Name = "pictureBox_Battery";
            this.pictureBox_Battery.Size = new System.Drawing.Size(55, 55);
            this.pictureBox_Battery.TabIndex = 2;
            this.pictureBox_Battery.TabStop = false;
            // 
            // pictureBox_Green_Line
            // 
            this.pictureBox_Green_Line.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(172)))), ((int)(((byte)(0)))));
            this.pictureBox_Green_Line.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pictureBox_Green_Line.Location = new System.Drawing.Point(0, 84);
            this.pictureBox_Green_Line.Name = "pictureBox_Green_Line";
            this.pictureBox_Green_Line.Size = new System.Drawing.Size(1444, 2);
            this.pictureBox_Green_Line.TabIndex = 2;
            this.pictureBox_Green_Line.TabStop = false;
            // 
            // pictureBox_icon_menu
            // 
            this.pictureBox_icon_menu.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_icon_menu.Image")));
            this.pictureBox_icon_menu.Location = new System.Drawing.Point(12, 12);
            this.pictureBox_icon_menu.Name = "pictureBox_icon_menu";
            this.pictureBox_icon_menu.Size = new System.Drawing.Size(60, 60);
            this.pictureBox_icon_menu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_icon_menu.TabIndex = 0;
            this.pictureBox_icon_menu.TabStop = false;
            this.pictureBox_icon_menu.Click += new System.EventHandler(this.pictureBox_icon_menu_Click);
            // 
            // MainActivity2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(1444, 845);
            this.Controls.Add(this.toastLabel);
            this.Controls.Add(this.pictureBox_loading);
            this.Controls.Add(this.comboBox_depth);
            this.Controls.Add(this.flowLayoutPanel_Right_Panel);
            this.Controls.Add(this.flowLayoutPanel_Controls);
            this.Controls.Add(this.panel_Modes);
            this.Controls.Add(this.panel_top_bar);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("微軟正黑體", 30F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(136)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(12);
            this.Name = "MainActivity2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PELRAVIO";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainActivity2_FormClosed);
            this.Load += new System.EventHandler(this.MainActivity2_Load);
            this.ResizeBegin += new System.EventHandler(this.MainActivity2_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.MainActivity2_ResizeEnd);
            this.Resize += new System.EventHandler(this.MainActivity2_Resize);
            this.panel_top_bar.ResumeLayout(false);
            this.panel_top_bar.PerformLayout();
            this.panel_Modes.ResumeLayout(false);
            this.flowLayoutPanel_Controls.ResumeLayout(false);
            this.flowLayoutPanel_Right_Panel.ResumeLayout(false);
            this.flowLayoutPanel_Right_Panel.PerformLayout();
            this.panel_zoom.ResumeLayout(false);
            this.panel_zoom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_zoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_loading)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_split_screen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_CenterLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_zoom_in)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_zoom_out)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_screenShot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_bladder_meas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Temperature)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_WiFi)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Battery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Green_Line)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_icon_menu)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
