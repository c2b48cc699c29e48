/*
 * Inserts a chosen catalog alternative into the host drawing program and supplies the helpers
 * around that step. GetModifiedPropertyValues builds a dictionary of property values keyed by
 * name, either for one supplier window or for all of them. It applies the user's edits to those
 * values and turns multi-option dropdowns into boolean flags. InsertObject takes such a dictionary
 * and prepares a file for the active host: it copies the file to a temp folder, or generates a DXF
 * through writeDxfFile and stamps text on it with AddTextToDXF. It then fills InsertInfo and
 * raises _onInsertRequested. writePdfFile mirrors writeDxfFile for PDF output, Window_MouseLeave
 * fades the window, and DoesFilenamePatternMatch decides whether an attachment passes the current
 * filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections;
using ElreRia;
using System.Windows.Threading;
using System.IO;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Diagnostics;
using VeldeVo;
using System.Timers;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using MyLibrary;
using DaldeVo;
using SolriTia.CADTools;
using SolriTia.PDFTools;

namespace SolriTia.ClientUI
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Fades the whole window to 0.2 opacity when the cursor ends up outside
		/// Border_DetailContent. It does nothing while the feature flag is off or while the
		/// dropdown list is reserved open. Any exception, such as PointToScreen failing when the
		/// border has no presentation source, leaves the opacity unchanged.
		/// </summary>
		private void Window_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if (!enableWindowOpacityOnMouseLeave)
				return;

			if (allowWindowOpacity && !SolriTiaDropDownList.IsOpenReserved)
			{
				// The cursor is read as a screen position rather than from e, so that it can be
				// compared directly with the screen coordinates PointToScreen returns for the
				// border's top-left corner.
				var mousePosition = System.Windows.Forms.Control.MousePosition;
				try
				{
					Point detailContentPos = this.Border_DetailContent.PointToScreen(new Point(0, 0));
				
					if (!isPointInside(new Point(mousePosition.X, mousePosition.Y), detailContentPos.X, detailContentPos.Y, this.Border_DetailContent.ActualWidth, this.Border_DetailContent.ActualHeight))
					{
						this.Opacity = 0.2;
					}
				}
				catch
				{ }
			}
		}

		/// <summary>
		/// The tolerance is uneven: the left and top edges are widened by 2 and the right and
		/// bottom edges by 1. For left=100 and width=50, any x from 98 to 151 counts as inside.
		/// </summary>
		private bool isPointInside(Point point, double left, double top, double width, double height)
		{
			if (point.X + 2 >= left && point.Y + 2 >= top && point.X - 1 <= left + width && point.Y - 1 <= top + height)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Returns the name-to-value map used for insertion. A supplier GUID equal to the build-up
		/// GUID gathers every supplier window; any other GUID uses only its own window, and windows
		/// without property data are skipped. For each window, a first pass adds the generated
		/// boolean options and a second pass adds the real properties, so generated names claim
		/// their keys first.
		/// </summary>
		public Dictionary<string, PropertyValueInfo> GetModifiedPropertyValues(string itemguid, string supplierguid)
		{
			List<SupplierWindow> usesuppliers = new List<SupplierWindow>();
			if (supplierguid == SystemExtension.BuildUpSupplierGUID)
				usesuppliers = GetAllSuppliersWindows();
			else
				usesuppliers.Add(GetSupplierWindow(supplierguid));

			Dictionary<string, PropertyValueInfo> propertyValues = new Dictionary<string, PropertyValueInfo>();

			foreach (SupplierWindow supplierwindow in usesuppliers)
			{
				if (supplierwindow._propertyValuesWithInfos == null)
					continue;

				foreach (List<PropertyValueInfo> pvwis in supplierwindow._propertyValuesWithInfos)
					foreach (PropertyValueInfo pvi in pvwis)
					{
						// OriginalValue holds '|'-separated entries of the form "names;overrides",
						// with comma-separated option names. Example: OriginalValue "A,B;x|C;y"
						// with no user edit selects "A,B", which yields the booleans A=1, B=1 and
						// C=0.
						if (pvi.ValueTypeGUID == "valuetype_multipropertydropdown")
						{
							string finalValueString = pvi.FinalValue;
							bool isUserModified = false;
							// User edits are looked up by item GUID and then by the name after
							// Helpers.ModifyParameterName. An edited value is already a plain
							// comma-separated list of selected options.
							if (this.UserEditedPropertyValues.ContainsKey(itemguid) && this.UserEditedPropertyValues[itemguid].ContainsKey(Helpers.ModifyParameterName(pvi.PropertyName)))
							{
								finalValueString = this.UserEditedPropertyValues[itemguid][Helpers.ModifyParameterName(pvi.PropertyName)];
								isUserModified = true;
							}
							else
							{
								// Without an edit, the default selection is the names part of the
								// first '|' entry, taken from FinalValue.
								string[] tmp = finalValueString.Split('|');
								if (tmp.Length > 0)
								{
									string[] tmp2 = tmp[0].Split(';');
									if (tmp2.Length > 0)
										finalValueString = tmp2[0];
								}
							}
							string[] finalValueStrings = finalValueString.Split(',');
							List<string> finalValues = new List<string>();
							foreach (string val in finalValueStrings)
								finalValues.Add(val);

							// Split original values
							string[] originalValues = pvi.OriginalValue.Split('|');
							foreach (string originalValue in originalValues)
							{
								string[] ovp = originalValue.Split(';');
								// Entries without a ';' produce no boolean at all.
								if (ovp.Length >= 2)
								{
									string ovpString = ovp[0];
									string overrides = ovp[1];
									string[] ovpString2 = ovpString.Split(',');
									foreach (string well in ovpString2)
									{
										// When two dropdowns list the same option name, the first
										// one seen keeps its flag, and later ones leave it
										// unchanged.
										if (propertyValues.ContainsKey(well) == false)
										{
											PropertyValueInfo newprop = new PropertyValueInfo();
											newprop.PropertyName = well;
											newprop.AutoCADPropertyName = well;
											newprop.RevitPropertyName = well;
											newprop.ValueTypeGUID = "valuetype_boolean";
											if (finalValues.Contains(well))
												newprop.FinalValue = "1";
											else
												newprop.FinalValue = "0";

											if (propertyValues.ContainsKey(well) == false)
												propertyValues.Add(well, newprop);
										}
									}

								}
							}
						}
					}

				// This second pass adds the real properties after the generated booleans. Names
				// must be unique across all used suppliers and the generated option names. A
				// repeated name is reported and the later property is skipped.
				foreach (List<PropertyValueInfo> pvwis in supplierwindow._propertyValuesWithInfos)
					foreach (PropertyValueInfo pvi in pvwis)
					{
						// A user edit replaces FinalValue on the property object itself, so the
						// returned entry carries the edited value.
						string modified_propertyname = Helpers.ModifyParameterName(pvi.PropertyName);
						if (this.UserEditedPropertyValues.ContainsKey(itemguid) && this.UserEditedPropertyValues[itemguid].ContainsKey(modified_propertyname))
							pvi.FinalValue = this.UserEditedPropertyValues[itemguid][modified_propertyname];

						if (propertyValues.ContainsKey(pvi.PropertyName))
							MessageBox.Show("Property '" + pvi.PropertyName + "' is defined more than once");
						else
							propertyValues.Add(pvi.PropertyName, pvi);
					}
					
			}
			return propertyValues;
		}

		/// <summary>
		/// Chooses one branch by CadSoftware, and in the service modes also by whether the
		/// alternative supports the host format. It returns silently for a null alternative or when
		/// no supplier window exists for the alternative's supplier. Each branch that completes
		/// stores its request in InsertInfo and sets insertRequested.
		/// </summary>
		private void InsertObject(Alternative alternative, Dictionary<string, PropertyValueInfo> propvalues, string appname, UITab uitab, bool reopenafterinsert)
		{
			if (alternative == null)
				return;

			SupplierWindow supplierwindow = GetSupplierWindow(alternative.SupplierGUID);
			if (supplierwindow == null)
				return;

			string solriTiaID = supplierwindow.SelectedItemGUID;
			string solriTiaLink = "https://www.product-catalog.example/library/nodes/" + supplierwindow.SelectedItemGUID;

			// This is the type-based host branch. The service mode also lands here when the
			// alternative supports that host format.
			if (CadSoftware == ConstsAndEnums.CADSoftware.Revit || (CadSoftware == ConstsAndEnums.CADSoftware.Service_Samsung && IsAlternativeSupportedForInsertion(alternative, ConstsAndEnums.CADSoftware.Revit, 0)))
			{
				string typeName = RevitTypeToAdd;
				string itemname = typeName;

				bool setProperties = true;
				// The type name comes from a template in which placeholders are filled in, and the
				// angle-bracket form is replaced before the bare %name% form so that no stray
				// brackets remain. Example: the template "<%solritia_itemname%> W<%Width%>", with
				// item name "Beam" and Width "200", becomes "Beam W200".
				if (propvalues.ContainsKey("RevitTypeName"))
				{
					typeName = propvalues["RevitTypeName"].FinalValue;
					typeName = typeName.Replace("<%solritia_itemname%>", itemname);
					typeName = typeName.Replace("%solritia_itemname%", itemname);
					foreach (PropertyValueInfo pvi in propvalues.Values)
					{
						if (typeName.Contains("<%" + pvi.PropertyName + "%>"))
							typeName = typeName.Replace("<%" + pvi.PropertyName + "%>", pvi.FinalValue);
						if (typeName.Contains("%" + pvi.PropertyName + "%"))
							typeName = typeName.Replace("%" + pvi.PropertyName + "%", pvi.FinalValue);
					}
					setProperties = true;
				}

				StructuralType = alternative.StructuralType;

				string extrafilename = null;
				// The optional attachment is resolved to a disk path through its file GUID; an
				// attachment with no file leaves the path empty.
				if (alternative.AttachmentGUID != null)
				{
					SupplierDataset.AttachmentsRow attachmentRow = supplierwindow._supplierdataset.Attachments.FindByGUID(alternative.AttachmentGUID);
					if (attachmentRow != null)
					{
						if (!attachmentRow.IsFileGUIDNull())
							extrafilename = Helpers.GetFullFilePathOnDisk(supplierwindow._supplierdataset, attachmentRow.FileGUID);
					}
				}
				string fullfilename = "";
				if (!string.IsNullOrEmpty(extrafilename) && extrafilename.Trim() != "")
				{
					// DLLs and family alternatives are used where they lie. Any other file is
					// copied into the temp folder, replacing an earlier copy of the same name, and
					// copy errors are ignored.
					if (Path.GetExtension(extrafilename) == ".dll" || alternative.AlternativeType == Alternative.AlternativeTypes.Revit_Family)
					{
						fullfilename = extrafilename;
					}
					else
					{
						fullfilename = FileHelpers.PathCombine(Helpers.GetSolriTiaTempFolder(), Path.GetFileName(extrafilename));
						try
						{
							if (File.Exists(fullfilename))
								File.Delete(fullfilename);
							File.Copy(extrafilename, fullfilename);
						}
						catch { }
					}
				}

				Logger.Logger.Log(supplierwindow.SelectedItemGUID, CadSoftware.ToString() + " " + SoftwareVersion.ToString(), fullfilename, StructuralType, false);

				this.InsertInfo = new InsertRequestEventArgs()
				{
					FullFilename = fullfilename,
					AlternativeType = alternative.AlternativeType,
					TypeName = typeName,
					SupplierGUID = supplierwindow.SupplierGUID,
					ItemGUID = supplierwindow.SelectedItemGUID,
					PropertyValueInfos = propvalues,
					SetProperties = setProperties,
					StructuralType = this.StructuralType,
					SolriTiaID = solriTiaID,
					SolriTiaLink = solriTiaLink,
					ExternalApplicationName = appname,
					UItab = uitab,
					ReOpenUIAfterInsert = reopenafterinsert,
					UpdateModeEnabled = this.updateEnabled,
					AttachementName = alternative.Text,
					Lang = _selectedlocalization
				};
				
				
				// The window is hidden when the UI is to reopen and closed otherwise, and this
				// happens before the handler runs.
				if (_reopenUI)
					this.Hide();
				else
					this.Close();

				// The wait cursor and the insertRequested flag are set only when a handler is
				// attached.
				if (this._onInsertRequested != null)
				{
					this._onInsertRequested(null, this.InsertInfo);
					this.Cursor = Cursors.Wait;
					this.insertRequested = true;
				}
			}
			else if (CadSoftware == ConstsAndEnums.CADSoftware.AutoCAD || CadSoftware == ConstsAndEnums.CADSoftware.BricsCAD || ((CadSoftware == ConstsAndEnums.CADSoftware.OKC_Android || CadSoftware == ConstsAndEnums.CADSoftware.Service_Samsung) && IsAlternativeSupportedForInsertion(alternative, ConstsAndEnums.CADSoftware.AutoCAD, 0)))
			{
				// DWG and multi-view block files are copied into the temp folder, and SVG files
				// are used in place. Any other type is treated as a parametric source and rendered
				// to DXF by writeDxfFile, with FilePath passed as either a path or a file GUID.
				if (alternative != null)
				{
					string insertableFilename = "";
					if (alternative.AlternativeType == Alternative.AlternativeTypes.Autocad_Dwg || alternative.AlternativeType == Alternative.AlternativeTypes.Autocad_Mvblock)
					{
						string filename = alternative.FilePath;

						insertableFilename = FileHelpers.PathCombine(Helpers.GetSolriTiaTempFolder(), Path.GetFileName(filename));
						try
						{
							if (File.Exists(insertableFilename))
								File.Delete(insertableFilename);
							File.Copy(filename, insertableFilename);
						}
						catch { }
					}
					else if (alternative.AlternativeType == Alternative.AlternativeTypes.Svg)
					{
						insertableFilename = alternative.FilePath;
					}
					else
					{
						insertableFilename = writeDxfFile(alternative.ItemGUID, propvalues, alternative.FilePath, supplierwindow._supplierdataset);
					}

					// Insertion stops here when there is no file to insert, for example after
					// writeDxfFile returned an empty path because the target file was locked.
					if (File.Exists(insertableFilename) == false)
						return;

					Logger.Logger.Log(supplierwindow.SelectedItemGUID, CadSoftware.ToString() + " " + SoftwareVersion.ToString(), insertableFilename, ConstsAndEnums.StructuralTypes.None, false);

					string itemname = "";
					// The display name comes from the items table, then from the categories table,
					// and is otherwise empty.
					if (supplierwindow._supplierdataset.Items.FindByGUID(alternative.ItemGUID) != null)
						itemname = supplierwindow._supplierdataset.Items.FindByGUID(alternative.ItemGUID).Name;
					else if (supplierwindow._supplierdataset.Categories.FindByGUID(alternative.ItemGUID) != null)
						itemname = supplierwindow._supplierdataset.Categories.FindByGUID(alternative.ItemGUID).Name;

					// Only DXF output gets text stamped on it. AddTextToDXF renames the file and
					// updates insertableFilename by ref, which is why InsertInfo is built after
					// this call.
					if(Path.GetExtension(insertableFilename).EndsWith("dxf"))
						AddTextToDXF(ref insertableFilename, supplierwindow.SelectedItemGUID, itemname, alternative.TextInDXF, alternative.TextPositionInDXF, propvalues, supplierwindow._supplierdataset);

					// Insert

					this.InsertInfo = new InsertRequestEventArgs()
					{
						FullFilename = insertableFilename,
						SupplierGUID = supplierwindow.SupplierGUID,
						ItemGUID = supplierwindow.SelectedItemGUID,
						PropertyValueInfos = propvalues,
						SolriTiaID = solriTiaID,
						SolriTiaLink = solriTiaLink,
						ExternalApplicationName = appname,
						UItab = uitab,
						ReOpenUIAfterInsert = reopenafterinsert,
						UpdateModeEnabled = this.updateEnabled,
						Lang = _selectedlocalization
					};

					this.Hide();

					// Writes one stdout line, "external_outputvalue_insertevent=" followed by JSON
					// holding the filename, the final values by property name and the item GUID
					// under two keys. Example:
					// {"filename":"...","parameters":{"Width":"200"},"itemguid":"...","itemguid2":"..."}.
					Dictionary<string, string> propsToSerialize = new Dictionary<string, string>();
					foreach (KeyValuePair<string, PropertyValueInfo> prop in propvalues)
						propsToSerialize.Add(prop.Key, prop.Value.FinalValue);

					var paramsToSerialize = new
					{
						filename = insertableFilename,
						parameters = propsToSerialize,
						itemguid = InsertInfo.ItemGUID,
						itemguid2 = solriTiaID
					};

					var curProc = Process.GetCurrentProcess();

					Console.WriteLine("external_outputvalue_insertevent=" + new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(paramsToSerialize));

					if (this._onInsertRequested != null)
					{
						this._onInsertRequested(null, this.InsertInfo);
					}
					Cursor = Cursors.Wait;

					// Inside a modal dispatcher loop the window is always closed; otherwise it is
					// shown again only when reopening was requested.
					if (System.Windows.Interop.ComponentDispatcher.IsThreadModal)
						this.Close();
					else
					{
						if (reopenafterinsert)
							this.Show();
						else
							this.Close();
					}

					this.insertRequested = true;
				}
			}
			else if (CadSoftware == ConstsAndEnums.CADSoftware.Open_SketchUp)
			{
				if (alternative != null)
				{
					// Every file in the temp folder is deleted first, so that only this
					// insertion's model and listing remain there.
					DirectoryInfo di2 = new DirectoryInfo(ElreRia.Helpers.GetSketchupTempFolder());
					foreach (FileInfo file in di2.GetFiles()) file.Delete();

					string itemname = "";
					if (supplierwindow._supplierdataset.Items.FindByGUID(alternative.ItemGUID) != null)
						itemname = supplierwindow._supplierdataset.Items.FindByGUID(alternative.ItemGUID).Name;
					else if (supplierwindow._supplierdataset.Categories.FindByGUID(alternative.ItemGUID) != null)
						itemname = supplierwindow._supplierdataset.Categories.FindByGUID(alternative.ItemGUID).Name;

					string filename = alternative.FilePath;
					string fullfilename = FileHelpers.PathCombine(di2.FullName, Path.GetFileName(filename));
					try
					{
						if (File.Exists(fullfilename))
							File.Delete(fullfilename);
						File.Copy(filename, fullfilename);
					}
					catch  { }

					this.InsertInfo = new InsertRequestEventArgs()
					{
						FullFilename = fullfilename,
						SupplierGUID = supplierwindow.SupplierGUID,
						ItemGUID = supplierwindow.SelectedItemGUID,
						PropertyValueInfos = propvalues,
						SolriTiaID = solriTiaID,
						SolriTiaLink = solriTiaLink,
						ExternalApplicationName = appname,
						UItab = uitab,
						ReOpenUIAfterInsert = reopenafterinsert,
						UpdateModeEnabled = this.updateEnabled,
						Lang = _selectedlocalization
					};

					// The listing file is named after the current process ID. Its first line is
					// the model path, followed by one "name;value;unit" line, for example
					// "Width;200;unitGUID", for each property that has a non-empty name in that
					// naming field. This branch writes files and sets insertRequested but does not
					// raise _onInsertRequested.
					string tmpfile = FileHelpers.PathCombine(di2.FullName, "sketchupinsert_" + System.Diagnostics.Process.GetCurrentProcess().Id + ".txt");
					List<string> lines = new List<string>();
					lines.Add(fullfilename);
					foreach (var prop in propvalues)
					{
						string line = "";
						if (prop.Value.SketchUpPropertyName != null && prop.Value.SketchUpPropertyName != "")
						{
							line += prop.Value.SketchUpPropertyName;
							line += ";";
							line += prop.Value.FinalValue;
							line += ";";
							line += prop.Value.UnitGUID;
							lines.Add(line);
						}
					}
					File.WriteAllLines(tmpfile, lines);

					string sketchupFilename = getFilePathFromAlternative(supplierwindow._supplierdataset, alternative, false);
					Logger.Logger.Log(supplierwindow.SelectedItemGUID, CadSoftware.ToString() + " " + SoftwareVersion.ToString(), sketchupFilename, ConstsAndEnums.StructuralTypes.None, false);

					this.insertRequested = true;
				}
			}
			else if (CadSoftware == ConstsAndEnums.CADSoftware.Service_Samsung || CadSoftware == ConstsAndEnums.CADSoftware.OKC_Android)
			{
				// In the service modes, the file comes from getFilePathFromAlternative, and an
				// empty result means no request is made.
				if (IsAlternativeSupportedForInsertion(alternative, CadSoftware, 0))
				{
					string filename = getFilePathFromAlternative(supplierwindow._supplierdataset, alternative, false);
					if (string.IsNullOrEmpty(filename) == false)
					{
						Logger.Logger.Log(supplierwindow.SelectedItemGUID, CadSoftware.ToString() + " " + SoftwareVersion.ToString(), filename, ConstsAndEnums.StructuralTypes.None, false);

						this.StructuralType = alternative.StructuralType;
						this.InsertInfo = new InsertRequestEventArgs()
						{
							FullFilename = filename,
							SupplierGUID = supplierwindow.SupplierGUID,
							ItemGUID = supplierwindow.SelectedItemGUID,
							PropertyValueInfos = propvalues,
							StructuralType = this.StructuralType,
							SolriTiaID = solriTiaID,
							SolriTiaLink = solriTiaLink,
							ExternalApplicationName = appname,
							UItab = uitab,
							ReOpenUIAfterInsert = reopenafterinsert,
							UpdateModeEnabled = this.updateEnabled,
							AttachementName = alternative.Text,
							Lang = _selectedlocalization
						};
						if (_reopenUI)
							this.Hide();
						else
							this.Close();

						if (this._onInsertRequested != null)
						{
							this._onInsertRequested(null, this.InsertInfo);
							this.Cursor = Cursors.Wait;
							// Once the handler has run, the window is shown again or closed,
							// depending on reopenafterinsert.
							if (reopenafterinsert)
								this.Show();
							else
								this.Close();
							this.insertRequested = true;
						}
					}
				}
			}

		}

		/// <summary>
		/// Stamps a text on a DXF file and renames the file after that text. The path parameter is
		/// ref because the caller must keep using the renamed file. An empty text returns at once
		/// and leaves the path unchanged.
		/// </summary>
		public static void AddTextToDXF(ref string dxffilepath, string itemguid, string itemname, string textInDXF, string textPositionInDXF, Dictionary<string, PropertyValueInfo> propvalues, SupplierDataset supplierdataset)
		{
			if (string.IsNullOrEmpty(textInDXF))
				return;

			// The default position is (0, -30). A position string is "x;y" and accepts either a
			// comma or a dot as the decimal mark: "12,5;-40" gives (12.5, -40). A value with no
			// ';' fails on the second part, which shows a message and keeps the default.
			Point2D loc = new Point2D(0, -30);

			if(!string.IsNullOrEmpty(textPositionInDXF))
			{
				string[] tmp = textPositionInDXF.Split(';');
				if (tmp.Length > 0)
				{
					try
					{
						loc = new Point2D(double.Parse(tmp[0].Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture), double.Parse(tmp[1].Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture));
					}
					catch(Exception ex)
					{
						CommonHelpers.WriteLogLine(ex.Message, true, "");
						MessageBox.Show("Text position in DXF was not in correct format");
					}
				}
			}


			// The parent category placeholder is filled only for items that have a parent
			// category; otherwise it stays in the text.
			if (textInDXF.Contains("<%parent_category_name%>"))
			{
				// Get parent category
				SupplierDataset.ItemsRow itemrow = supplierdataset.Items.FindByGUID(itemguid);
				if (itemrow != null && !itemrow.IsParentCategoryGUIDNull())
				{
					ElreRia.SupplierDataset.CategoriesRow catrow = supplierdataset.Categories.FindByGUID(itemrow.ParentCategoryGUID);
					string parentname = "";
					if (catrow != null && !catrow.IsNameNull())
					{
						parentname = catrow.Name;
					}
					parentname = getLocalizedText(parentname);
					textInDXF = textInDXF.Replace("<%parent_category_name%>", getLocalizedText(parentname));
					
				}
			}

			foreach (PropertyValueInfo pvi in propvalues.Values)
			{
				// Property placeholders are replaced before the item name, so a property named
				// solritia_itemname takes precedence.
				textInDXF = textInDXF.Replace("<%" + pvi.PropertyName + "%>", getLocalizedText(pvi.FinalValue));
			}
			// The item name placeholder is filled last, with the localized display name.
			textInDXF = textInDXF.Replace("<%solritia_itemname%>", getLocalizedText(itemname));

			netDxfHelpers.AddTextToDXFFile(dxffilepath, loc, textInDXF);

			// The new file name is the old base name with the sanitized text appended, in the same
			// folder and with the same extension. Any file already at that name is deleted first.
			string shortname = Path.GetFileNameWithoutExtension(dxffilepath).Trim();
			string newtempfilename = Path.GetDirectoryName(dxffilepath) + @"\" + shortname + ElreRia.Helpers.ModifyAutoCADBlockName(textInDXF).Trim() + Path.GetExtension(dxffilepath);
			try
			{
				File.Delete(newtempfilename);
				File.Move(dxffilepath, newtempfilename);
			}
			catch
			{ }

			dxffilepath = newtempfilename;
		}

		/// <summary>
		/// Renders a parametric cross-section to a DXF file in the temp folder and returns its
		/// path, or "" when the target file stays locked. Variables come from every property that
		/// has a name and a non-null value, plus __ITEMNAME__. Variable keys must be unique,
		/// because Dictionary.Add throws on a repeated key.
		/// </summary>
		public static string writeDxfFile(string itemGuid, Dictionary<string, PropertyValueInfo> propvalues, string cadfileguid, SupplierDataset supplierdataset)
		{
			Dictionary<string, object> vars = new Dictionary<string, object>();
			// Add user chosen parameters
			foreach (PropertyValueInfo pvi in propvalues.Values)
			{
				if (pvi.PropertyName != "" && pvi.FinalValue != null)
				{
					vars.Add(pvi.PropertyName, pvi.FinalValue);
				}
			}

			// Add item base name
			SupplierDataset.ItemsRow itemrow = supplierdataset.Items.FindByGUID(itemGuid);
			if (itemrow != null)
			{
				vars.Add("__ITEMNAME__", itemrow.Name);
			}
			

			string realpath = "";
			// The argument may be an existing path or a file GUID that the dataset resolves to a
			// path.
			if (File.Exists(cadfileguid))
				realpath = cadfileguid;
			else
				realpath = Helpers.GetFullFilePathOnDisk(supplierdataset, cadfileguid);

			FileInfo file = new FileInfo(realpath);
			string shortname = Path.GetFileNameWithoutExtension(realpath);
			DirectoryInfo dir = file.Directory;
		

			List<Shape2D> shapelist = null; List<DrawingPrimitiveBase> drawingprimitives = null;
			string templatePath = "";

			// The source is found by its base name and folder. A reader error is shown, but the
			// export still goes ahead with whatever came back.
			string error = VeldeVo.CrossSection.ReadShapesAndDrawingPrimitives(shortname, dir.FullName, vars, false, false, getLocalizedTranslations(), out shapelist, out drawingprimitives, out templatePath);

			if (error != "")
				MessageBox.Show(error);

			// An empty template name becomes "_", which gives "_.dxf".
			if (string.IsNullOrWhiteSpace(templatePath))
				templatePath = "_";

			string dxfPath = FileHelpers.UnescapePath(FileHelpers.PathCombine(Helpers.GetSolriTiaTempFolder(), templatePath + ".dxf"));
			// The code tries the plain name and then numbered names when a delete fails. For
			// template "beam", that is "beam.dxf", then "beam (1).dxf", and so on; the tenth
			// failure leaves "beam (10).dxf", which the next block checks once more.
			for (int i = 0; i < 10; ++i)
			{
				try
				{
					if (File.Exists(dxfPath))
						File.Delete(dxfPath);
					break;
				}
				catch
				{
					dxfPath = FileHelpers.UnescapePath(FileHelpers.PathCombine(Helpers.GetSolriTiaTempFolder(), templatePath + " (" + (i + 1).ToString() + ").dxf"));
				}
			}

			// If the file still cannot be deleted, the executable paths of the processes locking
			// it are shown, joined by ", ", and "" is returned.
			try
			{
				if (File.Exists(dxfPath))
					File.Delete(dxfPath);
			}
			catch
			{
				var lockingProcesses = FileUtil.WhoIsLocking(dxfPath);
				string result = "";
				foreach (var process in lockingProcesses)
				{
					result += process.MainModule.FileName + ", ";
				}
				if (result.Length > 0)
					result = result.Substring(0, result.Length - 2);
				MessageBox.Show("The file " + dxfPath + " is locked by another process: " + result, "File Access Denied", MessageBoxButton.OK, MessageBoxImage.Hand);
				return "";
			}

			netDxfHelpers.ExportDXFFile(dxfPath, drawingprimitives);

			return dxfPath;
		}

		/// <summary>
		/// Same flow as writeDxfFile but for PDF, with these differences. It has no __ITEMNAME__
		/// variable and uses the pdf-typed reader overload. It takes the output name from the
		/// cross-section name, lets AddSuffixIfCanNotWrite pick a writable path, and passes the
		/// template path to the exporter.
		/// </summary>
		public static string writePdfFile(string itemGuid, Dictionary<string, PropertyValueInfo> propvalues, string pdffileguid, SupplierDataset supplierdataset)
		{
			Dictionary<string, object> vars = new Dictionary<string, object>();
			// Add user chosen parameters
			foreach (PropertyValueInfo pvi in propvalues.Values)
			{
				if (pvi.PropertyName != "" && pvi.FinalValue != null)
				{
					vars.Add(pvi.PropertyName, pvi.FinalValue);
				}
			}


			string realpath = "";
			if (File.Exists(pdffileguid))
				realpath = pdffileguid;
			else
				realpath = Helpers.GetFullFilePathOnDisk(supplierdataset, pdffileguid);

			FileInfo file = new FileInfo(realpath);
			string shortname = Path.GetFileNameWithoutExtension(realpath);
			DirectoryInfo dir = file.Directory;

			CrossSection.Output output;
			string error = VeldeVo.CrossSection.ReadShapesAndDrawingPrimitives(shortname, dir.FullName, vars, false, false, "Filetype_pdf", getLocalizedTranslations(), out output);

			if (error != "")
				MessageBox.Show(error);

			string pdfPath = FileHelpers.AddSuffixIfCanNotWrite(FileHelpers.UnescapePath(FileHelpers.PathCombine(Helpers.GetSolriTiaTempFolder(), output._crosssectioname + ".pdf")));
			try
			{
				if (File.Exists(pdfPath))
					File.Delete(pdfPath);
			}
			catch
			{
				var lockingProcesses = FileUtil.WhoIsLocking(pdfPath);
				string result = "";
				foreach (var process in lockingProcesses)
				{
					result += process.MainModule.FileName + ", ";
				}
				if (result.Length > 0)
					result = result.Substring(0, result.Length - 2);
				MessageBox.Show("The file " + pdfPath + " is locked by another process: " + result, "File Access Denied", MessageBoxButton.OK, MessageBoxImage.Hand);
				return "";
			}

			PDFSharpHelpers.ExportPDFFile(pdfPath, output._templatePath, output._drawingprimitives);

			return pdfPath;

		}

		/// <summary>
		/// With the checkbox filter on and ConnectToValues set, the first value-list value whose
		/// part before the first '|' equals the dropdown value decides the result alone. The row
		/// matches when that value's GUID occurs in ConnectToValues. If no value matches, or the
		/// filter does not apply, the attached file's name is tested against alternativenamefilter
		/// as a case-insensitive regex.
		/// </summary>
		private bool DoesFilenamePatternMatch(string supplierGUID, SupplierDataset.AttachmentsRow row, string alternativenamefilter, bool isCheckboxFiltered, string valueListGUID, string filteringdropdownvalue)
		{
			SupplierWindow supplierwindow = GetSupplierWindow(supplierGUID);
			if (supplierwindow == null)
				return false;

			if (isCheckboxFiltered && !row.IsConnectToValuesNull())
			{
				IEnumerable<SupplierDataset.ValueListValuesRow> obj5 =
				(from tmp3 in supplierwindow._supplierdataset.ValueListValues
				 where tmp3.ValueListGUID == valueListGUID
				 select tmp3);

				foreach (SupplierDataset.ValueListValuesRow valueListValueRow in obj5)
				{
					if (!valueListValueRow.IsValueNull() && filteringdropdownvalue == valueListValueRow.Value.Split('|').First())
					{
						if (row.ConnectToValues.Contains(valueListValueRow.GUID))
						{
							return true;
						}
						else
						{
							return false;
						}
					}
				}
			}

			if (!row.IsFileGUIDNull())
			{
				SupplierDataset.FilesRow fileRow = supplierwindow._supplierdataset.Files.FindByGUID(row.FileGUID);
				if (fileRow != null)
				{
					Regex rg2 = new Regex(alternativenamefilter, RegexOptions.IgnoreCase);
					if (rg2.IsMatch(fileRow.Filename))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Splits the name on '_' and drops the last part when it begins with a 4-digit tag, then
		/// joins the remaining parts with no separator. "beam_profile_2019.dxf" gives
		/// "beamprofile", losing the extension along with the tag, while "beam_profile.dxf" gives
		/// "beamprofile.dxf". Char.IsNumber also accepts other Unicode numeric characters.
		/// </summary>
		private string getFileNameWithoutVersionTag(string filename)
		{
			string[] tmp55 = filename.Split('_');
			string versionNo = tmp55.Last().Split('.').First();
			if (versionNo.Length == 4 && versionNo.All(c => Char.IsNumber(c)))
				tmp55 = Enumerable.Reverse(tmp55).Skip(1).Reverse().ToArray();

			return tmp55.Aggregate((a, b) => { return a + b; });
		}

		private void Border_InsertButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
		}

	}
}
