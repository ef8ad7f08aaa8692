/*
 * A StringWriter that reports a chosen Encoding instead of the UTF-16 encoding StringWriter
 * reports by default. Consumers that read TextWriter.Encoding, such as XmlWriter writing its
 * declaration, therefore name the chosen encoding. The characters still accumulate as .NET text in
 * the internal or supplied StringBuilder. Each static factory pairs a constructor with UTF-8,
 * UTF-16 or UTF-32.
 */
using System.IO;
using System.Text;

namespace ElvoTor.CommonTools
{
    public class StringWriterWithEncoding : StringWriter
    {
        /// <summary>
        /// Backing value for the Encoding override, set only in the constructors. A null argument
        /// makes Encoding return null.
        /// </summary>
        private Encoding encoding { get; set; }


        public StringWriterWithEncoding(Encoding encoding) : base()
        {
            this.encoding = encoding;
        }

        public StringWriterWithEncoding(StringBuilder builder, Encoding encoding) : base(builder)
        {
            this.encoding = encoding;
        }

        public static StringWriterWithEncoding StringWriterWithEncodingUTF8()
        {
            return new StringWriterWithEncoding(Encoding.UTF8);
        }

        public static StringWriterWithEncoding StringWriterWithEncodingUnicode()
        {
            return new StringWriterWithEncoding(Encoding.Unicode);
        }

        public static StringWriterWithEncoding StringWriterWithEncodingUTF32()
        {
            return new StringWriterWithEncoding(Encoding.UTF32);
        }

        /// <summary>
        /// The builder overloads append to the caller's StringBuilder, so any text already in it
        /// stays in front of what is written.
        /// </summary>
        public static StringWriterWithEncoding StringWriterWithEncodingUTF8(StringBuilder builder)
        {
            return new StringWriterWithEncoding(builder, Encoding.UTF8);
        }

        public static StringWriterWithEncoding StringWriterWithEncodingUnicode(StringBuilder builder)
        {
            return new StringWriterWithEncoding(builder, Encoding.Unicode);
        }

        public static StringWriterWithEncoding StringWriterWithEncodingUTF32(StringBuilder builder)
        {
            return new StringWriterWithEncoding(builder, Encoding.UTF32);
        }

        #region Encoding

        /// <summary>
        /// Reports the stored encoding and does not change the characters that are written.
        /// </summary>
        public override Encoding Encoding
        {
            get
            {
                return encoding;
            }
        }

        #endregion
    }
}
