using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Diagnostics;

namespace ImageCompare2
{
    public class aboutForm : Form
    {
        private Label aboutLabel;
        private LinkLabel webpageLink;
        private LinkLabel emailLink;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.ComponentModel.Container components; 
        /// <summary>
        /// The constructor sets this to true; the first Shown event clears it, so the timed close
        /// runs only while it is true.
        /// </summary>
        public bool first;

        public void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(aboutForm));
            this.aboutLabel = new System.Windows.Forms.Label();
            this.webpageLink = new System.Windows.Forms.LinkLabel();
            this.emailLink = new System.Windows.Forms.LinkLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // aboutLabel
            // 
            this.aboutLabel.AutoSize = true;
            this.aboutLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.aboutLabel.Location = new System.Drawing.Point(82, 12);
            this.aboutLabel.Name = "aboutLabel";
            this.aboutLabel.Size = new System.Drawing.Size(173, 60);
            this.aboutLabel.TabIndex = 0;
            this.aboutLabel.Text = "Image Compare 2 V1.0\r\nCopyright 2010\r\nSam Sample";
            // 
            // webpageLink
            // 
            this.webpageLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.webpageLink.AutoSize = true;
            this.webpageLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.webpageLink.Location = new System.Drawing.Point(9, 104);
            this.webpageLink.Name = "webpageLink";
            this.webpageLink.Size = new System.Drawing.Size(113, 16);
            this.webpageLink.TabIndex = 1;
            this.webpageLink.TabStop = true;
            this.webpageLink.Text = "sample-site.example";
            this.webpageLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.webpageLink_LinkClicked);
            // 
            // emailLink
            // 
            this.emailLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.emailLink.AutoSize = true;
            this.emailLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.emailLink.Location = new System.Drawing.Point(142, 104);
            this.emailLink.Name = "emailLink";
            this.emailLink.Size = new System.Drawing.Size(116, 16);
            this.emailLink.TabIndex = 2;
            this.emailLink.TabStop = true;
            this.emailLink.Text = "contact@sample-site.example";
            this.emailLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.emailLink_LinkClicked);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // aboutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(260, 129);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.emailLink);
            this.Controls.Add(this.webpageLink);
            this.Controls.Add(this.aboutLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "aboutForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Image Compare 2";
            this.Shown += new System.EventHandler(this.aboutForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public aboutForm()
        {
            string appName, version, copyright, company;
            // Becomes true only after every step below succeeds; the finally block reads it to
            // dispose a partly built form.
            bool flag = false;
            try
            {
                first = true;
                InitializeComponent();
                Assembly assembly = Assembly.GetExecutingAssembly();
                appName = assembly.GetName().Name;
                version = String.Format("V{0}.{1}", assembly.GetName().Version.Major, assembly.GetName().Version.Minor);
                copyright = ((AssemblyCopyrightAttribute)assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright;
                company = ((AssemblyCompanyAttribute)assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false)[0]).Company;
                // Overwrites the text set in InitializeComponent, so the label always shows the
                // assembly's values.
                aboutLabel.Text = appName + " " + version + "\n" + copyright + "\n" + company;
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        private void aboutForm_Shown(object sender, EventArgs e)
        {
            Stopwatch sw;

            if (first)
            {
                first = false;
                // Processing pending messages before timing starts lets the form paint before the
                // wait begins.
                Application.DoEvents();
                sw = new Stopwatch();
                sw.Start();
                // A busy wait that keeps pumping messages, so the form redraws and the links stay
                // clickable during the three seconds.
                while (sw.ElapsedMilliseconds < 3000)
                {
                    Application.DoEvents();
                }
                Close();
            }
        }

        private void webpageLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The target is built from whatever the label shows, so changing the label text
            // changes where the link goes.
            Process.Start(new ProcessStartInfo("http://" + webpageLink.Text));
        }

        private void emailLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(new ProcessStartInfo("mailto:" + emailLink.Text));
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the components is wrapped in try/finally so the base form is released even
            // if that step throws.
            if (disposing)
            {
                try
                {
                    DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        void DisposeComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

    }
}
