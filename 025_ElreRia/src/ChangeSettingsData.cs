/*
 * Holds settings in a form that can be edited. StandardSetting pairs a chosen value with its
 * allowed choices, while FieldSetting holds only a free value. Both carry extra text lines in
 * otherInfo. LibrarySettingsData and SoftwareSettingsData group these for the library and the
 * application, each starting with an empty notes list.
 */
using System.Collections.Generic;

namespace ElreRia
{
    public class StandardSetting<T>
    {
        public StandardSetting() { }

        public StandardSetting(T selected, List<T> available, List<string> otherInfo = null)
        {
            this.selected = selected;
            this.available = available;
            // A null otherInfo is replaced by a new empty list, so instances built this way never
            // hold null there. The parameterless constructor leaves otherInfo null.
            this.otherInfo = otherInfo == null ? new List<string>() : otherInfo;
        }

        public T selected { set; get; }
        public List<T> available { set; get; }
        public List<string> otherInfo { set; get; }
    }

    public class FieldSetting<T>
    {
        public FieldSetting() { }

        public FieldSetting(T selected, List<string> otherInfo = null)
        {
            this.selected = selected;
            this.otherInfo = otherInfo == null ? new List<string>() : otherInfo;
        }

        public T selected { set; get; }
        public List<string> otherInfo { set; get; }
    }

    public class LibrarySettingsData
    {
        public StandardSetting<string> localization { set; get; }
        public StandardSetting<string> region { set; get; }
        public List<string> notes { set; get; } = new List<string>();
    }

    public class SoftwareSettingsData
    {
        public StandardSetting<bool> reopenAfterInsertion { set; get; }
        public StandardSetting<bool> useProxy { set; get; }
        public FieldSetting<string> proxyAddress { set; get; }
        public FieldSetting<int> proxyPort { set; get; }
        public FieldSetting<string> proxyUsername { set; get; }
        public FieldSetting<string> proxyPassword { set; get; }
        public List<string> notes { set; get; } = new List<string>();
    }
}
