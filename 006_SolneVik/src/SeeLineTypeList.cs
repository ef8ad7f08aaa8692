/*
 * Holds named dash patterns keyed by name and tracks the active one by its name, not by reference.
 * The constructor seeds one Continuous entry, and FillDefaultValues replaces everything with a
 * fixed set whose names are SeeLineStyle enum texts, so styles and entries can be mapped both
 * ways. Write and Read use a layout of the selected name, a count and per-pattern records. Clone
 * copies a list by writing it to memory and reading it back. The array overload of FindLineType
 * also matches patterns that are uniform scalings of a stored one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using devDept.Eyeshot;
using devDept.Geometry;
using PelvaVel;

namespace SolneVik
{
	public class SeeLineTypeList : LineTypeKeyedCollection
	{
		/// <summary>
		/// Holds the active pattern's name. When it is empty or not found, GetActiveLineType falls
		/// back to the first entry.
		/// </summary>
		private string selectedName = "";

		/// <summary>
		/// A new list starts with one Continuous entry whose pattern array is empty.
		/// </summary>
		public SeeLineTypeList() : base()
		{
			Add(GetLineStyleName(SeeLineStyle.Continuous), new float[] {  });
		}
		
		public void Read(BinaryReader reader, int dataVersion)
		{
			if (reader == null)
				return;

			// The selected name is read before the entries and is not checked against them; if it
			// does not match, GetActiveLineType's fallback applies.
			selectedName = reader.ReadString();
			// Clearing also drops the constructor's Continuous entry, so after Read the list holds
			// only what the stream contained.
			this.Clear();
			int count = reader.ReadInt32();
			string sName = "";
			LinePattern lpattern = null;
			for (int i = 0; i < count; i++)
			{
				// Before version 38 the name precedes each record. ReadLinePattern reads a name
				// inside the record only for versions above 37, so exactly one of the two places
				// supplies it.
				if (dataVersion < 38)
					sName = reader.ReadString();
				lpattern = ReadLinePattern(reader, dataVersion);
				if (dataVersion < 38)
					lpattern.Name = sName;
				this.Add(lpattern);
			}
		}
		
		public void Write(BinaryWriter writer)
		{
			if (writer == null)
				return;

			// Layout: selected name string, Int32 entry count, then one record per entry from
			// WriteLinePattern.
			writer.Write(selectedName);
			writer.Write(this.Count);
			foreach (LinePattern lpattern in this)
			{
				WriteLinePattern(writer, lpattern);
			}
		}

		/// <summary>
		/// Version 51 makes ReadLinePattern take each name from inside its record, which is where
		/// WriteLinePattern puts it. Read constructs new LinePattern objects, so the copy shares
		/// none with this list.
		/// </summary>
		public SeeLineTypeList Clone()
		{
			SeeLineTypeList newPatternList = null;
			using (MemoryStream mem = new MemoryStream())
			{
				using (BinaryWriter writer = new BinaryWriter(mem))
				{
					this.Write(writer);
					writer.Flush();
					// After flushing, the stream is rewound so the reader starts at the first byte
					// written.
					mem.Seek(0, SeekOrigin.Begin);
					using (BinaryReader reader = new BinaryReader(mem))
					{
						newPatternList = new SeeLineTypeList();
						newPatternList.Read(reader, 51);
						reader.Close();
					}
					writer.Close();
				}
				mem.Close();
			}
			return newPatternList;
		}
		
		/// <summary>
		/// Gets current active line type
		/// </summary>
		public LinePattern GetActiveLineType()
		{
			LinePattern linePattern = null;
			// The lookup is by name first. If the name is empty or unknown, the first entry is
			// returned, and null comes back only for an empty list.
			if (!string.IsNullOrEmpty(selectedName) && TryGetValue(selectedName, out linePattern))
				return linePattern;

			if (this.Count > 0)
				return this[0];

			return null;
		}
		
		/// <summary>
		/// Gets active line type name
		/// </summary>
		public string GetActiveLineTypeName()
		{
			return selectedName;
		}
		
		public void SetActiveLineType(LinePattern _lineType)
		{
			// Matching is by reference, so passing an equal but separate LinePattern leaves the
			// selection empty.
			selectedName = "";
			foreach (LinePattern loopLineType in this)
			{
				if (ReferenceEquals(loopLineType, _lineType))
				{
					selectedName = loopLineType.Name;
					return;
				}
			}
		}
		
		public void FillDefaultValues()
		{
			// Every existing entry is dropped before the built-in set is added, and Continuous is
			// made active at the end.
			Clear();
			
			string strLineTypeName = GetLineStyleName(SeeLineStyle.Continuous);
			Add(strLineTypeName, new float[] {  });
			Add(GetLineStyleName(SeeLineStyle.LongDash), new float[] { 0.5f, -0.25f });
			Add(GetLineStyleName(SeeLineStyle.Dot), new float[] { 0f, -0.25f });
			Add(GetLineStyleName(SeeLineStyle.DashDot), new float[] { 0.5f, -0.25f, 0f, -0.25f });
			Add(GetLineStyleName(SeeLineStyle.DashDot2), new float[] { 0.5f, -0.25f, 0f, -0.25f, 0f, -0.25f });
			Add(GetLineStyleName(SeeLineStyle.DashDot3), new float[] { 0.5f, -0.25f, 0.5f, -0.25f, 0f, -0.25f });
			Add(GetLineStyleName(SeeLineStyle.DashTwoDot), new float[] { 1f, -0.25f, 0.5f, -0.25f });
			Add(GetLineStyleName(SeeLineStyle.DashTwoDot2), new float[] { 1f, -0.25f, 0.5f, -0.25f, 0.5f, -0.25f });
			
			// The short group uses half the long-group lengths; for example ShortDash {0.25,
			// -0.125} is LongDash {0.5, -0.25} times 0.5. Both therefore match {0.5, -0.25} in the
			// scaled search, which prefers LongDash with factor 1.
			Add(GetLineStyleName(SeeLineStyle.ShortDash), new float[] { 0.25f, -0.125f });
			Add(GetLineStyleName(SeeLineStyle.ShortDot), new float[] { 0f, -0.125f });
			Add(GetLineStyleName(SeeLineStyle.ShortDashDot), new float[] { 0.25f, -0.125f, 0f, -0.125f });
			Add(GetLineStyleName(SeeLineStyle.ShortDashDot2), new float[] { 0.25f, -0.125f, 0f, -0.125f, 0f, -0.125f });
			Add(GetLineStyleName(SeeLineStyle.ShortDashDot3), new float[] { 0.25f, -0.125f, 0.25f, -0.125f, 0f, -0.125f });
			Add(GetLineStyleName(SeeLineStyle.ShortDashTwoDot), new float[] { 0.5f, -0.125f, 0.25f, -0.125f });
			Add(GetLineStyleName(SeeLineStyle.ShortDashTwoDot2), new float[] { 0.5f, -0.125f, 0.25f, -0.125f, 0.25f, -0.125f });

			Add(GetLineStyleName(SeeLineStyle.ShortLineDash), new float[] { 1f, -0.25f });
			Add(GetLineStyleName(SeeLineStyle.ShortLineDotDash), new float[] { 1f, -0.25f, 0f, -0.25f });
			Add(GetLineStyleName(SeeLineStyle.ShortLineDash2), new float[] { 1f, -0.25f, 0f, -0.25f, 0f, -0.25f });
			Add(GetLineStyleName(SeeLineStyle.ShortLineDashDot), new float[] { 1f, -0.25f, 0.5f, -0.25f, 0f, -0.25f });
			Add(GetLineStyleName(SeeLineStyle.ShortLineTwoDots), new float[] { 1.5f, -0.25f, 0.5f, -0.25f });
			Add(GetLineStyleName(SeeLineStyle.ShortLineTwoDots2), new float[] { 1.5f, -0.25f, 0.5f, -0.25f, 0.5f, -0.25f });
			Add(GetLineStyleName(SeeLineStyle.HiddenDash), new float[] { 0f, -0.17f });
			
			selectedName = strLineTypeName;
		}
		
		/// <summary>
		/// Returns null if doesn't exist.
		/// </summary>
		public LinePattern FindLineType(string _name)
		{
			LinePattern findLinePattern = null;
			TryGetValue(_name, out findLinePattern);
			return findLinePattern;
		}
		
		public LinePattern FindLineTypeByStyleID(SeeLineStyle _styleId)
		{
			// This finds only entries keyed by the enum's ToString text, as the constructor and
			// FillDefaultValues add them.
			return FindLineType(GetLineStyleName(_styleId));
		}
		
		/// <summary>
		/// Tries to find pattern.
		/// Pattern can be scaled.
		/// In this case we assume that name can be same
		/// </summary>
		public LinePattern FindLineType(float[] _pattern, out float _scaleFactor, out string _name)
		{
			// Every entry is compared. The first match is kept, and a later one replaces it only
			// if its factor is strictly closer to 1. The loop stops once the kept factor equals 1
			// within 1e-6. With no match the result is null, factor 1 and an empty name. An empty
			// input array matches any empty pattern, such as Continuous, with factor 1.
			LinePattern foundLinePattern = null;
			_scaleFactor = 1f;
			_name = "";
			float currScaleFactor = 1f;
			float selectedScaleFactor = 1f;
			foreach (LinePattern currLinePattern in this)
			{
				if (EqualsPatterns(_pattern, currLinePattern.Pattern, out currScaleFactor))
				{
					if (foundLinePattern == null)
					{
						selectedScaleFactor = currScaleFactor;
						foundLinePattern = currLinePattern;
						_scaleFactor = currScaleFactor;
						_name = currLinePattern.Name;
					}
					else if (Math.Abs(1f - currScaleFactor) < Math.Abs(1f - selectedScaleFactor))
					{
						selectedScaleFactor = currScaleFactor;
						foundLinePattern = currLinePattern;
						_scaleFactor = currScaleFactor;
						_name = currLinePattern.Name;
					}
					if (SeeCoreMathUtility.EqualsRound(selectedScaleFactor, 1f, 1e-06f))
						break;
				}
			}
			
			return foundLinePattern;
		}
		
		public void ScalePattern(ref float[] _pattern, float scaleFactor)
		{
			// Factors 0 and 1, and a null array, leave the pattern unchanged. Otherwise it is
			// scaled in place, so {0.5, -0.25} with factor 2 becomes {1, -0.5}.
			if (scaleFactor != 0 && scaleFactor != 1f && _pattern != null)
			{
				for (int i = 0; i < _pattern.Length; i++)
				{
					_pattern[i] *= scaleFactor;
				}
			}
		}
		
		/// <param name="_scaleFactor">0 or 1 for none</param>
		public float[] GetPatternFromLineType(SeeLineStyle _styleId, float _scaleFactor)
		{
			float[] pattern = null;
			LinePattern foundLinePattern = FindLineTypeByStyleID(_styleId);
			// A copy is scaled, never the stored pattern. The result is null for an unknown style
			// or an empty stored pattern, so Continuous yields null.
			if (foundLinePattern != null && foundLinePattern.Pattern != null && foundLinePattern.Pattern.Length > 0)
			{
				pattern = new float[foundLinePattern.Pattern.Length];
				Array.Copy(foundLinePattern.Pattern, pattern, foundLinePattern.Pattern.Length);
				if (_scaleFactor != 0 && _scaleFactor != 1f && pattern != null)
				{
					ScalePattern(ref pattern, _scaleFactor);
				}
			}
			return pattern;
		}
		
		public SeeLineStyle GetStyleIdFromLineType(float[] _pattern)
		{
			// Continuous is returned both when nothing matches and when the matched name is not a
			// SeeLineStyle name.
			SeeLineStyle foundLineStyle = SeeLineStyle.Continuous;

			float outScaleFactor = 1f;
			string outLineTypeName = "";
			LinePattern linePattern = FindLineType(_pattern, out outScaleFactor, out outLineTypeName);
			if (linePattern != null)
			{
				return GetLineStyleFromName(outLineTypeName);
			}

			return foundLineStyle;
		}

		public SeeLineStyle GetLineStyleFromName(string _lineTypeName)
		{
			SeeLineStyle foundLineStyle = SeeLineStyle.Continuous;
			// Null or empty names skip parsing and keep Continuous; a failed parse is reset to
			// Continuous as well.
			if (!string.IsNullOrEmpty(_lineTypeName) && Enum.TryParse<SeeLineStyle>(_lineTypeName, out foundLineStyle) == false)
			foundLineStyle = SeeLineStyle.Continuous;
			return foundLineStyle;
		}

		public static string GetLineStyleName(SeeLineStyle _lineStyle)
		{
			return _lineStyle.ToString();
		}

		private void WriteLinePattern(BinaryWriter _writer, LinePattern _linePattern)
		{
			if (_writer == null)
				return;

			// Each record starts with a validity flag. Only valid records go on to store the name,
			// description, an Int32 count and the float values.
			bool isValid = false;
			if (_linePattern != null)
				isValid = true;
			
			_writer.Write(isValid);
			if (!isValid)
				return;
			
			// Null name and description are replaced with empty strings on the pattern object
			// itself before writing, so writing changes the object.
			if (_linePattern.Name == null)
				_linePattern.Name = "";
			_writer.Write(_linePattern.Name);

			if (_linePattern.Description == null)
				_linePattern.Description = "";
			_writer.Write(_linePattern.Description);
			
			// A null pattern is written with count 0, which ReadLinePattern turns into an empty
			// array.
			int num = 0;
			if (_linePattern.Pattern != null)
				num = _linePattern.Pattern.Length;
			_writer.Write(num);
			if (_linePattern.Pattern != null)
			{
				for (int i = 0; i < _linePattern.Pattern.Length; i++)
				{
					_writer.Write(_linePattern.Pattern[i]);
				}
			}
		}

		private LinePattern ReadLinePattern(BinaryReader reader, int dataVersion)
		{
			// Returns null for a record flagged invalid. For versions 37 and below the name stays
			// empty here and is set by Read.
			LinePattern lpattern = null;
			bool isValid = reader.ReadBoolean();
			if (!isValid)
				return lpattern;

			string name = "";
			if (dataVersion > 37)
				name = reader.ReadString();
			string description = reader.ReadString();
			int num = reader.ReadInt32();
			float[] pattern = null;
			// A count of zero or less produces an empty array rather than null.
			if (num > 0)
			{
				List<float> values = new List<float>();
				for (int i = 0; i < num; i++)
				{
					values.Add(reader.ReadSingle());
				}
				pattern = values.ToArray();
			}
			else
				pattern = new float[] {  };

			lpattern = new LinePattern(name, pattern, description);
			return lpattern;
		}

		/// <summary>
		/// If scale factor is calculated it means that pattern was scaled. But the name remains same.
		/// Uniform scale is checked here to make sure that patter is uniformly scaled.
		/// </summary>
		private bool EqualsPatterns(float[] _array1, float[] _array2, out float scaleFactor)
		{
			// The factor is _array1[i] / _array2[i] at the first position where both values are
			// nonzero; a zero or sign mismatch before that position rejects early. Every element
			// must then equal dScale times its counterpart within 1e-6. For example, {0.25,
			// -0.125} against {0.5, -0.25} gives dScale 0.5, and 0.5 × -0.25 = -0.125 passes. If
			// both arrays are all zeros, dScale stays 1.
			scaleFactor = 1f;
			if ((_array1 == null) && (_array2 == null))
				return true;
			if ((_array1 == null) || (_array2 == null))
				return false;
			if (_array1.Length != _array2.Length)
				return false;
			if (_array1.Length == 0)
				return true;

			// This flag stays true while every element fits the scale, and it is the method's
			// result.
			bool nNotFoundScaleFactor = true;
			float dScale = 1f;
			// pre-calculation of the scale factor
			for (int i = 0; i < _array2.Length; i++)
			{
				if (_array2[i] == 0 && _array1[i] != 0)
					return false;
				if (_array2[i] != 0 && _array1[i] == 0)
					return false;
				if (_array2[i] > 0 && _array1[i] < 0)
					return false;
				if (_array2[i] < 0 && _array1[i] > 0)
					return false;
				if (_array2[i] != 0 && _array1[i] != 0)
				{
					dScale = _array1[i] / _array2[i];
					break;
				}
			}

			for (int i = 0; i < _array1.Length; i++)
			{
				if (!SeeCoreMathUtility.EqualsRound(_array1[i], dScale * _array2[i], 1e-06f))
				{
					nNotFoundScaleFactor = false;
					break;
				}
			}
			if (nNotFoundScaleFactor)
				scaleFactor = dScale;
			return nNotFoundScaleFactor;
		}
	}
}
