using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace IxteVio.UI
{
	/// <summary>
	/// A window's place and size, kept as a setting in XML between runs.
	/// </summary>
	public class Position
	{
		public int x;
		public int y;
		public int w;
		public int h;

		public Position()
		{
		}

		public Position(int x, int y, int w, int h)
		{
			this.x = x;
			this.y = y;
			this.w = w;
			this.h = h;
		}

		public string ToXML()
		{
			StringWriter writer = new StringWriter();
			new XmlSerializer(typeof(Position)).Serialize(writer, this);
			return writer.ToString();
		}

		/// <summary>
		/// Throws when the text is not a saved Position; the caller keeps its default then.
		/// </summary>
		public static Position FromXML(string xml)
		{
			return (Position)new XmlSerializer(typeof(Position)).Deserialize(new StringReader(xml));
		}

		/// <summary>
		/// A window with no size, or one that lies off every screen (a minimized window, or a
		/// screen that is gone), is not restored.
		/// </summary>
		public bool IsValid()
		{
			if (w <= 0 || h <= 0)
			{
				return false;
			}
			Rectangle r = new Rectangle(x, y, w, h);
			foreach (Screen screen in Screen.AllScreens)
			{
				if (screen.WorkingArea.IntersectsWith(r))
				{
					return true;
				}
			}
			return false;
		}
	}
}
