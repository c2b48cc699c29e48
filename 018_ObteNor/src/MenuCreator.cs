/*
 * Writes a partial customization file that adds a pull-down menu with one entry per supplier. The
 * file is either a zipped .cuix package or a single .cui XML file, depending on the path's
 * extension. PartialCUICreator keeps two SimpleTag trees: a MenuGroup whose MacroGroup holds the
 * command macros, and a PopMenuRoot whose PopMenu holds menu entries that point to those macros by
 * UID. CreateMenuGroup must run first; AddMenuItem and AddSeparator then append to the trees, and
 * Save serialises them. SimpleTag is a small fluent builder that renders itself as indented XML
 * text.
 */
using System;
using System.IO;
using System.Linq;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text;
using System.Globalization;
using ElreRia;

namespace ObteNor
{
    class PartialCUICreator
    {
        public string _path;
        /// <summary>
        /// The .cui form nests the pop menu inside the MenuGroup, while the .cuix form writes it as
        /// a separate part.
        /// </summary>
        public bool _cuix;

        private SimpleTag _menuGroup;
        private SimpleTag _popMenuRoot;

        /// <summary>
        /// Format string for an entry's help text; {0} receives the supplier name.
        /// </summary>
        public static string _supplierItemDescription = "Launch {0} User Interface";

        public PartialCUICreator(string path)
        {
            _path = path;
            // Compares the last four characters in lower case, so Menu.CUIX selects the package
            // format; a path shorter than four characters makes Substring throw.
            if (_path.Substring(_path.Count() - 4).ToLower() == "cuix")
            {
                _cuix = true;
            }
        }

        public void CreateMenuGroup(string name)
        {
            // Child(0) of the MenuGroup is this MacroGroup, and AddMenuItem depends on that when
            // it adds macros.
            _menuGroup = SimpleTag.NewTag("MenuGroup").AddAttr("Name", name)
                .AddChild(SimpleTag.NewTag("MacroGroup").AddAttr("Name", name));

            // The PopMenu alias depends on the format. The package uses the fixed alias POP44,
            // while the .cui form upper-cases the name with spaces turned into underscores, e.g.
            // My Parts becomes MY_PARTS.
            if (_cuix)
            _popMenuRoot = SimpleTag.NewTag("PopMenuRoot")
                .AddChild(SimpleTag.NewTag("PopMenu").AddAttr("UID", AsId("mn" + name))
                          .AddChild(SimpleTag.NewTag("Alias", "POP44"))
                          .AddChild(SimpleTag.NewTag("Name", name)));
            else
            _popMenuRoot = SimpleTag.NewTag("PopMenuRoot")
                .AddChild(SimpleTag.NewTag("PopMenu").AddAttr("UID", AsId("mn" + name))
                          .AddChild(SimpleTag.NewTag("Alias", AsId(name).ToUpper()))
                          .AddChild(SimpleTag.NewTag("Name", name)));

            // In the .cui form, Save writes only the MenuGroup, so the pop menu must sit under a
            // MenuRoot inside it.
            if (!_cuix)
            {
                var menuRoot = SimpleTag.NewTag("MenuRoot")
                                .AddChild(_popMenuRoot);
                _menuGroup.AddChild(menuRoot);
            }
        }

        /// <summary>
        /// Each supplier entry runs SOLRITIA_SHOWUI with the supplier GUID as its argument.
        /// </summary>
        public void AddMenuItem(SolriTiaDataset.SuppliersRow row)
        {
            var imgPath = Helpers.GetSupplierSmallLogoPath(row.GUID);
            AddMenuItem(row.Name, $"SOLRITIA_SHOWUI {row.GUID}", string.Format(_supplierItemDescription, row.Name), imgPath);
        }

        /// <summary>
        /// Adds a macro to the MacroGroup and a matching PopMenuItem to the PopMenu, linked by one
        /// UID; does nothing before CreateMenuGroup has run.
        /// </summary>
        public void AddMenuItem(string name, string command, string description, string imgPath)
        {
            if (_menuGroup == null)
            {
                return;
            }

            // The UID comes from the lower-cased name, e.g. Acme Pipes gives solritia_acme_pipes.
            // Two names that differ only in case, or in a space versus an underscore, therefore
            // share a UID.
            var uid = AsId("solritia_" + name.ToLower());
            SimpleTag item;
            // In both forms, ^c^c cancels any running command and the underscore asks for the
            // English command name. The .cuix form stores the icon path as small and large images;
            // the .cui form uses an Image element with the help text as its content.
            if (_cuix)
            {
                item = SimpleTag.NewTag("MenuMacro")
                    .AddAttr("UID", uid)
                    .AddChild(SimpleTag.NewTag("Macro")
                        .AddChild(SimpleTag.NewTag("Name", FixName(name)))
                        .AddChild(SimpleTag.NewTag("Command", $"^c^c_{command}"))
                        .AddChild(SimpleTag.NewTag("HelpString", description))
                        .AddChild(SimpleTag.NewTag("SmallImage").AddAttr("Name", imgPath))
                        .AddChild(SimpleTag.NewTag("LargeImage").AddAttr("Name", imgPath)));
            }
            else
            {
                item = SimpleTag.NewTag("MenuMacro")
                    .AddAttr("UID", uid)
                    .AddChild(SimpleTag.NewTag("Macro")
                        .AddChild(SimpleTag.NewTag("Name", FixName(name)))
                        .AddChild(SimpleTag.NewTag("Command", $"^c^c_{command}"))
                        .AddChild(SimpleTag.NewTag("HelpString", description))
                        .AddChild(SimpleTag.NewTag("Image", description).AddAttr("ID", imgPath)));
            }
            var subitem = SimpleTag.NewTag("PopMenuItem")
                .AddChild(SimpleTag.NewTag("NameRef", FixName(name)).AddAttr("xlate", "true"))
                .AddChild(SimpleTag.NewTag("MenuItem"));
            // Child(-1) is the last child, the MenuItem just added, which receives the reference
            // to the macro's UID.
            subitem.Child(-1).AddChild(SimpleTag.NewTag("MacroRef").AddAttr("MenuMacroID", uid));

            // Child(0) is the MacroGroup here and the PopMenu below; both exist once
            // CreateMenuGroup has run.
            _menuGroup.Child(0)?.AddChild(item);
            _popMenuRoot.Child(0)?.AddChild(subitem);
        }

        public void AddSeparator()
        {
            // Separators go only into the PopMenu; this uses _popMenuRoot directly, so
            // CreateMenuGroup must have run first.
            var sep = SimpleTag.NewTag("PopMenuItem").AddAttr("IsSeparator", "true");
            _popMenuRoot.Child(0)?.AddChild(sep);
        }

        public void Save()
        {
            string full;

            if (_cuix)
            {
                // The package is first assembled in a scratch folder beside the target, named
                // after the file without its extension; any existing folder of that name is
                // deleted with its contents.
                var folderName = Path.Combine(Path.GetDirectoryName(_path), Path.GetFileNameWithoutExtension(_path));
                if (Directory.Exists(folderName))
                {
                    Directory.Delete(folderName, true);
                }

                Directory.CreateDirectory(folderName);

                var relsPath = Path.Combine(folderName, "_rels");
                Directory.CreateDirectory(relsPath);


                // The relationships file points to the two part files written below, MenuGroup.cui
                // and PopMenuRoot.cui.
                var rels = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Type=\"CUI\" Target=\"/MenuGroup.cui\" Id=\"Rc8cc0266363b414d\"/><Relationship Type=\"CUI\" Target=\"/PopMenuRoot.cui\" Id=\"R0ee040be0a3946e4\"/></Relationships>";
                File.WriteAllText(Path.Combine(relsPath, ".rels"), rels);

                var content_types = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"cui\" ContentType=\"text/xml\"/><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"text/xml\"/></Types>";
                File.WriteAllText(Path.Combine(folderName, "[Content_Types].xml"), content_types);

                var now = DateTime.Now;
                var created = now.ToString("yyyy-MM-ddTHH:mm:ss.fff",
                                    CultureInfo.InvariantCulture);

                // Every part listed in Menu_Package_Info.xml carries this same fixed modification
                // stamp.
                var temp = "2021-02-18T13:33:26.1101986+08:00";
                var info = new StringBuilder();
                info.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                info.AppendLine("<MenuPackageParts>");
                info.AppendLine("<PartData PartData_Name=\"/MenuGroup.cui\" PartData_Modified=\"" + temp + "\"/>");
                info.AppendLine("<PartData PartData_Name=\"/PopMenuRoot.cui\" PartData_Modified=\"" + temp + "\"/>");
                info.AppendLine("<PartData PartData_Name=\"/VirtualMNRRoot\" PartData_Modified=\"" + temp + "\"/>");
                info.AppendLine("<PartData PartData_Name=\"/Menu_Package_Info.xml\" PartData_Modified=\"" + temp + "\"/>");
                info.AppendLine("</MenuPackageParts>");
                File.WriteAllText(Path.Combine(folderName, "Menu_Package_Info.xml"), info.ToString());

                var prefix = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
                // Each part is an XML declaration followed by its tree rendered from level 0.
                full = prefix + _menuGroup.ToString(0);
                File.WriteAllText(Path.Combine(folderName, "MenuGroup.cui"), full);

                full = prefix + _popMenuRoot.ToString(0);
                File.WriteAllText(Path.Combine(folderName, "PopMenuRoot.cui"), full);


                if (File.Exists(_path))
                {
                    File.Delete(_path);
                }

                // The old file is deleted first because ZipFile.CreateFromDirectory does not
                // overwrite an existing file; the scratch folder is deleted once the zip exists.
                ZipFile.CreateFromDirectory(folderName, _path);
                Directory.Delete(folderName, true);
            }
            else
            {
                full = "<?xml version = \"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>";
                full += "<CustSection xml:lang=\"en-US\">";
                // Without CreateMenuGroup, the .cui file gets an empty CustSection.
                if (_menuGroup != null)
                    full += _menuGroup.ToString(1);
                full += "\n</CustSection >";
                File.WriteAllText(_path, full);
            }
        }

        /// <summary>
        /// Turns spaces and newlines into underscores, so a name that FixName has split over two
        /// lines still yields one identifier.
        /// </summary>
        public string AsId(string name)
        {
            return name.Replace(' ', '_').Replace('\n', '_');
        }

        /// <summary>
        /// Puts the first word on one line and the rest on a second, e.g. Acme Steel Pipes becomes
        /// Acme, a newline, then Steel Pipes; a one-word name is returned unchanged.
        /// </summary>
        public static string FixName(string name)
        {
            var parts = name.Split(' ');
            if (parts.Count() == 1)
            {
                return parts.First();
            }
            else
            {
                var first = parts.First();
                var second = parts.Skip(1).Aggregate((a, b) => a + " " + b);
                return first + "\n" + second;
            }
        }
    }

    /// <summary>
    /// Minimal XML builder. Attribute values and content are escaped when written, so characters
    /// such as &amp; or &lt; in names stay valid XML.
    /// </summary>
    class SimpleTag
    {
        private string _name;
        private string _content;
        private List<SimpleTag> _children;
        private List<Tuple<string, string>> _attrs;

        /// <summary>
        /// Creates a tag with no attributes or children; content, if given, is written as text
        /// before any children.
        /// </summary>
        public static SimpleTag NewTag(string name, string content = null)
        {
            return new SimpleTag { _name = name, _content = content };
        }

        /// <summary>
        /// Returns the same tag so calls can be chained; the list is created on first use, as in
        /// AddChild.
        /// </summary>
        public SimpleTag AddAttr(string name, string val)
        {
            if (_attrs == null)
            {
                _attrs = new List<Tuple<string, string>>();
            }

            _attrs.Add(new Tuple<string, string>(name, val));

            return this;
        }

        public SimpleTag AddChild(SimpleTag tag)
        {
            if (_children == null)
            {
                _children = new List<SimpleTag>();
            }

            _children.Add(tag);

            return this;
        }

        /// <summary>
        /// Indexes from either end: (idx + Count) % Count maps 0 to the first child and -1 to the
        /// last, e.g. with 3 children -1 gives index 2. Returns null when there are no children.
        /// </summary>
        public SimpleTag Child(int idx = -1)
        {
            if (_children != null && _children.Count > 0)
            {
                return _children[(idx + _children.Count) % _children.Count];
            }

            return null;
        }

        /// <summary>
        /// Starts each tag on a new line, indented two spaces per level, and renders children at
        /// level + 1. The closing tag gets its own indented line only when there are children, so a
        /// leaf at level 1 renders as a newline, two spaces and &lt;Name&gt;text&lt;/Name&gt;.
        /// </summary>
        public string ToString(int level = 0)
        {
            var full = "\n";

            for (var i = 0; i < level; ++i)
            {
                full += "  ";
            }

            full += "<" + _name;

            if (_attrs != null)
            {
                foreach (var attr in _attrs)
                {
                    // Only values are escaped; attribute names are written as given.
                    full += " " + attr.Item1 + "=\"" + System.Security.SecurityElement.Escape(attr.Item2) + "\"";
                }
            }
            
            full += ">";

            if (_content != null)
            {
                full += System.Security.SecurityElement.Escape(_content);
            }

            if (_children != null)
            {
                foreach (var child in _children)
                {
                    full += child.ToString(level + 1);
                }
                
                full += "\n";
                for (var i = 0; i < level; ++i)
                {
                    full += "  ";
                }
            }

            full += "</" + _name + ">";
            
            return full;
        }
    }
}
