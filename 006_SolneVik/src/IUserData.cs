/*
 * Declares writing user data to a binary stream and reading it back with a data version.
 */
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using System.IO;

namespace SolneVik
{
	public interface IUserData
	{
		void WriteData(BinaryWriter writer);
		void ReadData(BinaryReader reader, int dataVersion	);
	}
}
