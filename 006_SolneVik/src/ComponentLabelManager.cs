/*
 * Builds text labels for the components visible in a print viewport and draws them with GDI+.
 * GenerateLabels projects each component's graphics bounds onto the viewport plane and keeps the
 * components that overlap the viewport. Each kept component becomes a See2DText, anchored by
 * GetStartPlacePosition and filled with lines from the GetLabelTexts overloads; members of an
 * assembly that asks for one shared label are merged per assembly and labelled once. PrintLabels
 * takes that list, converts positions to page units with a mirrored Y axis, remaps justification
 * for the angle and stacks multi-line text. It can fill a background quad from
 * GenerateBackFillingPoints before DrawLabel writes each line.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using devDept.Eyeshot.Entities;
using devDept.Geometry;

using PelvaVel;

namespace SolneVik
{
    /// <summary>
    /// 组件标注管理器
    /// </summary>
    public class ComponentLabelManager
    {
        /// <summary>
        /// Paper read by GenerateLabels: its component manager when no filter list is given, its
        /// Blocks for bounding boxes, and its EquipmentList with the assembly table.
        /// </summary>
        private SeeBasePaper seePaper;

        /// <summary>
        /// 创建组件标注管理器的新实例
        /// </summary>
        /// <param name="_paper">纸张</param>
        public ComponentLabelManager(SeeBasePaper _paper)
        {
            // Stored as given; GenerateLabels reads it for blocks and equipment on every component
            // it examines, so it has to be set before labels are generated.
            seePaper = _paper;
        }

        /// <summary>
        /// 生成标注
        /// </summary>
        /// <param name="_printView">打印视口</param>
        /// <param name="_filterComponents">过滤的组件</param>
        /// <returns>标注集合</returns>
        public List<See2DText> GenerateLabels(SeePrintView _printView, List<Entity> _filterComponents)
        {
            // Labelling is off when the settings disable it or the label height is exactly zero;
            // callers then get null rather than an empty list, as they do for an empty format or
            // when there are no components.
            if (!_printView.Settings.GenerateLabels || _printView.Settings.LabelHeight == 0.0)
            {
                return null;
            }
            if (string.IsNullOrEmpty(_printView.Settings.LabelFormat))
            {
                return null;
            }

            List<Entity> lstComponent = null;
            // A non-null filter list is used as is, even when empty, in which case the method
            // returns null just below; only a null filter falls back to every component on the
            // paper.
            if (_filterComponents != null)
            {
                lstComponent = _filterComponents;
            }
            else
            {
                lstComponent = seePaper.ComponentManager.GetAllComponents(false, true);
            }
            if (lstComponent == null || lstComponent.Count == 0)
            {
                return null;
            }

            //检测是否相交用的视口边界框
            Plane pl = new Plane
                (
                _printView.BottomLeftCorner.Clone() as Point3D, 
                _printView.BottomRightCorner.Clone() as Point3D, 
                _printView.TopLeftCorner.Clone() as Point3D
                );
            // Projecting the four viewport corners into the plane built from three of them gives
            // the viewport as a 2D polygon (bottom-left, bottom-right, top-right, top-left) in
            // that plane's coordinates; every component outline and anchor point below is
            // expressed in the same coordinates.
            Point2D ptTransformBottomLeft = pl.Project(_printView.BottomLeftCorner);
            Point2D ptTransformBottomRight = pl.Project(_printView.BottomRightCorner);
            Point2D ptTransformTopRight = pl.Project(_printView.TopRightCorner);
            Point2D ptTransformTopLeft = pl.Project(_printView.TopLeftCorner);
            List<Point2D> lstBounds = new List<Point2D>();
            lstBounds.Add(ptTransformBottomLeft);
            lstBounds.Add(ptTransformBottomRight);
            lstBounds.Add(ptTransformTopRight);
            lstBounds.Add(ptTransformTopLeft);

            // lstTexts stays null until the first label is created, so a viewport with nothing to
            // label returns null, not an empty list.
            List<See2DText> lstTexts = null;
            See2DText item = null;
            Entity aEntity = null;
            Point3D ptMin = null;
            Point3D ptMax = null;
            // One corner list is reused for every component: GetMinMaxGraphicsBox fills it, and
            // every path through the loop that reaches the bounds step clears it before the next
            // component.
            List<Point3D> lstBoundCorners = new List<Point3D>();
            List<Point2D> lstBoundPolygon = null;
            List<string> lstTextValues = null;
            Point2D ptPosition = null;
            ComponentData aComponentData = null;
            SeeDbAssembly dbAssembly = null;
            SeeDbEquipment tempDBEquipment1 = null;
            SeeDbEquipment tempDBEquipment2 = null;
            // Per-assembly accumulators for shared labels, keyed by AssemblyId: the merged
            // projected outline of the members seen so far, and the member chosen to represent the
            // assembly. Both are created together on first use and stay null when no shared-label
            // assembly appears.
            Dictionary<string, List<Point2D>> dicProjectedBoundPolygons = null;
            Dictionary<string, SeeDbEquipment> dicCurrentComponents = null;
            List<Point2D> lstCurrentPolygons = null;
            string strComponentType = "";

            for (int i = 0; i < lstComponent.Count; i++)
            {
                aEntity = lstComponent[i];
                aComponentData = SeeBaseUtility.GetComponentData(aEntity);
                if (aComponentData == null)
                {
                    continue;
                }
                // The component type attribute is matched against the exclusion list in the
                // settings; a component of an excluded type gets no label at all, not even through
                // its assembly.
                strComponentType = SeeBaseUtility.GetAttributeValue(aEntity, "$ComponentType");
                if (_printView.Settings.ExcludeComponentTypes.Contains(strComponentType))
                {
                    continue;
                }

                //计算包围盒
                SeeBaseMathUtility.GetMinMaxGraphicsBox(aEntity, seePaper.Blocks, false, true, typeof(ConnectionPresentationData),
                    out ptMin, out ptMax, lstBoundCorners);
                //计算投影多边形
                lstBoundPolygon = SeeBaseMathUtility.GetProjectedBoundPolygon(lstBoundCorners, pl);
                // A component whose bounds project to nothing is skipped; the corner list is
                // cleared here because the loop reuses it.
                if (lstBoundPolygon == null || lstBoundPolygon.Count == 0)
                {
                    lstBoundCorners.Clear();
                    continue;
                }

                //判断是否相交
                if (SeeBaseMathUtility.IsPolygonsIntersecting(lstBounds, lstBoundPolygon) == false)
                {
                    // Components whose projected outline does not overlap the viewport polygon are
                    // dropped, and both working lists are emptied so the next iteration starts
                    // clean.
                    lstBoundPolygon.Clear();
                    lstBoundCorners.Clear();
                    continue;
                }

                // 获取当前组件的装备信息
                tempDBEquipment1 = seePaper.EquipmentList.FindEquipment(aComponentData.Id);
                // Only equipment with a non-empty AssemblyId can take part in a shared label;
                // everything else falls through to an individual label.
                if(tempDBEquipment1 != null && string.IsNullOrEmpty(tempDBEquipment1.AssemblyId) == false)
                {
                    // The out variable is overwritten on every lookup, so an assembly found for an
                    // earlier component cannot carry over; a miss leaves no assembly and the
                    // component gets its own label.
                    seePaper.EquipmentList.SeeAssemblyList.TryGetValue(tempDBEquipment1.AssemblyId, out dbAssembly);
                    // 如果套件使用统一的标签
                    if(dbAssembly != null && dbAssembly.UseLabelOnPrint == true)
                    {
                        if(dicProjectedBoundPolygons == null)
                        {
                            dicProjectedBoundPolygons = new Dictionary<string, List<Point2D>>();
                        }
                        if(dicCurrentComponents == null)
                        {
                            dicCurrentComponents = new Dictionary<string, SeeDbEquipment>();
                        }

                        // The first member's outline list is stored in the dictionary itself, so
                        // it is not cleared on this path; later members append their points to it,
                        // and the merged list is handed to CalculateOuterBoundPolygon.
                        dicProjectedBoundPolygons.TryGetValue(tempDBEquipment1.AssemblyId, out lstCurrentPolygons);
                        if(lstCurrentPolygons != null)
                        {
                            lstCurrentPolygons.AddRange(lstBoundPolygon);
                            SeeBaseMathUtility.CalculateOuterBoundPolygon(lstCurrentPolygons);
                        }
                        else
                        {
                            dicProjectedBoundPolygons[tempDBEquipment1.AssemblyId] = lstBoundPolygon;
                        }

                        // The representative is the member with the smallest SortIndex; on a tie
                        // the one met first stays. Example: members with SortIndex 3, 1, 1 in that
                        // order leave the second one. Its Id becomes the assembly label's Tag.
                        dicCurrentComponents.TryGetValue(tempDBEquipment1.AssemblyId, out tempDBEquipment2);
                        if (tempDBEquipment2 == null)
                        {
                            dicCurrentComponents[tempDBEquipment1.AssemblyId] = tempDBEquipment1;
                        }
                        else
                        {
                            if(tempDBEquipment2.SortIndex > tempDBEquipment1.SortIndex)
                            {
                                dicCurrentComponents[tempDBEquipment1.AssemblyId] = tempDBEquipment1;
                            }
                        }

                        // Assembly members get no label of their own in this pass; only the corner
                        // list is reset, because the projected outline now lives in the
                        // dictionary.
                        lstBoundCorners.Clear();
                        continue;
                    }
                }

                //获取摆放位置
                ptPosition = this.GetStartPlacePosition(lstBoundPolygon, _printView.Settings.LabelJustification, _printView.Settings.LabelLineSpaceDistance);

                //判断一下点是否在视口的多边形内，如果不在，则抛弃该标注
                if (SeeBaseMathUtility.PointInPolygon(ptPosition, lstBounds) == false)
                {
                    // Only the anchor point decides here; the text extent is not checked, so a
                    // kept label can still reach past the viewport border.
                    lstBoundPolygon.Clear();
                    lstBoundCorners.Clear();
                    continue;
                }

                //获取标注文字列表
                lstTextValues = this.GetLabelTexts(_printView.Settings.LabelFormat, aEntity, _printView.Settings.OneLineTextLabel);
                // GetLabelTexts returns an empty list when no format token matches or, in one-line
                // mode, when the joined text is empty; such components get no label.
                if (lstTextValues == null || lstTextValues.Count == 0)
                {
                    lstBoundPolygon.Clear();
                    lstBoundCorners.Clear();
                    continue;
                }

                if (lstTexts == null)
                {
                    lstTexts = new List<See2DText>();
                }

                // Each label copies the viewport's label settings, and the angle is stored in
                // radians. The justification is cast from the settings enum to
                // SeeTextJustification, so the two enums must keep matching numeric values.
                item = new See2DText(ptPosition.X, ptPosition.Y, _printView.Settings.LabelHeight,
                    lstTextValues,
                    Utility.DegToRad(_printView.Settings.LabelAngle),
                    _printView.Settings.LabelFontStyle,
                    _printView.Settings.LabelFontName,
                    (SeeTextJustification)_printView.Settings.LabelJustification,
                    _printView.Settings.LabelLineSpaceDistance,
                    0.25f, _printView.Settings.LabelColor, _printView.Settings.UseBackgroundFilling,
                    _printView.Settings.BackgroundColor, _printView.Settings.MergeBackground);
                // The Tag carries the component data Id as text.
                item.Tag = aComponentData.Id.ToString();
                lstTexts.Add(item);

                lstBoundPolygon.Clear();
                lstBoundCorners.Clear();
            }

            // Second pass: one label per shared-label assembly, anchored on the merged outline of
            // its members in the viewport and worded from the representative member.
            if (dicProjectedBoundPolygons != null && dicProjectedBoundPolygons.Count > 0)
            {
                foreach (string strAssemblyNo in dicProjectedBoundPolygons.Keys)
                {
                    lstBoundPolygon = dicProjectedBoundPolygons[strAssemblyNo];
                    // Both dictionaries receive each AssemblyId in the same branch, so these
                    // indexers find the key; the assembly itself is read again from the paper's
                    // table by that id.
                    tempDBEquipment2 = dicCurrentComponents[strAssemblyNo];
                    dbAssembly = seePaper.EquipmentList.SeeAssemblyList[strAssemblyNo];

                    //获取摆放位置
                    ptPosition = this.GetStartPlacePosition(lstBoundPolygon, _printView.Settings.LabelJustification, _printView.Settings.LabelLineSpaceDistance);

                    //判断一下点是否在视口的多边形内，如果不在，则抛弃该标注
                    if (SeeBaseMathUtility.PointInPolygon(ptPosition, lstBounds) == false)
                    {
                        // As in the first pass, only the anchor decides. Clearing empties the
                        // dictionary's entry, which is not read again.
                        lstBoundPolygon.Clear();
                        continue;
                    }

                    //获取标注文字列表
                    lstTextValues = this.GetLabelTexts(
                        _printView.Settings.LabelFormat, dbAssembly, tempDBEquipment2,
                        _printView.Settings.OneLineTextLabel);
                    // This overload fills the assembly's label templates with the representative's
                    // Function, Location, Product and Description.
                    if (lstTextValues == null || lstTextValues.Count == 0)
                    {
                        lstBoundPolygon.Clear();
                        continue;
                    }

                    if (lstTexts == null)
                    {
                        lstTexts = new List<See2DText>();
                    }

                    item = new See2DText(ptPosition.X, ptPosition.Y, _printView.Settings.LabelHeight,
                        lstTextValues,
                        Utility.DegToRad(_printView.Settings.LabelAngle),
                        _printView.Settings.LabelFontStyle,
                        _printView.Settings.LabelFontName,
                        (SeeTextJustification)_printView.Settings.LabelJustification,
                        _printView.Settings.LabelLineSpaceDistance,
                        0.25f, _printView.Settings.LabelColor, _printView.Settings.UseBackgroundFilling,
                        _printView.Settings.BackgroundColor, _printView.Settings.MergeBackground);
                    // Tagged with the representative equipment's Id, not with the assembly id.
                    item.Tag = tempDBEquipment2.Id.ToString();
                    lstTexts.Add(item);

                    lstBoundPolygon.Clear();
                }
            }

            // Null when no label survived. Otherwise individual labels come first, in component
            // order, followed by the assembly labels in the dictionary's enumeration order.
            return lstTexts;
        }

        /// <summary>
        /// 打印标注
        /// </summary>
        /// <param name="_labelsList">标注集合</param>
        /// <param name="_coeffUnit">比例因子</param>
        /// <param name="_scaleFactor">缩放系数</param>
        /// <param name="_startX">起始X</param>
        /// <param name="_startY">起始Y</param>
        /// <param name="_height">纸张高度</param>
        /// <param name="_graphics">图形</param>
        public void PrintLabels(List<See2DText> _labelsList, double _coeffUnit, double _scaleFactor, 
            float _startX, float _startY, float _height, Graphics _graphics)
        {
            // Null or empty input draws nothing.
            if (_labelsList == null || _labelsList.Count == 0)
            {
                return;
            }

            See2DText item = null;
            Point2D tempPosition = new Point2D();
            // Scratch state reused across labels: lstTextsBounds is filled per label and cleared
            // at the end of each iteration, and lstBackFillPts is cleared after every fill, so
            // GenerateBackFillingPoints always starts a fresh quad.
            List<SizeF> lstTextsBounds = new List<SizeF>();
            SizeF tempBoundsSize;
            bool bIsRotate90 = false;
            double dAngle = 0.0;
            string strText = "";

            List<Point2D> lstBackFillPts = null;
            SeeTextJustification justification = SeeTextJustification.MiddleCenter;
            double dx = 0.0;
            double dy = 0.0;
            double dDistance = 0.0;
            int loop = 0;

            // A zero scale factor is treated as 1, so the divisions below never divide by zero;
            // any other value, negative included, is used as is.
            if (_scaleFactor == 0)
            {
                _scaleFactor = 1;
            }

            for (int i = 0; i < _labelsList.Count; i++)
            {
                item = _labelsList[i];
                if(item.Values == null || item.Values.Count == 0)
                {
                    continue;
                }

                // The brushes and the font are created per label and disposed at the end of its
                // iteration.
                Brush brushFontColor = new SolidBrush(((See2DVector)item).Color);
                Brush brushBackColor = new SolidBrush(item.BackColor);
                // Height and line spacing are converted to page units by multiplying by
                // _coeffUnit, then divided by the scale factor. Example: height 2.5, coefficient 4
                // and scale 2 give a font of 5, and the spacing is scaled the same way.
                double dFontHeight = item.Height * _coeffUnit;
                dDistance = item.LineSpaceDistance * _coeffUnit;
                if (_scaleFactor != 1)
                {
                    dDistance /= _scaleFactor;
                    dFontHeight /= _scaleFactor;
                }
                Font fontLabel = new Font(item.FontName, (float) dFontHeight, item.FontStyle);
                // The anchor is multiplied by the coefficient but not divided by the scale factor.
                // X is offset by _startX; Y is mirrored against _height before _startY is added,
                // turning upward drawing Y into downward GDI+ Y. Example: Y 10, coefficient 2,
                // height 100 and start 5 give 100 - 20 + 5 = 85.
                tempPosition.X = item.PositionX * _coeffUnit;
                tempPosition.Y = item.PositionY * _coeffUnit;
                tempPosition.X += _startX;
                tempPosition.Y = _height - tempPosition.Y;
                tempPosition.Y += _startY;
                bIsRotate90 = false;
                // The angle is converted to degrees and reduced modulo 360. The C# remainder keeps
                // the sign, so -90 stays -90 rather than becoming 270.
                dAngle = Utility.RadToDeg(item.Angle) % 360;
                // The justification is remapped for the angle before any background or text is
                // positioned from it.
                justification = GetLabelJustification(item.Justification, dAngle);

                for (int j = 0; j < item.Values.Count; j++)
                {
                    // Each line is measured with the same font and string format that DrawLabel
                    // uses, so stacking offsets and background boxes match the drawn text; index j
                    // of lstTextsBounds matches index j of Values.
                    CalculateTextBounds(fontLabel, item.Values[j], _graphics, out tempBoundsSize);
                    lstTextsBounds.Add(tempBoundsSize);
                }

                // A single line keeps the anchor as its start. With several lines the start is
                // moved back so that the block, laid out line by line at increasing X or Y, sits
                // where the justification puts it.
                if (item.Values.Count > 1)
                {
                    // At 90 or 270 degrees the lines stack along X instead of Y, so the centring
                    // is done on X, and bIsRotate90 makes the later loops advance X.
                    if (SeeCoreMathUtility.EqualsRound(dAngle, 90, 1e-6) == true ||
                        SeeCoreMathUtility.EqualsRound(dAngle, 270, 1e-6) == true)
                    {
                        // loop is half the line count rounded down. Example with three lines of
                        // equal height h and spacing d: the start moves by d + h, which puts the
                        // middle line's centre on the anchor.
                        loop = item.Values.Count / 2;
                        tempPosition.X = (tempPosition.X - ((item.Values.Count - 1) * (dDistance / 2)));
                        // With four equal lines the shift is 1.5 spacings plus 1.5 heights, which
                        // places the first and last line positions symmetrically about the anchor;
                        // with unequal heights only the lines from the middle index up are
                        // counted.
                        for (int j = item.Values.Count - 1; j >= loop && loop >= 0; j--)
                        {
                            if (j == item.Values.Count - 1 || (j == loop && item.Values.Count % 2 == 1))
                            {
                                tempPosition.X = (tempPosition.X - (lstTextsBounds[j].Height / 2));
                            }
                            else
                            {
                                tempPosition.X = (tempPosition.X - (lstTextsBounds[j].Height));
                            }
                        }
                        bIsRotate90 = true;
                    }
                    else if(item.Justification == SeeTextJustification.TopCenter)
                    {
                        // For TopCenter the start moves back by every gap and by every line height
                        // except the last, so the last line's position lands on the anchor and
                        // earlier lines sit at smaller Y. Example: three lines of height 10 with
                        // spacing 2 shift the start by 4 + 20 = 24.
                        tempPosition.Y = tempPosition.Y - ((item.Values.Count - 1) * dDistance);
                        for (int j = item.Values.Count - 2; j >= 0; j--)
                        {
                            tempPosition.Y = (tempPosition.Y - (lstTextsBounds[j].Height));
                        }
                    }
                    else if(item.Justification == SeeTextJustification.MiddleCenter)
                    {
                        // This is the same centring as the rotated case, applied on Y. Example
                        // with two lines of height h: the start moves by (h + d)/2, which places the
                        // anchor in the middle of the gap between them.
                        loop = item.Values.Count / 2;
                        tempPosition.Y = (tempPosition.Y - ((item.Values.Count - 1) * (dDistance / 2)));
                        for (int j = item.Values.Count - 1; j >= loop && loop >= 0; j--)
                        {
                            if (j == item.Values.Count - 1 || (j == loop && item.Values.Count % 2 == 1))
                            {
                                tempPosition.Y = (tempPosition.Y - (lstTextsBounds[j].Height / 2));
                            }
                            else
                            {
                                tempPosition.Y = (tempPosition.Y - (lstTextsBounds[j].Height));
                            }
                        }
                    }
                }

                // Any other justification, BottomCenter included, leaves the first line on the
                // anchor and the rest at larger Y. dx and dy keep the start so the text loop can
                // restart from it after the merged background pass has advanced tempPosition.
                dx = tempPosition.X;
                dy = tempPosition.Y;
                // Merged background: all non-empty lines are folded into one quad, advancing the
                // position exactly as the text loop will, and the quad is filled once before any
                // text is drawn, so the text lands on top.
                if (item.UseBackgroundFilling && item.MergeBackground)
                {
                    for (int j = 0; j < item.Values.Count; j++)
                    {
                        strText = item.Values[j];
                        tempBoundsSize = lstTextsBounds[j];
                        if(!string.IsNullOrEmpty(strText))
                        {
                            if(lstBackFillPts == null)
                            {
                                lstBackFillPts = new List<Point2D>();
                            }
                            GenerateBackFillingPoints(tempPosition, tempBoundsSize, justification, dAngle,
                                lstBackFillPts);
                        }

                        // Empty lines add no area but still advance the position, which keeps the
                        // background in step with the text.
                        if (bIsRotate90 == true)
                        {
                            tempPosition.X = tempPosition.X + tempBoundsSize.Height + dDistance;
                        }
                        else
                        {
                            tempPosition.Y = tempPosition.Y + tempBoundsSize.Height + dDistance;
                        }
                    }

                    if(lstBackFillPts != null && lstBackFillPts.Count > 0)
                    {
                        // Page coordinates are narrowed to float for FillPolygon.
                        PointF[] points = new PointF[lstBackFillPts.Count];
                        for (int j = 0; j < lstBackFillPts.Count; j++)
                        {
                            points[j].X = (float)lstBackFillPts[j].X;
                            points[j].Y = (float)lstBackFillPts[j].Y;
                        }
                        _graphics.FillPolygon(brushBackColor, points);
                        lstBackFillPts.Clear();
                    }
                }

                tempPosition.X = dx;
                tempPosition.Y = dy;
                for (int j = 0; j < item.Values.Count; j++)
                {
                    strText = item.Values[j];
                    tempBoundsSize = lstTextsBounds[j];
                    // Separate backgrounds: each non-empty line gets its own quad, filled just
                    // before its text. The points list is empty on entry, so
                    // GenerateBackFillingPoints starts a new quad instead of merging.
                    if(item.UseBackgroundFilling && item.MergeBackground == false && string.IsNullOrEmpty(strText) == false)
                    {
                        if (lstBackFillPts == null)
                        {
                            lstBackFillPts = new List<Point2D>();
                        }
                        GenerateBackFillingPoints(tempPosition, tempBoundsSize, justification, dAngle, 
                            lstBackFillPts);

                        PointF[] points = new PointF[lstBackFillPts.Count];
                        for (int l = 0; l < lstBackFillPts.Count; l++)
                        {
                            points[l].X = (float)lstBackFillPts[l].X;
                            points[l].Y = (float)lstBackFillPts[l].Y;
                        }
                        _graphics.FillPolygon(brushBackColor, points);
                        lstBackFillPts.Clear();
                    }

                    // Empty strings are still measured and drawn; they only skip the background.
                    DrawLabel(strText, fontLabel, brushFontColor, tempBoundsSize, tempPosition, dAngle, justification,
                        _graphics);

                    // The next line starts after this line's measured height plus the scaled
                    // spacing, along X for 90 and 270 degree labels and along Y otherwise.
                    if (bIsRotate90 == true)
                    {
                        tempPosition.X = tempPosition.X + tempBoundsSize.Height + dDistance;
                    }
                    else
                    {
                        tempPosition.Y = tempPosition.Y + tempBoundsSize.Height + dDistance;
                    }
                }

                fontLabel.Dispose();
                brushFontColor.Dispose();
                brushBackColor.Dispose();
                // The bounds belong to this label only; clearing them keeps the indices aligned
                // for the next one.
                lstTextsBounds.Clear();
            }
        }

        /// <summary>
        /// 获取摆放起点位置
        /// </summary>
        /// <param name="_boundPolygon">投影多边形</param>
        /// <param name="_justification">文字对齐</param>
        /// <param name="_lineSpaceDistance">行间距</param>
        /// <returns>摆放起点位置</returns>
        private Point2D GetStartPlacePosition(List<Point2D> _boundPolygon, Text.alignmentType _justification,
            double _lineSpaceDistance)
        {
            // A null or empty outline gives a null anchor.
            if (_boundPolygon == null || _boundPolygon.Count == 0)
            {
                return null;
            }

            double minX = 0.0;
            double maxX = 0.0;
            double minY = 0.0;
            double maxY = 0.0;

            minX = _boundPolygon[0].X;
            minY = _boundPolygon[0].Y;
            maxX = minX;
            maxY = minY;

            // One scan finds the minimum and maximum X and Y, starting from the first point.
            for (int i = 1; i < _boundPolygon.Count; i++)
            {
                if (_boundPolygon[i].X < minX)
                {
                    minX = _boundPolygon[i].X;
                }
                if (_boundPolygon[i].Y < minY)
                {
                    minY = _boundPolygon[i].Y;
                }
                if (_boundPolygon[i].X > maxX)
                {
                    maxX = _boundPolygon[i].X;
                }
                if (_boundPolygon[i].Y > maxY)
                {
                    maxY = _boundPolygon[i].Y;
                }
            }

            // X is the middle of the outline's extent, and Y depends on the justification.
            // Example: X from 0 to 10, Y from 0 to 4 and spacing 1 give (5, 5) for BottomCenter,
            // (5, -1) for TopCenter and (5, 2) otherwise.
            Point2D ptStart = new Point2D(0, 0);
            ptStart.X = (minX + maxX) / 2;
            // BottomCenter puts the anchor one line spacing beyond the largest Y, and TopCenter
            // one spacing before the smallest Y, so the anchor lies outside the outline's extent
            // by that distance.
            if (_justification == Text.alignmentType.BottomCenter)
            {
                ptStart.Y = maxY + _lineSpaceDistance;
            }
            else if (_justification == Text.alignmentType.TopCenter)
            {
                ptStart.Y = minY - _lineSpaceDistance;
            }
            else
            {
                ptStart.Y = (minY + maxY) / 2;
            }
            return ptStart;
        }

        /// <summary>
        /// 获取文字的对齐
        /// </summary>
        /// <param name="_originalJustification">原始对齐</param>
        /// <param name="_angle">角度</param>
        /// <returns>文字对齐</returns>
        private SeeTextJustification GetLabelJustification(SeeTextJustification _originalJustification,
            double _angle)
        {
            // The result stays MiddleCenter for a MiddleCenter input, for any input other than
            // TopCenter or BottomCenter, and for an angle such as a negative remainder that
            // matches none of the branches below.
            SeeTextJustification labelJustification = SeeTextJustification.MiddleCenter;

            if (_originalJustification == SeeTextJustification.MiddleCenter)
            {
                return labelJustification;
            }

            if (!SeeCoreMathUtility.EqualsRound(_angle, 0, 1e-6) &&
                !SeeCoreMathUtility.EqualsRound(_angle, 360, 1e-6))
            {
                // These values feed GetTextPosition, which places the unrotated text box before
                // DrawLabel rotates it. At 90 degrees TopCenter becomes MiddleLeft and
                // BottomCenter becomes MiddleRight; 270 does the reverse and 180 keeps the input.
                if (SeeCoreMathUtility.EqualsRound(_angle, 90, 1e-6))
                {
                    if (_originalJustification == SeeTextJustification.TopCenter)
                    {
                        labelJustification = SeeTextJustification.MiddleLeft;
                    }
                    else if (_originalJustification == SeeTextJustification.BottomCenter)
                    {
                        labelJustification = SeeTextJustification.MiddleRight;
                    }
                }
                else if (SeeCoreMathUtility.EqualsRound(_angle, 180, 1e-6))
                {
                    if (_originalJustification == SeeTextJustification.TopCenter)
                    {
                        labelJustification = SeeTextJustification.TopCenter;
                    }
                    else if (_originalJustification == SeeTextJustification.BottomCenter)
                    {
                        labelJustification = SeeTextJustification.BottomCenter;
                    }
                }
                else if (SeeCoreMathUtility.EqualsRound(_angle, 270, 1e-6))
                {
                    if (_originalJustification == SeeTextJustification.TopCenter)
                    {
                        labelJustification = SeeTextJustification.MiddleRight;
                    }
                    else if (_originalJustification == SeeTextJustification.BottomCenter)
                    {
                        labelJustification = SeeTextJustification.MiddleLeft;
                    }
                }
                else if (_angle > 0 && _angle < 90)
                {
                    if (_originalJustification == SeeTextJustification.TopCenter)
                    {
                        labelJustification = SeeTextJustification.BottomLeft;
                    }
                    else if (_originalJustification == SeeTextJustification.BottomCenter)
                    {
                        labelJustification = SeeTextJustification.TopRight;
                    }
                }
                else if (_angle > 90 && _angle < 180)
                {
                    if (_originalJustification == SeeTextJustification.TopCenter)
                    {
                        labelJustification = SeeTextJustification.TopLeft;
                    }
                    else if (_originalJustification == SeeTextJustification.BottomCenter)
                    {
                        labelJustification = SeeTextJustification.BottomRight;
                    }
                }
                else if (_angle > 180 && _angle < 270)
                {
                    if (_originalJustification == SeeTextJustification.TopCenter)
                    {
                        labelJustification = SeeTextJustification.TopRight;
                    }
                    else if (_originalJustification == SeeTextJustification.BottomCenter)
                    {
                        labelJustification = SeeTextJustification.BottomLeft;
                    }
                }
                else if (_angle > 270 && _angle < 360)
                {
                    if (_originalJustification == SeeTextJustification.TopCenter)
                    {
                        labelJustification = SeeTextJustification.BottomRight;
                    }
                    else if (_originalJustification == SeeTextJustification.BottomCenter)
                    {
                        labelJustification = SeeTextJustification.TopLeft;
                    }
                }
            }
            else
            {
                // With no rotation, TopCenter and BottomCenter are swapped; PrintLabels applies
                // the result to positions whose Y has already been mirrored.
                if (_originalJustification == SeeTextJustification.TopCenter)
                {
                    labelJustification = SeeTextJustification.BottomCenter;
                }
                else if (_originalJustification == SeeTextJustification.BottomCenter)
                {
                    labelJustification = SeeTextJustification.TopCenter;
                }
            }
            return labelJustification;
        }

        /// <summary>
        /// 获取标注文字集合
        /// </summary>
        /// <param name="_labelFormat">标注格式</param>
        /// <param name="_component">组件</param>
        /// <param name="_oneLineText">是否一行显示所有文本</param>
        /// <returns>标注文字集合</returns>
        private List<string> GetLabelTexts(string _labelFormat, Entity _component, bool _oneLineText)
        {
            // Reads the four attributes from the entity and leaves the formatting to the shared
            // overload; all four are fetched even when the format uses only some of them.
            if (string.IsNullOrEmpty(_labelFormat))
            {
                return null;
            }
            string strFunction = SeeBaseUtility.GetAttributeValue(_component, "$Function");
            string strLocation = SeeBaseUtility.GetAttributeValue(_component, "$Location");
            string strProduct = SeeBaseUtility.GetAttributeValue(_component, "$Product");
            string strDescription = SeeBaseUtility.GetAttributeValue(_component, "$Description");
            return GetLabelTexts(_labelFormat, strFunction, strLocation, strProduct, strDescription, _oneLineText);
        }

        /// <summary>
        /// 获取标注文字集合
        /// </summary>
        /// <param name="_labelFormat">标注格式</param>
        /// <param name="_dbAssembly">套件数据</param>
        /// <param name="_dbEquipment">设备数据</param>
        /// <param name="_oneLineText">是否一行显示所有文本</param>
        /// <returns>标注文字集合</returns>
        private List<string> GetLabelTexts(string _labelFormat, SeeDbAssembly _dbAssembly, SeeDbEquipment _dbEquipment, bool _oneLineText)
        {
            if (string.IsNullOrEmpty(_labelFormat))
            {
                return null;
            }

            // Each of the four values comes from an assembly template in which $Function,
            // $Location, $Product and $Description are replaced by the representative's values, in
            // that order; an empty template yields an empty string. Example: "$Location-$Product"
            // with L1 and P2 gives "L1-P2".
            string strFunction = "";
            if(string.IsNullOrEmpty(_dbAssembly.FunctionLabelText) == false)
            {
                strFunction = _dbAssembly.FunctionLabelText;
                strFunction = strFunction.Replace("$Function", _dbEquipment.Function);
                strFunction = strFunction.Replace("$Location", _dbEquipment.Location);
                strFunction = strFunction.Replace("$Product", _dbEquipment.Product);
                strFunction = strFunction.Replace("$Description", _dbEquipment.ComponentDescription);
            }
            string strLocation = "";
            if (string.IsNullOrEmpty(_dbAssembly.LocationLabelText) == false)
            {
                strLocation = _dbAssembly.LocationLabelText;
                strLocation = strLocation.Replace("$Function", _dbEquipment.Function);
                strLocation = strLocation.Replace("$Location", _dbEquipment.Location);
                strLocation = strLocation.Replace("$Product", _dbEquipment.Product);
                strLocation = strLocation.Replace("$Description", _dbEquipment.ComponentDescription);
            }
            string strProduct = "";
            if (string.IsNullOrEmpty(_dbAssembly.ProductLabelText) == false)
            {
                strProduct = _dbAssembly.ProductLabelText;
                strProduct = strProduct.Replace("$Function", _dbEquipment.Function);
                strProduct = strProduct.Replace("$Location", _dbEquipment.Location);
                strProduct = strProduct.Replace("$Product", _dbEquipment.Product);
                strProduct = strProduct.Replace("$Description", _dbEquipment.ComponentDescription);
            }
            string strDescription = "";
            if (string.IsNullOrEmpty(_dbAssembly.DescriptionLabelText) == false)
            {
                strDescription = _dbAssembly.DescriptionLabelText;
                strDescription = strDescription.Replace("$Function", _dbEquipment.Function);
                strDescription = strDescription.Replace("$Location", _dbEquipment.Location);
                strDescription = strDescription.Replace("$Product", _dbEquipment.Product);
                strDescription = strDescription.Replace("$Description", _dbEquipment.ComponentDescription);
            }
            // The format then chooses which of the four filled templates appear, so assembly
            // labels use the same token list as individual labels.
            return GetLabelTexts(_labelFormat, strFunction, strLocation, strProduct, strDescription, 
                _oneLineText);
        }

        /// <summary>
        /// 获取标注文字集合
        /// </summary>
        /// <param name="_labelFormat">标注格式</param>
        /// <param name="_function">功能</param>
        /// <param name="_location">位置</param>
        /// <param name="_product">产品</param>
        /// <param name="_description">描述</param>
        /// <param name="_oneLineText">是否一行显示所有文本</param>
        /// <returns>标注文字集合</returns>
        private List<string> GetLabelTexts(string _labelFormat, 
            string _function, string _location, string _product, string _description, bool _oneLineText)
        {
            if (string.IsNullOrEmpty(_labelFormat))
            {
                return null;
            }

            List<string> lstTexts = null;
            // The format is a ';'-separated token list. Only the exact tokens $Function,
            // $Location, $Product and $Description are recognised; empty entries from doubled or
            // trailing separators are skipped, and any other token is ignored.
            string[] labelContent = _labelFormat.Split(new char[] { ';' });
            string strContent = "";
            string strOneLineText = "";
            // Split always returns at least one element, so this branch runs, and the method
            // returns an empty list rather than null when no token matches.
            if (labelContent != null && labelContent.Length != 0)
            {
                lstTexts = new List<string>();
                for (int i = 0; i < labelContent.Length; i++)
                {
                    strContent = labelContent[i];
                    if(string.IsNullOrEmpty(strContent))
                    {
                        continue;
                    }

                    // In multi-line mode each token adds its value as its own line, empty values
                    // included, and a repeated token repeats the line. Example:
                    // "$Function;$Location" with F1 and L2 gives [F1, L2]; one-line mode gives
                    // [F1L2], joined without a separator.
                    if (strContent == "$Function")
                    {
                        if(_oneLineText)
                        {
                            strOneLineText = strOneLineText + _function;
                        }
                        else
                        {
                            strOneLineText = _function;
                            lstTexts.Add(strOneLineText);
                        }
                    }
                    else if (strContent == "$Location")
                    {
                        if (_oneLineText)
                        {
                            strOneLineText = strOneLineText + _location;
                        }
                        else
                        {
                            strOneLineText = _location;
                            lstTexts.Add(strOneLineText);
                        }
                    }
                    else if (strContent == "$Product")
                    {
                        if (_oneLineText)
                        {
                            strOneLineText = strOneLineText + _product;
                        }
                        else
                        {
                            strOneLineText = _product;
                            lstTexts.Add(strOneLineText);
                        }
                    }
                    else if (strContent == "$Description")
                    {
                        if (_oneLineText)
                        {
                            strOneLineText = strOneLineText + _description;
                        }
                        else
                        {
                            strOneLineText = _description;
                            lstTexts.Add(strOneLineText);
                        }
                    }
                }
                // In one-line mode the joined text becomes the only line and is added only when
                // non-empty, so a label whose values are all empty yields an empty list.
                if(_oneLineText && string.IsNullOrEmpty(strOneLineText) == false)
                {
                    lstTexts.Add(strOneLineText);
                }
            }
            return lstTexts;
        }

        /// <summary>
        /// 生成文字覆盖包围盒点集
        /// </summary>
        /// <param name="_pt">插入点</param>
        /// <param name="_size">文字尺寸</param>
        /// <param name="_justification">对齐</param>
        /// <param name="_rotateAngle">旋转角度</param>
        /// <param name="_lstPoints">绘制点集</param>
        private void GenerateBackFillingPoints(Point2D _pt, SizeF _size, SeeTextJustification _justification,
            double _rotateAngle, List<Point2D> _lstPoints)
        {
            // The text box corners are the draw origin from GetTextPosition, the origin plus the
            // height, the origin plus width and height, and the origin plus the width, in GDI+
            // coordinates where Y grows downward.
            Point2D ptLeftBottom = this.GetTextPosition(_pt, _size, _justification);
            Point2D ptLeftTop = new Point2D(ptLeftBottom.X, ptLeftBottom.Y + _size.Height);
            Point2D ptRightTop = new Point2D(ptLeftBottom.X + _size.Width, ptLeftBottom.Y + _size.Height);
            Point2D ptRightBottom = new Point2D(ptLeftBottom.X + _size.Width, ptLeftBottom.Y);
            Point2D ptOriginLeftBottom = new Point2D(ptLeftBottom.X, ptLeftBottom.Y);

            // For rotated text the corners, including a copy of the origin, turn about the anchor
            // by the same negative angle that DrawLabel uses, so the box follows the drawn text.
            if (SeeCoreMathUtility.EqualsRound(_rotateAngle, 0, 1e-6) == false)
            {
                Rotation rotation = new Rotation(Utility.DegToRad(-_rotateAngle), Plane.XY.AxisZ, new Point3D(_pt.X, _pt.Y, 0));
                ptLeftTop.TransformBy(rotation);
                ptRightTop.TransformBy(rotation);
                ptRightBottom.TransformBy(rotation);
                ptOriginLeftBottom.TransformBy(rotation);
            }

            // An empty list means a new quad: the corners are stored as origin plus height, origin
            // plus width and height, origin plus width, then origin, and the method ends. Later
            // calls rely on this order.
            if (_lstPoints.Count == 0)
            {
                _lstPoints.Add(ptLeftTop);
                _lstPoints.Add(ptRightTop);
                _lstPoints.Add(ptRightBottom);
                _lstPoints.Add(ptOriginLeftBottom);
                return;
            }

            // Otherwise the existing quad is grown to cover this line. Its corners are projected
            // onto this box's two edges through the origin-plus-height corner, which is kept in
            // newLeftBottomPt, giving one interval along the width and one along the height.
            Point2D newLeftBottomPt = ptLeftTop.Clone() as Point2D;
            Segment2D baseHorLine = new Segment2D(ptLeftTop.X, ptLeftTop.Y, ptRightTop.X, ptRightTop.Y);
            Segment2D baseVerLine = new Segment2D(ptLeftTop.X, ptLeftTop.Y, ptOriginLeftBottom.X, ptOriginLeftBottom.Y);
            Point2D vLeft0 = _lstPoints[0].ProjectTo(baseHorLine);
            Point2D vRight0 = _lstPoints[1].ProjectTo(baseHorLine);
            Point2D vTop0 = _lstPoints[0].ProjectTo(baseVerLine);
            Point2D vBottom0 = _lstPoints[3].ProjectTo(baseVerLine);
            Vector2D horUnitVec = new Vector2D(ptLeftTop.Clone() as Point2D, ptRightTop.Clone() as Point2D);
            horUnitVec.Normalize();
            Vector2D verUnitVec = new Vector2D(ptLeftTop.Clone() as Point2D, ptOriginLeftBottom.Clone() as Point2D);
            verUnitVec.Normalize();
            // From here ptRightBottom serves as the start of the height interval, beginning at
            // that corner, and ptOriginLeftBottom as its end, while ptLeftTop and ptRightTop hold
            // the width interval.
            ptRightBottom.X = ptLeftTop.X;
            ptRightBottom.Y = ptLeftTop.Y;

            // A projection lying in the edge's own direction moves the far end only if it lies
            // beyond it; one in the opposite direction moves the near end back to it. The same
            // rule is applied to both width projections and then to both height projections.
            Vector2D targetVec0 = new Vector2D(ptLeftTop.Clone() as Point2D, vLeft0.Clone() as Point2D);
            targetVec0.Normalize();
            if (SeeCoreMathUtility.EqualsRound(targetVec0.X, horUnitVec.X, 1e-6) &&
                SeeCoreMathUtility.EqualsRound(targetVec0.Y, horUnitVec.Y, 1e-6))
            {
                if (ptLeftTop.DistanceTo(vLeft0) > ptLeftTop.DistanceTo(ptRightTop))
                {
                    ptRightTop.X = vLeft0.X;
                    ptRightTop.Y = vLeft0.Y;
                }
            }
            else
            {
                ptLeftTop.X = vLeft0.X;
                ptLeftTop.Y = vLeft0.Y;
            }

            Vector2D targetVec1 = new Vector2D(ptLeftTop.Clone() as Point2D, vRight0.Clone() as Point2D);
            targetVec1.Normalize();
            if (SeeCoreMathUtility.EqualsRound(targetVec1.X, horUnitVec.X, 1e-6) &&
                SeeCoreMathUtility.EqualsRound(targetVec1.Y, horUnitVec.Y, 1e-6))
            {
                if (ptLeftTop.DistanceTo(vRight0) > ptLeftTop.DistanceTo(ptRightTop))
                {
                    ptRightTop.X = vRight0.X;
                    ptRightTop.Y = vRight0.Y;
                }
            }
            else
            {
                ptLeftTop.X = vRight0.X;
                ptLeftTop.Y = vRight0.Y;
            }

            Vector2D targetVec00 = new Vector2D(ptRightBottom.Clone() as Point2D, vTop0.Clone() as Point2D);
            targetVec00.Normalize();
            if (SeeCoreMathUtility.EqualsRound(targetVec00.X, verUnitVec.X, 1e-6) &&
                SeeCoreMathUtility.EqualsRound(targetVec00.Y, verUnitVec.Y, 1e-6))
            {
                if (ptRightBottom.DistanceTo(vTop0) > ptRightBottom.DistanceTo(ptOriginLeftBottom))
                {
                    ptOriginLeftBottom.X = vTop0.X;
                    ptOriginLeftBottom.Y = vTop0.Y;
                }
            }
            else
            {
                ptRightBottom.X = vTop0.X;
                ptRightBottom.Y = vTop0.Y;
            }

            Vector2D targetVec01 = new Vector2D(ptRightBottom.Clone() as Point2D, vBottom0.Clone() as Point2D);
            targetVec01.Normalize();
            if (SeeCoreMathUtility.EqualsRound(targetVec01.X, verUnitVec.X, 1e-6) &&
                SeeCoreMathUtility.EqualsRound(targetVec01.Y, verUnitVec.Y, 1e-6))
            {
                if (ptRightBottom.DistanceTo(vBottom0) > ptRightBottom.DistanceTo(ptOriginLeftBottom))
                {
                    ptOriginLeftBottom.X = vBottom0.X;
                    ptOriginLeftBottom.Y = vBottom0.Y;
                }
            }
            else
            {
                ptRightBottom.X = vBottom0.X;
                ptRightBottom.Y = vBottom0.Y;
            }

            // Hei is how far the height interval reaches back past the reference corner, and Wid
            // how far it reaches forward; they become the two translations that carry the width
            // interval onto each end of the height interval.
            double curMinSquareHei = newLeftBottomPt.DistanceTo(ptRightBottom);
            double curMinSquareWid = newLeftBottomPt.DistanceTo(ptOriginLeftBottom);

            targetVec01 = new Vector2D(newLeftBottomPt.Clone() as Point2D, ptOriginLeftBottom.Clone() as Point2D);
            targetVec01.Normalize();
            targetVec01.Length = curMinSquareWid;

            Translation translationLeftTop = new Translation(new Vector3D(targetVec01.X, targetVec01.Y,
                0));
            Translation translationLeftBottom = null;

            // The backward translation is built only for a non-zero length, which avoids
            // normalising a zero vector when nothing extended backward.
            if (SeeCoreMathUtility.EqualsRound(curMinSquareHei, 0, 1e-6) == false)
            {
                verUnitVec = new Vector2D(newLeftBottomPt.Clone() as Point2D, ptRightBottom.Clone() as Point2D);
                verUnitVec.Normalize();
                verUnitVec.Length = curMinSquareHei;

                translationLeftBottom = new Translation(new Vector3D(verUnitVec.X,
                    verUnitVec.Y, 0));
            }

            // The width interval's ends, moved by the two translations, become the final corners
            // and are written back into the caller's points in the original corner order, so the
            // list keeps four points.
            ptRightBottom.X = ptRightTop.X;
            ptRightBottom.Y = ptRightTop.Y;
            ptOriginLeftBottom.X = ptLeftTop.X;
            ptOriginLeftBottom.Y = ptLeftTop.Y;

            ptRightBottom.TransformBy(translationLeftTop);
            ptOriginLeftBottom.TransformBy(translationLeftTop);
            if (translationLeftBottom != null)
            {
                ptLeftTop.TransformBy(translationLeftBottom);
                ptRightTop.TransformBy(translationLeftBottom);
            }

            // Example at angle 0, taking projections onto the edges' full lines: the first quad is
            // (0,10),(20,10),(20,0),(0,0), and a second line with origin (-5,12), width 30 and
            // height 10 gives corners (-5,22),(25,22),(25,12),(-5,12). The width stays -5 to 25
            // and the height grows from 22 to 0, giving (-5,22),(25,22),(25,0),(-5,0), which
            // covers both lines and the gap.
            _lstPoints[0].X = ptLeftTop.X;
            _lstPoints[0].Y = ptLeftTop.Y;
            _lstPoints[1].X = ptRightTop.X;
            _lstPoints[1].Y = ptRightTop.Y;
            _lstPoints[2].X = ptRightBottom.X;
            _lstPoints[2].Y = ptRightBottom.Y;
            _lstPoints[3].X = ptOriginLeftBottom.X;
            _lstPoints[3].Y = ptOriginLeftBottom.Y;
        }

        /// <summary>
        /// 计算文字边界
        /// </summary>
        /// <param name="_font">字体</param>
        /// <param name="_text">文字</param>
        /// <param name="graphics">图形</param>
        /// <param name="_size">文字范围</param>
        private void CalculateTextBounds(Font _font, string _text, Graphics graphics, out SizeF _size)
        {
            // GenericTypographic drops the padding GDI+ adds around measured text, and DrawLabel
            // draws with the same format, so the measured size matches what is drawn.
            _size = graphics.MeasureString(_text, _font, new PointF(0, 0), StringFormat.GenericTypographic);
        }

        /// <summary>
        /// 绘制标注
        /// </summary>
        /// <param name="_text">文字</param>
        /// <param name="_font">字体</param>
        /// <param name="_brush">画刷</param>
        /// <param name="_size">文字范围</param>
        /// <param name="_pt">插入点</param>
        /// <param name="_angle">角度</param>
        /// <param name="_justification">对齐</param>
        /// <param name="graphics">图形</param>
        private void DrawLabel(string _text, Font _font, Brush _brush, SizeF _size, Point2D _pt, double _angle, 
            SeeTextJustification _justification, Graphics graphics)
        {
            // Unrotated text is drawn at the justified origin. Rotated text is drawn at that
            // origin after rotating it about the anchor, with the graphics turned by the same
            // negative angle, so the text turns about the anchor rather than about its own corner.
            Point2D ptTemp = this.GetTextPosition(_pt, _size, _justification);
            float x = (float)ptTemp.X;
            float y = (float)ptTemp.Y;

            if (SeeCoreMathUtility.EqualsRound(_angle, 0, 1e-6) == false)
            {
                //旋转情况下，已经通过平移将文字在x/y轴的位置调整好了，所以还得回退一下
                Point2D ptTransform = ptTemp.Clone() as Point2D;
                Rotation tempRotate = new Rotation(Utility.DegToRad(-_angle), Plane.XY.AxisZ, 
                    new Point3D(_pt.X, _pt.Y, 0));
                ptTransform.TransformBy(tempRotate);

                // The current transform is saved and restored after drawing, so the translation
                // and rotation do not carry over to later labels or to other drawing on the same
                // Graphics.
                System.Drawing.Drawing2D.Matrix matrix = graphics.Transform;
                graphics.TranslateTransform((float)ptTransform.X, (float)ptTransform.Y);
                graphics.RotateTransform((float)-_angle);
                // After the transform, the rotated origin is at (0,0), so the string is drawn
                // there.
                graphics.DrawString(_text, _font, _brush, new PointF(0, 0), StringFormat.GenericTypographic);
                graphics.Transform = matrix;
            }
            else
            {
                graphics.DrawString(_text, _font, _brush, new PointF(x, y), StringFormat.GenericTypographic);
            }
        }

        /// <summary>
        /// 获取文字的插入位置
        /// </summary>
        /// <param name="_pt">插入点</param>
        /// <param name="size">文字范围</param>
        /// <param name="_justification">对齐方式</param>
        /// <returns>文字的插入位置</returns>
        private Point2D GetTextPosition(Point2D _pt, SizeF size, SeeTextJustification _justification)
        {
            // Converts an anchor into the top-left point DrawString expects: centre justifications
            // subtract half the width, right ones the full width, middle ones half the height and
            // bottom ones the full height, while TopLeft and unlisted values keep the anchor.
            // Example: anchor (100, 50), size 40 by 10, MiddleCenter gives (80, 45).
            Point2D ptInsert = new Point2D((float)_pt.X, (float)_pt.Y);
            switch (_justification)
            {
                case SeeTextJustification.MiddleLeft:
                    {
                        ptInsert.Y = ptInsert.Y - (size.Height / 2);
                    }
                    break;
                case SeeTextJustification.BottomLeft:
                    {
                        ptInsert.Y = ptInsert.Y - size.Height;
                    }
                    break;
                case SeeTextJustification.TopCenter:
                    {
                        ptInsert.X = ptInsert.X - (size.Width / 2);
                    }
                    break;
                case SeeTextJustification.MiddleCenter:
                    {
                        ptInsert.X = ptInsert.X - (size.Width / 2);
                        ptInsert.Y = ptInsert.Y - (size.Height / 2);
                    }
                    break;
                case SeeTextJustification.BottomCenter:
                    {
                        ptInsert.X = ptInsert.X - (size.Width / 2);
                        ptInsert.Y = ptInsert.Y - (size.Height);
                    }
                    break;
                case SeeTextJustification.TopRight:
                    {
                        ptInsert.X = ptInsert.X - (size.Width);
                    }
                    break;
                case SeeTextJustification.MiddleRight:
                    {
                        ptInsert.X = ptInsert.X - (size.Width);
                        ptInsert.Y = ptInsert.Y - (size.Height / 2);
                    }
                    break;
                case SeeTextJustification.BottomRight:
                    {
                        ptInsert.X = ptInsert.X - (size.Width);
                        ptInsert.Y = ptInsert.Y - (size.Height);
                    }
                    break;
            }
            return ptInsert;
        }
    }
}
