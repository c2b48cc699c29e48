using System;
using System.Linq;
using Autodesk.Revit.DB;
using ElreRia;

namespace RevitUtils
{
	/// <summary>
	/// Sets values on a family type in one transaction of its document: StartEditing opens it, EndEditing
	/// commits it, and disposing it unfinished rolls it back.
	/// </summary>
	public class FamilySymbolEditor : IDisposable
	{
		private readonly Document _doc;
		private readonly FamilySymbol _symbol;
		private Transaction _transaction;

		public FamilySymbolEditor(Document doc, ref FamilySymbol symbol)
		{
			_doc = doc;
			_symbol = symbol;
		}

		public bool StartEditing()
		{
			_transaction = new Transaction(_doc, "edit family type");
			return _transaction.Start() == TransactionStatus.Started;
		}

		/// <summary>
		/// Sets the type's parameter named by the value's Revit property name; false when it has none.
		/// </summary>
		public bool TrySetInstanceParameterValue(PropertyValueInfo pvi, SolriTiaDataset solritiadataset)
		{
			Parameter parameter = _symbol.Parameters.FirstOrDefault(p => p.Definition.Name == pvi.RevitPropertyName);
			return parameter != null && CommonUtils.SetParameterValue(parameter, pvi, _doc, solritiadataset);
		}

		public void EndEditing()
		{
			_transaction.Commit();
		}

		public void Dispose()
		{
			_transaction?.Dispose();
		}
	}
}
