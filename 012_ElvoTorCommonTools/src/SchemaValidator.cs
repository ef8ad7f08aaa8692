/*
 * Validates XML text against XSD schemas and records the outcome in Status, Errors and Warnings.
 * Every public entry point turns its input into a string and a schema set, then calls
 * ValidateXmlDataString(string, XmlSchemaSet). That method compiles the set and reads the document
 * through a validating XmlReader, and ValidationCallBack appends messages to two observable
 * collections. Each change to those collections raises ErrorsChanged or WarningsChanged, including
 * the clear at the start of a run. StopValidation clears a flag that the read loop checks after
 * every node, so a listener or another caller can end a run early. A run passes only when it
 * records neither errors nor warnings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Text;
using ElvoTor.CommonTools.Xml;


namespace ElvoTor.CommonTools
{
    
    /// <summary>
    /// Errors and warnings are cleared at the start of each XML string validation.
    /// </summary>
    public class SchemaValidator
    {
        #region Результат валидации

        /// <summary>
        /// Every entry point sets this to Unknown, then to Running once the reader exists, then to
        /// Canceled or Completed. It stays Unknown when an argument check or schema compilation
        /// throws.
        /// </summary>
        public ValidationStatus Status { get; private set; }
       
        #endregion

        #region Ошибки при валидации

        /// <summary>
        /// Backing list for Errors. Its CollectionChanged handler forwards every add and clear to
        /// ErrorsChanged.
        /// </summary>
        ObservableCollection<string> errors;
        
        /// <summary>
        /// Returns a new array on each get, so a caller's copy does not follow later changes.
        /// </summary>
        public string[] Errors
        {
            get { return errors.ToArray(); }
        }

        /// <summary>
        /// Raised with no arguments on each change of the error list, including the clear at the
        /// start of a run, so a handler must read Errors to see the new content.
        /// </summary>
        public event PropertyChanged ErrorsChanged;

        #endregion

        #region Предупреждения при валидации

        /// <summary>
        /// Backing list for Warnings, wired to WarningsChanged the same way errors is wired to
        /// ErrorsChanged.
        /// </summary>
        ObservableCollection<string> warnings;

        public string[] Warnings
        {
            get { return warnings.ToArray(); }
        }

        public event PropertyChanged WarningsChanged;

        #endregion

        /// <summary>
        /// Set to true at the start of each XML string validation; StopValidation sets it to false.
        /// </summary>
        bool isValidating;

        /// <summary>
        /// Both collections are created and subscribed here because every validation run clears and
        /// refills them.
        /// </summary>
        public SchemaValidator()
        {            
            //Init values
            isValidating = true;

            errors = new ObservableCollection<string>();
            errors.CollectionChanged += errors_CollectionChanged;

            warnings = new ObservableCollection<string>();
            warnings.CollectionChanged += warnings_CollectionChanged;
        }

        #region Обработчики событий

        void warnings_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnWarningsCountChanged(sender, e);
        }
        
        void errors_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnErrorsCountChanged(sender, e);
        }        

        #endregion

        #region Методы

        /// <summary>
        /// Прекращение сбора сообщений об ошибках и предупреждениях при валидации.
        /// </summary>
        public void StopValidation()
        {
            // Works only during a run: ValidateXmlDataString sets the flag back to true when it
            // starts, so a call made before or between runs has no effect.
            isValidating = false;
        }

        /// <summary>
        /// Выполнение валидации XML-строки
        /// </summary>
        /// <param name="xmlDataString">Строка XML данных</param>
        /// <param name="schemaSet">Коллекция схем для валидации</param>
        /// <returns>Результат валидации</returns>
        public bool ValidateXmlDataString(string xmlDataString, XmlSchemaSet schemaSet)
        {
            Status = ValidationStatus.Unknown;

            // The flag and both lists are reset before the argument check, so even a call that
            // throws for empty input leaves Errors and Warnings empty.
            isValidating = true;
            errors.Clear();
            warnings.Clear();

            if (string.IsNullOrEmpty(xmlDataString))
            {
                // Thrown before the try block, so it reaches the caller instead of being recorded
                // as an error message.
                throw new ArgumentNullException("String XML data is null or empty.");
            }

            // Also runs outside the try block: an invalid schema raises XmlSchemaException to the
            // caller, and Status stays Unknown.
            CompileSchemas(schemaSet);

            var settings = new XmlReaderSettings();
            settings.Schemas.Add(schemaSet);
            settings.ValidationType = ValidationType.Schema;

            // Schemas inline in the document are used as well. Warnings, such as an element with
            // no matching schema, are sent to ValidationCallBack instead of being dropped.
            settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            settings.ValidationEventHandler += ValidationCallBack;
            
            try
            {
                using (var sr = new StringReader(xmlDataString))
                using (var xr = XmlReader.Create(sr, settings))
                {
                    // The loop below reads one node per pass and checks the flag only after Read,
                    // so a stop requested from a handler still lets the current Read finish.
                    Status = ValidationStatus.Running;

                    while (xr.Read() && isValidating) ;

                    // A canceled run returns false at once, whatever messages were collected so
                    // far.
                    if (!isValidating)
                    {
                        Status = ValidationStatus.Canceled;
                        return false;
                    }
                    else
                    {
                        Status = ValidationStatus.Completed;
                    }
                }
            }
            catch (Exception e)
            {
                // A reader exception, such as for malformed XML, is recorded as an ordinary error,
                // so the method returns false instead of throwing.
                errors.Add(e.Message);
                Status = ValidationStatus.Completed;
            }

            // Warnings also fail the run: one element with no matching schema gives one warning
            // and a false result even with zero errors.
            return errors.Count == 0 && warnings.Count == 0;
        }

        /// <summary>
        /// Выполнение валидации XML-строки
        /// </summary>
        /// <param name="xmlDataString">Строка XML данных</param>
        /// <param name="schemaDataStrings">Коллекция схем для валидации</param>
        /// <returns>Результат валидации</returns>
        public bool ValidateXmlDataString(string xmlDataString, IEnumerable<string> schemaDataStrings)
        {
            // The schema texts are parsed first, so a parse failure propagates to the caller
            // before the errors and warnings are reset.
            Status = ValidationStatus.Unknown;

            try
            {
                var schemaSet = ConvertSchemaStringsToSchemaSet(schemaDataStrings);

                return ValidateXmlDataString(xmlDataString, schemaSet);
            }
            catch (ArgumentNullException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Выполнение валидации XML-файла
        /// </summary>
        /// <param name="path">Путь к XML-файлу</param>
        /// <param name="schemaSet">Коллекция схем для валидации</param>
        /// <returns>Результат валидации</returns>
        public bool ValidateFile(string path, XmlSchemaSet schemaSet)
        {
            Status = ValidationStatus.Unknown;

            // An empty or missing path is rejected before anything is read.
            if (!File.Exists(path) || string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("Invalid file.");
            }
            
            try
            {
                // The whole file is read into memory as UTF-8 and validated as a string, so
                // reported line positions match the file's lines.
                using (var sr = new StreamReader(path, Encoding.UTF8))
                {
                    var xmlDataString = sr.ReadToEnd();

                    return ValidateXmlDataString(xmlDataString, schemaSet);
                }
            }
            catch (ArgumentNullException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Выполнение валидации XML-файла
        /// </summary>
        /// <param name="path">Путь к XML-файлу</param>
        /// <param name="schemaDataStrings">Коллекция схем для валидации</param>
        /// <returns>Результат валидации</returns>
        public bool ValidateFile(string path, IEnumerable<string> schemaDataStrings)
        {
            Status = ValidationStatus.Unknown;

            // File.Exists is false for a null or empty path, so those are rejected here as well.
            if (!File.Exists(path))
            {
                throw new ArgumentNullException(string.Format("Invalid file: {0}", path));
            }
            
            try
            {
                using (var sr = new StreamReader(path, Encoding.UTF8))
                {
                    var xmlDataString = sr.ReadToEnd();

                    // Goes through the string-schema overload, which parses the schema texts again
                    // on every call.
                    return ValidateXmlDataString(xmlDataString, schemaDataStrings);
                }
            }
            catch (ArgumentNullException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Валидация XElement
        /// </summary>
        /// <param name="xElement">Валидируемый элемент</param>
        /// <param name="schemaSet">Коллекция схем для валидации</param>
        /// <returns></returns>
        public bool ValidateXElement(XElement xElement, XmlSchemaSet schemaSet)
        {
            Status = ValidationStatus.Unknown;

            if (xElement == null)
            {
                throw new ArgumentNullException("Invalid XElement.");
            }

            // XElement.ToString formats the element with indentation, so the line and position in
            // error messages refer to that serialized text.
            return ValidateXmlDataString(xElement.ToString(), schemaSet);
        }

        /// <summary>
        /// Валидация XElement
        /// </summary>
        /// <param name="xElement">Валидируемый элемент</param>
        /// <param name="schemaDataStrings">Коллекция схем для валидации</param>
        /// <returns></returns>
        public bool ValidateXElement(XElement xElement, IEnumerable<string> schemaDataStrings)
        {
            Status = ValidationStatus.Unknown;

            if (xElement == null)
            {
                throw new ArgumentNullException("Invalid XElement.");                
            }

            return ValidateXmlDataString(xElement.ToString(), schemaDataStrings);
        }

        /// <summary>
        /// Формирование коллекции XmlSchemaSet из текстовых строк, содержащих схемы
        /// </summary>
        /// <param name="schemaDataStrings">Строки, содержащие тексты схем</param>
        /// <returns>Коллекция XmlSchemaSet</returns>
        public static XmlSchemaSet ConvertSchemaStringsToSchemaSet(IEnumerable<string> schemaDataStrings)
        {
            // Each schema text is read by its own XmlReader. A text that is not well-formed or not
            // a valid schema makes Add throw, and an empty sequence gives an empty set.
            var schemaSet = new XmlSchemaSet();

            // Each item is schema text, not a path. Every schema is added with the target
            // namespace declared in the schema itself.
            foreach (var path in schemaDataStrings)
            {
                using (var sr = new StringReader(path))
                using (var xr = XmlReader.Create(sr))
                {
                    schemaSet.Add(null, xr);
                }
            }

            return schemaSet;
        }

        #region Служебные методы

        /// <summary>
        /// Virtual so a derived class can change how list changes are reported. The sender and
        /// arguments are not passed on to ErrorsChanged.
        /// </summary>
        protected virtual void OnErrorsCountChanged(object sender, EventArgs e)
        {
            if (ErrorsChanged != null)
            {
                ErrorsChanged();
            }
        }

        protected virtual void OnWarningsCountChanged(object sender, EventArgs e)
        {
            if (WarningsChanged != null)
            {
                WarningsChanged();
            }
        }

        #region Обеспечение функциональности

        /// <summary>
        /// Skips a set that is already compiled. An XmlSchemaException from Compile propagates
        /// unchanged.
        /// </summary>
        private void CompileSchemas(XmlSchemaSet schemaSet)
        {
            try
            {
                if (!schemaSet.IsCompiled)
                {
                    schemaSet.Compile();
                }
            }
            catch (XmlSchemaException e)
            {
                throw e;
            }
        }


        #endregion

        #region Обработчик события ValidationEventHandler

        private void ValidationCallBack(Object sender, ValidationEventArgs args)
        {
            if (args.Severity == XmlSeverityType.Warning)
            {
                var warning = string.Format("Matching schema not found. No validation occurred. {0}",
                    args.Message);
                warnings.Add(warning);
            }
            else
            {
                var error = string.Format("Error at line {0} position {1}. {2} ", args.Exception.LineNumber,
                    args.Exception.LinePosition, args.Message);
                errors.Add(error);
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
