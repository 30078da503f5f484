using System;
using System.Collections;

namespace IxteVio.UI
{
	/// <summary>
	/// Common class for holding id and value in listboxes
	/// </summary>
	public class NameValue
	{
		private object id;
		private string name;

		/// <summary>
		/// Id for this name
		/// </summary>
		public object Id
		{
			get{ return id; }
			set{ id = value; }
		}

		public string Name
		{
			get{ return name; }
			set{ name = value; }
		}

		public NameValue()
		{
			name = "";
		}
		/// <summary>
		/// Enum names starting with '_' are skipped. The rest show underscores as spaces, so
		/// "Not_Paid" is listed as "Not Paid" with the enum value as its Id.
		/// </summary>
		public static ArrayList EnumToList(Type t)
		{
			ArrayList list = new ArrayList();
			string[] names = Enum.GetNames(t);
			foreach (string name in names)
			{
				if (name[0] != '_')
				{
					NameValue nameValue = new NameValue();
					nameValue.Name = name.Replace('_', ' ');
					nameValue.Id = Enum.Parse(t, name);
					list.Add(nameValue);
				}
			}
			return list;
		}
	}
}
