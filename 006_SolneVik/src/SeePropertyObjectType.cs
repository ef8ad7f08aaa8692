using System;
using System.Drawing.Design;
using System.Xml.Serialization;

namespace SolneVik
{
	/// <summary>
	/// Each member stands for the .NET type in its trailing comment, and Custom covers any other
	/// type. Values run 0 to 16 implicitly.
	/// </summary>
	public enum SeePropertyObjectType
	{
		Boolean ,//System.Boolean		
		Byte , // System.Byte		
		ByteArray ,//System.Byte[]		
		Char ,//System.Char		
		CharArray ,//System.Char[]		
		Decimal ,//System.Decimal		
		Double ,//System.Double		
		Short ,//System.Int16		
		Integer,//System.Int32		
		Long ,//System.Int64		
		SByte ,//System.SByte		
		Float ,//System.Single		
		String ,//System.String		
		UnsignedShort ,//System.UInt16		
		UnsignedInteger ,//System.UInt32		
		UnsignedLong ,//System.UInt64   
        Custom // for all other
    }
}
