/*
 * Adds a settable Cancel flag, false until set, to OrderEventArgs.
 */
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Web.UI;
namespace DevExpress.Web.NavBar {
    public class OrderCancelEventArgs : OrderEventArgs {
		private bool cancel = false;			
		public bool Cancel {
			get { return cancel; }
			set { cancel = value; }
		}		
		/// <summary>
		/// Being internal, only this assembly can create these; group and visIndex go unchanged to
		/// the base constructor.
		/// </summary>
		internal OrderCancelEventArgs(Group group, int visIndex) : base(group, visIndex) {
        }
    }    
};
