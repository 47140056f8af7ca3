using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Reflection;

namespace JaldeMex.GatewayService
{
    /// <summary>
    /// Generic Serializer Class
    /// </summary>
    public class GenericSerializer : IXmlSerializable
    {
        /// <summary>
        /// Start element.
        /// </summary>
        private const string START_ELEMENT = "Configuration";

        /// <summary>
        /// List of classes deriving from the Settings class. This array is
        /// populated automatically.
        /// </summary>
        public static Type[] SettingsTypes;

        /// <summary>
        /// Initializes the current instance of the serializer.
        /// </summary>
        public GenericSerializer()
        {
            // Inspect our assembly inorder to determine what our settings
            // types are.
            SettingsTypes = GetSettingsTypes().ToArray();
        }
        /// <summary>
        /// Gets all the classes that inherit from the Settings class declared
        /// in the current assembly.
        /// </summary>
        /// <returns>IEnumerable of settings types.</returns>
        public List<Type> GetSettingsTypes()
        {
            // Create a new list to hold our types.
            List<Type> lstTypes = new List<Type>();

            // Get a reference to our executable assembly.
            Assembly objAssembly = typeof(Configuration).Assembly;

            // Get Types vor Gateway and ServiceSettins
            Type gsType = typeof(GatewaySource);
            // Settings and gateway sources share one XML list, so both families are registered as
            // extra serializer types.
            Type ssType = typeof(ServiceSettings);

            //iterate all the types defined into the assembly.
            foreach (Type objType in objAssembly.GetTypes())
            {
                //skip abstract classes and interfaces.
                if (!objType.IsAbstract && !objType.IsInterface)
                {
                    //Check if the types either inherit from a Gateway or our ServiceSettings
                    if (gsType.IsAssignableFrom(objType) || ssType.IsAssignableFrom(objType))
                    {
                        // Every concrete GatewaySource subtype is included, CurrentGateway too, so
                        // it is written to and read from the file like the other sources.
                        lstTypes.Add(objType);
                    }
                }
            }

            // Return the list of types.
            return lstTypes;
        }

        #region IXmlSerializable Members

        /// <summary>
        /// Generates an object schema.
        /// This method is reserved and should not be used.
        /// </summary>
        /// <returns>Always null.</returns>
        public XmlSchema GetSchema()
        {
            // Returning null is the convention for IXmlSerializable implementations.
            return null;
        }

        /// <summary>
        /// Deserializes the object by reading it from an XmlReadesr object.
        /// </summary>
        /// <param name="reader">XmlReader object used to read the object.</param>
        public void ReadXml(XmlReader reader)
        {

            // Check if the XML object has a content to read
            bool bEmptyElement = reader.IsEmptyElement;
            // Read the first element
            reader.Read();

            // If the element is empty, then we are done.
            if (bEmptyElement)
            {
                // An empty document element means nothing is added and the settings collection
                // stays empty.
                return;
            }

            // Expects a Configuration element wrapping the serialized list; any other layout
            // throws.
            reader.MoveToContent();
            reader.ReadStartElement(START_ELEMENT);

            // Items go through Configuration.settings one by one so its CollectionChanged handler
            // sees each of them.
            foreach (object obj in Deserialize<ObservableCollection<object>>(reader, SettingsTypes))
            {
                // Configuration.settings is never cleared first, so reading twice duplicates every
                // entry.
                Configuration.settings.Add(obj);
            }

            // Read End Element Tag
           reader.ReadEndElement();
        }

        /// <summary>
        /// Serializes the current object by saving it in an XmlWriter object.
        /// </summary>
        /// <param name="writer">The Writer used to save the object.</param>
        public void WriteXml(XmlWriter writer)
        {
            // Save the object in our special container
            writer.WriteStartElement(START_ELEMENT);

            // SettingsTypes is static and filled by the constructor, so an instance must exist
            // before serializing.
            Serialize<ObservableCollection<object>>(Configuration.settings, writer, SettingsTypes);
         
            writer.WriteEndElement();
        }

        #endregion

        #region serialize & deserialize Functions

        //serialize the object, T is the type the object
        /// <summary>
        /// Serializes the object using the given type to a string.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="obj">Object to serialize.</param>
        /// <returns>Serialized object as string.</returns>
        public static string Serialize<T>(T obj)
        {
            // Create a new StringWriter object to receive the data.
            StringWriter sw = null;

            // Serialize the object
            try
            {
                // Create a serializer for our given type
                XmlSerializer serializer = new XmlSerializer(typeof(T));

                // The using block and the finally both dispose the writer; disposing twice has no
                // effect for StringWriter.
                using (sw = new StringWriter())
                {
                    // Serialize the object in our StringWriter
                    serializer.Serialize(sw, obj);

                    // Flush any remaining data to the string
                    sw.Flush();

                    // Return the string
                    return sw.ToString();
                }
            }
            catch (Exception e)
            {
                // Rethrowing this way resets the stack trace to this line.
                throw e;
            }
            finally
            {
                // Close / Dispose of the stream
                if (sw != null)
                {
                    // The writer is already disposed by the using block.
                    sw.Close();
                    sw.Dispose();
                }
            }
        }

        /// <summary>
        /// Serializes the object using the given type to a string with a set of
        /// additional types it will accept.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="obj">Object to serialize.</param>
        /// <param name="extraTypes">Types to include during the deserialization of the object.</param>
        /// <returns>Serialized object as string.</returns>
        public static string Serialize<T>(T obj, System.Type[] extraTypes)
        {
            // Create a new StringWriter object to receive the data.
            StringWriter sw = null;

            // Serialize the object
            try
            {
                // Create a serializer for our given type
                XmlSerializer serializer = new XmlSerializer(typeof(T), extraTypes);

                // The using block and the finally both dispose the writer.
                using (sw = new StringWriter())
                {
                    // Serialize the object in our StringWriter
                    serializer.Serialize(sw, obj);

                    // Flush any remaining data to the string
                    sw.Flush();

                    // Return the string
                    return sw.ToString();
                }
            }
            catch (Exception e)
            {
                // Rethrowing this way resets the stack trace to this line.
                throw e;
            }
            finally
            {
                // Close / Dispose of the stream
                if (sw != null)
                {
                    // The writer is already disposed by the using block.
                    sw.Close();
                    sw.Dispose();
                }
            }
        }

        /// <summary>
        /// Serializes the given object to an XMLWriter.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="obj">Object to serialize.</param>
        /// <param name="writer">The XMLWriter object that will receive the resulting object.</param>
        public static void Serialize<T>(T obj, XmlWriter writer)
        {
            // Create a serializer for our given type
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            // Serialize the object in the specified Xml writer.
            serializer.Serialize(writer, obj);
        }

        /// <summary>
        /// Serializes the given object to an XMLWriter with a set of
        /// additional types it will accept.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="obj">Object to serialize.</param>
        /// <param name="writer">The XMLWriter object that will receive the resulting object.</param>
        /// <param name="extraTypes">Types to include during the deserialization of the object.</param>
        public static void Serialize<T>(T obj, XmlWriter writer, System.Type[] extraTypes)
        {
            // Create a serializer for our given type
            XmlSerializer serializer = new XmlSerializer(typeof(T), extraTypes);

            // Serialize the object in the specified Xml writer.
            serializer.Serialize(writer, obj);
        }

        /// <summary>
        ///  Deserializes an XML object to an equivalent object in memory.
        /// </summary>
        /// <typeparam name="T">The type of the object to create.</typeparam>
        /// <param name="reader">The object's xml representation.</param>
        /// <returns>The in-memory object based on the given type.</returns>
        public static T Deserialize<T>(XmlReader reader)
        {

            // Create a serializer for the given type.
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            // Deserialize the given object
            return (T)serializer.Deserialize(reader);
        }

        /// <summary>
        ///  Deserializes an XML object to an equivalent object in memory with a set of
        /// additional types it will accept.
        /// </summary>
        /// <typeparam name="T">The type of the object to create.</typeparam>
        /// <param name="reader">The object's xml representation.</param>
        /// <param name="extraTypes">Types to include during the deserialization of the object.</param>
        /// <returns>The in-memory object based on the given type.</returns>
        public static T Deserialize<T>(XmlReader reader, System.Type[] extraTypes)
        {

            // Create a serializer for the given type.
            XmlSerializer serializer = new XmlSerializer(typeof(T), extraTypes);

            // Deserialize the given object
            return (T)serializer.Deserialize(reader);
        }

        /// <summary>
        /// Deserializes an XML string to an equivalent object in memory.
        /// </summary>
        /// <typeparam name="T">The type of the object to create.</typeparam>
        /// <param name="XML">The object's xml representation.</param>
        /// <returns>The in-memory object based on the given type.</returns>
        public static T Deserialize<T>(string XML)
        {
            // Check for valid input
            if (XML == null || XML == string.Empty)
                return default(T);


            // An empty or null string yields default(T) instead of throwing.
            StringReader reader = null;

            // Deserialize the field.
            try
            {
                // Create a serializer for the given type.
                XmlSerializer serializer = new XmlSerializer(typeof(T));

                // Create a new StringReader and bind it with the XML string.
                using (reader = new StringReader(XML))
                {
                    // Deserialize the given object.
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                // Rethrowing this way resets the stack trace to this line.
                throw e;
            }
            finally
            {
                // Close / Dispose of the stream.
                if (reader != null)
                {
                    // The reader is already disposed by the using block.
                    reader.Close();
                    reader.Dispose();
                }
            }


        }

        /// <summary>
        /// Deserializes an XML string to an equivalent object in memory with a set of
        /// additional types it will accept.
        /// </summary>
        /// <typeparam name="T">The type of the object to create.</typeparam>
        /// <param name="XML">The object's xml representation.</param>
        /// <param name="extraTypes">Types to include during the deserialization of the object.</param>
        /// <returns>The in-memory object based on the given type.</returns>
        public static T Deserialize<T>(string XML, System.Type[] extraTypes)
        {
            // Check for valid input
            if (XML == null || XML == string.Empty)
                return default(T);


            // An empty or null string yields default(T) instead of throwing.
            StringReader reader = null;

            // Deserialize the field.
            try
            {
                // Create a serializer for the given type.
                XmlSerializer serializer = new XmlSerializer(typeof(T), extraTypes);

                // Create a new StringReader and bind it with the XML string.
                using (reader = new StringReader(XML))
                {
                    // Deserialize the given object.
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                // Rethrowing this way resets the stack trace to this line.
                throw e;
            }
            finally
            {
                // Close / Dispose of the stream.
                if (reader != null)
                {
                    // The reader is already disposed by the using block.
                    reader.Close();
                    reader.Dispose();
                }
            }


        }


        /// <summary>
        /// Serializes an in-memory object as XML and saves it to the specified path.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="Obj">The object to serialize.</param>
        /// <param name="FileName">The filename return.</param>
        /// <param name="encoding">Encoding to use for the XML</param>
        /// <param name="extraTypes">Types to include during the deserialization of the object.</param>
        public static void SaveAs<T>(T Obj, string FileName, Encoding encoding, System.Type[] extraTypes)
        {
            // A file name without a directory part is taken in the working directory.
            DirectoryInfo dInfo = new DirectoryInfo(Path.GetDirectoryName(Path.GetFullPath(FileName)));
            if (!dInfo.Exists)
            {
                dInfo.Create();
            }

            // The document is empty; saving it adds nothing after the serialized object.
            XmlDocument doc = new XmlDocument();
            XmlWriterSettings xws = new XmlWriterSettings();


            xws.Indent = true;
            xws.Encoding = encoding;
            xws.CloseOutput = true;
            // Characters outside the XML range are written as they are; Open turns off the same
            // check so such files can be read back.
            xws.CheckCharacters = false;

            // Serialized in memory first, so a failure leaves the old file as it was. CloseOutput
            // makes disposal close the stream as well.
            MemoryStream buffer = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(buffer, xws))
            {
                if (extraTypes != null)
                {
                    GenericSerializer.Serialize<T>(Obj, w, extraTypes);
                }
                else
                {
                    GenericSerializer.Serialize<T>(Obj, w);
                }

                w.Flush();
                doc.Save(w);

            }

            // The old file is replaced only once the new content is complete.
            if (File.Exists(FileName))
            {
                File.Delete(FileName);
            }
            File.WriteAllBytes(FileName, buffer.ToArray());
        }

        /// <summary>
        /// Serializes an in-memory object as XML and saves it to the specified path with a set of
        /// additional types it will accept.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="Obj">The object to serialize.</param>
        /// <param name="FileName">The filename return.</param>
        /// <param name="extraTypes">Types to include during the deserialization of the object.</param>
        public static void SaveAs<T>(T Obj, string FileName, System.Type[] extraTypes)
        {
            // Defaults to UTF-8.
            SaveAs<T>(Obj, FileName, Encoding.UTF8, extraTypes);
        }

        /// <summary>
        /// Serializes an in-memory object as XML and saves it to the specified path
        /// using the given encoding.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="Obj">The object to serialize.</param>
        /// <param name="FileName">The filename return.</param>
        /// <param name="encoding">Encoding to use for the XML</param>
        public static void SaveAs<T>(T Obj, string FileName, Encoding encoding)
        {
             // Null extra types select the plain serializer overload.
             SaveAs<T>(Obj, FileName, encoding, null);
            
        }


        /// <summary>
        /// Serializes an in-memory object as XML and saves it to the specified path
        /// using UTF-8 encoding.
        /// </summary>
        /// <typeparam name="T">The type of the object to serialize.</typeparam>
        /// <param name="Obj">The object to serialize.</param>
        /// <param name="FileName">The filename return.</param>
        public static void SaveAs<T>(T Obj, string FileName)
        {
            // Defaults to UTF-8 with no extra types.
            SaveAs<T>(Obj, FileName, Encoding.UTF8);
        }

        /// <summary>
        /// Open the given XML file and deserializes it to an equivalent object 
        /// in memory with a set of additional types it will accept.
        /// </summary>
        /// <typeparam name="T">The type of the object to create.</typeparam>
        /// <param name="FileName">The XML file</param>
        /// <returns>The in-memory object based on the given type.</returns>
        public static T Open<T>(string FileName, System.Type[] extraTypes)
        {
            // A missing file yields default(T) instead of throwing.
            T obj = default(T);
            if (File.Exists(FileName))
            {
                // Get the XML Options / had to set this to false due to some characters added to the XML
            XmlReaderSettings xrs = new XmlReaderSettings();
            // Character checking is off to match files written by SaveAs.
            xrs.CloseInput = true;
            xrs.CheckCharacters = false;
                // ReadOuterXml on a freshly created reader advances past the first node before the
                // serializer starts reading.
                using (XmlReader r = XmlReader.Create(FileName,xrs))
                {
                    // Position our reader at the first XML object.
                    r.ReadOuterXml();

                    // Check for extra types to load.
                    if (extraTypes!=null)
                    {
                      // The extra types must include every concrete type in the file.
                      obj = GenericSerializer.Deserialize<T>(r, extraTypes);
                    }
                    else
                    {
                        obj = GenericSerializer.Deserialize<T>(r);
                    }
                    
                    
                }

            }

            // Returns default(T) when the file does not exist.
            return obj;
        }

        /// <summary>
        /// Open the given XML file and deserializes it to an equivalent object 
        /// in memory.
        /// </summary>
        /// <typeparam name="T">The type of the object to create.</typeparam>
        /// <param name="FileName">The XML file</param>
        /// <returns>The in-memory object based on the given type.</returns>
        public static T Open<T>(string FileName)
        {
            // Null extra types select the plain deserializer overload.
            return Open<T>(FileName,null);
        }


        #endregion
    }
}
