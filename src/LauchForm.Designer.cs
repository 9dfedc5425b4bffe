namespace Ixdaren.War
{
    partial class LauchForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要，
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_rbtnOpB = new System.Windows.Forms.RadioButton();
            this.m_rbtnOpA = new System.Windows.Forms.RadioButton();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.m_editName = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ipAddress = new System.Windows.Forms.ComboBox();
            this.m_rbtnFullScreen = new System.Windows.Forms.RadioButton();
            this.m_rbtnWindow = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_rbtnOpB);
            this.groupBox1.Controls.Add(this.m_rbtnOpA);
            this.groupBox1.Location = new System.Drawing.Point(12, 37);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(387, 72);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "操作方式";
            // 
            // m_rbtnOpB
            // 
            this.m_rbtnOpB.AutoSize = true;
            this.m_rbtnOpB.Location = new System.Drawing.Point(16, 43);
            this.m_rbtnOpB.Name = "m_rbtnOpB";
            this.m_rbtnOpB.Size = new System.Drawing.Size(347, 16);
            this.m_rbtnOpB.TabIndex = 1;
            this.m_rbtnOpB.Text = "方式B [↑]:上、[←]:左、[↓]:下、[→]:右、[SPACE]:蛋蛋";
            this.m_rbtnOpB.UseVisualStyleBackColor = true;
            // 
            // m_rbtnOpA
            // 
            this.m_rbtnOpA.AutoSize = true;
            this.m_rbtnOpA.Checked = true;
            this.m_rbtnOpA.Location = new System.Drawing.Point(16, 21);
            this.m_rbtnOpA.Name = "m_rbtnOpA";
            this.m_rbtnOpA.Size = new System.Drawing.Size(323, 16);
            this.m_rbtnOpA.TabIndex = 0;
            this.m_rbtnOpA.TabStop = true;
            this.m_rbtnOpA.Text = "方式A [W]:上、[A]:左、[S]:下、[D]:右、[SPACE]:蛋蛋";
            this.m_rbtnOpA.UseVisualStyleBackColor = true;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(161, 169);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(75, 23);
            this.m_btnOK.TabIndex = 2;
            this.m_btnOK.Text = "确定";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 13);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 3;
            this.label3.Text = "昵称:";
            // 
            // m_editName
            // 
            this.m_editName.Location = new System.Drawing.Point(53, 10);
            this.m_editName.MaxLength = 5;
            this.m_editName.Name = "m_editName";
            this.m_editName.Size = new System.Drawing.Size(346, 21);
            this.m_editName.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.ipAddress);
            this.groupBox2.Controls.Add(this.m_rbtnFullScreen);
            this.groupBox2.Controls.Add(this.m_rbtnWindow);
            this.groupBox2.Location = new System.Drawing.Point(12, 116);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(387, 47);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "运行模式";
            // 
            // ipAddress
            // 
            this.ipAddress.FormattingEnabled = true;
            this.ipAddress.Location = new System.Drawing.Point(242, 16);
            this.ipAddress.Name = "ipAddress";
            this.ipAddress.Size = new System.Drawing.Size(121, 20);
            this.ipAddress.TabIndex = 2;
            // 
            // m_rbtnFullScreen
            // 
            this.m_rbtnFullScreen.AutoSize = true;
            this.m_rbtnFullScreen.Location = new System.Drawing.Point(93, 20);
            this.m_rbtnFullScreen.Name = "m_rbtnFullScreen";
            this.m_rbtnFullScreen.Size = new System.Drawing.Size(71, 16);
            this.m_rbtnFullScreen.TabIndex = 1;
            this.m_rbtnFullScreen.TabStop = true;
            this.m_rbtnFullScreen.Text = "全屏模式";
            this.m_rbtnFullScreen.UseVisualStyleBackColor = true;
            // 
            // m_rbtnWindow
            // 
            this.m_rbtnWindow.AutoSize = true;
            this.m_rbtnWindow.Location = new System.Drawing.Point(16, 20);
            this.m_rbtnWindow.Name = "m_rbtnWindow";
            this.m_rbtnWindow.Size = new System.Drawing.Size(71, 16);
            this.m_rbtnWindow.TabIndex = 0;
            this.m_rbtnWindow.TabStop = true;
            this.m_rbtnWindow.Text = "窗口模式";
            this.m_rbtnWindow.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(201, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "ip:";
            // 
            // LauchForm
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(411, 208);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.m_editName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LauchForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "设置";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton m_rbtnOpB;
        private System.Windows.Forms.RadioButton m_rbtnOpA;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox m_editName;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton m_rbtnFullScreen;
        private System.Windows.Forms.RadioButton m_rbtnWindow;
        private System.Windows.Forms.ComboBox ipAddress;
        private System.Windows.Forms.Label label1;
    }
}
