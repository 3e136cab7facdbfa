/*
 * Exposes the temporary uploads path, read from appSettings on every access.
 */
using System;
using System.Configuration;

namespace DalleLia.Helpers
{
    public static class ConfigHelper
    {
        public static string TemporaryUploadsPath {
            get
            {
                object tmpPath = ConfigurationManager.AppSettings["TemporaryUploadsPath"];
                // A missing key throws at once, while a key set to an empty value is returned as
                // an empty string.
                if (tmpPath == null) throw new Exception("TemporaryUploadsPath is not set in AppSettings in config-file.");
                return tmpPath.ToString();
            }
        }   
   }
}
