/*
 * Writes a web control's markup through the designer persister and, in the other direction, fills
 * an object from an XML document by reflection. ParseObject creates the object, removes the root
 * "ID" attribute and passes the root element to ParseProperty. ParseProperty turns each attribute
 * into a string property assignment, where dash-separated names walk into nested objects. It then
 * recurses into child elements. A child element naming a list property has its contents replaced
 * by new items, one per grandchild element, while a lone text child sets the property from that
 * text. Property access goes through Accessor's type-descriptor helpers.
 */
using System;
using System.IO;
using System.Web.UI;
using System.ComponentModel;
using System.Reflection;
using System.Xml;

using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

using System.Web.UI.Design;

namespace DevExpress.Web.NavBar {
	public class ControlPersister {
		/// <summary>
		/// Passes no designer host to the designer ControlPersister.
		/// </summary>
		public static void PersistControl(TextWriter writer, System.Web.UI.Control control) {
			System.Web.UI.Design.ControlPersister.PersistControl(writer, control, null);
		}
		/// <summary>
		/// Creates the instance by full type name from the named assembly, then fills it from the
		/// document's root element.
		/// </summary>
		public static object ParseObject(XmlDocument doc, Type type, string assemblyName) {
			object component = CreateObject(type.FullName, assemblyName);
			ParseObject(doc, component, null, null);
			return component;
		}
		public static void ParseObject(XmlDocument doc, object obj, string attrName, string attrValue) {
			if(obj != null) {
				XmlNode node = doc.DocumentElement;
				if(node != null) {
					// ID is removed before attributes become assignments, so it is never set from
					// the document; this changes the caller's XmlDocument.
					node.Attributes.RemoveNamedItem("ID");
					ParseProperty(obj, node);
				}
			}
		}
		/// <summary>
		/// With both attrName and attrValue given, it returns the first element of that tag whose
		/// attribute has that value; otherwise it returns the first element of that tag; it returns
		/// null when none matches.
		/// </summary>
		private static XmlNode GetElementByTagName(XmlDocument doc, string name, string attrName, string attrValue) {
			XmlNodeList list = doc.GetElementsByTagName(name);
			if(attrName != null && attrValue != null) {
				foreach(XmlNode node in list) {
					XmlAttribute attr = node.Attributes[attrName];
					if(attr != null && attr.Value == attrValue) return node;
				}
			} else {
				if(list.Count > 0) return list[0];
			}
			return null;
		}
		private static void ParseProperty(object obj, XmlNode node) {
			if(node == null) return;
			foreach(XmlAttribute attr in node.Attributes) {
				SetPathProperty(obj, attr.Name, attr.Value);
			}
			foreach(XmlNode child in node.ChildNodes) {
				// Child elements that name no property of obj are skipped.
				PropertyDescriptor descr = Accessor.GetProperty(obj, child.Name);
				if(descr != null) {
					object subObj = Accessor.GetPropertyValue(obj, child.Name);
					// The existing list is cleared, so the document replaces its contents rather
					// than merging. Each new item is added before its own attributes are parsed,
					// so collection insert hooks run on a still-empty item.
					if(subObj is System.Collections.IList) {
						Type type = GetItemType((System.Collections.IList)subObj);
						((System.Collections.IList)subObj).Clear();
						foreach(XmlNode item in child.ChildNodes) {
							object subItem = CreateObject(type);
							if(subItem != null) {
								((System.Collections.IList)subObj).Add(subItem);
								ParseProperty(subItem, item);
							}
						}
						continue;
					}
					// A child whose only content is one text node is a scalar value; any other
					// child is parsed as an object in place.
					if(child.ChildNodes.Count == 1 && child.FirstChild.NodeType == System.Xml.XmlNodeType.Text)
						Accessor.SetPropertyString(obj, child.Name, child.InnerText);
					else
						ParseProperty(subObj, child);
				}
			}
		}
		private static Type GetItemType(System.Collections.IList collection) {
			if(collection == null) return null;
			PropertyInfo pi = collection.GetType().GetProperty("Item");
			return pi.PropertyType;
		}
		private static void SetPathProperty(object obj, string name, string value) {
			// Example: "Font-Bold"="true" splits into ["Font","Bold"], the Font object is read,
			// then Bold is set on it; a name without a dash is set on obj directly.
			string[] path = name.Split('-');
			if(path.Length > 1) {
				obj = GetPropertyValue(obj, path, path.Length - 2);
				name = path[path.Length - 1];
			}
			Accessor.SetPropertyString(obj, name, value);
		}
		/// <summary>
		/// Follows path[0] through path[index]; a missing property yields null, and later lookups
		/// on null stay null because Accessor.GetProperty returns null for a null object.
		/// </summary>
		private static object GetPropertyValue(object obj, System.Collections.IList path, int index) {
			if(index >= path.Count) return null;
			for(int i = 0; i <= index; i ++)
				obj = Accessor.GetPropertyValue(obj, (string)path[i]);
			return obj;
		}
		private static object CreateObject(string typeName, string assemblyName) {
			Assembly assembly = Assembly.LoadWithPartialName(assemblyName);
			// A missing assembly gives null, which ParseProperty treats as "no item" and skips.
			if(assembly == null) return null;
			Type type = assembly.GetType(typeName);
			return Activator.CreateInstance(type);
		}
		private static object CreateObject(Type type) {
			// The full display name makes the item load from the same assembly as the item type.
			string assemblyName = type.Assembly.FullName;
			return CreateObject(type.FullName, assemblyName);
		}
	}
}
