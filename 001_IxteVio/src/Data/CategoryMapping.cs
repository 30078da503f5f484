using System;

namespace IxteVio.Data
{
	/// <summary>
	/// A category name and the name it is translated to.
	/// </summary>
	public class CategoryMapping : DataObject
	{
		private string originalName;
		private string translatedName;

		public string OriginalName
		{
			get { return originalName; }
			set { if(value != originalName) {originalName = value; dirty = true;} }
		}

		public string TranslatedName
		{
			get { return translatedName; }
			set { if(value != translatedName) {translatedName = value; dirty = true;} }
		}

		public CategoryMapping()
		{
			originalName = "";
			translatedName = "";
		}
	}
}
