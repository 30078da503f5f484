/*
 * Reads and writes properties by name through TypeDescriptor, with string values converted by each
 * property's TypeConverter. ResetObject walks properties recursively. Lists are emptied. Writable
 * properties with a DefaultValue attribute get that value. Read-only non-list properties are
 * descended into as sub-objects.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;

namespace DevExpress.Web {
	public class Accessor {
		public static void ResetObject(object obj) {
			PropertyDescriptorCollection list = GetProperties(obj); 
			foreach(PropertyDescriptor descriptor in list) {
				ResetProperty(obj, descriptor);
			}
		}
		static void ResetProperty(object obj, PropertyDescriptor descriptor) {
			// Hidden-serialized properties are skipped, so back-references such as
			// GroupCollection.Bar are not walked.
			if(descriptor == null || descriptor.SerializationVisibility == DesignerSerializationVisibility.Hidden) return;
			object val = descriptor.GetValue(obj);
			// A list is only cleared, even when it is read-only as a property, and its items are
			// not visited.
			if(val is System.Collections.IList) {
				((System.Collections.IList)val).Clear();
				return;
			}
			if(!descriptor.IsReadOnly) {
				// A writable property without a DefaultValue attribute keeps its current value.
				DefaultValueAttribute attr = GetDefaultAttribute(descriptor);
				if(attr != null) descriptor.SetValue(obj, attr.Value);
				return;
			}
			// A read-only non-list property is treated as a nested object and reset in place.
			PropertyDescriptorCollection subObjProps = GetProperties(val);
			foreach(PropertyDescriptor subObjDesc in subObjProps) {
				ResetProperty(val, subObjDesc);
			}
		}
		static PropertyDescriptorCollection GetProperties(object obj) {
			return TypeDescriptor.GetProperties(obj);
		}
		/// <summary>
		/// Returns null when obj is null or has no property of that name.
		/// </summary>
		public static PropertyDescriptor GetProperty(object obj, string name) {
			return obj == null ? null : GetProperties(obj)[name];
		}
		public static object GetPropertyValue(object obj, string name) {
			PropertyDescriptor descriptor = GetProperty(obj, name);
			return descriptor == null ? null : descriptor.GetValue(obj);
		}
		public static void SetPropertyString(object obj, string name, string value) {
			PropertyDescriptor descriptor = GetProperty(obj, name);
			// Text is parsed with the current thread culture, so numbers and dates must be written
			// in that culture's format. A property with no string-capable converter is left
			// unchanged without error.
			if(descriptor != null && descriptor.Converter != null && descriptor.Converter.CanConvertFrom(typeof(string))) {
				object val = descriptor.Converter.ConvertFromString(null, System.Globalization.CultureInfo.CurrentCulture, value);
				descriptor.SetValue(obj, val);
			}
		}
		public static void SetPropertyObject(object obj, string name, object value) {
			PropertyDescriptor descriptor = GetProperty(obj, name);
			// Assigns value with no conversion; a missing property is ignored.
			if(descriptor != null) descriptor.SetValue(obj, value);
		}
		static DefaultValueAttribute GetDefaultAttribute(PropertyDescriptor descriptor) {
			return (DefaultValueAttribute)descriptor.Attributes[typeof(DefaultValueAttribute)];
		}
	}
}
