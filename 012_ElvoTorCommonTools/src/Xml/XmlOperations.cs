using System;
using System.IO;
using System.Xml;

namespace ElvoTor.CommonTools.Xml
{
    /// <summary>
    /// Функции работы с XML
    /// </summary>
    public static class XmlOperations
    {
        /// <summary>
        /// Определение имени корневого элемента из файла схемы
        /// </summary>
        /// <param name="xmlFileName">Название файла схемы</param>
        /// <returns>Имя корневого элемента из текущей схемы</returns>
        public static string GetRootNameFromFile(string xmlFileName)
        {
            // Any failure, such as a missing file or malformed XML, is written to the console and
            // returned as null.
            try
            {
                using (XmlReader xr = XmlReader.Create(xmlFileName))
                    return GetRootName(xr);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return null;
            }
        }
        
        /// <summary>
        /// Определение имени корневого элемента из строки схемы
        /// </summary>
        /// <param name="xmlContent">Строка, содержащая текст схемы</param>
        /// <returns>Имя корневого элемента из строки схемы</returns>
        public static string GetRootNameFromString(string xmlContent)
        {
            // Null or malformed text returns null after the exception is written to the console.
            try
            {
                using(var sr = new StringReader(xmlContent))
                using (var xr = XmlReader.Create(sr))
                    return GetRootName(xr);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return null;
            }
        }

        private static string GetRootName(XmlReader xr)
        {
            // Skips the declaration, comments and whitespace, so the local name is that of the
            // root element, without its prefix.
            xr.MoveToContent();
            return xr.LocalName;
        }
    }
}
