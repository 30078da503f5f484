using System;

namespace IxteVio.Data
{
	/// <summary>
	/// One named setting; Settings.GetSetting and Settings.SaveSetting read and write these rows.
	/// </summary>
	public class SettingsNameValue : DataObject
	{
		private string settingName;
		private string settingValue;

		public string SettingName
		{
			get { return settingName; }
			set { if(value != settingName) {settingName = value; dirty = true;} }
		}

		public string SettingValue
		{
			get { return settingValue; }
			set { if(value != settingValue) {settingValue = value; dirty = true;} }
		}

		public SettingsNameValue()
		{
			settingName = "";
			settingValue = "";
		}
	}
}
