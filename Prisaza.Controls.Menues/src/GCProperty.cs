using System;

namespace Prisaza.Controls.Menues
{
	/// <summary>
	/// Summary description for GCProperty.
	/// </summary>
	public class GCProperty : Attribute
	{
		public GCProperty()
		{
		}
	}
}
