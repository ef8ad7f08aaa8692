using System;
using System.Drawing;
using devDept.Eyeshot.Entities;

namespace SeeXControl
{
	public partial class SeeXCtrl
	{
		#region Text attribute flags

		// Alignment bits as the host stores them, the Win32 SetTextAlign values: TA_LEFT 0, TA_RIGHT 2,
		// TA_CENTER 6 horizontally; TA_TOP 0, TA_BOTTOM 8, TA_BASELINE 24 vertically.
		private const int TA_RIGHT = 2;
		private const int TA_CENTER = 6;
		private const int TA_BOTTOM = 8;
		private const int TA_BASELINE = 24;
		// Font style bits above the alignment bits.
		private const int TEXT_BOLD = 0x1000;
		private const int TEXT_ITALIC = 0x2000;
		private const int TEXT_UNDERLINE = 0x4000;
		private const int TEXT_STRIKEOUT = 0x8000;

		#endregion

		/// <summary>
		/// Adds the style bits of the legacy text attributes to _style and gives the alignment they
		/// name. Attributes 0 keep the style and give TopLeft; TA_CENTER | TA_BOTTOM gives
		/// BottomCenter.
		/// </summary>
		private void GetTextAttributes(int _attributes, ref FontStyle _style, out Text.alignmentType _alignment)
		{
			if ((_attributes & TEXT_BOLD) != 0)
				_style |= FontStyle.Bold;
			if ((_attributes & TEXT_ITALIC) != 0)
				_style |= FontStyle.Italic;
			if ((_attributes & TEXT_UNDERLINE) != 0)
				_style |= FontStyle.Underline;
			if ((_attributes & TEXT_STRIKEOUT) != 0)
				_style |= FontStyle.Strikeout;

			int horizontal = 0;	//left
			if ((_attributes & TA_CENTER) == TA_CENTER)
				horizontal = 1;
			else if ((_attributes & TA_RIGHT) == TA_RIGHT)
				horizontal = 2;

			switch (_attributes & TA_BASELINE)
			{
				case TA_BASELINE:
					_alignment = horizontal == 0 ? devDept.Eyeshot.Entities.Text.alignmentType.BaselineLeft : (horizontal == 1 ? devDept.Eyeshot.Entities.Text.alignmentType.BaselineCenter : devDept.Eyeshot.Entities.Text.alignmentType.BaselineRight);
					break;
				case TA_BOTTOM:
					_alignment = horizontal == 0 ? devDept.Eyeshot.Entities.Text.alignmentType.BottomLeft : (horizontal == 1 ? devDept.Eyeshot.Entities.Text.alignmentType.BottomCenter : devDept.Eyeshot.Entities.Text.alignmentType.BottomRight);
					break;
				default:
					_alignment = horizontal == 0 ? devDept.Eyeshot.Entities.Text.alignmentType.TopLeft : (horizontal == 1 ? devDept.Eyeshot.Entities.Text.alignmentType.TopCenter : devDept.Eyeshot.Entities.Text.alignmentType.TopRight);
					break;
			}
		}
	}
}
