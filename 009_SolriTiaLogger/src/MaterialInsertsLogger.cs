/*
 * Reports which materials and composites were used when an item is inserted, placed without
 * graphics, or added to a bill of materials. LogMaterialInserts filters the action, and when the
 * item is not from the build-up supplier it replaces the property values with that supplier's
 * values for the item. It then takes the first "Structure" property as JSON and collects the GUIDs
 * with GetMaterialGUIDs. It passes them to Logger.LogMaterials as an insert record with the item's
 * file extension and structural type. Parse failures are logged through log4net and stop the
 * report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using log4net;
using System.Reflection;
using ElreRia;
using VeldeVo;

namespace SolriTia.Logger
{
    public class MaterialInsertsLogger
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static void LogMaterialInserts(string cadPlatform, string supplierGUID, string itemguid, ActionInformation info, List<List<PropertyValueInfo>> propertyValues)
        {
            // The alternative supplies the file path and structural type, so without it there is
            // nothing to record.
            if (info.Alternative == null)
            {
                return;
            }
            var allowedActions = new List<ActionInformation.Actions>()
            {
                ActionInformation.Actions.Insert,
                ActionInformation.Actions.NoGraphics,
                ActionInformation.Actions.BOM
            };
            if (!allowedActions.Contains(info.Action))
            {
                return;
            }

            // For any supplier other than "Supplier_BuildUp", the layer structure comes from the
            // build-up supplier's own properties for the same item. If that supplier or its values
            // are missing, nothing is logged.
            if (supplierGUID != "Supplier_BuildUp")
            {
                var buildupSupplier = SystemExtension.Get(SystemExtension.BuildUpSupplierGUID);
                var materialprops = buildupSupplier?.GetPropertyValues(itemguid);
                if (materialprops != null)
                {
                    propertyValues = new List<List<PropertyValueInfo>> { materialprops };
                }
                else
                {
                    return;
                }
            }

            List<string> materialGUIDs, compositeGUIDs;
            if (GetMaterialGUIDs(ExtractMaterialsJson(propertyValues), out materialGUIDs, out compositeGUIDs))
            {
                var fileExt = !String.IsNullOrEmpty(info.Alternative.FilePath) ? System.IO.Path.GetExtension(info.Alternative.FilePath) : "";
                var structType = info.Alternative.StructuralType;

                Logger.LogMaterials(materialGUIDs, compositeGUIDs, cadPlatform, fileExt, structType, false);
            }
        }

        private static string ExtractMaterialsJson(List<List<PropertyValueInfo>> propValues)
        {
            try
            {
                // Flattens all property lists and takes the final value of the first property
                // named "Structure". It returns null if none exists or if enumeration throws.
                var subLayers =
                    propValues.SelectMany(x => x).Where(y => y.PropertyName == "Structure").Select(z => z.FinalValue);

                return subLayers.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Expects JSON shaped like
        /// {"Layers":[{"Material":{"GUID":"A"}},{"Composite":{"GUID":"C","Layers":[{"Material":{"GUID":"B"}}]}}]},
        /// which yields materials [A, B] and composites [C]. Materials nested inside a composite
        /// are added to the material list, one level deep only. Both out lists stay null when
        /// parsing fails or "Layers" is absent. An exception after they are created returns false
        /// with lists that may be partly filled.
        /// </summary>
        public static bool GetMaterialGUIDs(string json, out List<string> materialGuids,
            out List<string> compositeGuids)
        {
            materialGuids = compositeGuids = null;
            JObject o = null;

            try
            {
                o = JObject.Parse(json);
            }
            catch (Exception e)
            {
                _log.Error("Could not parse materials JSON", e);
                return false;
            }

            try
            {
                // A "Layers" value that is not an array makes this cast throw, which the catch
                // below turns into a false result.
                var layersSection = (JArray)o["Layers"];

                if (layersSection == null)
                {
                    return false;
                }

                materialGuids = new List<string>();
                compositeGuids = new List<string>();

                var materialGUIDs = layersSection.Children()["Material"];
                var compositeGUIDs = layersSection.Children()["Composite"];

                foreach (var materialGUID in materialGUIDs)
                {
                    // Skips layers whose material token has no child values, so an empty material
                    // object adds no GUID.
                    if (materialGUID.HasValues)
                    {
                        string guid = materialGUID["GUID"].Value<string>();
                        materialGuids.Add(guid);
                    }
                }

                foreach (var compositeGUID in compositeGUIDs)
                {
                    if (compositeGUID.HasValues)
                    {
                        string guid = compositeGUID["GUID"].Value<string>();
                        compositeGuids.Add(guid);

                        // Only a composite's own "Layers" array is read here; deeper composites
                        // inside it are not visited.
                        var compLayers = (JArray)compositeGUID["Layers"];
                        if (compLayers != null)
                        {
                            var compMaterialGUIDs = compLayers.Children()["Material"];

                            foreach (var compMaterialGUID in compMaterialGUIDs)
                            {
                                if (compMaterialGUID.HasValues)
                                {
                                    string compGuid =
                                        compMaterialGUID["GUID"].Value<string>();
                                    materialGuids.Add(compGuid);
                                }
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                _log.Error("Could not parse all materials GUIDs", e);
                return false;
            }
        }
    }
}
