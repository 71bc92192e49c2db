using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SEOChecker.Core.Helpers
{
    public static class SerializerHelper
    {
        #region Private Methods

        /// <summary>
        /// Helper method for deserialization to convert a UTF8 character array 
        /// back into a string
        /// </summary>
        private static string UTF8ByteArrayToString(Byte[] characters)
        {
            var encoding = new UTF8Encoding();

            var constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        /// <summary>
        /// Helper method for descerialization to convert a string into a UTF8 
        /// character array
        /// </summary>
        private static byte[] StringToUTF8ByteArray(string pXmlString)
        {
            var encoding = new UTF8Encoding();
            var byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }

        #endregion

        /// <summary>
        /// Wraps the XmlSerializer in order to serialize the given object.
        /// </summary>
        /// <returns>Returns a serialized version of the given object.</returns>
        public static string Serialize<T>(object obj)
        {
            // Any serialization failure returns an empty string instead of throwing.
            try
            {
                // This stream is never used, because the output goes to the StringWriter.
                var memStream = new MemoryStream();
                var namespaces = new XmlSerializerNamespaces();
                // The empty namespace mapping stops the default xsi/xsd attributes from being
                // written on the root element.
                namespaces.Add("", "");
                var xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.OmitXmlDeclaration = true;
                using (var stringWriter = new StringWriter())
                {
                    using (var xmlWriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
                    {
                        var serializer = new XmlSerializer(typeof(T));
                        serializer.Serialize(xmlWriter, obj, namespaces);
                    }
                    // The string is read after the inner writer has been disposed, so the writer's
                    // buffered output has already been flushed into it.
                    return stringWriter.ToString();
                }
            }
            catch { return string.Empty; }
        }

        /// <summary>        
        /// Deserializes to a specified type.
        /// </summary>
        public static T Deserialize<T>(string xml) where T : class, new()
        {
            try
            {
                // Null, blank or unparsable XML all produce a default-constructed T, so callers
                // never receive null from an exception or an empty input.
                if (!string.IsNullOrWhiteSpace(xml))
                {
                    var serializer = new XmlSerializer(typeof(T));
                    var ms = new MemoryStream(StringToUTF8ByteArray(xml));
                    // "as T" can still return null if the XML deserializes to a different type,
                    // which is why callers add their own "??" fallback.
                    return serializer.Deserialize(ms) as T;
                }

                return new T();
            }
            catch
            {
                return new T();
            }
        }
    }
}
