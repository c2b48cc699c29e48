/*
 * Helpers for Revit picks and transactions. PickAccessor follows non-public members of a Reference
 * down to raw memory to count the picked elements and read their ids; when any step fails it
 * returns 0 or InvalidElementId. WarningsHandler listens to the application's FailuresProcessing
 * event for as long as it lives. WarningsAndErrorsHandler attaches itself as a transaction's
 * failures preprocessor. Both delete warnings and record the last message they saw.
 * PretouchElement builds a throwaway extensible-storage schema and writes, then deletes, an entity
 * of it on one element.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using System.Collections;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace RevitUtils
{
	public class PickAccessor
	{
		public PickAccessor(Reference pick)
		{
			this.m_pick = pick;
		}

		public int GetElementsNum()
		{
			try
			{
				IntPtr basePtr = GetElemPicksArrPtr();
				if (basePtr == IntPtr.Zero)
				{
					// A missing pointer yields zero, so callers see an empty pick instead of an
					// exception.
					return 0;
				}
				IntPtr intPtr = basePtr - 16;
				return Marshal.ReadInt32(intPtr);
			}
			catch
			{
			}

			return 0;
		}

		public ElementId GetElementId(int idx)
		{
			try
			{
				IntPtr basePtr = GetElemPicksArrPtr();
				if (basePtr == IntPtr.Zero)
				{
					return ElementId.InvalidElementId;
				}
				// Each entry spans 32 bytes and the id sits 8 bytes into it; for idx 2 the read is
				// at basePtr + 72. idx is not checked against GetElementsNum.
				int idInt = Marshal.ReadInt32(basePtr + idx * 32 + 8);
				return new ElementId(idInt);
			}
			catch
			{
			}

			return ElementId.InvalidElementId;
		}

		private IntPtr GetElemPicksArrPtr()
		{
			try
			{
				// Follows the Reference's m_proxy member to its m_pPick pointer and dereferences
				// it once; the resulting address is the array base that both public methods use.
				object sourcePick = CommonUtils.GetObjectFieldOrPropertyValue(this.m_pick, "m_proxy", false);
				Pointer sourcePickPtr = CommonUtils.GetObjectFieldOrPropertyValue(sourcePick, "m_pPick", false) as Pointer;
				if (sourcePickPtr != null)
				{
					return Marshal.ReadIntPtr(CommonUtils.PointerToIntPtr(sourcePickPtr));
				}
			}
			catch (Exception ex)
			{
				ex.ToString();
			}

			return IntPtr.Zero;
		}

		private Reference m_pick;

		private static readonly ConstructorInfo m_intPtrCtor = typeof(IntPtr).GetConstructor(new Type[]
		{
			Type.GetType("System.Void*")
		});
	}


	public class WarningsHandler : IDisposable
	{
		public FailureDefinitionId ErrorId { get; private set; }

		public string ErrorMessage { get; private set; }

		public FailureSeverity ErrorSeverity { get; private set; }

		public WarningsHandler(Autodesk.Revit.ApplicationServices.Application app)
		{
			this.m_app = app;
			// The subscription is removed only in Dispose, which is an explicit interface member,
			// so the instance must be disposed through IDisposable (for example in a using block)
			// to stop handling failures.
			this.m_app.FailuresProcessing += this.ProcessFailures;
		}

		void IDisposable.Dispose()
		{
			this.m_app.FailuresProcessing -= this.ProcessFailures;
		}

		private void ProcessFailures(object sender, Autodesk.Revit.DB.Events.FailuresProcessingEventArgs e)
		{
			FailuresAccessor failuresAccessor = e.GetFailuresAccessor();
			IList<FailureMessageAccessor> failureMessages = failuresAccessor.GetFailureMessages();
			// The properties are overwritten for each message, so after the loop they describe
			// only the last failure; warnings are deleted and other severities are left in place.
			foreach (FailureMessageAccessor failureMessageAccessor in failureMessages)
			{
				this.ErrorId = failureMessageAccessor.GetFailureDefinitionId();
				try
				{
					this.ErrorMessage = failureMessageAccessor.GetDescriptionText();
				}
				catch
				{
					this.ErrorMessage = "Unknown Error";
				}

				this.ErrorSeverity = failureMessageAccessor.GetSeverity();
				if (this.ErrorSeverity == FailureSeverity.Warning)
				{
					failuresAccessor.DeleteWarning(failureMessageAccessor);
				}
			}
		}

		private Autodesk.Revit.ApplicationServices.Application m_app;
	}

	public class WarningsAndErrorsHandler : IFailuresPreprocessor
	{
		public string ErrorMessage { get; set; } = "";

		public string ErrorSeverity { get; set; } = "";

		public WarningsAndErrorsHandler(Autodesk.Revit.DB.Transaction tran)
		{
			FailureHandlingOptions fho = tran.GetFailureHandlingOptions();
			fho.SetFailuresPreprocessor(this);
			// Registers this object for the given transaction, and failures are cleared if that
			// transaction rolls back.
			fho.SetClearAfterRollback(true);
			tran.SetFailureHandlingOptions(fho);
		}

		public FailureProcessingResult PreprocessFailures(
			FailuresAccessor fa)
		{
			// isolate warnings severity and accept it
			IList<FailureMessageAccessor> arrFMA = fa.GetFailureMessages();

			foreach (FailureMessageAccessor fma in arrFMA)
			{
				FailureDefinitionId fidID = fma.GetFailureDefinitionId();
				try
				{
					this.ErrorMessage = fma.GetDescriptionText();
				}
				catch
				{
					this.ErrorMessage = "Unknown Error";
				}

				try
				{
					FailureSeverity fseverity = fma.GetSeverity();
					this.ErrorSeverity = fseverity.ToString();
					if (fseverity == FailureSeverity.Warning)
					{
						fa.DeleteWarning(fma);
					}
					else
					{
						// The first non-warning ends the loop, so later messages go unprocessed
						// and ErrorMessage describes that failure.
						return FailureProcessingResult.WaitForUserInput;
					}
				}
				catch
				{
				}
			}

			return FailureProcessingResult.Continue;
		}
	}

	public class PretouchElement : IDisposable
	{
		/// <summary>
		///   Creates a dummy schema for dirtying elements
		/// </summary>
		/// <param name="elem">Element to pretouch</param>
		public PretouchElement(Element elem)
		{
			_elem = elem;
			// A new Guid per instance means each PretouchElement registers its own schema.
			SchemaBuilder schemaBuilder = new SchemaBuilder(Guid.NewGuid());
			schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
			schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
			schemaBuilder.SetSchemaName("ParamSchema");
			schemaBuilder.AddSimpleField("value", typeof(string));

			_dummySchema = schemaBuilder.Finish();
			_dummyEntity = new Entity(_dummySchema);
			_dummyEntity.Set("value", "1.0");
		}

		public void Dispose()
		{
			Clean();
			}

		/// <summary>
		///   Makes external version of the element to be deferenced by Revit
		/// </summary>
		public void Pretouch()
		{
			_elem.SetEntity(_dummyEntity);
			_touched = true;
		}

		/// <summary>
		///   Dispose dummy entity to clean external version of the element from current change
		/// </summary>
		public void Clean()
		{
			// Because of the flag, Clean does nothing when called again or when Pretouch was never
			// called.
			if (_touched)
			{
				_elem.DeleteEntity(_dummySchema);
				_touched = false;
			}
		}

		private Element _elem;
		private bool _touched;
		private Entity _dummyEntity;
		private Schema _dummySchema;
	}
}
