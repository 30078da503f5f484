/*
 * Defines the licence types and states, and a licence record that round-trips through XML text:
 * ToString writes a License root with one child element per field, and the string constructor
 * reads those elements back. Type is kept by enum name and Expiration in round-trip form, so the
 * writer and the reader must agree on both.
 */
using System;
using System.Xml;

namespace IxteVio.BLL
{
	internal enum LicenseType
	{
		Demo,
		Full
	}

	internal enum LicenseState
	{
		Invalid,
		Demo,
		Expired,
		Full
	}

	/// <summary>
	/// The contents of the licence file, as XML text.
	/// </summary>
	internal class LicenseInfo
	{
		private Guid productId;
		private LicenseType type;
		private string userName;
		private string userEmail;
		private string registrationKey;
		private DateTime expiration;

		public Guid ProductId
		{
			get { return productId; }
			set { productId = value; }
		}

		public LicenseType Type
		{
			get { return type; }
			set { type = value; }
		}

		public string UserName
		{
			get { return userName; }
			set { userName = value; }
		}

		public string UserEmail
		{
			get { return userEmail; }
			set { userEmail = value; }
		}

		public string RegistrationKey
		{
			get { return registrationKey; }
			set { registrationKey = value; }
		}

		public DateTime Expiration
		{
			get { return expiration; }
			set { expiration = value; }
		}

		/// <summary>
		/// A demo licence with no user.
		/// </summary>
		public LicenseInfo()
		{
			// productId and expiration keep their default values; the strings start empty rather
			// than null.
			type = LicenseType.Demo;
			userName = "";
			userEmail = "";
			registrationKey = "";
		}

		/// <summary>
		/// Reads the text ToString wrote; throws when it is not such a licence.
		/// </summary>
		public LicenseInfo(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			XmlElement root = doc.DocumentElement;
			// A missing child element makes its indexer below return null, so the read throws
			// there as well.
			if(root.Name != "License") throw new FormatException("Not a licence");
			productId = new Guid(root["ProductId"].InnerText);
			// Enum.Parse reads the name ToString wrote, so renaming a LicenseType member makes
			// older licence text unreadable.
			type = (LicenseType)Enum.Parse(typeof(LicenseType), root["Type"].InnerText);
			userName = root["UserName"].InnerText;
			userEmail = root["UserEmail"].InnerText;
			registrationKey = root["RegistrationKey"].InnerText;
			// RoundtripKind keeps the Kind (local, UTC or unspecified) that ToString wrote.
			expiration = XmlConvert.ToDateTime(root["Expiration"].InnerText, XmlDateTimeSerializationMode.RoundtripKind);
		}

		public override string ToString()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("License");
			doc.AppendChild(root);
			Add(root, "ProductId", productId.ToString());
			Add(root, "Type", type.ToString());
			Add(root, "UserName", userName);
			Add(root, "UserEmail", userEmail);
			Add(root, "RegistrationKey", registrationKey);
			Add(root, "Expiration", XmlConvert.ToString(expiration, XmlDateTimeSerializationMode.RoundtripKind));
			return doc.OuterXml;
		}

		private static void Add(XmlElement root, string name, string value)
		{
			// The element is created by the root's own document, because an XmlDocument only
			// appends nodes it created.
			XmlElement e = root.OwnerDocument.CreateElement(name);
			e.InnerText = value;
			root.AppendChild(e);
		}
	}
}
