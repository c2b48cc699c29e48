using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using ElreRia;

namespace SolriTia.ClientUI
{
	/// <summary>
	/// These windows are not actual windows, showing is done from html files. These can be thought like tabs opened in a browser
	/// </summary>
	public class SupplierWindow
	{
		/// <summary>
		/// Each instance gets a fresh GUID, so two windows for the same supplier can still be told
		/// apart.
		/// </summary>
		public string InstanceGUID = Helpers.CreateGUID();
		public bool _itIsMainSupplierWindow;
		public string SupplierGUID;
		/// <summary>
		/// Starts empty rather than null, so string comparisons work before anything is selected.
		/// </summary>
		public string SelectedItemGUID = "";
		public string LastClickedItemGUID = "";
		public string _supplierName = "";
		public SupplierDataset _supplierdataset;
		public SolriTiaDataset _solritiadataset;
		public bool _isCustomLibrary;
		public List<System.Collections.Generic.List<PropertyValueInfo>> _propertyValuesWithInfos;

		/// <summary>
		/// The values of a property's UIEditingMode, as ConstsAndEnums.VisualiseProperty names them.
		/// </summary>
		public enum PropertyModificationType
		{
			Hide = VeldeVo.ConstsAndEnums.VisualiseProperty.Hidden,
			ReadOnly = VeldeVo.ConstsAndEnums.VisualiseProperty.ReadOnly,
			Modify = VeldeVo.ConstsAndEnums.VisualiseProperty.EditEnabled
		}


		public SupplierWindow( string supplierGUID, bool isMainSupplier)
		{
			SupplierGUID = supplierGUID;
			_itIsMainSupplierWindow = isMainSupplier;
		}
	}
}
