/*
 * Builds a tree view description of an Eyeshot entity. LoadDataStructure picks or creates the
 * entity's node, normalizes the runtime type name, and dispatches to a per-type loader. Those
 * loaders call back into the helpers here, which render points, vectors, planes, intervals,
 * matrices and arrays as nodes with one child per component, and they end with
 * LoadCommonStructureData. Block references are expanded by recursing into the referenced block's
 * entities, which are looked up in the static Blocks collection, so that collection must be
 * assigned before any block reference is loaded. Every helper appends nodes; none of them removes
 * existing children.
 */
using System;
using System.Windows.Forms;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using System.Drawing;
using devDept.Geometry;
using BrepEntity = devDept.Eyeshot.Entities.Brep;
using AttributeEntity = devDept.Eyeshot.Entities.Attribute;
using PointEntity = devDept.Eyeshot.Entities.Point;
using RegionEntity = devDept.Eyeshot.Entities.Region;

namespace SolneVik
{
    public class SeeEntityDataStructure
    {
        /// <summary>
        /// A single static block table shared by all callers, read only when a block reference is
        /// expanded.
        /// </summary>
        public static BlockKeyedCollection Blocks { get; set; }

        public SeeEntityDataStructure()
        {
        }

        /// <summary>
        /// A node whose text is exactly "root" is reused and renamed to the entity's short type
        /// name; any other node gets a new child with that name. Example: calling with a Line on a
        /// node labelled "root" renames it "Line" and fills it directly. A second call on that same
        /// node adds a child, because its text is no longer "root".
        /// </summary>
        public static void LoadDataStructure(Entity entity, TreeNode _treeNode)
        {
            if (_treeNode == null || entity == null)
            {
                return;
            }

            // The switch matches on the namespace-qualified type name, so a derived type falls
            // into a case only when its own full name is listed, as SolneVik.SeeCurveMesh is. Any
            // unlisted type gets just its type-name node.
            string name = entity.GetType().FullName;
            TreeNode treeNode = null;

            if (_treeNode.Text == "root")
            {
                treeNode = _treeNode;
                treeNode.Text = entity.GetType().Name;

            }
            else
            {
                treeNode = _treeNode.Nodes.Add(entity.GetType().Name);
            }

            var entityName = name;
            // The conversion takes entityName by reference and may rewrite it; the switch uses the
            // rewritten value while name keeps the original.
            SeeEntityWriter.ConvertAutoCADObjectTypeToEyeshot(ref entityName);
            switch (entityName)
            {
                case "devDept.Eyeshot.Entities.Line":
                    SeeLineDataStructure.LoadDataStructure((Line)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.Circle":
                    SeeCircleDataStructure.LoadDataStructure((Circle)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.Arc":
                    SeeCircleDataStructure.LoadDataStructure((Arc)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.Text":
                    SeeTextDataStructure.LoadDataStructure((Text)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.MultilineText":
                    SeeMultilineTextDataStructure.LoadDataStructure((MultilineText)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.Solid":
                    SeeSolidDataStructure.LoadDataStructure((Solid)entity, treeNode);
                    break;

                // Solid3D and Brep entities both go through the Brep loader via the BrepEntity
                // alias.
                case "devDept.Eyeshot.Entities.Solid3D":
                case "devDept.Eyeshot.Entities.Brep":
                    SeeBrepDataStructure.LoadDataStructure((BrepEntity)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.Quad":
                    SeeQuadDataStructure.LoadDataStructure((Quad)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.Point":
                    SeePointDataStructure.LoadDataStructure((PointEntity)entity, treeNode);
                    break;

                // After the reference's own properties, every entity of the referenced block is
                // added under the same node by recursion, so nested references expand in turn.
                // This depends on Blocks holding an entry for BlockName.
                case "devDept.Eyeshot.Entities.BlockReference":
                    SeeBlockReferenceDataStructure.LoadDataStructure((BlockReference)entity, treeNode);
                    var block = ((BlockReference)entity);
                    foreach (var ent in SeeEntityDataStructure.Blocks[block.BlockName].Entities)
                    {
                        LoadDataStructure(ent, treeNode);
                    }
                    break;

                case "devDept.Eyeshot.Entities.Attribute":
                    SeeAttributeDataStructure.LoadDataStructure((AttributeEntity)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.Mesh":
                // SeeCurveMesh has its own full name and would otherwise reach the default case.
                // Here it is cast to Mesh and shown by the Mesh loader.
                case "SolneVik.SeeCurveMesh":
                    SeeMeshDataStructure.LoadDataStructure((Mesh)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.Surface":
                    SeeSurfaceDataStructure.LoadDataStructure((Surface)entity, treeNode);
                    break;
                    
                case "devDept.Eyeshot.Entities.PlanarSurface":
                    SeePlanarSurfaceDataStructure.LoadDataStructure((PlanarSurface)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.CylindricalSurface":
                    SeeCylindricalSurfaceDataStructure.LoadDataStructure((CylindricalSurface)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.RevolvedSurface":
                    SeeRevolvedSurfaceDataStructure.LoadDataStructure((RevolvedSurface)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.TabulatedSurface":
                    SeeTabulatedSurfaceDataStructure.LoadDataStructure((TabulatedSurface)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.ConicalSurface":
                    SeeConicalSurfaceDataStructure.LoadDataStructure((ConicalSurface)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.SphericalSurface":
                    SeeSphericalSurfaceDataStructure.LoadDataStructure((SphericalSurface)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.ToroidalSurface":
                    SeeToroidalSurfaceDataStructure.LoadDataStructure((ToroidalSurface)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.Curve":
                    SeeCurveDataStructure.LoadDataStructure((Curve)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.CompositeCurve":
                    SeeCompositeCurveDataStructure.LoadDataStructure((CompositeCurve)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.TrimCurve":
                    SeeTrimCurveDataStructure.LoadDataStructure((TrimCurve)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.EllipticalArc":
                    SeeEllipticalArcDataStructure.LoadDataStructure((EllipticalArc)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.Ellipse":
                    SeeEllipseDataStructure.LoadDataStructure((Ellipse)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.Bar":
                    SeeBarDataStructure.LoadDataStructure((Bar)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.LinearPath":
                    SeeLinearPathDataStructure.LoadDataStructure((LinearPath)entity, treeNode);
                    break;

                // Both region kinds are cast to the Region alias and share one loader.
                case "devDept.Eyeshot.Entities.PolygonalRegion":
                case "devDept.Eyeshot.Entities.Region":
                    SeeRegionDataStructure.LoadDataStructure((RegionEntity)entity, treeNode);
                    break;
                case "devDept.Eyeshot.Entities.Picture":
                    SeePictureDataStructure.LoadDataStructure((Picture)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.Joint":
                    SeeJointDataStructure.LoadDataStructure((Joint)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.LinearDim":
                    SeeLinearDimDataStructure.LoadDataStructure((LinearDim)entity, treeNode);
                    break;

                case "devDept.Eyeshot.Entities.Triangle":
                    SeeTriangleDataStructure.LoadDataStructure((Triangle)entity, treeNode);
                    break;
                // Unlisted types add no property children.
                default:
                    break;
            }
        }

        /// <summary>
        /// Appends display, line style, visibility, grouping and layer properties in a fixed order,
        /// then any custom data. A null material or line type name prints as empty text. Unlike
        /// LoadDataStructure there is no null check here, so callers must pass a non-null entity
        /// and node.
        /// </summary>
        public static void LoadCommonStructureData(Entity entity, TreeNode node)
        {
            node.Nodes.Add(String.Format("MaterialName = {0}", entity.MaterialName ?? ""));
            node.Nodes.Add(String.Format("ColorMethod = {0}", entity.ColorMethod.ToString()));
            node.Nodes.Add(String.Format("Color = {0}", entity.Color.Name));
            node.Nodes.Add(String.Format("LineWeightMethod = {0}", entity.LineWeightMethod.ToString()));
            node.Nodes.Add(String.Format("LineWeight = {0}", entity.LineWeight.ToString()));
            node.Nodes.Add(String.Format("LineTypeMethod = {0}", entity.LineTypeMethod.ToString()));
            node.Nodes.Add(String.Format("LineTypeName = {0}", entity.LineTypeName ?? ""));
            node.Nodes.Add(String.Format("LineTypeScale = {0}", entity.LineTypeScale));
            node.Nodes.Add(String.Format("Visible = {0}", entity.Visible.ToString()));
            node.Nodes.Add(String.Format("Selectable = {0}", entity.Selectable.ToString()));
            node.Nodes.Add(String.Format("GroupIndex = {0}", entity.GroupIndex.ToString()));
            node.Nodes.Add(String.Format("LayerName = {0}", entity.LayerName));

            LoadCustomStructureData(entity, node);
        }

        /// <summary>
        /// Adds a "CustomData" node only when EntityData is a CustomData, labelled with that
        /// object's ToString. For UniqueIdentifiedData it also lists the Id and the ids in Parents
        /// and Children. The Parents and Children nodes are added even when their lists are empty.
        /// </summary>
        public static void LoadCustomStructureData(Entity entity, TreeNode node)
        {
            CustomData customData = entity.EntityData as CustomData;
            if (customData != null)
            {
                TreeNode cudataNode = node.Nodes.Add("CustomData");
                TreeNode customDataConstituentNode = cudataNode.Nodes.Add(customData.ToString());

                if (customData is UniqueIdentifiedData)
                {
                    UniqueIdentifiedData uniqueData = (UniqueIdentifiedData)customData;
                    customDataConstituentNode.Nodes.Add("Id = " + uniqueData.Id);

                    TreeNode parents = customDataConstituentNode.Nodes.Add("Parents");
                    for (int i = 0; i < uniqueData.Parents.Count; i++)
                    {
                        parents.Nodes.Add("Id = " + uniqueData.Parents[i]);
                    }

                    TreeNode children = customDataConstituentNode.Nodes.Add("Children");
                    for (int i = 0; i < uniqueData.Children.Count; i++)
                    {
                        children.Nodes.Add("Id = " + uniqueData.Children[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a "name = point" node with separate X, Y and Z children. Example: name "Tip" gives
        /// "Tip = …" with three children.
        /// </summary>
        public static void Load3DPointDataStructure(Point3D point, TreeNode node, string name)
        {
            var infoNode = node.Nodes.Add(String.Format("{0} = {1}", name, point.ToString()));
            infoNode.Nodes.Add(String.Format("X = {0}", point.X));
            infoNode.Nodes.Add(String.Format("Y = {0}", point.Y));
            infoNode.Nodes.Add(String.Format("Z = {0}", point.Z));
        }

        /// <summary>
        /// Same layout as the point helper, but for a vector, with the caller's label text.
        /// </summary>
        public static void LoadVector3DDataStructure(Vector3D vector, TreeNode node, string text)
        {
            var vectorNode = node.Nodes.Add(String.Format("{0} = {1}", text, vector.ToString()));
            vectorNode.Nodes.Add(String.Format("X = {0}", vector.X));
            vectorNode.Nodes.Add(String.Format("Y = {0}", vector.Y));
            vectorNode.Nodes.Add(String.Format("Z = {0}", vector.Z));
        }

        /// <summary>
        /// Adds the 4x4 matrix as 16 flat children in row-major order, labelled "[row,col] =
        /// value"; for example "[0,3]" is row 0, column 3.
        /// </summary>
        public static void LoadTransformationDataStructure(devDept.Geometry.Transformation trans, TreeNode node)
        {
            var matNode = node.Nodes.Add("Transformation : Matrix[4,4]");
            var matrix = trans.Matrix;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    matNode.Nodes.Add(String.Format("[{0},{1}] = {2}", i, j, matrix[i, j]));
                }
            }
        }

        /// <summary>
        /// Describes the plane by its origin and its in-plane X and Y axes; no normal is listed.
        /// </summary>
        public static void LoadPlaneDataStructure(devDept.Geometry.Plane plane, TreeNode node)
        {
            var planeNode = node.Nodes.Add(String.Format("Plane = {0}", plane.ToString()));
            Load3DPointDataStructure(plane.Origin, planeNode, "Origin");
            LoadVector3DDataStructure(plane.AxisX, planeNode, "AxisX");
            LoadVector3DDataStructure(plane.AxisY, planeNode, "AxisY");
        }

        /// <summary>
        /// The node is always labelled "Domain", whatever interval is passed.
        /// </summary>
        public static void LoadIntervalDataStructure(devDept.Geometry.Interval interval, TreeNode node)
        {
            var domainNode = node.Nodes.Add(String.Format("Domain = {0}", interval.ToString()));
            domainNode.Nodes.Add(String.Format("t0 : {0}", interval.t0));
            domainNode.Nodes.Add(String.Format("t1 : {0}", interval.t1));
        }

        /// <summary>
        /// Unlike the other helpers, the label and the four components are all added directly to
        /// node as siblings, with no nesting under a label node.
        /// </summary>
        public static void LoadQuaternionDataStructure(devDept.Geometry.Quaternion quat, TreeNode node, string text)
        {
            node.Nodes.Add(String.Format("{0} = {1}", text, quat.ToString()));
            node.Nodes.Add(String.Format("X = {0}", quat.X));
            node.Nodes.Add(String.Format("Y = {0}", quat.Y));
            node.Nodes.Add(String.Format("Z = {0}", quat.Z));
            node.Nodes.Add(String.Format("W = {0}", quat.W));
        }

        /// <summary>
        /// Four children (X, Y, Z, W) under the labelled node, as used for weighted control points.
        /// </summary>
        public static void LoadPoint4DDataStructure(devDept.Geometry.Point4D point, TreeNode node, string text)
        {
            var depNode = node.Nodes.Add(String.Format("{0} = {1}", text, point.ToString()));
            depNode.Nodes.Add(String.Format("X = {0}", point.X));
            depNode.Nodes.Add(String.Format("Y = {0}", point.Y));
            depNode.Nodes.Add(String.Format("Z = {0}", point.Z));
            depNode.Nodes.Add(String.Format("W = {0}", point.W));
        }

        public static void LoadPoint2DDataStructure(devDept.Geometry.Point2D point, TreeNode node, string text)
        {
            var point2dNode = node.Nodes.Add(String.Format("{0} = {1}", text, point.ToString()));
            point2dNode.Nodes.Add(String.Format("X = {0}", point.X));
            point2dNode.Nodes.Add(String.Format("Y = {0}", point.Y));
        }

        /// <summary>
        /// A null array adds nothing. Each vertex gets its own "Point" node directly under node,
        /// with no count or wrapping node.
        /// </summary>
        public static void LoadVerticesDataStructure(Point3D[] vertices, TreeNode node)
        {
            int count = vertices != null ? vertices.Length : 0;
            
            for (int i = 0; i < count; i++)
            {
                SeeEntityDataStructure.Load3DPointDataStructure(vertices[i], node, "Point");
            }
        }

        /// <summary>
        /// Always adds a wrapping "Control Points [n]" node, which shows [0] for a null or empty
        /// array. It has one "Point4D" child per point.
        /// </summary>
        public static void LoadControlPointsDataStructure(Point4D[] ctrlPoints, TreeNode node)
        {
            int count = ctrlPoints != null ? ctrlPoints.Length : 0;
            TreeNode ctrlPointsNode = node.Nodes.Add(String.Format("Control Points [{0}]", count));
            for (int i = 0; i < count; i++)
            {
                SeeEntityDataStructure.LoadPoint4DDataStructure(ctrlPoints[i], ctrlPointsNode, "Point4D");
            }
        }

        /// <summary>
        /// Adds one "[i] = value" child per element, and a null array adds nothing. Example: knots
        /// {0,0,1,1} give "[0] = 0" through "[3] = 1".
        /// </summary>
        public static void LoadArrayDataStructure(double[] knotVector, TreeNode node)
        {
            int count = knotVector != null ? knotVector.Length : 0;
            for (int i = 0; i < count; i++)
            {
                node.Nodes.Add(String.Format("[{0}] = {1}", i, knotVector[i].ToString()));
            }
        }

        /// <summary>
        /// The count check means null input adds nothing. Each PointF gets a node with X and Y
        /// children.
        /// </summary>
        public static void LoadTextureCoordsDataStructure(PointF[] txtCoords, TreeNode node)
        {
            int count = (txtCoords != null ? txtCoords.Length : 0);
            if ( count > 0)
            {
                foreach (var point in txtCoords)
                {
                    var depNode = node.Nodes.Add(String.Format("PointF : {0}", point.ToString()));
                    depNode.Nodes.Add(String.Format("X = {0}", point.X));
                    depNode.Nodes.Add(String.Format("Y = {0}", point.Y));
                }
            }
        }
    }
}
