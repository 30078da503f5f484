using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace IxteVio.UI
{
	/// <summary>
	/// Summary description for frmSplash.
	/// </summary>
	public class frmSplash : System.Windows.Forms.Form
	{
		#region Declarations
		private const int TIMER_INTERVAL = 50; 
		private static frmSplash splash = null;
		private static Thread thread = null;
		private System.Windows.Forms.Timer timer1;
    	private System.ComponentModel.IContainer components;

		//local varibles declaration 
		private double m_dblOpacityIncrement = .05; 
		/// <summary>
		/// Fading out steps 0.08 per tick, which takes about 13 ticks or 0.65 seconds from full
		/// opacity.
		/// </summary>
		private double m_dblOpacityDecrement = .08; 
		#endregion

		/// <summary>
		/// Initializes the form.
		/// </summary>
		public frmSplash()
		{
			InitializeComponent();

				//set the opacity to minimum possible 
				Opacity = 0; 

				//start the timer 
				timer1.Interval = TIMER_INTERVAL; 
				// At 50 ms per tick and 0.05 per step, the fade-in reaches full opacity after 20
				// ticks, about one second.
				timer1.Start();  

				//clib the size of the form to the size of the background image 
				ClientSize = this.BackgroundImage.Size; 
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSplash));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmSplash
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(486, 161);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSplash";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IxteVio";
            this.ResumeLayout(false);

		}

		#region public methods
		//Shows the splash screen 
		public static void ShowSplashScreen()
		{ 
			//Make sure it is only launched once. 

			if (splash != null)
				return;

			// The splash runs its own message loop on a background thread. It stays responsive
			// while the main thread starts up, and it never keeps the process alive.
			thread = new Thread(new ThreadStart(ShowForm)); 
			thread.IsBackground = true;
			thread.Start();
			// Wait for the form, so a CloseForm that follows at once finds it and fades it out.
			while (splash == null)
				Thread.Sleep(10);
		}
		public static frmSplash SplashForm
		{
			get {return splash;}
		}

		//Thread procedure. 
		private static void ShowForm()
		{ 
			splash = new frmSplash(); 
			Application.Run(splash); 
		}

		//Closes the splash screen 
		public static void CloseForm() 
		{
			// Turning the step negative hands the close to the timer, which fades the form out and
			// closes it once opacity reaches zero.
			if (splash != null && ! splash.IsDisposed) 
				splash.m_dblOpacityIncrement =-splash.m_dblOpacityDecrement; 

			// Clearing the statics lets a later ShowSplashScreen start a new splash, while the
			// fading form keeps running on its own thread.
			thread = null;
			splash = null;
		}

		#endregion

		#region Overridden methods
		//control the opacity 
		private void timer1_Tick(object sender, EventArgs e)
		{
			//increase the opacity if the m_dblOpacityIncrement is positive 

			if (m_dblOpacityIncrement > 0)
			{
				if (Opacity < 1)
					Opacity += m_dblOpacityIncrement; 
			}
			else 
			{
				if (Opacity > 0) 
					Opacity += m_dblOpacityIncrement;
				else 
					//we are finished; close the application 
					this.Close();  
			}
		}
		#endregion
	}
}
