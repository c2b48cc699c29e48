// Plain stand-in for the BricsCAD host program's COM types, written from this project's calls (022): the
// application object with its menu groups, which the plug-in reaches through `dynamic`, and the menu group
// that the plug-in's own BricscadApp.IAcadMenuGroups (022 src/BricscadApp) hands out. A group keeps the file
// it was loaded from; the stand-in does not read the file, so the group's name is what the host sets on it.
using System.Collections;
using System.Collections.Generic;

namespace BricscadApp
{
    public interface AcadMenuGroup
    {
    }

    public class ComApplication
    {
        public MenuGroups MenuGroups { get; } = new MenuGroups();
    }

    public class MenuGroups : IEnumerable
    {
        private readonly List<MenuGroup> _groups = new List<MenuGroup>();

        public MenuGroup Load(string menuFileName)
        {
            var group = new MenuGroup(this, menuFileName);
            _groups.Add(group);
            return group;
        }

        public IEnumerator GetEnumerator()
        {
            return _groups.ToArray().GetEnumerator();
        }

        internal void Remove(MenuGroup group)
        {
            _groups.Remove(group);
        }
    }

    public class MenuGroup : AcadMenuGroup
    {
        private readonly MenuGroups _owner;

        internal MenuGroup(MenuGroups owner, string menuFileName)
        {
            _owner = owner;
            MenuFileName = menuFileName;
        }

        public string MenuFileName { get; }
        public string Name { get; set; }

        public void Unload()
        {
            _owner.Remove(this);
        }
    }
}
