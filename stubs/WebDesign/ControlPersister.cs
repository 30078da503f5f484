// Stand-in for System.Web.UI.Design.ControlPersister.PersistControl, which Mono's System.Design leaves unimplemented.
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.IO;
using System.Web.UI;
using System.Xml;

namespace System.Web.UI.Design {
	/// <summary>
	/// Writes a control as markup: attribute properties (and the sub-properties of content
	/// properties, as Name-Sub) become attributes, inner properties become child elements, and a
	/// collection gets one element per item, named after the item's type.
	/// </summary>
	public sealed class ControlPersister {
		public static void PersistControl(TextWriter sw, Control control, IDesignerHost host) {
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			settings.Indent = true;
			settings.IndentChars = "\t";
			using(XmlWriter writer = XmlWriter.Create(sw, settings)) {
				// The element takes the bare type name with no tag prefix, and the host argument
				// is never used; the .NET Framework's persister asks the host for the registered
				// tag prefix.
				writer.WriteStartElement(control.GetType().Name);
				if(control.ID != null)
					writer.WriteAttributeString("ID", control.ID);
				writer.WriteAttributeString("runat", "server");
				WriteObject(writer, control);
				writer.WriteEndElement();
			}
		}
		static void WriteObject(XmlWriter writer, object obj) {
			WriteAttributes(writer, obj, "");
			foreach(PropertyDescriptor prop in TypeDescriptor.GetProperties(obj)) {
				if(prop.SerializationVisibility == DesignerSerializationVisibility.Hidden || GetMode(prop) == PersistenceMode.Attribute)
					continue;
				object val = prop.GetValue(obj);
				// Template properties are skipped here, whereas the .NET Framework's persister
				// writes templates out as markup.
				if(val == null || val is ITemplate)
					continue;
				writer.WriteStartElement(prop.Name);
				if(val is IList) {
					foreach(object item in (IList)val) {
						writer.WriteStartElement(item.GetType().Name);
						WriteObject(writer, item);
						writer.WriteEndElement();
					}
				} else
					WriteObject(writer, val);
				writer.WriteEndElement();
			}
		}
		static void WriteAttributes(XmlWriter writer, object obj, string prefix) {
			foreach(PropertyDescriptor prop in TypeDescriptor.GetProperties(obj)) {
				if(prop.SerializationVisibility == DesignerSerializationVisibility.Hidden || GetMode(prop) != PersistenceMode.Attribute || prop.Name == "ID")
					continue;
				if(prop.SerializationVisibility == DesignerSerializationVisibility.Content)
					WriteAttributes(writer, prop.GetValue(obj), prefix + prop.Name + "-");
				else if(!prop.IsReadOnly && prop.ShouldSerializeValue(obj))
					writer.WriteAttributeString(prefix + prop.Name, prop.Converter.ConvertToString(null, CultureInfo.CurrentCulture, prop.GetValue(obj)));
			}
		}
		static PersistenceMode GetMode(PropertyDescriptor prop) {
			PersistenceModeAttribute attr = (PersistenceModeAttribute)prop.Attributes[typeof(PersistenceModeAttribute)];
			return attr == null ? PersistenceMode.Attribute : attr.Mode;
		}
	}
}
