namespace ElvoTor.CommonTools
{
    /// <summary>
    /// Provides common operations used by operations batch mode.
    /// </summary>
    public static class BatchModeHelper
    {
        /// <summary>
        /// Extracts the value of an argument.
        /// </summary>
        /// <param name="arguments">The set of arguments.</param>
        /// <param name="prefix">The argument prefix.</param>
        /// <returns>the extracted argument value if prefix is found, <c>null</c> otherwise</returns>
        public static string ExtractArgumentValue(string[] arguments, string prefix)
        {
            foreach (string item in arguments)
            {
                // Contains matches the prefix anywhere in the argument, and the first argument
                // that contains it wins.
                if (item.Contains(prefix))
                {
                    return ExtractArgumentValue(item, prefix);
                }
            }

            // Null means no argument contained the prefix, not that the value was empty.
            return null;
        }

        /// <summary>
        /// Extracts the value of an argument.
        /// </summary>
        /// <param name="argument">The argument.</param>
        /// <param name="prefix">The argument prefix.</param>
        /// <returns>the extracted argument value.</returns>
        public static string ExtractArgumentValue(string argument, string prefix)
        {
            // This assumes the argument starts with prefix; it strips prefix.Length leading
            // characters whatever they are, so "-out=a" with "-out=" gives "a".
            return argument.Substring(prefix.Length, argument.Length - prefix.Length);
        }
    }
}
