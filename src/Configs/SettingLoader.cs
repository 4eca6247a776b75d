/*
 * Reads a T from an XML file with XmlSerializer and keeps it in the ASP.NET runtime cache, keyed
 * by the file path. A file dependency means an edited file is read again on the next call.
 * LoadConfig works out the path and checks the cache, calling LoadFromXml only on a miss; failures
 * are logged through LogWriter and give null.
 */
using System;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using System.IO;
using System.Web.Caching;
using CustomXmlConfiguration.Logger;

namespace CustomXmlConfiguration.Configs
{
    sealed class SettingLoader
    {
        private SettingLoader() { }

        public static T LoadConfig<T>() where T : class
        {
            return LoadConfig<T>(null);
        }

        public static T LoadConfig<T>(string fileName) where T : class
        {
            T conf = null;
            try
            {
                // If no filename is given, use the type name with a .config extension
                // in the root of the web site
                if (String.IsNullOrEmpty(fileName))
                {
                    // For T = Settings this maps "~/Settings.config" to a physical path. It needs
                    // a current HTTP request, and an exception thrown here is caught below.
                    fileName = HttpContext.Current.Server.MapPath("~/" + typeof(T).Name + ".config");
                }

                // If config exist in cache object return it to user otherwise read from file
                string cacheKey = fileName;

                // A cached entry that is not a T reads as null here and is loaded again.
                conf = System.Web.HttpRuntime.Cache[cacheKey] as T;

                if (conf == null)
                {
                    conf = LoadFromXml<T>(fileName);
                    // save into cache
                    System.Web.HttpRuntime.Cache.Insert(cacheKey, conf, new CacheDependency(fileName));
                }
            }
            catch (Exception ex)
            {
                LogWriter.Instance.WriteToLog(ex.ToString());
                return null;
            }

            return conf;
        }

        private static T LoadFromXml<T>(string fileName) where T : class
        {
            FileStream fileStream = null;
            try
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(T));
                // The file is opened read-only, and the finally block closes it even when
                // deserialization throws.
                fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                return (T)deserializer.Deserialize(fileStream);
            }
            catch (Exception ex)
            {
                LogWriter.Instance.WriteToLog(ex.ToString());
                return null;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        }
    }
}
