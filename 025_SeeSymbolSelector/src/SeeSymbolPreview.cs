/*
 * Previews one symbol in a single SeeX viewer and marks its connection points. ShowSymbol splits
 * SymbolFullName into file, folder and name, loads the file from SymbolPath, then walks every
 * entity recursively through FillConnections, which builds a sphere marker for each connection and
 * clears that connection's label. Markers and labels are kept in lists ordered by discovery, which
 * SelectSymbolConnection uses to show one marker and UpdateSymbolConnections uses to fill the
 * labels with new text. SymbolPath, SymbolFullName and Symbol3D must be set before ShowSymbol.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using DevExpress.XtraEditors;

using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

using SolneVik;

namespace SeeSymbolSelector
{
    public partial class SeeSymbolPreview : XtraUserControl
    {
        #region members
        private string symbolFullName = "";
        private string symbolPath = "";
        private bool symbol3D = false;
        // classic format
        private List<Entity> lstEntityConnections = new List<Entity>();
        /// <summary>
        /// Markers and labels are added together, so index i in the marker list and index i in this
        /// list, or in lstEntityConn3DTexts for 3D symbols, refer to the same connection.
        /// </summary>
        private List<devDept.Eyeshot.Entities.Text> lstEntityConnTexts = new List<devDept.Eyeshot.Entities.Text>();
        // 3D format
        private List<devDept.Eyeshot.Entities.AttributeReference> lstEntityConn3DTexts = new List<devDept.Eyeshot.Entities.AttributeReference>();

        /// <summary>
        /// Marker currently added to the scene; markers stay out of the drawing until a connection
        /// is selected.
        /// </summary>
        private Entity lastSelectedConection = null;
        /// <summary>
        /// Colour given to every connection marker sphere.
        /// </summary>
        private Color selectColor = Color.Gold;
        #endregion

        #region properties
        public string SymbolFullName
        {
            get { return symbolFullName; }
            set { symbolFullName = value; }
        }
        public string SymbolPath
        {
            get { return symbolPath; }
            set { symbolPath = value; }
        }
        public bool Symbol3D
        {
            get { return symbol3D; }
            set { symbol3D = value; }
        }
        #endregion

        public SeeSymbolPreview()
        {
            InitializeComponent();

            seeXCtrl1.BackgroundBottomColor = Color.White;
            seeXCtrl1.BackgroundTopColor = Color.LightGray;
            seeXCtrl1.ShowToolBar = false;
        }

        public void ShowSymbol()
        {
            // Classic symbols are flat, so rotation, the view cube and the origin symbol are
            // switched off for them.
            if (symbol3D == false)
            {
                seeXCtrl1.EnableRotation = false;
                seeXCtrl1.ShowCubeView = false;
                seeXCtrl1.ShowOriginSymbol = false;
            }

            // clear connections
            lstEntityConnections.Clear();
            lstEntityConnTexts.Clear();
            lstEntityConn3DTexts.Clear();

            // The lists are cleared before any early return, so a failed or empty request leaves
            // no markers or labels from the previous symbol.
            if (String.IsNullOrEmpty(symbolPath) || String.IsNullOrEmpty(symbolFullName))
            {
                return;
            }

            // show symbol (file,[folder],name)
            string symFile;
            string symFolder;
            string symName;
            // When the full name cannot be split into file, folder and name, nothing is loaded.
            if (!SeeSymbolManager.ReadSymbolName(symbolFullName, out symFile, out symFolder, out symName, symbol3D))
            {
                return;
            }

            // always add extension to file path
            if (symbol3D == false)
            {
                // Example: SymbolPath "Symbols" and file part "base" give "Symbols\base.ses" for a
                // classic symbol and "Symbols\base.ses3d" for a 3D one.
                symFile = System.IO.Path.Combine(symbolPath, symFile) + ".ses";
            }
            else
            {
                symFile = System.IO.Path.Combine(symbolPath, symFile) + ".ses3d";
            }

            // Connections are collected only when loading succeeded; each top-level entity starts
            // the recursion with the identity transform, as it already lies in drawing
            // coordinates.
            if (this.seeXCtrl1.ShowSymbol(symFile, symFolder, symName, symbol3D))
            {
                foreach (Entity ent in seeXCtrl1.DrawingObject.Entities)
                {
                    Transformation transformation = new Identity();
                    FillConnections(ent, transformation, null);
                }
            }
        }

        /// <summary>
        /// Shows the marker at the given connection index and removes the previous one; an index
        /// outside the list, such as -1, only clears the current selection.
        /// </summary>
        public void SelectSymbolConnection(int _index)
        {
            bool regenerate = false;

            // remove last selection
            if (lastSelectedConection != null)
            {
                seeXCtrl1.DrawingObject.Entities.Remove(lastSelectedConection);
                lastSelectedConection = null;
                regenerate = true;
            }

            // show new selection
            if (_index >= 0 && _index < lstEntityConnections.Count)
            {
                lastSelectedConection = lstEntityConnections[_index];
                seeXCtrl1.DrawingObject.Entities.Add(lastSelectedConection);
                // make visible
                seeXCtrl1.DrawingObject.ZoomFit();
                regenerate = true;
            }

            // Redraw only when a marker was removed or added.
            if (regenerate == true)
            {
                seeXCtrl1.DrawingObject.Invalidate();
            }
        }

        /// <summary>
        /// Assigns texts to the connection labels by position: label i gets _connTexts[i], and
        /// labels past the end of the list get an empty string. Example: three labels and ["L1"]
        /// give "L1", "", "". Only labels whose text actually changes count as an update.
        /// </summary>
        public void UpdateSymbolConnections(List<String> _connTexts)
        {
            String newConnText = "";
            int index = 0;
            bool updated = false;

            if (this.symbol3D == true)
            {
                foreach (AttributeReference attReference in lstEntityConn3DTexts)
                {
                    newConnText = "";
                    if (index < _connTexts.Count)
                    {
                        newConnText = _connTexts[index];
                    }

                    if (attReference.Value != newConnText)
                    {
                        attReference.Value = newConnText;
                        updated = true;
                    }
                    index++;
                }
            }
            else
            {
                foreach (Text lstText in lstEntityConnTexts)
                {
                    newConnText = "";
                    if (index < _connTexts.Count)
                    {
                        newConnText = _connTexts[index];
                    }

                    if (lstText.TextString != newConnText)
                    {
                        lstText.TextString = newConnText;
                        updated = true;
                    }
                    index++;
                }
            }

            if (updated == true)
            {
                // Entity regeneration runs only for classic symbols; for 3D symbols only the zoom
                // and redraw follow.
                if (this.symbol3D == false)
                {
                    this.seeXCtrl1.DrawingObject.Entities.Regen();
                }
                seeXCtrl1.DrawingObject.ZoomFit();
                seeXCtrl1.DrawingObject.Invalidate();
            }
        }

        /// <summary>
        /// Recursively finds connections under _entity. _parentTrans maps the entity's containing
        /// block into drawing coordinates, and _attributes holds the attribute references of the
        /// nearest enclosing component, used to find 3D labels. An entity with connection data is a
        /// leaf: its children are not visited.
        /// </summary>
        private void FillConnections(Entity _entity, Transformation _parentTrans, devDept.Eyeshot.Entities.AttributeReferenceDictionary _attributes)
        {
            Block blk = null;

            // check presentation data
            ConnectionPresentationData connData = SeeBaseUtility.GetConnectionData(_entity);
            if (connData != null)
            {
                Point3D ptConn = null;
                double radius = 0.0;
                if (this.symbol3D == true)
                {
                    // Example: connection index 3 looks up the attribute labelled "$C3".
                    String attLabel = "$C" + connData.Index.ToString();
                    AttributeReference attRef = null;
                    if (_attributes != null && _attributes.TryGetValue(attLabel, out attRef) == true)
                    {
                        // An entity carrying connection data is cast to BlockReference, so it must
                        // be one; any other entity type throws here.
                        BlockReference blkRef = (BlockReference)_entity;
                        seeXCtrl1.DrawingObject.Blocks.TryGetValue(blkRef.BlockName, out blk);
                        if (blk != null)
                        {
                            // Full transform into drawing coordinates: the parent transform, then
                            // the reference's own placement, applied after shifting the block base
                            // point to the origin.
                            Transformation transformation = _parentTrans * blkRef.Transformation * new Translation(-blk.BasePoint.X, -blk.BasePoint.Y, -blk.BasePoint.Z);
                            Segment3D segDir = SeeBaseUtility.GetDirection(_entity, seeXCtrl1.DrawingObject.Blocks, false, false);
                            if (segDir != null)
                            {
                                segDir.P1.TransformBy(transformation);
                                // Marker size follows the label height; for example, height 2.5
                                // gives radius 0.5.
                                radius = attRef.Height / 5;
                                Entity entMarker = this.CreateConnectionMarker(segDir.P1, radius);
                                if (entMarker != null)
                                {
                                    lstEntityConnections.Add(entMarker);
                                    // The label is emptied so the preview shows no connection text
                                    // until UpdateSymbolConnections fills it.
                                    attRef.Value = "";
                                    lstEntityConn3DTexts.Add(attRef);
                                    return;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // read block
                    BlockReference blkRef = (BlockReference)_entity;
                    seeXCtrl1.DrawingObject.Blocks.TryGetValue(blkRef.BlockName, out blk);
                    if (blk != null)
                    {
                        foreach (Entity entity in blk.Entities)
                        {
                            // Only the first Text in the block is used as the label; the loop
                            // breaks after it even when no marker was created.
                            if (entity is Text)
                            {
                                Text text = (Text)entity;
                                radius = text.Height / 5;
                                // calculate global center
                                ptConn = (Point3D)blkRef.InsertionPoint.Clone();
                                // The insertion point is already in the parent block's
                                // coordinates, so only the parent transform is applied to it.
                                ptConn.TransformBy(_parentTrans);
                                Entity entMarker = this.CreateConnectionMarker(ptConn, radius);
                                if (entMarker != null)
                                {
                                    lstEntityConnections.Add(entMarker);
                                    text.TextString = "";
                                    lstEntityConnTexts.Add(text);
                                }
                                break;
                            }
                        }
                    }
                }

                return;
            }

            // check entities with attributes
        if (_entity is BlockReference)
            {
                BlockReference blkRef = (BlockReference)_entity;
                seeXCtrl1.DrawingObject.Blocks.TryGetValue(blkRef.BlockName, out blk);
                if (blk != null)
                {
                    // Each component reference replaces the inherited attributes, so connections
                    // below it use the attributes of the nearest enclosing component.
                    if (SeeBaseUtility.IsEntityComponent(_entity) == true)
                    {
                        // set attributes on first nested level
                        _attributes = blkRef.Attributes;
                    }
                    // update transformation
                    _parentTrans = _parentTrans * blkRef.Transformation * new Translation(-blk.BasePoint.X, -blk.BasePoint.Y, -blk.BasePoint.Z);
                    // iterate all sub children
                    foreach (Entity entity in blk.Entities)
                    {
                        // The accumulated transform is computed once before the loop, so all
                        // children share it; reassigning the parameter does not change the value
                        // the caller passes to this entity's siblings.
                        FillConnections(entity, _parentTrans, _attributes);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a sphere marker of the given radius centred on _pt; callers skip it when null is
        /// returned.
        /// </summary>
        private Entity CreateConnectionMarker(Point3D _pt, double _radius)
        {
            devDept.Eyeshot.Entities.Solid solidSphere = devDept.Eyeshot.Entities.Solid.CreateSphere(_radius, 100, 10);
            if (solidSphere != null)
            {
                solidSphere.Translate(_pt.X, _pt.Y, _pt.Z);
                // The entity colour takes effect because the colour method is set to byEntity.
                solidSphere.ColorMethod = colorMethodType.byEntity;
                solidSphere.Color = selectColor;
            }
            return solidSphere;
        }
    }
}
