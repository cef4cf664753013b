/*
 * The top folder of a palette, which saves and loads the whole tree as XML. The types in
 * AllowedPaletteTypes are handed to XmlSerializer as extra types, so associated objects of those
 * types can be written and read back. Load reads the file into a temporary root, then moves its
 * children into this instance, replacing what was there before.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>Represents the root of a palette</summary>
    public class PaletteRoot : PaletteFolder
    {
        /// <summary>
        /// Stays null until the setter runs. GetSerializer treats null as an empty set of types.
        /// </summary>
        private Type[] allowedPalleteTypes;

        /// <summary>
        /// One serializer per set of allowed types, keyed by their names: each
        /// XmlSerializer(Type, Type[]) builds an assembly that is never unloaded.
        /// </summary>
        private static readonly ConcurrentDictionary<string, XmlSerializer> serializers = new ConcurrentDictionary<string, XmlSerializer>();

        [XmlIgnore]
        public
        Type[] AllowedPaletteTypes
        {
            get
            {
                return allowedPalleteTypes.ToArray();
            }

            set
            {
                allowedPalleteTypes = value.ToArray();
                NotifyPropertyChanged("AllowedPaletteTypes");
            }
        }

        /// <summary>
        /// Returns the cached serializer for the current allowed types, building it on first use.
        /// </summary>
        private
        XmlSerializer GetSerializer()
        {
            // For types A and B the key is A's assembly-qualified name, then "|", then B's. The
            // same types in another order build a second serializer.
            string key = String.Join("|", (allowedPalleteTypes ?? new Type[0]).Select(t => t.AssemblyQualifiedName));
            return serializers.GetOrAdd(key, k => new XmlSerializer(typeof(PaletteRoot), allowedPalleteTypes));
        }

        public
        List<AbstractPaletteBase> Load(string filePath)
        {
            PaletteRoot root = new PaletteRoot();
            List<AbstractPaletteBase> loadedItems = new List<AbstractPaletteBase>();

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ConformanceLevel = ConformanceLevel.Document;
            
            using (XmlReader reader = XmlReader.Create(filePath, settings))
            {
                var serializer = GetSerializer();
                root = (PaletteRoot) serializer.Deserialize(reader);
            }

            // Clear must run first so the loaded children replace the current ones rather than
            // being added after them.
            Clear();
            while (root.Children.Count > 0)
            {
                // RemoveAt detaches the child from the temporary root, because Append throws for
                // an item that still has a parent.
                AbstractPaletteBase item = root.RemoveAt(0);
                Append(item);
                loadedItems.Add(item);
            }

            return loadedItems;
        }

        public
        void Save(string fileName)
        {
            var serializer = GetSerializer();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;

            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                serializer.Serialize(writer, this);
            }
        }
        
    }
}
