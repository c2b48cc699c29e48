/*
 * Collects the annotatable elements of the active view, grouped by supplier, then loads each
 * supplier's annotations extension assembly and calls its Execute method with those elements.
 * Elements are grouped in a dictionary keyed by supplier guid. The dictionary is filled from the
 * annotate schema on family instances and from the item schema on their type elements. For each
 * supplier with an extension path, the first exported type implementing IAnnotateExtension is
 * created and invoked by reflection. The first supplier whose call returns a non-empty string or
 * throws ends the command, with that text as the failure message; a supplier without an extension
 * path is skipped.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using VelleTra;
using System.Collections.Generic;
using System;
using System.Reflection;
using VeldeVo;
namespace BriteRia
{
    /// <summary>
    /// Annotate command
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    class AnnotateCommandClass : IExternalCommand
    {
        /// <summary>
        /// Execute methed. Call all supplier Annotations extensions to annontate supplier items.
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="selElements"></param>
        /// <returns></returns>
        public Result Execute(
            ExternalCommandData commandData,
            ref string message,
            ElementSet selElements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            View curActive = doc.ActiveView;

            // Both schema objects are reused for every element, and each successful Load
            // overwrites their values, so they are read right after loading.
            SchemaDbObject siSchemaTemp = new SchemaDbObject();
            SchemaAnnotateElement annSchemaTemp = new SchemaAnnotateElement();

            // Only non-type elements of the active view are collected; type elements are reached
            // through GetTypeElement below.
            IList<Element> allElements = new FilteredElementCollector(doc, curActive.Id).WhereElementIsNotElementType().ToElements();
            Dictionary<string, List<ElementId>> elementsBySupplier = new Dictionary<string, List<ElementId>>();

            //Create list of ElementIds, organize per suppliers Glocal ids (CompanyDB_Identifier).
            foreach (var elem in allElements)
            {
                // A family instance that carries an annotate entity registers its supplier even
                // before any element is added, so that supplier's extension still runs, with an
                // empty id list if no ready element follows.
                if(elem is FamilyInstance && annSchemaTemp.Load(elem)) //Is FamilyInstance, try to load annotate schema
                {
                    string sGuid = annSchemaTemp.SupplierGuid;
                    if (!elementsBySupplier.ContainsKey(sGuid))
                    {
                        elementsBySupplier.Add(sGuid, new List<ElementId>());
                    }
                }
                // The supplier item schema is read from the element's type. The element is
                // collected only when that type has the entity and IsElementAnnotateReady accepts
                // the supplier and item guids.
                Element elemType = SchemaBase.GetTypeElement(elem);
                if (elemType != null && siSchemaTemp.Load(elemType) && AnnotationsUtils.IsElementAnnotateReady(siSchemaTemp.SupplierGuid, siSchemaTemp.ItemGuid))
                {
                    string sGuid = siSchemaTemp.SupplierGuid;
                    if (elementsBySupplier.ContainsKey(sGuid))
                    {
                        elementsBySupplier[sGuid].Add(elem.Id);
                    }
                    else
                    {
                        elementsBySupplier.Add(sGuid, new List<ElementId> { elem.Id });
                    }
                }
            }

            foreach (KeyValuePair<string, List<ElementId>> set in elementsBySupplier)
            {
                string supplierGuid = set.Key;
                List<ElementId> elementIds = set.Value;
                string extensionFileName = AnnotationsUtils.GetAnnotationsExtensionPath(supplierGuid);

                if (!string.IsNullOrEmpty(extensionFileName))
                {
                    
                    // Picks the first exported type that implements IAnnotateExtension. The inner
                    // break only leaves the interface loop, so the check after it is what ends the
                    // type loop.
                    Type[] types = Assembly.UnsafeLoadFrom(extensionFileName).GetExportedTypes();
                    Type annotateProviderType = null;
                    foreach (Type type in types)
                    {
                        foreach (Type iType in type.GetInterfaces())
                        {
                            if (iType == typeof(IAnnotateExtension))
                            {
                                annotateProviderType = type;
                                break;
                            }
                        }
                        if (annotateProviderType != null) { break; }
                    }

                    string failMessage = "";
                    MethodInfo getAnnotationsMethod = null;
                    if (annotateProviderType != null)
                    {
                        // Looks up a public method named Execute; without such a type or method
                        // the else branch sets the failure text.
                        getAnnotationsMethod = annotateProviderType.GetMethod("Execute");
                    }

                    if (getAnnotationsMethod != null)
                    {
                        AnnotateEventArgs args = new AnnotateEventArgs();
                        // Ids are passed as plain integers together with the active view, e.g.
                        // ElementId 12345 becomes 12345.
                        args.ElementsIds = new List<int>();
                        foreach (ElementId id in elementIds)
                        {
                            args.ElementsIds.Add(id.IntegerValue);
                        }
                        args.View = curActive;

                        object[] parameters2 = new object[2];
                        parameters2[0] = commandData;
                        parameters2[1] = args;

                        try
                        {
                            // Needs a public parameterless constructor. The returned string is
                            // treated as error text, and null or empty means success.
                            object annotationsProvider = Activator.CreateInstance(annotateProviderType);
                            failMessage = (string)getAnnotationsMethod.Invoke(annotationsProvider, parameters2);
                        }
                        catch (Exception e)
                        {
                            string exceptionMessage = "";
                            // Invoke wraps the extension's exception, so the inner chain is walked
                            // and each message is appended on its own line to show the real cause.
                            Exception ex = e;
                            while(ex!=null)
                            {
                                exceptionMessage += ex.Message + "\n";
                                ex = ex.InnerException;
                            }
                            failMessage = "Error in Execute()-method. File: " + extensionFileName + ", Message: \n" + exceptionMessage;
                        }
                    }
                    else
                    {
                        failMessage = "Could not found Annotations extension for elements of supplier " + supplierGuid;
                    }

                    // Returns at the first failing supplier, so suppliers after it are not
                    // annotated.
                    if (!string.IsNullOrEmpty(failMessage))
                    {
                        message = failMessage;
                        return Result.Failed;
                    }
                }
            }
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Reports the annotate command as available in every context, whatever the selection or view.
    /// </summary>
    class AnnotateCommandClass_Available : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication uiApp, CategorySet catSet)
        {
            return true;
        }
    }
}
