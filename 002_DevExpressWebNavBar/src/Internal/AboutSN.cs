using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;
using System.Resources;

using System.Drawing.Drawing2D;

namespace DevExpress.Web.NavBar.Internal {
	public class AboutSN: System.Windows.Forms.Form {
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.LinkLabel linkLabel2;
		private System.Windows.Forms.Label label5;
		private Color[] colors = new Color[] {
											 Color.White,
											 Color.DeepSkyBlue,
											 Color.FromArgb(213, 236, 255),
											 Color.FromArgb(170, 214, 253)										 
		};
		private Image backgroundImage;
		private string text;
		private string demo = "Unregistered evaluation copy";
		private Font font1, font2;
		private int fontSize = 12;
		private System.Windows.Forms.PictureBox pictureBox1;
		private Brush backBrush, buttonBrush;
		private SolidBrush textBrush = new SolidBrush(Color.FromArgb(167, 19, 2));
		private bool IsDemo, IsFree;
		public static void Show(string title, Type t) {
			// Passing "free" as the serial selects the mode with no serial field and no evaluation
			// banner.
			AboutSN about = new AboutSN(title + " " + GetVersion(t), "free");
			about.ShowDialog();
		}
		public static void Show(string title, Type t, ProductKind kind, ProductInfoStage stage) {
			string prodInfo = "Unknown";
			prodInfo = Utility.Get(kind, stage);
			Show(title, prodInfo, t);
		}
		private static void Show(string title, string sn, Type t) {
			AboutSN about = new AboutSN(title + " " + GetVersion(t), sn);
			about.ShowDialog();
		}
		/// <summary>
		/// Example: for "Lib, Version=a.b, Culture=neutral" it takes the text after "Version=" up
		/// to the next ", ", giving "a.b"; without "Version=" it returns an empty string.
		/// </summary>
		private static string GetVersion(Type t) {
			string version = "";
			string tmp = t.Assembly.ToString();
			if(tmp.IndexOf("Version=") != -1) {
				tmp = tmp.Substring(tmp.IndexOf("Version=") + 8);
				if(tmp.IndexOf(", ") != -1) tmp = tmp.Substring(0, tmp.IndexOf(", "));
				version = tmp;
			}
			return version;
		}
		public AboutSN(string productInfo, string sn): this(productInfo, sn, DateTime.Now.Year) {
		}
		public AboutSN(string productInfo, string sn, int year) {
			InitializeComponent();
			this.text = productInfo;
			this.textBox1.Text = sn;
			IsDemo = sn == null || sn == "";
			IsFree = sn == "free";
			// The serial box and its "s/n:" label show only for a real serial; in evaluation mode
			// Paint draws the banner over that row instead.
			this.textBox1.Visible = this.label1.Visible = !IsDemo && !IsFree;
			this.textBox1.BackColor = colors[2];
			if(year < 2002) year = 2002;
			this.label5.Text = "Copyright  2000-" + year.ToString() + " Contoso Controls Ltd. ALL RIGHTS RESERVED.";
			try {
				// A missing or unreadable logo resource is ignored and leaves backgroundImage
				// null.
				backgroundImage = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.Web.NavBar.logo.gif"));
			} catch {}
			// Brushes are created lazily in Paint from the control bounds at that time.
			backBrush = buttonBrush = null;
			// OK closes the dialog on both Enter and Esc.
			this.AcceptButton = btnOk;
			this.CancelButton = btnOk;
			btnOk.ForeColor = Color.FromArgb(26, 39, 99);
			try {
				// Font failures are swallowed; if font1 stays null, Paint skips all text.
				label3.Font = label4.Font = linkLabel1.Font = linkLabel2.Font = new Font("Microsoft Sans Serif", 8);
				btnOk.Font = new Font("Arial", 9, FontStyle.Bold);
				font1 = CreateTitleFont(fontSize);
				font2 = new Font("Times New Roman", 11, FontStyle.Bold);
				label5.Font = new Font("Arial", 7, FontStyle.Bold);
			} catch {}
			pictureBox1.Location = new Point(5, 5);
			// The picture box is sized to its image, which comes from the form's resource file.
			pictureBox1.Size = pictureBox1.Image.Size;
		}
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null ) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutSN));
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.linkLabel2 = new System.Windows.Forms.LinkLabel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// textBox1
			this.textBox1.Location = new System.Drawing.Point(184, 36);
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(220, 20);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "";
			this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// label1
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(156, 36);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(24, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "s/n:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// label2
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label2.Location = new System.Drawing.Point(8, 104);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(396, 2);
			this.label2.TabIndex = 2;
			// btnOk
			this.btnOk.BackColor = System.Drawing.Color.Transparent;
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnOk.Location = new System.Drawing.Point(316, 124);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(87, 27);
			this.btnOk.TabIndex = 3;
			this.btnOk.Text = "&Ok";
			// label3
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Location = new System.Drawing.Point(156, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(244, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Visit us online at: ";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// label4
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Location = new System.Drawing.Point(8, 112);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(308, 40);
			this.label4.TabIndex = 5;
			this.label4.Text = "If you have any questions regarding this product use, please feel free to contact" +
				" us at:";
			// label5
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.Location = new System.Drawing.Point(8, 84);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(396, 16);
			this.label5.TabIndex = 8;
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// linkLabel1
			this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
			this.linkLabel1.Location = new System.Drawing.Point(260, 60);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(144, 20);
			this.linkLabel1.TabIndex = 1;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "www.componentvendor.example";
			this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			this.linkLabel1.MouseEnter += new System.EventHandler(this.linkLabel_MouseEnter);
			this.linkLabel1.MouseLeave += new System.EventHandler(this.linkLabel_MouseLeave);
			// linkLabel2
			this.linkLabel2.BackColor = System.Drawing.Color.Transparent;
			this.linkLabel2.Location = new System.Drawing.Point(128, 132);
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.Size = new System.Drawing.Size(196, 20);
			this.linkLabel2.TabIndex = 2;
			this.linkLabel2.TabStop = true;
			this.linkLabel2.Text = "support@componentvendor.example";
			this.linkLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
			this.linkLabel2.MouseEnter += new System.EventHandler(this.linkLabel_MouseEnter);
			this.linkLabel2.MouseLeave += new System.EventHandler(this.linkLabel_MouseLeave);
			// pictureBox1
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 4);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(68, 32);
			this.pictureBox1.TabIndex = 6;
			this.pictureBox1.TabStop = false;
			// AboutSN
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 158);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label2,
																		  this.label5,
																		  this.linkLabel1,
																		  this.btnOk,
																		  this.linkLabel2,
																		  this.label4,
																		  this.label3,
																		  this.textBox1,
																		  this.label1,
																		  this.pictureBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutSN";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About";
			this.TopMost = true;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmAboutSN_Paint);
			this.ResumeLayout(false);

		}
		private Font CreateTitleFont(int fontSize) {
			return new Font("Arial", fontSize, FontStyle.Bold);
		}
		private void frmAboutSN_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			int left = label1.Left;
			int w = label1.Width + textBox1.Width;
			if(buttonBrush == null) buttonBrush = new LinearGradientBrush(btnOk.Bounds, colors[0], colors[1], 90);
			if(backBrush == null) backBrush = new LinearGradientBrush(this.ClientRectangle, colors[3], colors[0], 90);
			// Layers are drawn in order background, logo, button fill, then text, so later layers
			// cover earlier ones.
			e.Graphics.FillRectangle(backBrush, this.ClientRectangle);
			e.Graphics.DrawImageUnscaled(backgroundImage, 5, 5);
			e.Graphics.FillRectangle(buttonBrush, btnOk.Bounds);
			if(font1 == null) return;
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.FormatFlags |= StringFormatFlags.NoWrap;
			sf.Trimming = StringTrimming.EllipsisCharacter;
			// The title shrinks one point at a time until it fits the combined width of label1 and
			// textBox1 (24 + 220 = 244 px with the designer sizes) or reaches 8 points. fontSize
			// and font1 keep the smaller size for later paints.
			while(e.Graphics.MeasureString(text, font1).Width > w && fontSize > 8) 
				font1 = CreateTitleFont(fontSize = fontSize - 1);

			// A white copy offset one pixel right and down, drawn first, gives the colored title a
			// shadow.
			e.Graphics.DrawString(text, font1, Brushes.White, new Rectangle(left + 1, 11, w + 1, 41), sf);
			e.Graphics.DrawString(text, font1, textBrush, new Rectangle(left, 10, w, 40), sf);
			// The banner fills label1's row, which is hidden in this mode, and is framed in black.
			if(IsDemo && !IsFree) {
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(demo, font2, textBrush, new Rectangle(left, label1.Top, w, label1.Height), sf);
				e.Graphics.DrawRectangle(Pens.Black, left, label1.Top, w, label1.Height);
			}
		}
		private void linkLabel_MouseEnter(object sender, System.EventArgs e) {
			LinkLabel llb = sender as LinkLabel;
			// Hovering lightens the link colour and bolds it; MouseLeave restores both.
			llb.LinkColor = Color.FromArgb(100, 100, 255);
			try {
				llb.Font = new Font("Microsoft Sans Serif", 8, FontStyle.Bold);
			} catch {}
		}
		private void linkLabel_MouseLeave(object sender, System.EventArgs e) {
			LinkLabel llb = sender as LinkLabel;
			llb.LinkColor = Color.FromArgb(0, 0, 255);
			try {
				llb.Font = new Font("Microsoft Sans Serif", 8);
			} catch {}
		}
		private void linkClicked(LinkLabel llb, string task) {
			llb.LinkVisited = true;
			// The target is opened through the shell with the Open verb, so the system's default
			// handler handles a web address or mail link.
			Process p = new Process();
			p.StartInfo.FileName = task;
			p.StartInfo.Verb = "Open";
			p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
			p.Start();		
		}

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			linkClicked(sender as LinkLabel, "http://www.componentvendor.example");
		}

		private void linkLabel2_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			linkClicked(sender as LinkLabel, "mailto:support@componentvendor.example");
		}
	}
}
