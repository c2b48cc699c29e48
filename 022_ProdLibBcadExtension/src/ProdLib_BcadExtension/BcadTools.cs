/*
 * Supports a BricsCAD extension with two jobs: mapping the running BricsCAD version to a
 * normalized number and a product-library release year, and writing a partial CUI customization
 * file. PartialCUICreator holds one menu group as a SimpleTag tree. CreateMenuGroup must run first
 * to build the MacroGroup and the MenuRoot, PopMenuRoot and PopMenu chain. Each AddMenuItem then
 * adds a macro under MacroGroup and a matching entry under PopMenu. Save serializes the tree
 * through SimpleTag.ToString into the file path given to the constructor.
 */
using Bricscad.ApplicationServices;
using BricscadApp;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using Application = Bricscad.ApplicationServices.Application;
using Bricscad_App = Bricscad.ApplicationServices.Application;

namespace ProdLib_BcadExtension
{
    class BcadTools
    {
        /// <summary>
        /// Cached results of ReadBcadVersion; both being zero means the version has not been read
        /// yet.
        /// </summary>
        static decimal _bcadVer;
        static decimal _prodLibSoftwareVersion;

        /// <summary>
        /// Uses only major.minor of Application.Version. For example, "22.1.07" gives 22.1, minus 3
        /// gives 19.1, which maps to 2018; a 21.x version gives 18.x and 2017; anything lower gives
        /// 2016.
        /// </summary>
        public static void ReadBcadVersion(out decimal normBcadVer, out decimal prodLibSoftVer)
        {
            // After one run, _prodLibSoftwareVersion is at least 2016, so later calls return the
            // cached values without reading the version again.
            if (_bcadVer == 0 && _prodLibSoftwareVersion == 0)
            {
                string firstSection = "";
                string secondSection = "";
                string[] ver = Bricscad_App.Version.Split('.');
                if (ver.Length >= 1)
                    firstSection = ver[0];
                if (ver.Length >= 2)
                    secondSection = ver[1];
                // InvariantCulture makes the dot the decimal separator regardless of the user's
                // locale.
                _bcadVer = Convert.ToDecimal((firstSection + "." + secondSection), CultureInfo.InvariantCulture);
                //Norm bcad version to 19 = 22, 18 = 21 
                _bcadVer -= 3.0M;
                _prodLibSoftwareVersion = 2016;
                if (_bcadVer >= 19)
                    _prodLibSoftwareVersion = 2018;
                else if (_bcadVer >= 18)
                    _prodLibSoftwareVersion = 2017;
            }

            normBcadVer = _bcadVer;
            prodLibSoftVer = _prodLibSoftwareVersion;
		}
    }

    class PartialCUICreator
    {
        public string _path;
        SimpleTag _menuGroup = null;

        public PartialCUICreator(string path)
        {
            _path = path;
        }

        public void CreateMenuGroup(string name)
        {
            // Child 0 of the group is MacroGroup and child 1 is MenuRoot. AddMenuItem and
            // AddSeparator find their targets by these positions, so the order of these AddChild
            // calls matters.
            _menuGroup =
                SimpleTag.NewTag("MenuGroup")
                    .AddAttr("Name", name)
                    .AddChild(
                        SimpleTag.NewTag("MacroGroup")
                            .AddAttr("Name", name)
                        );
            SimpleTag menuRoot =
                SimpleTag.NewTag("MenuRoot")
                    .AddChild(
                        SimpleTag.NewTag("PopMenuRoot")
                        );
            // Child() with no index returns the last child, here the only PopMenuRoot. For the
            // name "My Lib", the PopMenu gets UID "mnMy_Lib" and alias "MY_LIB".
            menuRoot.Child().AddChild(
                SimpleTag.NewTag("PopMenu")
                    .AddAttr("UID", AsId("mn" + name))
                    .AddChild(SimpleTag.NewTag("Alias", AsId(name).ToUpper()))
                    .AddChild(SimpleTag.NewTag("Name", name))
                );
            _menuGroup.AddChild(menuRoot);
        }

        public void AddMenuItem(ElreRia.SolriTiaDataset.SuppliersRow row)
        {
            string imgPath = ElreRia.Helpers.GetSupplierSmallLogoPath(row.GUID);
            // The menu command is the show-UI command with the supplier GUID appended, so each
            // entry carries its own supplier's GUID.
            AddMenuItem(row.Name, ApplicationClass.COMMAND_PRODLIB_SHOWUI + row.GUID,
                        string.Format(ApplicationClass._supplierItemDescription, row.Name),
                        imgPath);
        }

        public void AddMenuItem(string name, string command, string description, string imgPath)
        {
            // Before CreateMenuGroup there is no tree to attach to, so the item is dropped without
            // notice.
            if (_menuGroup == null)
                return;
            // The macro ID derives only from the name, so equal names give equal IDs; for example,
            // "My Lib" gives "prodlib_my_lib". The PopMenuItem points back to the macro through
            // this ID in its MacroRef.
            string macroId = AsId("prodlib_" + name.ToLower());
            SimpleTag menuMacro =
                SimpleTag.NewTag("MenuMacro")
                    .AddAttr("UID", macroId)
                    .AddChild(
                        SimpleTag.NewTag("Macro")
                        .AddChild(SimpleTag.NewTag("Name", ApplicationClass.FixName(name)))
                        .AddChild(SimpleTag.NewTag("Command", "^c^c_" + command))
                        .AddChild(SimpleTag.NewTag("HelpString", description))
                        .AddChild(SimpleTag.NewTag("Image", description).AddAttr("ID", imgPath))
                    );

            SimpleTag popMenuItem =
                SimpleTag.NewTag("PopMenuItem")
                    .AddChild(SimpleTag.NewTag("NameRef", ApplicationClass.FixName(name)))
                    .AddChild(SimpleTag.NewTag("MenuItem"));

            popMenuItem.Child().AddChild(SimpleTag.NewTag("MacroRef").AddAttr("MenuMacroID", macroId));

            // The macro goes into MacroGroup (child 0), and the menu entry walks MenuRoot,
            // PopMenuRoot, then PopMenu. Each null-conditional step skips the add if a level is
            // absent.
            _menuGroup.Child(0)?.AddChild(menuMacro);

            SimpleTag menuRoot = _menuGroup.Child(1);
            SimpleTag popMenuRoot = menuRoot?.Child(0);
            SimpleTag popMenu = popMenuRoot?.Child(0);
            popMenu?.AddChild(popMenuItem);
        }

        public void AddSeparator()
        {
            SimpleTag separator =
                SimpleTag.NewTag("PopMenuItem")
                    .AddAttr("IsSeparator", "true");
            // This reads _menuGroup without a null check, so CreateMenuGroup must have run first.
            // The separator lands after the items added so far.
            SimpleTag menuRoot = _menuGroup.Child(1);
            SimpleTag popMenuRoot = menuRoot?.Child(0);
            SimpleTag popMenu = popMenuRoot?.Child(0);
            //Insert
            popMenu?.AddChild(separator);
        }

        /// <summary>
        /// Overwrites the file at _path; with no menu group, it still writes an empty CustSection.
        /// The group is rendered at level 1, so it is indented one step inside CustSection.
        /// </summary>
        public void Save()
        {
            string txt = "<?xml version = \"1.0\" encoding=\"UTF-8\" standalone=\"no\" ?>";
            txt += "<CustSection xml:lang=\"en-US\">";
            if (_menuGroup != null)
                txt += _menuGroup.ToString(1);
            txt += "\n</CustSection >";
            File.WriteAllText(_path, txt);

        }

        /// <summary>
        /// Turns display names into CUI identifiers by replacing spaces and newlines with
        /// underscores; all other characters pass through unchanged.
        /// </summary>
        public string AsId(string name)
        {
            return name.Replace(' ', '_').Replace('\n', '_');
        }
    }

    /// <summary>
    /// A minimal XML writer: names are written verbatim; attribute values and content are escaped
    /// when written, so characters such as &amp; or &lt; in them stay valid XML.
    /// </summary>
    class SimpleTag
    {
        string _name;
        string _content;
        /// <summary>
        /// Both lists are created lazily by AddChild and AddAttr, so null means nothing was added.
        /// </summary>
        System.Collections.Generic.List<SimpleTag> _children;
        System.Collections.Generic.List<Tuple<string, string>> _attrs;

        /// <summary>
        /// AddAttr and AddChild return the same tag, so calls chain to build a tree from the root
        /// down.
        /// </summary>
        public static SimpleTag NewTag(string name, string content = null)
        {
            var tag = new SimpleTag();
            tag._name = name;
            tag._content = content;
            return tag;
        }

        public SimpleTag AddAttr(string name, string val)
        {

            if (_attrs == null)
                _attrs = new System.Collections.Generic.List<Tuple<string, string>>();
            _attrs.Add(new Tuple<string, string>(name, val));
            return this;
        }

        public SimpleTag AddChild(SimpleTag tag)
        {
            if (_children == null)
                _children = new System.Collections.Generic.List<SimpleTag>();
            _children.Add(tag);
            return this;
        }

        /// <summary>
        /// The index wraps modulo the child count: with three children, -1 gives index 2 and 3
        /// gives index 0. Returns null when there are no children.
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
        /// Each tag starts on a new line indented two spaces per level. The closing tag gets its
        /// own indented line only when there are children; for example, NewTag("Name", "A") at
        /// level 2 renders as a newline, four spaces, then &lt;Name&gt;A&lt;/Name&gt;.
        /// </summary>
        public string ToString(int level = 0)
        {
            string txt = "\n";
            for (int i = 0; i < level; i++)
                txt += "  ";

            txt += "<" + _name;
            if (_attrs != null)
            {
                foreach (var attr in _attrs)
                {
                    txt += " " + attr.Item1 + "=\"" + System.Security.SecurityElement.Escape(attr.Item2) + "\"";
                }
            }
            txt += ">";

            if (_content != null)
            {
                txt += System.Security.SecurityElement.Escape(_content);
            }

            if (_children != null)
            {
                foreach (var child in _children)
                {
                    txt += child.ToString(level + 1);
                }

                txt += "\n";
                for (int i = 0; i < level; i++)
                    txt += "  ";
            }

            txt += "</" + _name + ">";

            return txt;
        }
    }
}
