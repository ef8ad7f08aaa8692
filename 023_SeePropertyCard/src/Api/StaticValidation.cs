using System;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// Utility class, contains several methods for argument validation
    /// </summary>
    public static class StaticValidation
    {
        /// <summary>
        /// Validates ID string
        /// </summary>
        /// <param name="value">Value to be validated</param>
        public static void ValidateID( string value )
        {
            ValidateID( value, false, false );
        }
        /// <summary>
        /// Validates ID string
        /// </summary>
        /// <param name="value">Value to be validated</param>
        /// <param name="allowEmpty">Permits empty strings</param>
        public static void ValidateID( string value, bool allowEmpty )
        {
            if ( allowEmpty && String.IsNullOrEmpty( value ) )
            {
                return;
            }
            ValidateID( value, allowEmpty, false );
        }
        /// <summary>
        /// Validates ID string
        /// </summary>
        /// <param name="value">Value to be validated</param>
        /// <param name="allowEmpty">Permits empty strings</param>
        /// <param name="allowWhitespace">Permits whitespace strings</param>
        public static void ValidateID( string value, bool allowEmpty, bool allowWhitespace )
        {
            // allowEmpty only skips this first check; unless allowWhitespace is also set, null or
            // empty still fails the whitespace check below.
            if ( ( !allowEmpty ) && ( String.IsNullOrEmpty( value ) ) )
            {
                throw new ArgumentNullException( "value", "ID cannot be null or empty string" );
            }
            if ( ( !allowWhitespace ) && ( String.IsNullOrWhiteSpace( value ) ) )
            {
                // Whitespace strings are reported as ArgumentNullException, the same exception
                // type used for null and empty values.
                throw new ArgumentNullException( "value", "ID cannot be null or white space string" );
            }
        }
    }
}
