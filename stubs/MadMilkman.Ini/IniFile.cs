// Stand-in for MadMilkman.Ini (not served here): the members the launcher calls, handing the reading and
// writing of the INI text on to the served package ini-parser-netstandard.
using System.IO;
using IniParser.Model;
using IniParser.Parser;

namespace MadMilkman.Ini
{
    public class IniOptions
    {
    }

    public class IniFile
    {
        private IniData data = new IniData();

        public IniFile() : this(new IniOptions())
        {
        }

        /// <summary>
        /// The options are ignored here, whereas MadMilkman.Ini's IniFile applies them to how it
        /// reads and writes the text.
        /// </summary>
        public IniFile(IniOptions options)
        {
        }

        public IniSectionCollection Sections => new IniSectionCollection(data.Sections);

        public void Load(string filePath) => data = new IniDataParser().Parse(File.ReadAllText(filePath));

        public void Save(string filePath) => File.WriteAllText(filePath, data.ToString());
    }

    public class IniSectionCollection
    {
        private readonly SectionDataCollection sections;

        internal IniSectionCollection(SectionDataCollection sections) => this.sections = sections;

        public IniSection this[string name] => sections.ContainsSection(name) ? new IniSection(sections.GetSectionData(name)) : null;

        public IniSection Add(string name)
        {
            sections.AddSection(name);
            return this[name];
        }
    }

    public class IniSection
    {
        internal IniSection(SectionData section) => Keys = new IniKeyCollection(section.Keys);

        public IniKeyCollection Keys { get; }
    }

    public class IniKeyCollection
    {
        private readonly KeyDataCollection keys;

        internal IniKeyCollection(KeyDataCollection keys) => this.keys = keys;

        public IniKey this[string name] => keys.ContainsKey(name) ? new IniKey(keys.GetKeyData(name)) : null;

        public IniKey Add(string name, string value)
        {
            keys.AddKey(name, value);
            return this[name];
        }

        public bool Remove(string name) => keys.RemoveKey(name);
    }

    public class IniKey
    {
        private readonly KeyData key;

        internal IniKey(KeyData key) => this.key = key;

        public string Value
        {
            get => key.Value;
            set => key.Value = value;
        }
    }
}
