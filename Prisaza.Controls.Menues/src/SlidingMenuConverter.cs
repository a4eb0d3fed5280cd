/*
 * Type converter that tells the property grid an object has sub-properties and supplies a filtered
 * set of them.
 */
using System;
using System.Web;
using System.ComponentModel;

namespace Prisaza.Controls.Menues
{
	public class SlidingMenuConverter : TypeConverter
	{
		public SlidingMenuConverter() 
		{}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context) 
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) 
		{
			// Reads properties from context.Instance rather than from value and keeps only those
			// matching a GCProperty attribute; context must not be null.
			return TypeDescriptor.GetProperties(context.Instance, new Attribute[] {new GCProperty()});
		}
	}
}
