/*
 * Static helpers for the partial Module1 class, used when placing component markers. The first
 * pair of methods maps integer component type codes to "$"-prefixed name tokens and back. Both
 * directions share one set of constants, so a known code survives a round trip. Other helpers map
 * a 2D vector's line style to a small line-type number, pick a text justification for a rotation
 * angle, and shift an insertion point for text size. The last helper renumbers equipment sort
 * indices per assembly, using a counter dictionary the caller keeps across calls.
 */
using System;
using System.Collections.Generic;
using Panel3DStarter;
using PelvaVel;

namespace SetComponentMarkerModel
{
    internal partial class Module1
    {
        /// <summary>
        /// Type codes shared by both conversion methods; adding a type means adding a case to each
        /// method so the mapping stays two-way.
        /// </summary>
        private const int ShapeComponentType = 19000;
        private const int RelayCoilComponentType = 11100;
        private const int PlcMainComponentType = 11510;
        private const int TerminalComponentType = 16000;
        private const int CabinetShapeType = 19100;
        private const int RailShapeType = 19101;
        private const int CableChannelShapeType = 19102;

        /// <summary>
        /// 对象类型转换为中文名
        /// </summary>
        /// <param name="a_nObjectType">对象类型</param>
        /// <returns>返回中文名字符串</returns>
        internal static string GetComponentNameByComponentType(int a_nObjectType)
        {
            string s_strComponentName;
            // Any code not listed falls to the default and gets "$Component", so an unknown code
            // such as 12345 maps back to ShapeComponentType (19000) in
            // TransComponentTypeFromChinese.
            switch (a_nObjectType)
            {
                case ShapeComponentType:
                    s_strComponentName = "$Component";
                    break;
                case RelayCoilComponentType:
                    s_strComponentName = "$Relay Coil";
                    break;
                case PlcMainComponentType:
                    s_strComponentName = "$PLC Main";
                    break;
                case TerminalComponentType:
                    s_strComponentName = "$Terminal";
                    break;
                case CabinetShapeType:
                    s_strComponentName = "$Cabinet";
                    break;
                case RailShapeType:
                    s_strComponentName = "$Rail";
                    break;
                case CableChannelShapeType:
                    s_strComponentName = "$Cable channel";
                    break;
                default:
                    s_strComponentName = "$Component";
                    break;
            }
            return s_strComponentName;
        }


        /// <summary>
        /// 中文名转换成对象类型
        /// </summary>
        /// <param name="_componentType">中文名</param>
        /// <returns>对象类型</returns>
        internal static int TransComponentTypeFromChinese(string _componentType)
        {
            int s_nComponentType = ShapeComponentType;
            // A null or empty token is treated as a generic component rather than an error.
            if (string.IsNullOrEmpty(_componentType))
            {
                return ShapeComponentType;
            }

			// Matching is ordinal and ignores case, so "$rail" and "$RAIL" both give RailShapeType
			// (19101).
			if (_componentType.Equals("$Component", StringComparison.OrdinalIgnoreCase))
			{
				s_nComponentType = ShapeComponentType;
				return s_nComponentType;
			}

			if (_componentType.Equals("$Rail", StringComparison.OrdinalIgnoreCase))
			{
				s_nComponentType = RailShapeType;
				return s_nComponentType;
			}

			if (_componentType.Equals("$Cabinet", StringComparison.OrdinalIgnoreCase))
			{
				s_nComponentType = CabinetShapeType;
				return s_nComponentType;
			}

			if (_componentType.Equals("$Cable channel", StringComparison.OrdinalIgnoreCase))
			{
				s_nComponentType = CableChannelShapeType;
				return s_nComponentType;
			}
			if (_componentType.Equals("$Terminal", StringComparison.OrdinalIgnoreCase))
			{
				s_nComponentType = TerminalComponentType;
				return s_nComponentType;
			}
			if (_componentType.Equals("$PLC Main", StringComparison.OrdinalIgnoreCase))
			{
				s_nComponentType = PlcMainComponentType;
				return s_nComponentType;
			}
			if (_componentType.Equals("$Relay Coil", StringComparison.OrdinalIgnoreCase))
			{
				s_nComponentType = RelayCoilComponentType;
				return s_nComponentType;
			}

            // A token that matches none of the checks keeps the initial ShapeComponentType value.
            return s_nComponentType;
        }

		/// <summary>
		/// 根据矢量线样式取得线型
		/// </summary>
		/// <param name="vector2D">二维矢量</param>
		/// <returns>线型</returns>
		internal static short GetLineTypeByLineStyle(PelvaVel.See2DVector vector2D)
		{
			short lineType = 0;
			// Several style values share one line type; for example, styles 3, 6, 10, 13, 16 and
			// 19 all give 3.
			switch ((int)vector2D.LineStyle)
			{
				case 1:
				case 8:
				case 15:
					lineType = 1;
					break;
				case 2:
				case 9:
				case 21:
					lineType = 2;
					break;
				case 3:
				case 6:
				case 10:
				case 13:
				case 16:
				case 19:
					lineType = 3;
					break;
				case 4:
				case 7:
				case 11:
				case 17:
				case 20:
					lineType = 4;
					break;
			}
			return lineType;
		}

		/// <summary>
		/// 根据旋转角度调整文字对齐方式
		/// </summary>
		/// <param name="_originalJustification">原对齐方式</param>
		/// <param name="_angle">角度</param>
		/// <returns>调整后的对齐方式</returns>
		internal static SeeTextJustification GetJustificationByAngle(SeeTextJustification _originalJustification, double _angle)
		{
			SeeTextJustification justification = SeeTextJustification.MiddleCenter;
			// MiddleCenter text is returned unchanged for every angle.
			if (_originalJustification == SeeTextJustification.MiddleCenter)
			{
				return SeeTextJustification.MiddleCenter;
			}

			// IsEqual is read as a match when it returns nonzero. This branch covers angles that
			// match neither 0 nor 360 within 0.001. Only BottomCenter and TopCenter inputs are
			// remapped; any other input, or an angle outside every band (such as a negative one),
			// ends as MiddleCenter.
			if (IsEqual(_angle, 0.0, 0.001) == 0 && IsEqual(_angle, 360.0, 0.001) == 0)
			{
				if (IsEqual(_angle, 90.0, 0.001) != 0)
				{
					if (_originalJustification == SeeTextJustification.BottomCenter)
						justification = SeeTextJustification.MiddleLeft;
					else if (_originalJustification == SeeTextJustification.TopCenter)
						justification = SeeTextJustification.MiddleRight;
				}
				else if (IsEqual(_angle, 180.0, 0.001) != 0)
				{
					// At 180 degrees each of the two handled justifications maps to itself.
					if (_originalJustification == SeeTextJustification.BottomCenter)
						justification = SeeTextJustification.BottomCenter;
					else if (_originalJustification == SeeTextJustification.TopCenter)
						justification = SeeTextJustification.TopCenter;
				}
				else if (IsEqual(_angle, 270.0, 0.001) != 0)
				{
					if (_originalJustification == SeeTextJustification.BottomCenter)
						justification = SeeTextJustification.MiddleRight;
					else if (_originalJustification == SeeTextJustification.TopCenter)
						justification = SeeTextJustification.MiddleLeft;
				}
				else if (_angle > 0.0 && _angle < 90.0)
				{
					// Example: BottomCenter at 45 degrees gives TopLeft, and TopCenter at 45
					// degrees gives BottomRight.
					if (_originalJustification == SeeTextJustification.BottomCenter)
						justification = SeeTextJustification.TopLeft;
					else if (_originalJustification == SeeTextJustification.TopCenter)
						justification = SeeTextJustification.BottomRight;
				}
				else if (_angle > 90.0 && _angle < 180.0)
				{
					if (_originalJustification == SeeTextJustification.BottomCenter)
						justification = SeeTextJustification.BottomLeft;
					else if (_originalJustification == SeeTextJustification.TopCenter)
						justification = SeeTextJustification.TopRight;
				}
				else if (_angle > 180.0 && _angle < 270.0)
				{
					if (_originalJustification == SeeTextJustification.BottomCenter)
						justification = SeeTextJustification.BottomRight;
					else if (_originalJustification == SeeTextJustification.TopCenter)
						justification = SeeTextJustification.TopLeft;
				}
				else if (_angle > 270.0 && _angle < 360.0)
				{
					if (_originalJustification == SeeTextJustification.BottomCenter)
						justification = SeeTextJustification.TopRight;
					else if (_originalJustification == SeeTextJustification.TopCenter)
						justification = SeeTextJustification.BottomLeft;
				}
			}
			else if (_originalJustification == SeeTextJustification.BottomCenter)
			{
				justification = SeeTextJustification.TopCenter;
			}
			else if (_originalJustification == SeeTextJustification.TopCenter)
			{
				justification = SeeTextJustification.BottomCenter;
			}
			return justification;
		}

		/// <summary>
		/// 根据对齐方式在竖直方向上偏移插入点
		/// </summary>
		internal static WPt GetPositionByHeight(WPt a_wPt, double a_nHeight, SeeTextJustification a_justification)
		{
			WPt position = a_wPt;
			// Only the vertical coordinate moves. Top justifications leave the point as is, Middle
			// ones lower it by half the height, and Bottom ones lower it by the full height.
			// Example: y = 10 with height 4 and MiddleRight gives y = 8.
			switch (a_justification)
			{
				case SeeTextJustification.MiddleLeft:
				case SeeTextJustification.MiddleCenter:
				case SeeTextJustification.MiddleRight:
					position.y = position.y - a_nHeight * 0.5;
					break;
				case SeeTextJustification.BottomLeft:
				case SeeTextJustification.BottomCenter:
				case SeeTextJustification.BottomRight:
					position.y = position.y - a_nHeight;
					break;
			}
			return position;
		}

		/// <summary>
		/// 根据对齐方式偏移插入点
		/// </summary>
		internal static WPt GetPositionBySize(WPt a_wPt, double a_nWidth, double a_nHeight, SeeTextJustification a_justification)
		{
			WPt position = a_wPt;
			// The point is moved by the width and height the justification implies. Center cases
			// subtract half the width and Right cases the full width. Middle and Bottom cases
			// subtract half or all of the height. TopLeft matches no case and returns the point
			// unchanged. Example: (0, 0), width 6, height 4, BottomCenter gives (-3, -4).
			switch (a_justification)
			{
				case SeeTextJustification.TopCenter:
					position.x = position.x - a_nWidth * 0.5;
					break;
				case SeeTextJustification.TopRight:
					position.x = position.x - a_nWidth;
					break;
				case SeeTextJustification.MiddleLeft:
					position.y = position.y - a_nHeight * 0.5;
					break;
				case SeeTextJustification.MiddleCenter:
					position.y = position.y - a_nHeight * 0.5;
					position.x = position.x - a_nWidth * 0.5;
					break;
				case SeeTextJustification.MiddleRight:
					position.y = position.y - a_nHeight * 0.5;
					position.x = position.x - a_nWidth;
					break;
				case SeeTextJustification.BottomLeft:
					position.y = position.y - a_nHeight;
					break;
				case SeeTextJustification.BottomCenter:
					position.y = position.y - a_nHeight;
					position.x = position.x - a_nWidth * 0.5;
					break;
				case SeeTextJustification.BottomRight:
					position.y = position.y - a_nHeight;
					position.x = position.x - a_nWidth;
					break;
			}
			return position;
		}

		internal static void HandleAssemblyAndSortForEquipments(CCAD3DCabinetDoc doc, PelvaVel.SeeDbEquipment a_equipment, Dictionary<string, int> a_dicAssemblySortIndex)
		{
			// Equipment outside an assembly, or with SortIndex 0, is left untouched and does not
			// advance any counter.
			if (!string.IsNullOrWhiteSpace(a_equipment.AssemblyId) && a_equipment.SortIndex != 0)
			{
				//属于组装件,给SortIndex重新编码
				int assemblySortIndex = 0;
				// The dictionary holds the next index to hand out for each assembly id. An id not
				// seen yet starts at 1, so equipment processed in order within one assembly get 1,
				// 2, 3 and so on.
				if (!a_dicAssemblySortIndex.TryGetValue(a_equipment.AssemblyId, out assemblySortIndex))
				{
					assemblySortIndex = 1;
				}
				a_equipment.SortIndex = assemblySortIndex;

				// The incremented counter is stored back, so the caller must pass the same
				// dictionary for every equipment in one numbering run; a new dictionary restarts
				// every assembly at 1.
				assemblySortIndex++;
				a_dicAssemblySortIndex[a_equipment.AssemblyId] = assemblySortIndex;
			}
		}
	}
}
