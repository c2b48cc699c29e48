/*
 * Drives insert requests through the Tekla session base class and checks what its simulated host
 * records: added profile items, model objects, imports and copied files. Profile tests use
 * `ProfileRequest`, which registers a new supplier with an empty dataset and writes the shared
 * profile text to a new .lis file. The picks queued before `Insert` decide where beams, piles and
 * components go. Component and .inp tests build the request directly from a file, sometimes adding
 * properties.
 */
using System;
using System.IO;
using System.Linq;
using ElreRia;
using Tekla.Structures;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Model;
using VeldeVo;
using Xunit;
using Point = Tekla.Structures.Geometry3d.Point;

namespace ProdLib_TeklaExtension.Tests
{
    /// <summary>
    /// Profiles (.lis) added to the profile catalogue and inserted as a beam or pile, custom
    /// components (.uel) inserted with their attributes, and .inp files copied to the model folder.
    /// </summary>
    public class CatalogInsertTests : TeklaSession
    {
        public CatalogInsertTests(Machine machine) : base(machine) { }

        /// <summary>
        /// A profile library with two HEA profiles, one cross-section block and one property block;
        /// ProfileIsAddedFromAFileWithoutProperties cuts off the property block.
        /// </summary>
        const string Profiles = "TSL_PROFILE_LIBRARY\nUNITS = \"mm\";\n\n" +
            "PROFILE_NAME = \"HEA200\";\n{\n    SUB_TYPE = \"HEA\";\n    HEIGHT = 190;\n}\n\n" +
            "PROFILE_NAME = \"HEA300\";\n{\n    SUB_TYPE = \"HEA\";\n    HEIGHT = 290;\n}\n\n" +
            "CROSS_SECTION_NAME = \"HEA\"\n{\n    POINTS = 12;\n}\n\n" +
            "PROPERTY_NAME = \"HEIGHT\"\n{\n    UNIT = \"mm\";\n}\n";

        InsertRequestEventArgs ProfileRequest(string fileName, ConstsAndEnums.StructuralTypes type, params PropertyValueInfo[] properties)
        {
            // A new supplier GUID per request, with a minimal dataset file at its dataset path, so
            // the supplier lookup finds a dataset.
            string supplier = Guid.NewGuid().ToString();
            string dataset = Helpers.GetSupplierDatasetPath(supplier);
            Directory.CreateDirectory(Path.GetDirectoryName(dataset));
            File.WriteAllText(dataset, "<SupplierDataset />");
            return new InsertRequestEventArgs { FullFilename = NewFile(fileName, Profiles), SupplierGUID = supplier, StructuralType = type, PropertyValueInfos = Properties(properties) };
        }

        [Fact]
        public void ProfileIsAddedAloneAndInsertedAsABeamBetweenTwoPicks()
        {
            // The profile name is filled in from the item's properties; a second pick on the first
            // point moves the end 2000 along Y.
            var e = ProfileRequest("hea.lis", ConstsAndEnums.StructuralTypes.Beam,
                Property("TeklaProfileName", "HEA%property%g_size%endproperty%"), Property("size", "200", "PRODLIB_SIZE"));
            TeklaStructuresHost.Picks.Enqueue(new Point(0, 0, 0));
            TeklaStructuresHost.Picks.Enqueue(new Point(0, 0, 0));

            Insert(e);

            // Only the named profile is added from the file, not HEA300.
            Assert.Equal(new[] { "HEA200" }, TeklaStructuresHost.ProfileItems.Cast<LibraryProfileItem>().Select(p => p.ProfileName));
            var beam = Assert.IsType<Beam>(Assert.Single(TeklaStructuresHost.ModelObjects));
            Assert.Equal(Beam.BeamTypeEnum.BEAM, beam.Type);
            Assert.Equal("HEA200", beam.Profile.ProfileString);
            // With both picks on one point the end is placed 2000 along Y, giving (0, 2000, 0).
            Assert.Equal(new[] { 0.0, 2000.0, 0.0 }, new[] { beam.EndPoint.X, beam.EndPoint.Y, beam.EndPoint.Z });
            Assert.Equal("200", Assert.Single(beam.UserProperties, p => p.Key == "PRODLIB_SIZE").Value);
        }

        [Fact]
        public void PileStandsUpFromThePickedPoint()
        {
            var e = ProfileRequest("hea.lis", ConstsAndEnums.StructuralTypes.Pile, Property("TeklaProfileName", "HEA300"));
            // A pile needs one pick: it becomes a column whose end stands 7700 above that point,
            // so (100, 200, 0) gives (100, 200, 7700).
            TeklaStructuresHost.Picks.Enqueue(new Point(100, 200, 0));

            Insert(e);

            var pile = Assert.IsType<Beam>(Assert.Single(TeklaStructuresHost.ModelObjects));
            Assert.Equal(Beam.BeamTypeEnum.COLUMN, pile.Type);
            Assert.Equal("HEA300", pile.Profile.ProfileString);
            Assert.Equal(new[] { 100.0, 200.0, 7700.0 }, new[] { pile.EndPoint.X, pile.EndPoint.Y, pile.EndPoint.Z });
            Assert.Contains("HEA300", TeklaStructuresHost.ProfileItems.Cast<LibraryProfileItem>().Select(p => p.ProfileName));
        }

        [Fact]
        public void ProfileIsAddedFromAFileWithoutProperties()
        {
            var e = ProfileRequest("hea.lis", ConstsAndEnums.StructuralTypes.Pile, Property("TeklaProfileName", "HEA300"));
            // The file is cut just before PROPERTY_NAME, leaving the profiles and cross-section
            // only.
            File.WriteAllText(e.FullFilename, Profiles.Substring(0, Profiles.IndexOf("PROPERTY_NAME")));
            TeklaStructuresHost.Picks.Enqueue(new Point(0, 0, 0));

            Insert(e);

            Assert.Equal(new[] { "HEA300" }, TeklaStructuresHost.ProfileItems.Cast<LibraryProfileItem>().Select(p => p.ProfileName));
            Assert.Equal("HEA300", Assert.IsType<Beam>(Assert.Single(TeklaStructuresHost.ModelObjects)).Profile.ProfileString);
        }

        [Fact]
        public void RulesFileAddsAllItsProfilesAndInsertsNothing()
        {
            // A name ending in _rules makes every profile in the file be added, with no properties
            // and no picks.
            var e = ProfileRequest("hea_rules.lis", ConstsAndEnums.StructuralTypes.Beam);

            Insert(e);

            // Both profiles must be among the catalogue items; other items may be there too.
            Assert.Subset(TeklaStructuresHost.ProfileItems.Cast<LibraryProfileItem>().Select(p => p.ProfileName).ToHashSet(), new[] { "HEA200", "HEA300" }.ToHashSet());
            Assert.Empty(TeklaStructuresHost.ModelObjects);
        }

        [Fact]
        public void CustomComponentIsInsertedBetweenTwoPicksWithItsAttributes()
        {
            // The component is looked up by the file name without its extension, so 'baseplate'
            // must match the BasePlate entry and not the one numbered 3.
            TeklaStructuresHost.ComponentItems.Add(new ComponentItem { Name = "Other", Number = 3 });
            TeklaStructuresHost.ComponentItems.Add(new ComponentItem { Name = "BasePlate", Number = 7 });
            TeklaStructuresHost.Picks.Enqueue(new Point(0, 0, 0));
            TeklaStructuresHost.Picks.Enqueue(new Point(0, 0, 0));
            string uel = NewFile("baseplate.uel", "custom component");

            Insert(new InsertRequestEventArgs
            {
                FullFilename = uel,
                PropertyValueInfos = Properties(
                    Property("t", "12,5", "thickness", "valuetype_double"),
                    Property("n", "7", "bolts", "valuetype_integer"),
                    Property("m", "S355", "material"),
                    Property("x", "not for Tekla"))
            });

            // The .uel file is imported before the component is inserted.
            Assert.Equal(uel, Assert.Single(TeklaStructuresHost.Imports));
            var component = Assert.IsType<Component>(Assert.Single(TeklaStructuresHost.ModelObjects));
            Assert.Equal("BasePlate", component.Name);
            // With both picks on one point, the second input position is placed 50 along Y.
            Assert.Equal(50, component.Input.InputPositions[1].Y);
            Assert.Equal(12.5, component.Attributes["thickness"]);
            Assert.Equal(7, component.Attributes["bolts"]);
            Assert.Equal("S355", component.Attributes["material"]);
            Assert.Equal(3, component.Attributes.Count);
        }

        [Fact]
        public void CustomComponentMissingFromTheCatalogueIsAnError()
        {
            // The error is a plain Exception whose message names the file name without extension.
            var ex = Assert.Throws<Exception>(() => Insert(new InsertRequestEventArgs { FullFilename = NewFile("missing.uel", "") }));
            Assert.Equal("Could not find ComponentItem: missing", ex.Message);
            Assert.Empty(TeklaStructuresHost.ModelObjects);
        }

        [Fact]
        public void InpIsCopiedIntoTheModelFolderAndOverwritten()
        {
            // The .inp file goes into the model folder of the simulated machine.
            string target = Path.Combine(Machine.Model, "env.inp");
            Insert(new InsertRequestEventArgs { FullFilename = NewFile("env.inp", "A=1") });
            Assert.Equal("A=1", File.ReadAllText(target));

            // The user is asked before a different file of that name is overwritten (the stand-in
            // message box answers OK).
            Insert(new InsertRequestEventArgs { FullFilename = NewFile("env.inp", "A=2") });
            Assert.Equal("A=2", File.ReadAllText(target));
        }
    }
}
