/*
 * ElementRef ties a .NET type and a type name to an ElementIdWrapper, and UpdateId fills that
 * wrapper by finding an ElementType of that name in a document. ElementIdWrapper stores the id as
 * a plain int, with zero meaning no id.
 */
using System;
using Autodesk.Revit.DB;

namespace RevitUtils
{

	public class ElementRef
	{

		public ElementRef(System.Type type, string name, ElementIdWrapper id = null)
		{
			this._type = type;
			this._typeName = name;
			this._id = id;
		}
		public bool UpdateId(Document doc)
		{
			// The lookup uses only _typeName; _type plays no part here.
			ElementType elementType = CommonUtils.FindElementByName(doc, this._typeName, typeof(ElementType)) as ElementType;
			bool result;
			if (elementType != null)
			{
				// The constructor allows a null _id, so the wrapper is created here when missing.
				if (this._id == null)
				{
					this._id = new ElementIdWrapper();
				}
				this._id.SetRevitId(elementType.Id);
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		public System.Type _type;
		public string _typeName;
		public ElementIdWrapper _id;
	}

	public class ElementIdWrapper
	{
		public bool IsNull()
		{
			return this._id == 0;
		}
		public ElementId GetRevitId()
		{
			ElementId result;
			if (this._id != 0)
			{
				// Zero turns into null rather than an ElementId, so callers must check for null.
				result = new ElementId(this._id);
			}
			else
			{
				result = null;
			}
			return result;
		}
		public void SetRevitId(ElementId id)
		{
			this._id = id.IntegerValue;
		}
		public int _id;
	}
}
