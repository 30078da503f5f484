/*
 * Draws an etched separator two pixels high, with a dark line on the top row and a light line
 * directly beneath it, across the full width. Changing either color or resizing the control
 * repaints it at once.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace IxteVio.UI {
	public class EtchedLine : System.Windows.Forms.UserControl {
		// Required designer variable.
		private System.ComponentModel.Container components = null;

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint (e);
			Brush bLight = new SolidBrush(_lightColor);
			Brush bDark = new SolidBrush(_darkColor);
			Pen pLight = new Pen(bLight, 1);
			Pen pDark = new Pen(bDark, 1);
			// Only rows 0 and 1 are painted, whatever the control's height; the pens and brushes
			// are created and disposed on every paint.
			e.Graphics.DrawLine(pDark, 0, 0, this.Width, 0);
			e.Graphics.DrawLine(pLight, 0, 1, this.Width, 1);
			pLight.Dispose();
			pDark.Dispose();
			bLight.Dispose();
			bDark.Dispose();
		}

		protected override void OnResize(EventArgs e) {
			base.OnResize (e);
			// Repaints so the line stretches to the new width.
			this.Refresh();
		}
		
		public EtchedLine() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// The separator cannot take focus, so tabbing passes over it.
			this.SetStyle(ControlStyles.Selectable, false);
		}
		
		private Color _darkColor = SystemColors.ControlDark;
		[Category("Appearance")]
		public Color DarkColor {
			get { return _darkColor; }
			// Setting a color repaints right away.
			set { _darkColor = value; this.Refresh(); }
		}

		private Color _lightColor = SystemColors.ControlLightLight;
		[Category("Appearance")]
		public Color LightColor {
			get { return _lightColor; }
			set { _lightColor = value; this.Refresh(); }
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// EtchedLine
			// 
			this.Name = "EtchedLine";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.Size = new System.Drawing.Size(300, 8);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
