#pragma warning disable 1591

using System.Xml;
using System.Xml.Serialization;

using System.IO;
using System;

namespace Infrastructure.Libraries
{
    /// <summary>
    /// Performs XML Serialization and Deserialization
    /// Make sure you add [Serializable] and
    /// [XmlRootAttribute("YourRootNode", IsNullable = false)]
    /// to the files you want to seralize.
    /// You also need to add public parameterless constructor for deserialization to work
    /// </summary>
    public static class XMLSerialization
    {
        /// <summary>
        /// Returns the unserialized (deserialized) generic object from an XML Serialized file
        /// </summary>
        /// <typeparam name="T">The datatype you are returning</typeparam>
        /// <param name="xmlFilePathName">The Path + Filename of the XML file to read.</param>
        /// <param name="rootElementName">The name of the root element required when a [XmlRootAttribute("YourRootNode", IsNullable = false)] was declared for the file.
        /// You need to pass in the correct value if you have one in your source file so Deserialize will work.
        /// If there isn't one, you can pass an empty string as the default, or just leave this parameter out.</param>
        /// <returns>T - An instance of the generic object</returns>
        public static T DeserializeFromXmlFile<T>(string xmlFilePathName, string rootElementName = "")
        {
            // Stays null when the file is missing, so a missing file returns default(T), the same
            // as an empty one.
            object result = null;
            XmlSerializer xmlSerializer = null;

            if (rootElementName.Length > 0)
                xmlSerializer = new XmlSerializer(typeof(T), new XmlRootAttribute(rootElementName));
            else
                xmlSerializer = new XmlSerializer(typeof(T));

            if (File.Exists(xmlFilePathName))
            {
                // Throws if the file is removed or locked after the existence check.
                Stream readStream = new FileStream(xmlFilePathName, FileMode.Open, FileAccess.Read);
                if (readStream.Length == 0)
                {
                    readStream.Dispose();
                    return default(T);
                }

                using (StreamReader readerStream = new StreamReader(readStream))
                using (XmlReader xmlReader = XmlReader.Create(readerStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    result = xmlSerializer.Deserialize(xmlReader);
                }
            }
            return (T)result;
        }

        /// <summary>
        /// Serialize a generic object to an XML file. Make sure you add [Serializable]
        /// and [XmlRootAttribute("YourRootNode", IsNullable = false)]
        /// to the appropriate class.
        /// </summary>
        /// <typeparam name="T">The datatype you are passing in</typeparam>
        /// <param name="dataObject">The object data that the method will serialize to the output file</param>
        /// <param name="FilePath">The folder of the XML file; it is created if missing.</param>
        /// <param name="FileName">The name of the XML file that will contain the serialized data.</param>
        /// <param name="root">The name you want the root element to have in the output file. If you want it to be [XmlRootAttribute("YourRootNode", IsNullable = false)],
        /// then specify "YourRootNode" for rootElementName. Or you can pass in an empty string "" if you don't need a defined root element in the output file</param>
        public static void Serialize<T>(T dataObject, string FilePath, string FileName, string root = "")
        {
            XmlSerializer xmlSerializer = null;

            // A null object writes nothing and leaves any old file untouched.
            if (dataObject == null) return;

            if (!Directory.Exists(FilePath))
            {
                Directory.CreateDirectory(FilePath);
            }

            // A Windows path separator is assumed when joining folder and name.
            string xmlFilePathName = FilePath.EndsWith("\\") ? FilePath + FileName : FilePath + "\\" + FileName;

            if (root.Length > 0)
            {
                xmlSerializer = new XmlSerializer(typeof(T), new XmlRootAttribute(root));
            }
            else
            {
                xmlSerializer = new XmlSerializer(typeof(T));
            }

            XmlSerializerNamespaces xmlNamespace = new XmlSerializerNamespaces();
            // An empty namespace map keeps the xsi and xsd declarations off the root element.
            xmlNamespace.Add(string.Empty, string.Empty);

            // StreamWriter overwrites any existing file.
            using (TextWriter writeFileStream = new StreamWriter(xmlFilePathName))
            {
                xmlSerializer.Serialize(writeFileStream, dataObject, xmlNamespace);
            }
        }

        /// <summary>
        /// Determines if a file exists
        /// </summary>
        public static bool FileExists(string FilePath, string FileName)
        {
            return File.Exists(Path.Combine(FilePath, FileName));
        }

    }
}
#pragma warning restore 1591
