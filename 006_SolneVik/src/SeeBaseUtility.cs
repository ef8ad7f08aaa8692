/*
 * Static helpers that classify Eyeshot entities by the object attached in EntityData and by their
 * geometry type, read and write block attributes, derive direction lines from block definitions,
 * and copy drawing resources between collections. Each Is* predicate wraps a Get* accessor that
 * returns null when the entity, its geometry type or its EntityData does not match, so callers can
 * test first and then fetch. Attribute helpers work on the AttributeReference entries of a
 * BlockReference, and CreateDefaultComponentAttributes builds a component's attribute set through
 * CreateAttribute. Every member shown is static and no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot;
using devDept.Geometry;
using static devDept.Eyeshot.Entities.Text;

using PelvaVel;

namespace SolneVik {
    public class SeeBaseUtility : PelvaVel.SeeCoreUtility {

        /// <summary>
        /// True only for a BlockReference whose EntityData is a BlockData or a subclass of it,
        /// since the check goes through GetBlockData.
        /// </summary>
        public static bool IsEntityBlock(Entity entity) {
            BlockData blockData = GetBlockData(entity);
            if(blockData != null) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the one-argument overload, this requires the EntityData type to equal _customData
        /// exactly, so a subclass of the given type does not count. The entity must still be a
        /// BlockReference.
        /// </summary>
        public static bool IsEntityBlock(Entity _entity, Type _customData) {
            bool retBool = false;
            if(_entity != null && _entity is BlockReference && _entity.EntityData != null && _entity.EntityData.GetType() == _customData) {
                retBool = true;
            }
            return retBool;
        }

        public static bool IsEntityComponent(Entity entity) {
            ComponentData compData = GetComponentData(entity);
            if(compData != null) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Combines the BlockReference and ComponentData check with a case-insensitive match of the
        /// "$ComponentType" attribute, through GetComponentData(entity, componentType).
        /// </summary>
        public static bool IsEntityComponent(Entity entity, string componentType) {
            ComponentData compData = GetComponentData(entity, componentType);
            if(compData != null) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the "$ComponentType" attribute is compared, ignoring case; the EntityData is not
        /// checked. An entity without the attribute yields "" from GetAttributeValue, so it matches
        /// only an empty componentType.
        /// </summary>
        public static bool ComponentHasType(Entity entity, string componentType) {
            string compType = GetAttributeValue (entity, "$ComponentType");
            if(compType.Equals(componentType, StringComparison.OrdinalIgnoreCase)) {
                return true;
            }
            return false;
        }

        public static bool IsEntityConnection(Entity entity) {
            ConnectionPresentationData connectionData = GetConnectionData(entity);
            if(connectionData != null) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Direction data counts only on Line entities; see GetDirectionData.
        /// </summary>
        public static bool IsEntityDirection(Entity entity) {
            DirectionData directionData = GetDirectionData(entity);
            if(directionData != null) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Direction path data counts only on BlockReference entities, which GetDirection and
        /// GetDirectionEx then search for direction lines.
        /// </summary>
        public static bool IsEntityDirectionPath(Entity entity) {
            DirectionPresentationData directionData = GetDirectionPathData(entity);
            if (directionData != null) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Route path data counts only on Line entities; see GetRoutePathData.
        /// </summary>
        public static bool IsEntityRoutePath(Entity entity) {
            RoutePathData routePathData = GetRoutePathData(entity);
            if(routePathData != null) {
                return true;
            }
            return false;
        }

        public static bool IsEntityWire(Entity entity) {
            WireData wireData = GetWireData(entity);
            if(wireData != null) {
                return true;
            }
            return false;
        }

        public static bool IsEntityCable(Entity entity) {
            CableData cableData = GetCableData(entity);
            if(cableData != null) {
                return true;
            }
            return false;
        }

        public static bool IsEntityBranch(Entity entity) {
            BranchData branchData = GetBranchData(entity);
            if(branchData != null) {
                return true;
            }
            return false;
        }

        public static bool IsEntityPort(Entity entity) {
            PortData portData = GetPortData(entity);
            if(portData != null) {
                return true;
            }
            return false;
        }

        public static bool IsEntityProtectionDevice(Entity entity) {
            ProtectionDeviceData protectionDeviceData = GetProtectionDeviceData(entity);
            if(protectionDeviceData != null) {
                return true;
            }
            return false;
        }

        public static bool IsEntityUniqueIdentified(Entity entity) {
            UniqueIdentifiedData uniqueIdentifiedData = GetUniqueIdentifiedData(entity);
            if(uniqueIdentifiedData != null) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// An entity counts as an external graphic in two ways: its EntityData is an
        /// ExternalGraphicData, or it is a block reference whose BlockData carries a non-empty
        /// ExternalGraphicId. The first test wins when both apply.
        /// </summary>
        public static bool IsEntityExternalGraphic(Entity entity) {
            ExternalGraphicData externalGraphicData = GetExternalGraphicData(entity);
            if(externalGraphicData != null) {
                return true;
            }
            BlockData blockData = GetBlockData(entity);
            if(blockData != null && !String.IsNullOrEmpty(blockData.ExternalGraphicId)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same two tests as the one-argument overload, and the id is taken from whichever source
        /// matched. _externaGraphicId stays "" when the method returns false.
        /// </summary>
        public static bool IsEntityExternalGraphic(Entity entity, out string _externaGraphicId) {
            _externaGraphicId = "";
            ExternalGraphicData externalGraphicData = GetExternalGraphicData(entity);
            if(externalGraphicData != null) {
                _externaGraphicId = externalGraphicData.Id;
                return true;
            }
            BlockData blockData = GetBlockData(entity);
            if(blockData != null && !String.IsNullOrEmpty(blockData.ExternalGraphicId)) {
                _externaGraphicId = blockData.ExternalGraphicId;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parses a connection attribute name made of the prefix "$C", in any letter case, followed
        /// by an integer. For example "$C12" or "$c12" gives true and index 12. A bare "$C" leaves
        /// nothing to parse and returns false with index -1.
        /// </summary>
        public static bool IsAttributeConnection(string _attributeName, out int _connectionIndex) {
            _connectionIndex = -1;
            if(String.IsNullOrEmpty(_attributeName)) {
                return false;
            }
            bool retBool = false;
            string prefix = "$C";
            if(_attributeName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) {
                string strVal = _attributeName.Substring(prefix.Length, _attributeName.Length - prefix.Length);
                if (!String.IsNullOrEmpty(strVal)) {
                    // Int32.TryParse also accepts a leading sign and surrounding white space, so
                    // "$C-3" yields -3 and "$C 5" yields 5.
                    if(Int32.TryParse(strVal, out _connectionIndex)) {
                        retBool = true;
                    } else {
                        // TryParse writes 0 on failure; this resets the index so that every false
                        // result reports -1.
                        _connectionIndex = -1;
                    }
                }
            }
            return retBool;
        }

        /// <summary>
        /// Both the geometry type (BlockReference) and the data type are required. A plain entity
        /// carrying BlockData returns null.
        /// </summary>
        public static BlockData GetBlockData(Entity entity) {
            BlockData blockData = null;
            if(entity != null && entity is BlockReference && entity.EntityData != null && entity.EntityData is BlockData) {
                blockData = (BlockData)entity.EntityData;
            }
            return blockData;
        }

        public static ExternalGraphicData GetExternalGraphicData(Entity entity) {
            ExternalGraphicData externalGraphicData = null;
            if(entity != null && entity.EntityData != null && entity.EntityData is ExternalGraphicData) {
                externalGraphicData = (ExternalGraphicData)entity.EntityData;
            }
            return externalGraphicData;
        }

        /// <summary>
        /// A new Point3D is built on every call, so a caller may change the returned point without
        /// affecting later calls.
        /// </summary>
        public static Point3D GetTextureSize() {
            return new Point3D(225, 255, 255);
        }

        /// <summary>
        /// Requires a BlockReference, like GetBlockData. Entities of other geometry types return
        /// null even when they carry ComponentData.
        /// </summary>
        public static ComponentData GetComponentData(Entity entity) {
            ComponentData compData = null;
            if(entity != null && entity is BlockReference && entity.EntityData != null && entity.EntityData is ComponentData) {
                compData = (ComponentData)entity.EntityData;
            }
            return compData;
        }

        public static UniqueIdentifiedData GetUniqueIdentifiedData(Entity entity) {
            UniqueIdentifiedData uniqueIdentifiedData = null;
            if(entity != null && entity.EntityData != null && entity.EntityData is UniqueIdentifiedData) {
                uniqueIdentifiedData = (UniqueIdentifiedData)entity.EntityData;
            }
            return uniqueIdentifiedData;
        }

        /// <summary>
        /// Only Solid and Mesh entities report material support; null and every other entity type
        /// return false.
        /// </summary>
        public static bool SupportsMaterials(Entity ent) {
            if (ent != null) {
                if (ent is Solid || ent is Mesh) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the ComponentData only when the "$ComponentType" attribute equals componentType,
        /// ignoring case. A component of another type returns null, the same as a non-component.
        /// </summary>
        public static ComponentData GetComponentData(Entity entity, string componentType) {
            ComponentData compData = GetComponentData(entity);
            if(compData != null) {
                string compType = GetAttributeValue (entity, "$ComponentType");
                if(compType.Equals(componentType, StringComparison.OrdinalIgnoreCase)) {
                    return compData;
                }
            }
            return null;
        }

        /// <summary>
        /// The list is created lazily, so the result is null rather than empty when no entity is a
        /// component. The entities list itself must not be null. The order follows the input.
        /// </summary>
        public static List<ComponentData> GetComponentsData(List<Entity> entities) {
            List<ComponentData> compDataList = null;
            ComponentData compData = null;
            foreach (Entity entity in entities) {
                compData = GetComponentData(entity);
                if(compData != null) {
                    if(compDataList == null) {
                        compDataList = new List<ComponentData>();
                    }
                    compDataList.Add(compData);
                }
            }
            return compDataList;
        }

        /// <summary>
        /// Connection presentation data is accepted only on a BlockReference.
        /// </summary>
        public static ConnectionPresentationData GetConnectionData(Entity entity) {
            ConnectionPresentationData connectionData = null;
            if(entity != null && entity is BlockReference && entity.EntityData != null && entity.EntityData is ConnectionPresentationData) {
                connectionData = (ConnectionPresentationData)entity.EntityData;
            }
            return connectionData;
        }

        /// <summary>
        /// Direction data is accepted only on Line entities, which lets GetDirection cast the match
        /// to Line directly.
        /// </summary>
        public static DirectionData GetDirectionData(Entity entity) {
            DirectionData directionData = null;
            if (entity != null && entity is Line && entity.EntityData != null && entity.EntityData is DirectionData) {
                directionData = (DirectionData)entity.EntityData;
            }
            return directionData;
        }
        
        /// <summary>
        /// Only a BlockReference qualifies, so a Line with DirectionPresentationData returns null.
        /// </summary>
        public static DirectionPresentationData GetDirectionPathData(Entity entity) {
            DirectionPresentationData directionData = null;
            if (entity != null && entity is BlockReference && entity.EntityData != null && entity.EntityData is DirectionPresentationData) {
                directionData = (DirectionPresentationData)entity.EntityData;
            }
            return directionData;
        }

        public static WireData GetWireData(Entity entity) {
            WireData wireData = null;
            if(entity != null && entity.EntityData != null && entity.EntityData is WireData) {
                wireData = (WireData)entity.EntityData;
            }
            return wireData;
        }

        public static CableData GetCableData(Entity entity) {
            CableData cableData = null;
            if(entity != null && entity.EntityData != null && entity.EntityData is CableData) {
                cableData = (CableData)entity.EntityData;
            }
            return cableData;
        }

        /// <summary>
        /// Like GetDirectionData, only a Line can carry route path data here.
        /// </summary>
        public static RoutePathData GetRoutePathData(Entity entity) {
            RoutePathData routePathData = null;
            if(entity != null && entity is Line && entity.EntityData != null && entity.EntityData is RoutePathData) {
                routePathData = (RoutePathData)entity.EntityData;
            }
            return routePathData;
        }

        public static BranchData GetBranchData(Entity entity) {
            BranchData branchData = null;
            if(entity != null && entity.EntityData != null && entity.EntityData is BranchData) {
                branchData = (BranchData)entity.EntityData;
            }
            return branchData;
        }

        public static PortData GetPortData(Entity entity) {
            PortData portData = null;
            if(entity != null && entity.EntityData != null && entity.EntityData is PortData) {
                portData = (PortData)entity.EntityData;
            }
            return portData;
        }

        public static ProtectionDeviceData GetProtectionDeviceData(Entity entity) {
            ProtectionDeviceData protectionDeviceData = null;
            if(entity != null && entity.EntityData != null && entity.EntityData is ProtectionDeviceData) {
                protectionDeviceData = (ProtectionDeviceData)entity.EntityData;
            }
            return protectionDeviceData;
        }

        public static CustomData GetCustomData(Entity entity) {
            CustomData customData = null;
            if(entity != null && entity.EntityData != null && entity.EntityData is CustomData) {
                customData = (CustomData)entity.EntityData;
            }
            return customData;
        }

        public static bool EntityHasCustomData(Entity entity) {
            bool retBool = false;
            if(GetCustomData(entity) != null) {
                retBool = true;
            }
            return retBool;
        }

        /// <summary>
        /// Exact type comparison: a subclass of customData returns false. Unlike IsEntityBlock with
        /// a Type, any geometry type is accepted.
        /// </summary>
        public static bool EntityHasCustomData(Entity entity, Type customData) {
            bool retBool = false;
            if(entity != null && entity.EntityData != null) {
                if(entity.EntityData.GetType() == customData) {
                    retBool = true;
                }
            }            
            return retBool;
        }        

        /// <summary>
        /// Reads "$MountingSpace" in one of two forms. Six ';'-separated values map in order to
        /// front, back, left, right, top and bottom, so "10;20;5;5;0;0" gives front 10 and back 20.
        /// Any other form is parsed as one number that is copied to all six sides, so "15" gives 15
        /// everywhere. Returns false, with all outputs 0, only when the attribute is missing or
        /// empty.
        /// </summary>
        public static bool GetComponentMountingSpace(Entity entity, out double spaceFront, out double spaceBack, out double spaceLeft, out double spaceRight, out double spaceTop, out double spaceBottom) {
            spaceFront = 0.0; spaceBack = 0.0; spaceLeft = 0.0; spaceRight = 0.0; spaceTop = 0.0; spaceBottom = 0.0;
            bool retBool = false;
            string attrVal = GetAttributeValue(entity, "$MountingSpace");
            if(!String.IsNullOrEmpty(attrVal)) {
                string[] arr = attrVal.Split(new char[] { ';' });
                // Split never returns null, so the length test alone decides which form applies.
                if(arr != null && arr.Length == 6) {
                    spaceFront = SeeStringUtility.StringToDouble(arr[0]);
                    spaceBack = SeeStringUtility.StringToDouble(arr[1]);
                    spaceLeft = SeeStringUtility.StringToDouble(arr[2]);
                    spaceRight = SeeStringUtility.StringToDouble(arr[3]);
                    spaceTop = SeeStringUtility.StringToDouble(arr[4]);
                    spaceBottom = SeeStringUtility.StringToDouble(arr[5]);
                    retBool = true;
                } else {
                    spaceFront = SeeStringUtility.StringToDouble(attrVal);
                    spaceBack = spaceFront;
                    spaceLeft = spaceFront;
                    spaceRight = spaceFront;
                    spaceTop = spaceFront;
                    spaceBottom = spaceFront;
                    retBool = true;
                }
            }
            return retBool;
        }
        
        /// <summary>
        /// Uses the last direction line of the block, because startSegment keeps its default false,
        /// placed in world coordinates. With no direction line found, the result falls back to
        /// TopLeft.
        /// </summary>
        public static alignmentType GetTextAlignment(Entity connection, BlockKeyedCollection blocks) {
            Segment3D line = GetDirection(connection, blocks, true);
            if (line == null) {
                return alignmentType.TopLeft;
            } else {
                return GetTextAlignment(line.P0, line.P1);
            }
        }

        /// <summary>
        /// Picks the text corner from the quadrant of the direction from start to end. X &gt;= 0
        /// gives a left alignment and Y &gt;= 0 gives a top alignment. For example start (0,0) and
        /// end (-3,4) has X &lt; 0 and Y &gt;= 0, so the result is TopRight. Axis-aligned
        /// directions count as the non-negative side, so a straight-up line gives TopLeft.
        /// </summary>
        public static alignmentType GetTextAlignment(Point3D _startPoint, Point3D _endPoint) {
            alignmentType retAlignment = alignmentType.TopLeft;
            if (_startPoint == null || _endPoint == null) {
                return retAlignment;
            }
            Vector3D dir = new Vector3D(_startPoint, _endPoint);
            dir.Normalize();
            if (dir.X >= 0.0) {
                if (dir.Y >= 0.0) {
                    retAlignment = alignmentType.TopLeft;
                } else {
                    retAlignment = alignmentType.BottomLeft;
                }
            } else if (dir.Y >= 0.0) {
                retAlignment = alignmentType.TopRight;
            } else {
                retAlignment = alignmentType.BottomRight;
            }
            return retAlignment;
        }
        
        /// <summary>
        /// Finds a direction Line inside the block definition of a block reference and returns it
        /// as a segment. With startSegment false the loop runs to the end, so the last matching
        /// line wins; with true it stops at the first. Returns null when the entity is not a block
        /// reference, its block is missing, or the block has no direction line.
        /// </summary>
        public static Segment3D GetDirection(Entity directionEntity, BlockKeyedCollection blocks, bool applyTransformation, bool startSegment = false) {
            Segment3D retSegment3D = null;
            if (directionEntity != null) {
                BlockReference blockRef = directionEntity as BlockReference;
                if (blockRef != null) {
                    Block block = blocks[blockRef.BlockName];
                    if (block != null) {
                        Entity lineEnt = null;
                        // The block's base point is translated to the origin before the
                        // reference's own transformation is applied, so definition coordinates end
                        // up in the reference's placed position.
                        Transformation transformation = blockRef.Transformation * new Translation(-block.BasePoint.X, -block.BasePoint.Y, -block.BasePoint.Z);
                        foreach (Entity ent in block.Entities) {
                            if (IsEntityDirection(ent)) {
                                lineEnt = ent;
                                if(startSegment) {
                                    break;
                                }
                            }
                        }
                        if (lineEnt !=null) {
                            // The end points are cloned because TransformBy changes a point in
                            // place. Transforming the originals would move the line shared by
                            // every reference to this block.
                            Point3D point0 = (Point3D)((Line)lineEnt).StartPoint.Clone();
                            Point3D point1 = (Point3D)((Line)lineEnt).EndPoint.Clone();
                            if (applyTransformation) {
                                point0.TransformBy(transformation);
                                point1.TransformBy(transformation);
                            }
                            retSegment3D = new Segment3D(point0, point1);
                        }
                    }
                }
            }
            return retSegment3D;
        }

        /// <summary>
        /// Joins every direction line of the referenced block into one point list, in block entity
        /// order, optionally placed in world coordinates the same way as GetDirection. Returns null
        /// when no direction line is found.
        /// </summary>
        public static List<Point3D> GetDirectionEx(Entity directionEntity, BlockKeyedCollection blocks, bool applyTransformation) {
            List<Point3D> retLine = null;
            if (directionEntity != null) {
                BlockReference blockRef = directionEntity as BlockReference;
                if (blockRef != null) {
                    Block block = blocks[blockRef.BlockName];
                    if (block != null) {
                        Transformation transformation = blockRef.Transformation * new Translation(-block.BasePoint.X, -block.BasePoint.Y, -block.BasePoint.Z);
                        foreach (Entity ent in block.Entities) {
                            if(IsEntityDirection(ent)) {
                                Point3D point0 = (Point3D)((Line)ent).StartPoint.Clone();
                                Point3D point1 = (Point3D)((Line)ent).EndPoint.Clone();
                                if (applyTransformation) {
                                    point0.TransformBy(transformation);
                                    point1.TransformBy(transformation);
                                }
                                if(retLine == null) {
                                    retLine = new List<Point3D>();
                                }
                                // Each new segment is compared only with the last point stored
                                // before it, within 1e-6. Example: the list holds A,B and the
                                // segment runs B to C. Point0 equals B and is skipped, and C is
                                // added, giving A,B,C. A reversed segment C to B adds C and skips
                                // B, which gives the same list.
                                int lastIndex = retLine.Count - 1;
                                if (lastIndex >= 0) {
                                    Point3D lastPoint = retLine[lastIndex];
                                    if (!SeeBaseMathUtility.Equals3DPoints(lastPoint, point0, 1e-6)) {
                                        retLine.Add(point0);
                                    }
                                    if (!SeeBaseMathUtility.Equals3DPoints(lastPoint, point1, 1e-6)) {
                                        retLine.Add(point1);
                                    }
                                } else {
                                    retLine.Add(point0);
                                    retLine.Add(point1);
                                }
                            }
                        }
                    }
                }
            }
            return retLine;
        }

        /// <summary>
        /// A selected entity counts only when it is also selectable and visible, so a hidden entity
        /// that still has its Selected flag set returns false.
        /// </summary>
        public static bool IsEntitySelected(Entity entity) {
            bool retBool = false;
            if(entity != null && entity.Selectable && entity.Selected && entity.Visible) {
                retBool = true;
            }
            return retBool;
        }

        /// <summary>
        /// Entity and layers must not be null. An entity is hidden if its own flag is off or its
        /// layer is switched off; a layer name missing from the list counts as visible.
        /// </summary>
        public static bool IsEntityVisible(Entity entity, SeeLayerList layers) {
            //check entity visibility 
            if (!entity.Visible) {
                return false;
            }
            //check layer visibility 
            SeeLayer layer = null;
            layers.TryGetValue(entity.LayerName, out layer);
            if (layer != null && !layer.Visible) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The flag changes only on a selectable entity whose state differs. Selecting also
        /// requires the entity to be visible, while deselecting is always allowed.
        /// </summary>
        public static void SelectEntity(Entity entity, bool selected) {
            if(entity != null) {
                if(entity.Selected != selected && entity.Selectable) {
                    if (!selected || entity.Visible) {
                        entity.Selected = selected;
                    }
                }
            }
        }
        
        /// <summary>
        /// Delegates to the simple overload and compares the state before and after. The paper's
        /// FireSelectionChanged runs only when the flag really changed, since the visibility or
        /// selectable rules may block the change. The entity goes in the first list when selected
        /// and in the second when deselected.
        /// </summary>
        public static void SelectEntity(SeeBasePaper _seePaper, Entity _entity, bool _select, bool _useRelations = true) {
            if (_entity != null) {
                bool oldSelected = _entity.Selected;
                if (oldSelected != _select) {
                    SelectEntity(_entity, _select);
                    if (oldSelected != _entity.Selected && _seePaper != null) {
                        List<Entity> selEntities = new List<Entity>();
                        selEntities.Add(_entity);
                        if (_select) {
                            _seePaper.FireSelectionChanged(selEntities, null, _useRelations);
                        } else {
                            _seePaper.FireSelectionChanged(null, selEntities, _useRelations);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ensures a regular "Arial" text style exists in _textStyles and uses its name, with no
        /// rotation.
        /// </summary>
        public static void CreateAttribute(Block _block, BlockReference _blockRef, double _x, double _y, double _z, string _attrTag, string _attrDefValue, string _attrValue, alignmentType _alignment, bool _visible, double _height, TextStyleKeyedCollection _textStyles, bool _updateValueIfExists = true) {
            string textStyleName = SeeBaseUtility.CreateTextStyle(_textStyles, "Arial", FontStyle.Regular);
            CreateAttribute(_block, _blockRef, _x, _y, _z, _attrTag, _attrDefValue, _attrValue, _alignment, _visible, _height, textStyleName, _updateValueIfExists, 0.0);
        }
        /// <summary>
        /// Keeps a block definition and one of its references in step for a single tag. If the
        /// reference already has the tag, only the value may change and the definition is left
        /// alone. Otherwise a definition with the same tag is reused from the block or created at
        /// (_x, _y, _z), and a new AttributeReference synchronized with it is stored on the
        /// reference.
        /// </summary>
        public static void CreateAttribute(Block _block, BlockReference _blockRef, double _x, double _y, double _z, string _attrTag, string _attrDefValue, string _attrValue, alignmentType _alignment, bool _visible, double _height, string _textStyle, bool _updateValueIfExists, double _rotationAngleInRadians) {
            if (_block == null || _blockRef == null) {
                return;
            }
            AttributeReference attrRef = null;
            // The tag lookup on the reference decides between the update path and the create path.
            _blockRef.Attributes.TryGetValue(_attrTag, out attrRef);
            if (attrRef != null) {
                if(_updateValueIfExists) {
                    attrRef.Value = _attrValue;
                }
                return;
            }
            devDept.Eyeshot.Entities.Attribute attrDef = null;
            foreach (Entity ent in _block.Entities) {
                if (ent is devDept.Eyeshot.Entities.Attribute) {
                    attrDef = (devDept.Eyeshot.Entities.Attribute)ent;
                    if (attrDef != null) {
                        if (attrDef.Tag == _attrTag) {
                            break;
                        } else {
                            // Clearing the variable on a tag mismatch matters: without it, a loop
                            // ending with no match would leave the last Attribute seen in attrDef,
                            // and that unrelated definition would be reused.
                            attrDef = null;
                        }
                    }
                }
            }
            if (attrDef == null) {
                attrDef = new devDept.Eyeshot.Entities.Attribute(new Point3D(_x, _y, _z), _attrTag, _attrDefValue, _height);
                attrDef.StyleName = _textStyle;
                attrDef.Alignment = _alignment;
                attrDef.Invisible = !_visible;
                // The rotation is about the Z axis through the insertion point, so the text turns
                // in place. A zero angle skips the call.
                if (_rotationAngleInRadians!=0.0) {
                    attrDef.Rotate(_rotationAngleInRadians, Vector3D.AxisZ, new Point3D(_x, _y, _z));
                }
                _block.Entities.Add(attrDef);
            }
            attrRef = new AttributeReference(_attrValue);
            attrRef.SynchronizeAttributes(attrDef);
            _blockRef.Attributes[_attrTag] = attrRef;
        }
        /// <summary>
        /// The style name comes from CreateTextStyleName, and a style is added only when that name
        /// is missing, so repeated calls reuse one style.
        /// </summary>
        public static string CreateTextStyle(TextStyleKeyedCollection textStyles, string fontName, FontStyle fontStyle) {
            string textStyle = CreateTextStyleName(fontName, fontStyle);
            if (!textStyles.Contains(textStyle)) {
                textStyles.Add(new TextStyle(textStyle, fontName, fontStyle, 1.0));
            }
            return textStyle;
        }

        /// <summary>
        /// Only block references have attributes; any other entity, or null, gives false.
        /// </summary>
        public static bool FindAttribute(Entity entity, string attrTag) {
            bool retBool = false;
            if(entity != null) {
                BlockReference bref = entity as BlockReference;
                if (bref != null) {
                    retBool = bref.Attributes.ContainsKey(attrTag);
                }
            }
            return retBool;
        }

        /// <summary>
        /// Returns "" both when the attribute is missing and when its value is empty. Use the
        /// overload with an out parameter to tell these apart.
        /// </summary>
        public static string GetAttributeValue(Entity entity, string attrTag) {
            string attrVal = "";
            if(entity != null) {
                BlockReference bref = entity as BlockReference;
                if (bref != null) {
                    AttributeReference attrRef = null;
                    bref.Attributes.TryGetValue(attrTag, out attrRef);
                    if(attrRef != null) {
                        attrVal = attrRef.Value;
                    }
                }
            }
            return attrVal;
        }

        public static bool GetAttributeValue(Entity entity, string attrTag, out string attrValue) {
            bool retBool = false;
            attrValue = "";
            if(entity != null) {
                BlockReference bref = entity as BlockReference;
                if (bref != null) {
                    AttributeReference attrRef = null;
                    bref.Attributes.TryGetValue(attrTag, out attrRef);
                    if (attrRef != null) {
                        attrValue = attrRef.Value;
                        retBool = true;
                    }
                }
            }
            return retBool;
        }

        /// <summary>
        /// Boolean.TryParse accepts "true" or "false" in any letter case with surrounding white
        /// space. Any other text, such as "yes" or "1", and a missing attribute all give false.
        /// </summary>
        public static bool GetAttributeValueAsBool(Entity entity, string attrTag) {
            bool retBool = false;
            string attrVal = GetAttributeValue(entity, attrTag);
            if(!String.IsNullOrEmpty(attrVal)) {
                if(!Boolean.TryParse(attrVal, out retBool)) {
                    retBool = false;
                }
            }
            return retBool;
        }

        /// <summary>
        /// Only an attribute that already exists on a block reference is changed; no new attribute
        /// is created. modified is true only when the stored value actually differed from
        /// attrValue.
        /// </summary>
        public static void SetAttributeValue(Entity entity, string attrTag, string attrValue, out bool modified) {
            modified = false;
            if(entity != null) {
                BlockReference bref = entity as BlockReference;
                if (bref != null) {
                    AttributeReference attrRef = null;
                    if (bref.Attributes.TryGetValue(attrTag, out attrRef)) {
                        if (attrRef != null && attrRef.Value != attrValue) { 
                            attrRef.Value = attrValue;
                            modified = true;
                        }
                    }
                }
            }
        }

        public static void SetAttributeValue(Entity entity, string attrTag, string attrValue) {
            bool modified = false;
            SetAttributeValue(entity, attrTag, attrValue, out modified);
        }

        /// <summary>
        /// Clones into _targetBlock each attribute definition of _sourceBlock whose tag the target
        /// lacks. Tags are compared with the default string comparer, so the match is
        /// case-sensitive. Existing target definitions are never changed.
        /// </summary>
        public static void AddMissingBlockAttributes(Block _sourceBlock, Block _targetBlock) {
            devDept.Eyeshot.Entities.Attribute attribute = null;
            HashSet<string> insertedAttributes = new HashSet<string>();
            foreach (Entity ent in _targetBlock.Entities) {
                attribute = ent as devDept.Eyeshot.Entities.Attribute;
                if (attribute != null) {
                    insertedAttributes.Add(attribute.Tag);
                }
            }
            foreach (Entity ent in _sourceBlock.Entities) {
                attribute = ent as devDept.Eyeshot.Entities.Attribute;
                if (attribute != null && !insertedAttributes.Contains(attribute.Tag)) {
                    _targetBlock.Entities.Add(SeeAttributeWriter.Clone(attribute));
                }
            }
        }

        /// <summary>
        /// With matchWholePlaneName the plane name must be found by FindPlaneData; otherwise
        /// FindPlaneDataStartsWith matches by prefix. Non-components and components without planes
        /// return false.
        /// </summary>
        public static bool ComponentHasPlane(Entity component, string planeName, bool matchWholePlaneName = false) {
            if (component == null) {
                return false;
            }
            PlaneData planeData = null;
            ComponentData compData = SeeBaseUtility.GetComponentData(component);
            if (compData != null && compData.Planes != null && compData.Planes.Count > 0) {
                if(matchWholePlaneName) {
                    planeData = compData.Planes.FindPlaneData(planeName);
                } else {
                    planeData = compData.Planes.FindPlaneDataStartsWith(planeName);
                }
                if (planeData != null) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the "$C" plus integer test of IsAttributeConnection(string) to the Tag of an
        /// Attribute entity and discards the index. Any other entity type gives false.
        /// </summary>
        public static bool IsAttributeConnection(Entity entity) {
            int connectionIndex = -1;
            string attributeName = "";
            devDept.Eyeshot.Entities.Attribute attr = entity as devDept.Eyeshot.Entities.Attribute;
            if (attr != null) {
                attributeName = attr.Tag;
            }
            if(String.IsNullOrEmpty(attributeName)) {
                return false;
            }
            bool retBool = false;
            string prefix = "$C";
            if (attributeName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) {
                string strVal = attributeName.Substring(prefix.Length, attributeName.Length - prefix.Length);
                if (!String.IsNullOrEmpty(strVal)) {
                    retBool = Int32.TryParse(strVal, out connectionIndex);
                }
            }
            return retBool;
        }

        public static DimensionData GetDimensionData(Entity entity) {
            DimensionData data = null;
            if (entity != null && entity.EntityData != null && entity.EntityData is DimensionData) {
                data = (DimensionData)entity.EntityData;
            }
            return data;
        }
        /// <summary>
        /// True when GetDimensionData finds DimensionData; any geometry type is accepted.
        /// </summary>
        public static bool IsEntityDimension(Entity entity) {
            DimensionData data = GetDimensionData(entity);
            if (data != null) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the standard attribute set of a component to both the block definition and the
        /// reference. Hidden attributes sit at _refPoint. The five visible ones are centered on the
        /// bounding box, 2 units above _refPoint.Z, and stacked one layout step apart, where a step
        /// is offset plus height. With height 2.5 and offset 1 the step is 3.5, so "$Function" sits
        /// 7 above the center and "$Equipment" 7 below.
        /// </summary>
        public static void CreateDefaultComponentAttributes(Block _block, BlockReference _blockRef, Point3D _refPoint, Size3D _boundBox, double _attributeHeight, double _attributeOffset, TextStyleKeyedCollection _textStyles, string _componentType, string _numberPrefix = "") {
            double posX = _refPoint.X + _boundBox.X / 2.0; 
            double posY = _refPoint.Y + _boundBox.Y / 2.0;
            double posZ = _refPoint.Z + 2.0;
            double attributeLayout = (_attributeOffset + _attributeHeight);
            // default attribute visibility for new block (for block insert)
            // component type
            CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$ComponentType", "", _componentType, alignmentType.TopLeft, false, _attributeHeight, _textStyles);
            // number prefix 
            CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$NumberPrefix", "", _numberPrefix, alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
            // component space
            CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$MountingSpace", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
            // equipment class
            CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$EquipmentClass", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
            // manufacturer 
            CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$Manufacturer", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
            // function
            CreateAttribute(_block, _blockRef, posX, posY + 2.0 * attributeLayout, posZ, "$Function", "", "", alignmentType.MiddleCenter, true, _attributeHeight, _textStyles, false);
            // location
            CreateAttribute(_block, _blockRef, posX, posY + 1.0 * attributeLayout, posZ, "$Location", "", "", alignmentType.MiddleCenter, true, _attributeHeight, _textStyles, false);
            // product 
            CreateAttribute(_block, _blockRef, posX, posY + 0.0 * attributeLayout, posZ, "$Product", "", "", alignmentType.MiddleCenter, true, _attributeHeight, _textStyles, false);
            // description
            CreateAttribute(_block, _blockRef, posX, posY - 1.0 * attributeLayout, posZ, "$Description", "", "", alignmentType.MiddleCenter, true, _attributeHeight, _textStyles, false);
            // equipment
            CreateAttribute(_block, _blockRef, posX, posY - 2.0 * attributeLayout, posZ, "$Equipment", "", "", alignmentType.MiddleCenter, true, _attributeHeight, _textStyles, false);
            // The component type string is compared ordinally and case-sensitively here, unlike
            // ComponentHasType, so "$cable channel" gets no extra attributes. Only
            // "$ComponentType" and "$Main" overwrite existing values; every other call keeps a
            // value already set on the reference.
            if(_componentType.Equals("$Cable channel")){
                // channel area size
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$ChannelAreaSize", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // channel density factor
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$ChannelDensityFactor", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // channel occupation
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$ChannelOccupation", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // cable segregation 
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$SegregationCode", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // drill start position
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$DrillStartPosition", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // drill pattern distance
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$DrillPatternDistance", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);                
                // drill repeat times
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$DrillRepeatTimes", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // drill diameter
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$DrillDiameter", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // drill tool type
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$DrillToolType", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // drill symmetric type
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$DrillSymmetric", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // internal symbols for maintenance list
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$NotInList", "", "true", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
            } else if (_componentType.Equals("$Rail")) {
                // drill start position
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$DrillStartPosition", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // drill pattern distance
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$DrillPatternDistance", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // drill repeat times
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$DrillRepeatTimes", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // drill diameter
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$DrillDiameter", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // drill tool type
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$DrillToolType", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // drill symmetric type
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$DrillSymmetric", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // rail space size left 
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$RailMarginLeft", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // rail space size right 
                CreateAttribute(_block, _blockRef, _refPoint.X, _refPoint.Y, _refPoint.Z, "$RailMarginRight", "", "", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
            } else if (_componentType.Equals("$Equipment Interface")) {
                // internal symbols for maintenance list
                CreateAttribute(_block, _blockRef, _block.BasePoint.X, _block.BasePoint.Y, _block.BasePoint.Z, "$NotInList", "", "true", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // internal cable passthrough
                CreateAttribute(_block, _blockRef, _block.BasePoint.X, _block.BasePoint.Y, _block.BasePoint.Z, "$CablePassthrough", "", "false", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // Direct link
                CreateAttribute(_block, _blockRef, _block.BasePoint.X, _block.BasePoint.Y, _block.BasePoint.Z, "$DirectLink", "", "false", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
            } else if (_componentType.Equals("$Equipment Center") ||
                       _componentType.Equals("$Integration Area")) {
                // internal symbols for maintenance list
                CreateAttribute(_block, _blockRef, _block.BasePoint.X, _block.BasePoint.Y, _block.BasePoint.Z, "$NotInList", "", "true", alignmentType.TopLeft, false, _attributeHeight, _textStyles, false);
                // mark center
                CreateAttribute(_block, _blockRef, _block.BasePoint.X, _block.BasePoint.Y, _block.BasePoint.Z, "$Main", "", "false", alignmentType.TopLeft, false, _attributeHeight, _textStyles, true);
                // automatically create terminal
                CreateAttribute(_block, _blockRef, _block.BasePoint.X, _block.BasePoint.Y, _block.BasePoint.Z,
                                "$AutoCreateTerminal", "", "", alignmentType.TopLeft,
                                false, _attributeHeight, _textStyles, false);
            }            
        }

        /// <summary>
        /// With _overwriteExisting every source style replaces any target style of the same name;
        /// without it only missing names are added. _makeNewCopy adds clones, so the target does
        /// not share style instances with the source.
        /// </summary>
        public static void CopyTextStyles(TextStyleKeyedCollection _source, TextStyleKeyedCollection _target, bool _makeNewCopy, bool _overwriteExisting = false) {
            if(_source == null || _target == null) {
                return;
            }
            foreach (TextStyle textStyle in _source) {
                if(_overwriteExisting) {
                    if(_makeNewCopy) {
                        _target.AddOrReplace((TextStyle)textStyle.Clone()); 
                    }
                    else {
                        _target.AddOrReplace(textStyle);
                    }
                } else if (!_target.Contains(textStyle.Name)) {
                    if(_makeNewCopy) {
                        _target.Add((TextStyle)textStyle.Clone()); 
                    }
                    else {
                        _target.Add(textStyle);
                    }
                }
            }
        }

        /// <summary>
        /// Same add or replace rules as CopyTextStyles, with blocks cloned through
        /// SeeBlockWriter.Clone. When a block name already exists and overwriting is off,
        /// _addMissingBlockAttributes merges the attribute definitions the target block lacks.
        /// </summary>
        public static void CopyBlocks(BlockKeyedCollection _source, BlockKeyedCollection _target, bool _makeNewCopy, bool _overwriteExisting = false, bool _addMissingBlockAttributes = false) {
            if (_source == null || _target == null) {
                return;
            }
            foreach (Block block in _source) {
                if (_overwriteExisting) {
                    if (_makeNewCopy) {
                        _target.AddOrReplace(SeeBlockWriter.Clone(block));
                    } else {
                        _target.AddOrReplace(block);
                    }
                } else if (!_target.Contains(block.Name)) {
                    if (_makeNewCopy) {
                        _target.Add(SeeBlockWriter.Clone(block));
                    } else {
                        _target.Add(block);
                    }
                } else if(_addMissingBlockAttributes) {
                    AddMissingBlockAttributes(block, _target[block.Name]);
                }
            }
        }

        /// <summary>
        /// Each layer is rebuilt as a new SeeLayer from its name, color, line type, line weight and
        /// visibility, so no Layer instance from the source is shared. Existing names are replaced
        /// only with _overwriteExisting.
        /// </summary>
        public static void CopyLayers(LayerKeyedCollection _source, SeeLayerList _target, bool _overwriteExisting = false) {
            if(_source == null || _target == null) {
                return;
            }
            foreach (Layer layer in _source) {
                if(_overwriteExisting) {
                    SeeLayer seeLayer = new SeeLayer(layer.Name, layer.Color, layer.LineTypeName, layer.LineWeight, layer.Visible, false);
                    _target.AddOrReplace(seeLayer);
                } else if (!_target.Contains(layer.Name)) {
                    SeeLayer seeLayer = new SeeLayer(layer.Name, layer.Color, layer.LineTypeName, layer.LineWeight, layer.Visible, false);
                    _target.Add(seeLayer);
                }
            }
        }

        /// <summary>
        /// Same rules as CopyTextStyles, applied to line patterns.
        /// </summary>
        public static void CopyLineTypes(LineTypeKeyedCollection _source, SeeLineTypeList _target, bool _makeNewCopy, bool _overwriteExisting = false) {
            if(_source == null || _target == null) {
                return;
            }
            foreach (LinePattern lineType in _source) {
                if(_overwriteExisting) {
                    if(_makeNewCopy) {
                        _target.AddOrReplace((LinePattern)lineType.Clone()); 
                    }
                    else {
                        _target.AddOrReplace(lineType);
                    }
                }else if (!_target.Contains(lineType.Name)) {
                    if(_makeNewCopy) {
                        _target.Add((LinePattern)lineType.Clone()); 
                    }
                    else {
                        _target.Add(lineType);
                    }
                }
            }
        }

        /// <summary>
        /// Gives each block in _newBlocks whose name already exists in _existingBlocks a new GUID
        /// name. Every reference to it inside _newBlocks and in _newEntities is redirected, so the
        /// new content can be merged without overwriting existing blocks. References held elsewhere
        /// are not touched.
        /// </summary>
        public static void ChangeBlockNameIfExist(BlockKeyedCollection _existingBlocks, BlockKeyedCollection _newBlocks, Entity[] _newEntities) {
            if (_existingBlocks.Count == 0 || _newBlocks.Count == 0) {
                return;
            }
            Dictionary<string, string> newBlockNames = new Dictionary<string, string>();
            // Names are gathered before any rename, so every reference found in the later passes
            // is looked up by its old name.
            foreach (Block block in _newBlocks) {
                if (_existingBlocks.Contains(block.Name)) {
                    newBlockNames[block.Name] = Guid.NewGuid().ToString();
                }
            }
            // no name conflict
            if (newBlockNames.Count == 0) {
                return;
            }
            string blockName = "";
            BlockReference bref = null;
            foreach (Block block in _newBlocks) {
                foreach (Entity ent in block.Entities) {
                    bref = ent as BlockReference;
                    if (bref != null && newBlockNames.TryGetValue(bref.BlockName, out blockName)) {
                        bref.BlockName = blockName;
                    }
                }
            }
            // update entities 
            foreach (Entity ent in _newEntities) {
                bref = ent as BlockReference;
                if (bref != null && newBlockNames.TryGetValue(bref.BlockName, out blockName)) {
                    bref.BlockName = blockName;
                }
            }
            // update block name
            Block tmpBlock = null;
            // The collection is keyed by name, so each block is removed under its old key, renamed
            // and added again. Renaming in place would leave it filed under the stale key.
            foreach (KeyValuePair<string, string> pair in newBlockNames) {
                if (_newBlocks.TryGetValue(pair.Key, out tmpBlock)) {
                    _newBlocks.Remove(pair.Key);
                    tmpBlock.Name = pair.Value;
                    _newBlocks.Add(tmpBlock);
                }
            }
        }

        /// <summary>
        /// Returns false when any two of the three points coincide within 1e-6. Only coincidence is
        /// tested, so three distinct points on one line, such as (0,0,0), (1,0,0) and (2,0,0),
        /// return true.
        /// </summary>
        public static bool ValidatePlanePoints(Point3D _pt1, Point3D _pt2, Point3D _pt3) {
            if (SeeBaseMathUtility.Equals3DPoints(_pt1, _pt2, 1e-6) || SeeBaseMathUtility.Equals3DPoints(_pt2, _pt3, 1e-6) ||
                SeeBaseMathUtility.Equals3DPoints(_pt1, _pt3, 1e-6)) {
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The return value tells whether the flag was written. Making an entity selectable fails
        /// if it already is or if CanEntityBeSelectable refuses it. Clearing the flag always writes
        /// it and returns true, even when it was already off.
        /// </summary>
        public static bool SetEntitySelectable(Entity _entity, bool _selectable = true) {
            if(_entity == null) {
                return false;
            }
            if(_selectable) {
                if(_entity.Selectable) {
                   return false;                
                }
                if(!CanEntityBeSelectable(_entity)) {
                    return false;
                }
            }
            _entity.Selectable = _selectable;
            return true;
        }

        /// <summary>
        /// Components of type "$Macro Reference" and external graphics are kept out of selection;
        /// everything else may be selectable.
        /// </summary>
        public static bool CanEntityBeSelectable(Entity _entity) {
            if(IsEntityComponent(_entity, "$Macro Reference")) {
                return false;
            }
            if(IsEntityExternalGraphic(_entity)) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// With byLayer coloring the layer's color is used when the layer is found in the list;
        /// otherwise, and for every other color method, the entity's own Color is returned. The
        /// entity must not be null.
        /// </summary>
        public static Color GetEntityColor(Entity entity, SeeLayerList layers) {
            if (entity.ColorMethod == colorMethodType.byLayer) {
                SeeLayer layer = null;
                layers.TryGetValue(entity.LayerName, out layer);
                if (layer != null) {
                    return layer.Color;
                }
            }
            return entity.Color;
        }
        
    }
}
