/*
 * Extends the Eyeshot Model control into a drawing sheet that owns the project databases, named
 * work planes, a component manager and a settings store, and saves all of it in its own versioned
 * binary format. Write emits a version number and then each section in a fixed order; Read
 * consumes the same order and skips sections that older versions lack. Loading also rebuilds
 * entity groups and the id lookups that relation-aware selection depends on. Selection is mirrored
 * in selectedEntityList, which OnSelectionChanged keeps in step with Eyeshot's selection flags and
 * widens to related components and identified entities. Printing saves the view state, hides
 * excluded entities, and renders a print view to a bitmap, hidden-line vectors or a projected
 * drill-hole contour. It then restores everything it changed.
 */
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using PelvaVel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using System.IO;
using Point = System.Drawing.Point;
using Block = devDept.Eyeshot.Block;



namespace SolneVik {

    /// <summary>
    /// Derived classes customise it through virtual hooks: CreateComponentManager and
    /// InitComponentManager at construction, OnReadEntity, OnWriteEntity and OnAfterReadData around
    /// serialization, OnSelectionChanged for selection, OnActivePlaneChanged for plane switches and
    /// OnAfterLoadTemplate after template files.
    /// </summary>
    public class SeeBasePaper : devDept.Eyeshot.Model {

        #region Fields
        /// <summary>
        /// Dirty flag exposed through IsModified; the methods shown here never set it, so it
        /// changes only through that property or in derived classes.
        /// </summary>
        protected bool isModified;
        /// <summary>
        /// Created through the overridable CreateComponentManager in the constructor; ReadEntities
        /// registers loaded components in it, and Write and Read persist its next component and
        /// connection ids right after the entity section.
        /// </summary>
        private ComponentBaseManager componentManager;
        private SeePlaneList seePlanes = new SeePlaneList();
        private SeeDbEquipments equipmentList = new SeeDbEquipments();
        private SeeDbWires wireList = new SeeDbWires();
        private SeeDbNets netList = new SeeDbNets();
        private SeeDbCables cableList = new SeeDbCables();
        private SeeDbLogicalLinks logicalLinkList = new SeeDbLogicalLinks();
        private SeeSettings seeSettings = new SeeSettings();
        private SeePrintViewList printViewList = new SeePrintViewList();
        /// <summary>
        /// Maps unique id to entity for entities that carry unique-identified data but no component
        /// data; filled by ReadEntities, walked recursively by SelectUniqueIdentifiedEntity through
        /// each entity's child ids, and shrunk through RemoveUniqueIdentifiedEntity.
        /// </summary>
        protected Dictionary<string, Entity> uniqueIdentifiedEntities = new Dictionary<string, Entity>();
        /// <summary>
        /// Mirror of the current selection, maintained by OnSelectionChanged; entries whose
        /// Selected flag was cleared elsewhere are dropped the next time OnSelectionChanged runs,
        /// and RefreshSelectedEntityList rebuilds it from the entity flags.
        /// </summary>
        protected List<Entity> selectedEntityList = new List<Entity>();
        /// <summary>
        /// Used as a set (the value is always true) of helper entities that AddTemporaryEntity
        /// places in the real model; WriteEntities and GetAllUsedBlocks skip them, so they are
        /// never saved and never keep a block alive.
        /// </summary>
        protected Dictionary<Entity, bool> temporaryEntities = new Dictionary<Entity, bool>();
        /// <summary>
        /// Maps a block reference given to AddTemporarySimpleEntity to the flattened clones it
        /// produced in TempEntities, so RemoveTemporarySimpleEntity can remove them all by the
        /// original reference.
        /// </summary>
        protected Dictionary<Entity, List<Entity>> temporarySimpleEntities = new Dictionary<Entity, List<Entity>>();
        private string userSettingPath = "";
        private string templateDirectory = "";
        /// <summary>
        /// Replaced by a fresh GUID string at construction; Read overwrites it only for data
        /// versions above 25, so older files keep the GUID generated when this paper was created.
        /// </summary>
        private string drawingIdentifier = "";
        private SeeDbExternalGraphics externalGraphicList = new SeeDbExternalGraphics();
        private SeeDbDrawingInfoes drawingInfoesList = new SeeDbDrawingInfoes();
        private SeeDbPartNumbers partNumberList = new SeeDbPartNumbers();
        private SeeFilterList filterList = new SeeFilterList();
        #endregion

        #region Base
        /// <summary>
        /// The custom layer and line type lists are installed before anything reads Layers or
        /// LineTypes, because those properties cast the base lists with as and would otherwise
        /// yield null. The component manager is created here through the overridable factory,
        /// before any file can be read.
        /// </summary>
        public SeeBasePaper() : base() {
            // Interactive picks from Eyeshot are routed into the virtual OnSelectionChanged, the
            // same handler FireSelectionChanged uses for selection changes made in code.
            SelectionChanged += new devDept.Eyeshot.Environment.SelectionChangedEventHandler(this.SeePaper_SelectionChanged);
            Layers = new SeeLayerList();
            LineTypes = new SeeLineTypeList();
            InitComponentManager(CreateComponentManager());

            Unlock("YOUR-EYESHOT-LICENSE-KEY");

            DefaultMaterial.EnvironmentMappingImage = Properties.Resources.blank;
            Rendered.EnvironmentMappingImage = Properties.Resources.blank;

            this.DefaultColor = Color.LightGray;
            this.AccurateTransparency = false;

            // Tessellation recycling starts on; RegenAllCurved, RegenAllEntities and RegenEntity
            // switch it off only for the duration of a forced retessellation and then put the
            // previous value back.
            Brep.RecycleTessellation = true;
            Units = devDept.Geometry.linearUnitsType.Millimeters;

            Turbo.MaxComplexity = int.MaxValue;

            // A new paper gets its own identifier and the default settings before any file is
            // loaded into it.
            this.ResetDrawingIdentifier();
            this.InitializeSettings();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SeeDbEquipments EquipmentList {
            get { return this.equipmentList; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SeeDbWires WireList {
            get { return this.wireList; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SeeDbNets NetList {
            get { return this.netList; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SeeDbCables CableList {
            get { return this.cableList; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SeeDbLogicalLinks LogicalLinkList {
            get { return this.logicalLinkList; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SeePlaneList SeePlanes {
            get { return seePlanes; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SeeSettings SeeSettings {
            get { return seeSettings; }
            set { seeSettings = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SeePrintViewList PrintViewList {
            get { return printViewList; }
            set { printViewList = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new SeeLayerList Layers {
            // The base list is reinterpreted with as, so this returns null if a layer list that is
            // not a SeeLayerList is assigned; Read, Write and every visibility check in this class
            // go through this property.
            get { return base.Layers as SeeLayerList; }
            set { base.Layers = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool OptimizeForPerformance {
            get { return seeSettings.GetPropertyBoolean(SeeSettingsConstant.OptimizeForPerformance); }
            // The value is stored in the settings first, so it is saved with the drawing. True
            // strips edges, silhouettes, internal wires, reflections and shadows from every
            // display mode. False turns reflections, shadows and silhouettes back on but does not
            // touch edges or internal wires. Both branches regenerate all entities and repaint.
            set {
                seeSettings.SetProperty(SeeSettingsConstant.OptimizeForPerformance, value);
                if (value) {
                    this.HideSmall = false;
                    this.AccurateTransparency = false;
                    this.Rendered.SilhouettesDrawingMode = devDept.Eyeshot.silhouettesDrawingType.Never;
                    this.Rendered.ShowEdges = false;
                    this.Rendered.ShowInternalWires = false;
                    this.Rendered.PlanarReflections = false;
                    this.Rendered.ShadowMode = devDept.Graphics.shadowType.None;
                    this.Rendered.RealisticShadowQuality = devDept.Graphics.realisticShadowQualityType.Disabled;

                    this.Shaded.SilhouettesDrawingMode = devDept.Eyeshot.silhouettesDrawingType.Never;
                    this.Shaded.ShowEdges = false;
                    this.Shaded.ShowInternalWires = false;
                    this.Shaded.ShadowMode = devDept.Graphics.shadowType.None;

                    this.HiddenLines.SilhouettesDrawingMode = devDept.Eyeshot.silhouettesDrawingType.Never;
                    this.HiddenLines.ShowEdges = false;
                    this.HiddenLines.ShowInternalWires = false;

                    this.Flat.SilhouettesDrawingMode = devDept.Eyeshot.silhouettesDrawingType.Never;
                    this.Flat.ShowEdges = false;
                    this.Flat.ShowInternalWires = false;

                    Entities.Regen();
                    Invalidate();
                } else {
                    HideSmall = false;
                    Rendered.PlanarReflections = true;
                    Rendered.ShadowMode = devDept.Graphics.shadowType.SimpleAdvanced;
                    Rendered.RealisticShadowQuality = devDept.Graphics.realisticShadowQualityType.Normal;
                    Wireframe.SilhouettesDrawingMode = devDept.Eyeshot.silhouettesDrawingType.Always;
                    Shaded.SilhouettesDrawingMode = devDept.Eyeshot.silhouettesDrawingType.Always;
                    Rendered.SilhouettesDrawingMode = devDept.Eyeshot.silhouettesDrawingType.Always;
                    Entities.Regen();
                    Invalidate();
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowOriginSymbol {
            get { return seeSettings.GetPropertyBoolean(SeeSettingsConstant.ShowOriginSymbol); }
            // Stores the flag and applies it to the origin symbol at once; Read reapplies the
            // saved value through this setter after loading.
            set {
                seeSettings.SetProperty(SeeSettingsConstant.ShowOriginSymbol, value);
                this.OriginSymbol.Visible = value;
                Invalidate();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SeePlane ActivePlane {
            // Null whenever the grid holds a plane that is not a SeePlane, for instance after
            // InitControl sets Plane.XY; RestoreActivePlane and SetGridStep test for this case.
            get { return Grid.Plane as SeePlane; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsModified {
            get { return isModified; }
            set { isModified = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<devDept.Eyeshot.Entities.Entity> SelectedEntityList {
            get { return selectedEntityList; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string UserSettingPath {
            get { return userSettingPath; }
            set { userSettingPath = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string TemplateDirectory {
            get { return templateDirectory; }
            set { templateDirectory = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new SeeLineTypeList LineTypes {
            get { return base.LineTypes as SeeLineTypeList; }
            set { base.LineTypes = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DrawingIdentifier {
            get { return drawingIdentifier; }
            set { drawingIdentifier = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ComponentBaseManager ComponentManager {
            get { return componentManager; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SeeDbExternalGraphics ExternalGraphicList {
            get { return externalGraphicList; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SeeDbDrawingInfoes DrawingInfoesList {
            get { return drawingInfoesList; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SeeDbPartNumbers PartNumberList {
            get { return partNumberList; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SeeFilterList FilterList {
            get { return filterList; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new devDept.Eyeshot.selectionFilterType SelectionFilterMode {
            get { return base.SelectionFilterMode; }
            // Changing the filter clears the tracked selection list, so it cannot hold entities
            // picked under the old filter; assigning the same value does nothing.
            // ProcessSelectionVisibleOnly writes base.SelectionFilterMode directly to switch modes
            // briefly without this clearing.
            set {
                if (base.SelectionFilterMode != value) {
                    base.SelectionFilterMode = value;
                    selectedEntityList.Clear();
                }
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Appends each non-empty list of entity indices as a new Eyeshot group and stamps those
        /// entities with the new group's number. Numbers start at the current Groups.Count and
        /// advance only for lists actually added; the keys serve only to keep the lists apart.
        /// Example, with the lists visited in this order: 2 existing groups and {5:[0,3], 9:[],
        /// 12:[7]} give entities 0 and 3 group 2, skip the empty list, and give entity 7 group 3.
        /// </summary>
        public void AddGroups(Dictionary<int, List<int>> entityGroups) {
            if (entityGroups == null) {
                return;
            }
            if (entityGroups.Count == 0) {
                return;
            }
            int groupIndex = Groups.Count;
            int entityIndex = 0;
            List<int> groupList = null;
            foreach (int keyGroupIndex in entityGroups.Keys) {
                groupList = entityGroups[keyGroupIndex];
                if (groupList != null && groupList.Count > 0) {
                    Groups.Add(groupList);
                    for (int j = 0; j < groupList.Count; j++) {
                        entityIndex = groupList[j];
                        // Indices outside Entities stay in the stored group list, but no entity is
                        // stamped for them.
                        if (entityIndex >= 0 && entityIndex < Entities.Count) {
                            Entities[entityIndex].GroupIndex = groupIndex;
                        }
                    }
                    groupIndex = groupIndex + 1;
                }
            }
        }

        /// <summary>
        /// Stores the sheet size in mm and sets up the default planes or the given plane
        /// </summary>
        public void SetPageSize(double sizeX, double sizeY, double sizeZ, SeePlane plane) {
            // The sizes are stored before any plane is built, because AddPlane reads them back
            // from the settings to compute each plane's grid extents.
            SeeSettings.SetProperty(SeeSettingsConstant.SheetSizeX, sizeX);
            SeeSettings.SetProperty(SeeSettingsConstant.SheetSizeY, sizeY);
            SeeSettings.SetProperty(SeeSettingsConstant.SheetSizeZ, sizeZ);

            // With no plane given, three default planes are built through the sheet's corners and
            // only the front plane is made active. For 4200 x 2970 x 4200 the front plane passes
            // through (0,0,0), (4200,0,0) and (0,2970,0), the top plane through (0,0,4200),
            // (4200,0,4200) and (0,0,0), and the right plane through (0,0,4200), (0,0,0) and
            // (0,2970,4200). Because AddPlane checks names, repeating this adds no duplicate names
            // to the list.
            if (plane == null) {
                double minX = 0.0;
                double maxX = sizeX;
                double minY = 0.0;
                double maxY = sizeY;
                double minZ = 0.0;
                double maxZ = sizeZ;

                AddPlane("Front Plane", new devDept.Geometry.Point3D(minX, minY, 0), new devDept.Geometry.Point3D(maxX, minY,
                    0), new devDept.Geometry.Point3D(minX, maxY, 0), true);
                AddPlane("Top Plane", new devDept.Geometry.Point3D(minX, 0, maxZ), new devDept.Geometry.Point3D(maxX, 0, maxZ),
                    new devDept.Geometry.Point3D(minX, 0, minZ), false);
                AddPlane("Right Plane", new devDept.Geometry.Point3D(0, minY, maxZ), new devDept.Geometry.Point3D(0, minY, minZ),
                    new devDept.Geometry.Point3D(0, maxY, maxZ), false);
            } else {
                // A supplied plane, such as the stored active plane during Read, is put on the
                // grid, marked active, and the camera is turned onto it.
                SetPlane(plane, true, true);
            }
        }

        /// <summary>
        /// Builds a plane through three points, takes the current grid step, and derives its grid
        /// rectangle from the stored sheet size through GetMinMaxPointOnPlane. Points rejected by
        /// ValidatePlanePoints return null and change nothing. The points are cloned, so later
        /// edits to the caller's objects do not move the plane. If the name exists and
        /// overwriteExisting is false, the list keeps the old plane, yet the new object is still
        /// returned and, with makeActive, still put on the grid.
        /// </summary>
        public SeePlane AddPlane(string name, Point3D p1, Point3D p2, Point3D p3, bool makeActive, bool overwriteExisting = false, bool _setPlaneView = true) {
            if (!SeeBaseUtility.ValidatePlanePoints(p1, p2, p3)) {
                return null;
            }
            SeePlane newPlane = new SeePlane((Point3D)p1.Clone(), (Point3D)p2.Clone(), (Point3D)p3.Clone()) {
                Name = name,
                GridStep = Grid.Step
            };

            Point2D gridMin = null;
            Point2D gridMax = null;
            SeeBaseMathUtility.GetMinMaxPointOnPlane(newPlane, seeSettings.GetPropertyDouble(SeeSettingsConstant.SheetSizeX), seeSettings.GetPropertyDouble(SeeSettingsConstant.SheetSizeY), seeSettings.GetPropertyDouble(SeeSettingsConstant.SheetSizeZ), p1, p2, p3, out gridMin, out gridMax);
            newPlane.GridMin = gridMin;
            newPlane.GridMax = gridMax;
            AddPlane(newPlane, makeActive, true, overwriteExisting, _setPlaneView);

            return newPlane;
        }

        /// <summary>
        /// Adds a new plane to the list.
        /// If makeActive is true, it will also assign it to the grid.
        /// </summary> 
        public bool AddPlane(SeePlane plane, bool makeActive, bool checkIfExists = true, bool overwriteExisting = false, bool _setPlaneView = true) {
            // The name lookup runs only when checkIfExists or overwriteExisting is set; with both
            // false the plane is appended even if its name is taken. An existing name without
            // overwriteExisting leaves the list unchanged. The result is false only for a null
            // plane, so true does not mean the plane was added.
            if (plane == null) {
                return false;
            }

            int planeIndex = -1;
            if ((checkIfExists) || (overwriteExisting)) {
                planeIndex = seePlanes.FindPlaneIndex(plane.Name);
            }

            if (planeIndex == -1) {
                seePlanes.Add(plane);
            } else if (overwriteExisting) {
                seePlanes.ExchangePlane(planeIndex, plane);
            }

            if (makeActive) {
                // Activation here always passes true for making the plane active, so the plane
                // list records it and OnActivePlaneChanged is raised.
                SetPlane(plane, true, _setPlaneView, true);
            }
            return true;
        }

        /// <summary>
        /// Puts the plane on the grid and copies its grid rectangle as clones, so the grid and the
        /// plane share no point objects. A GridStep of zero or less on the plane leaves the current
        /// grid step in place. Only with _makeActive is the plane recorded as active and
        /// OnActivePlaneChanged raised. If asked, the camera is also turned onto the plane and
        /// zoomed to its grid rectangle.
        /// </summary>
        public void SetPlane(SeePlane _plane, bool _makeActive, bool _setPlaneView, bool _redraw = true) {
            if (_plane == null) {
                return;
            }
            Grid.Plane = _plane;

            if (_plane.GridStep > 0) {
                Grid.Step = _plane.GridStep;
            }

            Grid.Min = (Point2D)_plane.GridMin.Clone();
            Grid.Max = (Point2D)_plane.GridMax.Clone();
            if (_makeActive) {
                seePlanes.SetActivePlane(_plane);
                OnActivePlaneChanged();
                if (_setPlaneView) {
                    SetView(_plane.Equation, _plane.AxisY, false, 10);

                    // The four grid corners are mapped from plane coordinates to world points and
                    // fitted into the view. ZoomToRect fits all four points as one set, so the
                    // order in which they are passed does not affect the result.
                    Point2D topLeft = new Point2D(_plane.GridMin.X, _plane.GridMin.Y);
                    Point2D topRight = new Point2D(_plane.GridMax.X, _plane.GridMin.Y);
                    Point2D bottomRight = new Point2D(_plane.GridMax.X, _plane.GridMax.Y);
                    Point2D bottomLeft = new Point2D(_plane.GridMin.X, _plane.GridMax.Y);

                    Point3D pt3dTopLeft = _plane.PointAt(topLeft);
                    Point3D pt3dTopRight = _plane.PointAt(topRight);
                    Point3D pt3dBottomRight = _plane.PointAt(bottomRight);
                    Point3D pt3dBottomLeft = _plane.PointAt(bottomLeft);

                    ZoomToRect(pt3dTopLeft, pt3dTopRight, pt3dBottomRight, pt3dBottomLeft);
                }

            }
            if (_redraw) {
                Invalidate();
            }
        }

        /// <summary>
        /// Removes the plane by object reference; the string overload removes by name and returns
        /// the plane list's result. Neither overload changes the grid when the deleted plane is the
        /// one currently shown.
        /// </summary>
        public void DeletePlane(SeePlane plane) {
            if (plane == null) {
                return;
            }
            seePlanes.Remove(plane);
        }

        public bool DeletePlane(string _planeName) {
            return seePlanes.DeletePlane(_planeName);
        }

        /// <summary>
        /// Rebuilds the tracked selection by scanning every entity's selection flag in model order.
        /// It fires no event, so relation handling does not run.
        /// </summary>
        public void RefreshSelectedEntityList() {
            selectedEntityList.Clear();
            foreach (Entity ent in this.Entities) {
                if (SeeBaseUtility.IsEntitySelected(ent)) {
                    selectedEntityList.Add(ent);
                }
            }
        }

        /// <summary>
        /// Raises the same selection handling as an interactive pick, for entities changed in code;
        /// nothing happens when both lists are null or empty. Each list is copied into SelectedItem
        /// arrays before the handler runs, so the handler's edits to selectedEntityList, which
        /// UnSelectAll passes in, do not change what it receives. UseRelationsForSelection takes
        /// the caller's value only while OnSelectionChanged runs and is then set back.
        /// </summary>
        public void FireSelectionChanged(List<Entity> _addedListEntities, List<Entity> _removedListEntities, bool _useRelations = true) {
            if ((_addedListEntities == null || _addedListEntities.Count == 0)
                && (_removedListEntities == null || _removedListEntities.Count == 0)) {
                return;
            }

            devDept.Eyeshot.Environment.SelectedItem[] addedItems = null;
            devDept.Eyeshot.Environment.SelectedItem[] removedItems = null;
            if (_addedListEntities != null && _addedListEntities.Count > 0) {
                addedItems = new devDept.Eyeshot.Environment.SelectedItem[_addedListEntities.Count];
                for (int j = 0; j < _addedListEntities.Count; j++) {
                    addedItems[j] = new devDept.Eyeshot.Environment.SelectedItem(_addedListEntities[j]);
                }
            }
            if (_removedListEntities != null && _removedListEntities.Count > 0) {
                removedItems = new devDept.Eyeshot.Environment.SelectedItem[_removedListEntities.Count];
                for (int j = 0; j < _removedListEntities.Count; j++) {
                    removedItems[j] = new devDept.Eyeshot.Environment.SelectedItem(_removedListEntities[j]);
                }
            }
            bool oldUseRelations = seeSettings.GetPropertyBoolean(SeeSettingsConstant.UseRelationsForSelection);
            seeSettings.SetProperty(SeeSettingsConstant.UseRelationsForSelection, _useRelations);
            OnSelectionChanged(new devDept.Eyeshot.Environment.SelectionChangedEventArgs(addedItems, removedItems, this));
            seeSettings.SetProperty(SeeSettingsConstant.UseRelationsForSelection, oldUseRelations);
        }

        /// <summary>
        /// The grid takes the step only if it is positive, while the active plane stores the given
        /// value as is; SetPlane later ignores a stored step of zero or less.
        /// </summary>
        public void SetGridStep(double step) {
            if (step > 0.0) {
                Grid.Step = step;
            }
            if (ActivePlane != null) {
                ActivePlane.GridStep = step;
            }
        }

        /// <summary>
        /// Produces one 2D view for each entry of PrintViewList, or null when there is none. It
        /// drives the list branch of PrintPageEx at actual size, scale 1 and a 1920 x 1080 target
        /// resolution. The bitmap, hidden-line, bound and label outputs of that call are discarded,
        /// because each view's result is already stored in the returned list.
        /// </summary>
        public List<SeePrint2DView> GeneratePrint2DViews() {
            if (PrintViewList == null || PrintViewList.Count == 0) {
                return null;
            }
            List<SeePrint2DView> view2DList = new List<SeePrint2DView>();

            Bitmap printBitmap = null;
            devDept.Eyeshot.HiddenLinesViewOnPaper printHiddenLines = null;
            double boundWidth = 0;
            double boundHeight = 0;
            List<See2DText> labelsList = null;

            Size printResolution = new Size(1920, 1080);
            PrintPageEx(view2DList, null, SeeDisplayType.Rendered, false, true, 1.0, printResolution, out printBitmap, out printHiddenLines, out boundWidth, out boundHeight, out labelsList);

            return view2DList;
        }

        /// <summary>
        /// Single-view entry point: renders _printView, or the current screen in _printStyle when
        /// the view is null, through the save, hide, render and restore sequence of PrintPageEx. It
        /// returns either a bitmap or a hidden-lines result, together with the printed bounds and
        /// labels.
        /// </summary>
        public void PrintPage(SeePrintView _printView, SeeDisplayType _printStyle, bool _printFitToPage, bool _printActualSize, double _printScaleFactor, Size _printImageResolution, out Bitmap _printBitmap, out devDept.Eyeshot.HiddenLinesViewOnPaper _printHiddenLines, out double _printBoundWidth, out double _printBoundHeight, out List<See2DText> _labelsList) {
            PrintPageEx(null, _printView, _printStyle, _printFitToPage, _printActualSize, _printScaleFactor, _printImageResolution, out _printBitmap, out _printHiddenLines, out _printBoundWidth, out _printBoundHeight, out _labelsList);
        }

        /// <summary>
        /// Acts only when the grid holds a plane that is not a SeePlane. It puts the list's active
        /// plane back on the grid with its extents, without turning the view or raising
        /// OnActivePlaneChanged.
        /// </summary>
        public void RestoreActivePlane() {
            if (ActivePlane == null) {
                SeePlane activePlane = SeePlanes.GetActivePlane();
                if (activePlane != null) {
                    SetPlane(activePlane, false, false);
                }
            }
        }

        /// <summary>
        /// Flags every entity as selected and reports all of them as added in one event.
        /// OnSelectionChanged then fills selectedEntityList and, with relations on, also spreads
        /// the change to related entities. An empty model fires nothing.
        /// </summary>
        public void SelectAll(bool _useRelations = true) {
            if (Entities.Count == 0)
                return;

            List<Entity> selectedList = new List<Entity>();
            foreach (Entity ent in Entities) {
                SeeBaseUtility.SelectEntity(ent, true);

                selectedList.Add(ent);

            }
            this.FireSelectionChanged(selectedList, null, _useRelations);
        }

        /// <summary>
        /// Clears only entities in the tracked list, not entities flagged outside it. The event is
        /// raised before the list is cleared, so the handler still sees the removed entities. With
        /// fireEvent false, related components are not deselected through the relation logic.
        /// </summary>
        public void UnSelectAll(bool _useRelations = true, bool fireEvent = true) {
            if (selectedEntityList.Count == 0) {
                return;
            }
            foreach (Entity ent in selectedEntityList) {
                SeeBaseUtility.SelectEntity(ent, false);
            }
            if (fireEvent) {
                this.FireSelectionChanged(null, selectedEntityList, _useRelations);
            }

            selectedEntityList.Clear();
        }

        /// <summary>
        /// Deselects tracked entities that are no longer visible and drops them from the list,
        /// without raising a selection event.
        /// </summary>
        public void UnSelectAllHiddenEntities() {
            foreach (Entity ent in selectedEntityList) {
                if (!ent.Visible) {
                    SeeBaseUtility.SelectEntity(ent, false);
                }
            }
            selectedEntityList.RemoveAll(ent => { return !ent.Visible; });

        }

        /// <summary>
        /// Sets the flag on each given entity and reports the whole list as added or removed,
        /// including entities whose flag was already in that state.
        /// </summary>
        public void SelectEntities(List<Entity> _listEntities, bool _select, bool _useRelations = true) {
            if (_listEntities == null || _listEntities.Count == 0) {
                return;
            }
            foreach (Entity ent in _listEntities) {
                SeeBaseUtility.SelectEntity(ent, _select);
            }
            if (_select) {
                this.FireSelectionChanged(_listEntities, null, _useRelations);
            } else {
                this.FireSelectionChanged(null, _listEntities, _useRelations);
            }
        }

        /// <summary>
        /// Adds a helper entity to the real model, made unselectable and recorded, so WriteEntities
        /// skips it and it never counts as a block user. A null entity is ignored.
        /// </summary>
        public void AddTemporaryEntity(Entity _entity) {
            if (_entity == null) {
                return;
            }
            _entity.Selectable = false;
            Entities.Add(_entity);
            temporaryEntities[_entity] = true;
        }

        /// <summary>
        /// Takes the entity out of the model and out of the record, but unlike
        /// RemoveAllTemporaryEntities it leaves Selectable false.
        /// </summary>
        public void RemoveTemporaryEntity(Entity _entity) {
            if (_entity == null) {
                return;
            }
            Entities.Remove(_entity);
            temporaryEntities.Remove(_entity);
        }

        /// <summary>
        /// Restores Selectable on each tracked helper before removing it from the model, then
        /// empties the record.
        /// </summary>
        public void RemoveAllTemporaryEntities() {
            foreach (Entity ent in temporaryEntities.Keys) {
                ent.Selectable = true;
                Entities.Remove(ent);
            }
            temporaryEntities.Clear();
        }

        /// <summary>
        /// Draws an entity as an overlay in TempEntities, beside the model rather than in Entities;
        /// entities hidden by their own state or layer are skipped. Curves, faces and texts get the
        /// selection color when selected (or when _setSelected forces it), and their resolved color
        /// otherwise. Without _makeCopy the original entity is recolored and regenerated in place.
        /// Block references are expanded into transformed clones of their visible content; any
        /// other type is ignored.
        /// </summary>
        public void AddTemporarySimpleEntity(Entity _entity, bool _makeCopy = false, bool _setSelected = false) {
            if (_entity == null) {
                return;
            }
            if (!SeeBaseUtility.IsEntityVisible(_entity, Layers)) {
                return;
            }
            bool isSelectedParent = false;
            if (_setSelected) {
                isSelectedParent = true;
            } else {
                isSelectedParent = SeeBaseUtility.IsEntitySelected(_entity);
            }
            if (_entity is ICurve || _entity is IFace || _entity is IText) {
                if (_makeCopy) {
                    _entity = (Entity)_entity.Clone();
                }

                if (isSelectedParent) {
                    _entity.ColorMethod = devDept.Eyeshot.Entities.colorMethodType.byEntity;
                    _entity.Color = this.SelectionColor;
                } else {
                    _entity.Color = SeeBaseUtility.GetEntityColor(_entity, Layers);
                    _entity.ColorMethod = devDept.Eyeshot.Entities.colorMethodType.byEntity;
                }
                RegenEntity(_entity);
                TempEntities.Add(_entity);
            } else if (_entity is BlockReference) {
                // Each block reference starts with its own parent map and the identity transform,
                // and its flattened clones are registered under the original reference so they can
                // be removed together.
                Dictionary<Entity, Entity> dicBlocksParents = new Dictionary<Entity, Entity>();
                List<Entity> lstTempEntities = new List<Entity>();
                devDept.Geometry.Transformation parentTransform = new devDept.Geometry.Identity();
                AddTemporaryBlockRef((BlockReference)_entity, parentTransform, lstTempEntities, dicBlocksParents, isSelectedParent);

                // A reference whose block is missing or has nothing visible adds no entry, so
                // RemoveTemporarySimpleEntity then falls back to removing the reference itself
                // from TempEntities.
                if (lstTempEntities.Count > 0) {
                    TempEntities.AddRange(lstTempEntities);
                    temporarySimpleEntities[_entity] = lstTempEntities;
                }
            }
        }

        /// <summary>
        /// For an expanded block reference, removes every clone it produced; for anything else,
        /// removes the entity itself from TempEntities.
        /// </summary>
        public void RemoveTemporarySimpleEntity(Entity _entity) {
            if (_entity == null) {
                return;
            }
            List<Entity> entList = null;
            if (temporarySimpleEntities.TryGetValue(_entity, out entList)) {
                foreach (Entity ent in entList) {
                    TempEntities.Remove(ent);
                }
                temporarySimpleEntities.Remove(_entity);
            } else {
                TempEntities.Remove(_entity);
            }
        }

        /// <summary>
        /// Empties the overlay collection and the clone map together, so no clone list outlives its
        /// overlays.
        /// </summary>
        public void RemoveAllTemporarySimpleEntities() {
            TempEntities.Clear();
            temporarySimpleEntities.Clear();
        }

        /// <summary>
        /// Makes sure the settings hold a line weight list filled with default values, creating and
        /// storing one if it is absent, then fills the line type list with its defaults.
        /// </summary>
        public void InitLineStyles() {
            SeeLineWeightList lineWeightList = (SeeLineWeightList)seeSettings.GetPropertyCustom(SeeSettingsConstant.LineWeightList);
            if (lineWeightList == null) {
                lineWeightList = new SeeLineWeightList();
                lineWeightList.FillDefaultValues();
                seeSettings.SetProperty(SeeSettingsConstant.LineWeightList, lineWeightList);
            } else {
                lineWeightList.FillDefaultValues();
            }
            LineTypes.FillDefaultValues();
        }

        /// <summary>
        /// Returns a new list, so callers can edit it without touching the lookup. onlySelected
        /// takes precedence over onlyVisible: when it is set, only selection is checked and hidden
        /// selected entities are kept. Filtering runs backwards, so RemoveAt does not shift entries
        /// that have yet to be checked.
        /// </summary>
        public List<Entity> GetAllUniqueIdentifiedEntities(bool onlySelected = false, bool onlyVisible = true) {
            List<Entity> entityList = new List<Entity>(uniqueIdentifiedEntities.Values);
            if (onlySelected) {
                for (int j = entityList.Count - 1; j >= 0; j--) {
                    if (!SeeBaseUtility.IsEntitySelected(entityList[j])) {
                        entityList.RemoveAt(j);
                    }
                }
            } else if (onlyVisible) {
                for (int j = entityList.Count - 1; j >= 0; j--) {
                    if (!SeeBaseUtility.IsEntityVisible(entityList[j], Layers)) {
                        entityList.RemoveAt(j);
                    }
                }
            }
            return entityList;
        }

        /// <summary>
        /// The id must not be null, since the dictionary lookup rejects null keys. With
        /// selectedOnly, an entity that exists but is not selected yields null, the same as a
        /// missing id.
        /// </summary>
        public Entity FindUniqueIdentifiedEntity(string id, bool selectedOnly = false) {
            Entity entity = null;
            uniqueIdentifiedEntities.TryGetValue(id, out entity);
            if (selectedOnly && entity != null && !SeeBaseUtility.IsEntitySelected(entity)) {
                entity = null;
            }
            return entity;
        }

        public void RemoveUniqueIdentifiedEntity(string id) {
            uniqueIdentifiedEntities.Remove(id);
        }

        public void ResetDrawingIdentifier() {
            drawingIdentifier = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Copies this paper into _target by writing it in the native binary format to memory and
        /// reading it back, after clearing the target. Because Write runs WriteBlocks, unused
        /// blocks are pruned from this source paper as a side effect, and temporary entities are
        /// not carried over. The target's Read also reapplies the page size and zooms when it has
        /// viewports.
        /// </summary>
        public void CloneDataTo(SeeBasePaper _target) {
            _target.Clear();
            using (MemoryStream mStream = new MemoryStream()) {
                using (BinaryWriter writer = new BinaryWriter(mStream)) {
                    this.Write(writer);
                    writer.Flush();
                    mStream.Seek(0, SeekOrigin.Begin);
                    using (BinaryReader reader = new BinaryReader(mStream)) {
                        _target.Read(reader);
                        reader.Close();
                    }
                    writer.Close();
                }
                mStream.Close();
            }
        }

        /// <summary>
        /// A block counts as used when a non-temporary block reference in the model reaches it,
        /// directly or through nested references. With a name set, only blocks named in it may be
        /// removed, and an empty set removes nothing. Without a set, every unused block is removed,
        /// and if none is used all blocks are cleared. Example: the model references A, A contains
        /// a reference to B, and C is unreferenced; A and B stay and C is removed.
        /// </summary>
        public void RemoveNotUsedBlocks(HashSet<string> _includedOnlyBlockNames = null) {
            if (Blocks.Count == 0) {
                return;
            }
            Dictionary<string, Block> usedBlocks = GetAllUsedBlocks();
            if (_includedOnlyBlockNames != null) {
                if (_includedOnlyBlockNames.Count == 0) {
                    return;
                }
                // Iterating from the end keeps RemoveAt from shifting blocks that have not been
                // checked yet.
                for (int j = Blocks.Count - 1; j >= 0; j--) {
                    if (_includedOnlyBlockNames.Contains(Blocks[j].Name)) {
                        if (!usedBlocks.ContainsKey(Blocks[j].Name)) {
                            Blocks.RemoveAt(j);
                        }
                    }
                }
            } else {
                if (usedBlocks.Count == 0) {
                    Blocks.Clear();
                    return;
                }
                for (int j = Blocks.Count - 1; j >= 0; j--) {
                    if (!usedBlocks.ContainsKey(Blocks[j].Name)) {
                        Blocks.RemoveAt(j);
                    }
                }
            }
        }

        /// <summary>
        /// Calls the Eyeshot base loader directly, bypassing this class's OpenFile override, which
        /// reads the custom binary format instead. A missing file is ignored without notice.
        /// </summary>
        public void OpenFileEyeshotFormat(string fileName, devDept.Eyeshot.Drawings drawings = null, devDept.Serialization.FileSerializer fileSerializer = null) {
            if (!File.Exists(fileName)) {
                return;
            }
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            base.OpenFile(fileName, drawings, fileSerializer);
            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Fits the view to four world points by wrapping them in point entities, regenerating
        /// those so they have bounds, and zoom-fitting on them; the points are then disposed and
        /// never join the model. The corner order has no effect on the result.
        /// </summary>
        public void ZoomToRect(devDept.Geometry.Point3D _ptBottomLeft, devDept.Geometry.Point3D _ptBottomRight, devDept.Geometry.Point3D _ptTopRight, devDept.Geometry.Point3D _ptTopLeft) {
            devDept.Eyeshot.Entities.Point ptBottomLeft = new devDept.Eyeshot.Entities.Point(_ptBottomLeft);
            devDept.Eyeshot.Entities.Point ptBottomRight = new devDept.Eyeshot.Entities.Point(_ptBottomRight);
            devDept.Eyeshot.Entities.Point ptTopRight = new devDept.Eyeshot.Entities.Point(_ptTopRight);
            devDept.Eyeshot.Entities.Point ptTopLeft = new devDept.Eyeshot.Entities.Point(_ptTopLeft);
            List<devDept.Eyeshot.Entities.Entity> pointList = new List<devDept.Eyeshot.Entities.Entity>();
            pointList.Add(ptBottomLeft);
            pointList.Add(ptBottomRight);
            pointList.Add(ptTopRight);
            pointList.Add(ptTopLeft);
            RegenEntities(pointList);
            this.ZoomFit(pointList, false);
            ptBottomLeft.Dispose();
            ptBottomRight.Dispose();
            ptTopRight.Dispose();
            ptTopLeft.Dispose();
        }

        /// <summary>
        /// Forces curved entities to be retessellated, using the model's visual refinement
        /// deviation instead of cached Brep tessellation, and then restores the recycle flag.
        /// PrintViewRegion calls it when drill holes are printed through rendering.
        /// </summary>
        public void RegenAllCurved() {
            bool oldRecycleToll = Brep.RecycleTessellation;
            Brep.RecycleTessellation = false;
            Entities.RegenAllCurved(Entities.GetVisualRefinementDeviation(), 0.4);
            Brep.RecycleTessellation = oldRecycleToll;
        }

        /// <summary>
        /// With _recalculateBrep the recycle flag is cleared only around the regeneration;
        /// otherwise it is left untouched.
        /// </summary>
        public void RegenAllEntities(bool _recalculateBrep = false) {
            bool oldRecycleToll = false;
            if (_recalculateBrep) {
                oldRecycleToll = Brep.RecycleTessellation;
                Brep.RecycleTessellation = false;
            }
            Entities.Regen();
            if (_recalculateBrep) {
                Brep.RecycleTessellation = oldRecycleToll;
            }
        }

        /// <summary>
        /// Regenerates one entity according to its RegenMode and then sets the mode to None, so a
        /// repeated call does nothing until the entity is marked dirty again. CompileOnly only
        /// rebuilds graphics; RegenAndCompile first regenerates the geometry. Null entities and
        /// entities already at None are skipped.
        /// </summary>
        public void RegenEntity(Entity _entity, bool _recalculateBrep = false) {
            if (_entity == null) {
                return;
            }
            if (_entity.RegenMode == devDept.Eyeshot.Entities.regenType.None) {
                return;
            }
            bool oldRecycleToll = false;
            if (_recalculateBrep) {
                oldRecycleToll = Brep.RecycleTessellation;
                Brep.RecycleTessellation = false;
            }

            if (_entity.RegenMode == devDept.Eyeshot.Entities.regenType.CompileOnly) {
                _entity.Compile(new devDept.Eyeshot.CompileParams(_entity, this));
                _entity.RegenMode = devDept.Eyeshot.Entities.regenType.None;
            } else if (_entity.RegenMode == devDept.Eyeshot.Entities.regenType.RegenAndCompile) {
                // The tolerance is computed from the diagonal of the whole model's bounding box,
                // not the entity's, so it changes as the model's extents change.
                _entity.Regen(new devDept.Eyeshot.RegenParams(devDept.Geometry.Utility.ComputeTolerance(new Size3D(Entities.BoxMin, Entities.BoxMax).Diagonal), this));
                _entity.Compile(new devDept.Eyeshot.CompileParams(_entity, this));
                _entity.RegenMode = devDept.Eyeshot.Entities.regenType.None;
            }
            if (_recalculateBrep) {
                Brep.RecycleTessellation = oldRecycleToll;
            }
        }

        public void RegenEntities(List<Entity> _entityList, bool _recalculateBrep = false) {
            if (_entityList == null || _entityList.Count == 0) {
                return;
            }
            for (int j = 0; j < _entityList.Count; j++) {
                RegenEntity(_entityList[j], _recalculateBrep);
            }
        }

        /// <summary>
        /// After each entity, its children from _dicChildren are regenerated through the plain
        /// overload, so only one level of the map is followed; grandchildren are reached only if
        /// they appear in the child list itself.
        /// </summary>
        public void RegenEntities(List<Entity> _entityList, Dictionary<Entity, List<Entity>> _dicChildren, bool _recalculateBrep = false) {
            if (_entityList == null || _entityList.Count == 0) {
                return;
            }
            for (int j = 0; j < _entityList.Count; j++) {
                RegenEntity(_entityList[j], _recalculateBrep);
                if (_dicChildren != null) {
                    List<Entity> listChildren = null;
                    _dicChildren.TryGetValue(_entityList[j], out listChildren);
                    if (listChildren != null) {
                        RegenEntities(listChildren, _recalculateBrep);
                    }
                }
            }
        }

        public void SetBackgroundColor(Color _topColor, Color _bottomColor) {
            this.Background.TopColor = _topColor;
            this.Background.BottomColor = _bottomColor;
        }

        /// <summary>
        /// Clears Eyeshot's flags and the tracked list without firing a selection event, so
        /// relation handling does not run.
        /// </summary>
        public void ClearEntitiesSelection() {
            Entities.ClearSelection();
            selectedEntityList.Clear();
        }

        /// <summary>
        /// Picks visible entities in a small box around the mouse point, optionally under a
        /// temporary filter mode. The mode is switched through the base property, so this class's
        /// SelectionFilterMode setter does not clear the tracked list.
        /// </summary>
        public void ProcessSelectionVisibleOnly(Point _mousePoint, devDept.Eyeshot.Environment.SelectionChangedEventArgs _eventArgs, bool _selectableOnly = true, devDept.Eyeshot.selectionFilterType? _selectionFilterType = null) {
            devDept.Eyeshot.selectionFilterType oldSegmentForSelectionMode = this.SelectionFilterMode;
            if (_selectionFilterType != null) {
                if (oldSegmentForSelectionMode != _selectionFilterType.Value) {
                    base.SelectionFilterMode = _selectionFilterType.Value;
                }
            }

            // The box sizes pass through SeeCoreMathUtility.Round; with plain rounding, a click at
            // (200, 150) gives a 16 x 16 box whose top-left corner is (192, 142).
            Point ptTopLeftCorner = new Point(_mousePoint.X - SeeCoreMathUtility.Round(8), _mousePoint.Y - SeeCoreMathUtility.Round(8));
            Rectangle localSelectionRectangle = new Rectangle(ptTopLeftCorner, new Size(SeeCoreMathUtility.Round(16), SeeCoreMathUtility.Round(16)));

            base.ProcessSelectionVisibleOnly(localSelectionRectangle, true, false, _eventArgs, _selectableOnly, false);

            // If the caller's filter was applied, it is switched back, again through the base
            // property. If no switch happened, Eyeshot's selection flags are cleared instead, so
            // in that case the pick's flags are not kept.
            if (oldSegmentForSelectionMode != this.SelectionFilterMode) {
                base.SelectionFilterMode = oldSegmentForSelectionMode;
            } else {
                Entities.ClearSelection();
            }
            // Entities in the tracked list get their flag back, since the pick or the clearing
            // above may have removed it; the list itself is not changed.
            if (selectedEntityList.Count > 0) {
                foreach (Entity ent in selectedEntityList) {
                    if (!ent.Selected) {
                        ent.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Upgrades a saved file in place. It loads the file into a hidden paper, after
        /// CreateControl has given that paper a window handle, and then overwrites the same path
        /// with Write, which always emits the current version. A missing file or any exception
        /// returns false with the reason in _errorMessage. The paper's blocks, entities and text
        /// styles are cleared before it is disposed.
        /// </summary>
        public static bool UpdateDrawingToLatestVersion(string _filePath, out string _errorMessage) {
            _errorMessage = "";
            if (!File.Exists(_filePath)) {
                _errorMessage = string.Format(Properties.SRB_Strings_Resources.Template_file_not_found, _filePath);
                return false;
            }
            try {
                SeeBasePaper paper = new SeeBasePaper();
                paper.CreateControl();
                using (FileStream fileStream = File.Open(_filePath, FileMode.Open, FileAccess.Read)) {
                    using (BinaryReader reader = new BinaryReader(fileStream)) {
                        paper.Read(reader);
                        reader.Close();
                    }
                    fileStream.Close();
                }

                // FileMode.Create truncates the file, so the read stream above must already be
                // closed; its using block ensures that before this line runs.
                using (FileStream outStream = File.Open(_filePath, FileMode.Create, FileAccess.Write)) {
                    using (BinaryWriter writer = new BinaryWriter(outStream)) {
                        paper.Write(writer);
                        writer.Flush();
                        writer.Close();
                    }
                    outStream.Close();
                }

                paper.Blocks.Clear();
                paper.Entities.Clear();
                paper.TextStyles.Clear();
                paper.Dispose();
            } catch (Exception ex) {
                _errorMessage = ex.Message;
                return false;
            }
            return true;
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Sets the flag on an identified entity and then, recursively, on each child whose id is
        /// found in uniqueIdentifiedEntities; an entity without identified data stops the walk.
        /// With _selectedList, an entity is appended only if _usedEntities does not already hold
        /// it, and every visited entity is added to _usedEntities, so the list gets no duplicates.
        /// Child ids with no matching entity are skipped.
        /// </summary>
        protected void SelectUniqueIdentifiedEntity(Entity _entity, bool _selected, List<Entity> _selectedList, HashSet<Entity> _usedEntities) {
            if (_entity == null) {
                return;
            }
            UniqueIdentifiedData uniqueId = SeeBaseUtility.GetUniqueIdentifiedData(_entity);
            if (uniqueId != null) {
                SeeBaseUtility.SelectEntity(_entity, _selected);
                if (_selectedList != null) {
                    if (_usedEntities == null || !_usedEntities.Contains(_entity)) {
                        _selectedList.Add(_entity);
                    }
                }
                if (_usedEntities != null) {
                    _usedEntities.Add(_entity);
                }
                for (int j = 0; j < uniqueId.Children.Count; j++) {
                    Entity uidEntity = null;
                    if (uniqueIdentifiedEntities.TryGetValue(uniqueId.Children[j], out uidEntity)) {
                        SelectUniqueIdentifiedEntity(uidEntity, _selected, _selectedList, _usedEntities);
                    }
                }
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// The count goes first, then each style, which is the layout ReadTextStyles expects for
        /// current versions.
        /// </summary>
        private void WriteTextStyles(BinaryWriter writer) {
            writer.Write(TextStyles.Count);
            foreach (devDept.Eyeshot.TextStyle txtStyle in TextStyles) {
                SeeTextStyleWriter.Write(txtStyle, writer);
            }
        }

        /// <summary>
        /// Files older than version 38 store each style's name as a separate string ahead of the
        /// record, and that string replaces the name read from the record. AddOrReplace overwrites
        /// a style whose name already exists instead of adding a second one.
        /// </summary>
        private void ReadTextStyles(BinaryReader reader, int dataVersion) {
            string oldIndexKey = "";
            int textStyleCount = reader.ReadInt32();
            for (int j = 0; j < textStyleCount; j++) {
                if (dataVersion < 38) {
                    oldIndexKey = reader.ReadString();
                }
                var textStyle = SeeTextStyleWriter.Read(reader, dataVersion);
                if (dataVersion < 38) {
                    textStyle.Name = oldIndexKey;
                }
                TextStyles.AddOrReplace(textStyle);
            }
        }

        /// <summary>
        /// Unused blocks are removed from the model before the count is written, so saving changes
        /// this paper's block table and the count matches the blocks written.
        /// </summary>
        private void WriteBlocks(BinaryWriter writer) {
            RemoveNotUsedBlocks();
            writer.Write(Blocks.Count);
            foreach (Block blk in Blocks) {
                SeeBlockWriter.Write(blk, writer);
            }
        }

        /// <summary>
        /// Uses the same pre-38 naming rule as text styles, but adds through Blocks.Add rather than
        /// a replacing call.
        /// </summary>
        private void ReadBlocks(BinaryReader reader, int dataVersion) {
            string oldIndex = "";

            int blockCount = reader.ReadInt32();
            for (int j = 0; j < blockCount; j++) {
                if (dataVersion < 38) {
                    oldIndex = reader.ReadString();
                }
                var block = SeeBlockWriter.Read(reader, dataVersion);
                if (dataVersion < 38) {
                    block.Name = oldIndex;
                }
                Blocks.Add(block);
            }
        }

        /// <summary>
        /// Writes the total entity count as a placeholder, then every non-temporary entity, and
        /// patches the count when some were skipped. Example: 10 entities of which 2 are temporary;
        /// 10 is written, 8 records follow, then the stream seeks back to write 8 over the 10 and
        /// returns to the end of the records. OnWriteEntity runs just before each record is
        /// serialized.
        /// </summary>
        private void WriteEntities(BinaryWriter writer) {
            int entityWriteCount = 0;
            int entityCount = Entities.Count;
            long diffCount = 0;

            long countPos = writer.BaseStream.Position;
            writer.Write(entityCount);
            long entityStartPos = writer.BaseStream.Position;

            foreach (Entity ent in Entities) {
                if (!temporaryEntities.ContainsKey(ent)) {
                    OnWriteEntity(ent);
                    SeeEntityWriter.Write(writer, ent);
                    entityWriteCount++;
                }
            }
            if (entityCount != entityWriteCount) {
                // Writing only moves forward, so this distance is never negative; it is used to
                // return to the end of the records after patching.
                diffCount = writer.BaseStream.Position - entityStartPos;
                if (diffCount >= 0) {
                    writer.BaseStream.Seek(countPos, SeekOrigin.Begin);
                    writer.Write(entityWriteCount);
                    writer.BaseStream.Seek(entityStartPos + diffCount, SeekOrigin.Begin);
                }
            }
        }

        /// <summary>
        /// Reads the entity records and appends them to Entities in one batch. An entity with
        /// component data is registered in the component manager under its id; otherwise an entity
        /// with unique-identified data goes into uniqueIdentifiedEntities, and a later entity with
        /// the same id replaces the earlier one. Records that deserialize to null are dropped
        /// without consuming an index.
        /// </summary>
        private void ReadEntities(BinaryReader reader, int dataVersion) {
            Dictionary<int, List<int>> entityGroups = new Dictionary<int, List<int>>();
            List<int> entityGroupList = null;
            // Indices start at the current entity count because the new entities are appended
            // after any already present; they must match the final positions for AddGroups.
            int entityReadCount = Entities.Count;
            int count = reader.ReadInt32();
            List<devDept.Eyeshot.Entities.Entity> entsList = new List<Entity>();
            for (int j = 0; j < count; j++) {
                var entity = SeeEntityWriter.Read(reader, dataVersion);
                if (entity != null) {
                    ComponentData compData = SeeBaseUtility.GetComponentData(entity);
                    if (compData != null) {
                        componentManager.ExistingComponents[compData.Id] = entity;
                    } else {
                        var uniqueIdData = SeeBaseUtility.GetUniqueIdentifiedData(entity);
                        if (uniqueIdData != null) {
                            uniqueIdentifiedEntities[uniqueIdData.Id] = entity;
                        }
                    }
                    // Saved group numbers are not reused. Each entity's group is cleared and
                    // remembered under its old number, and AddGroups later creates fresh groups
                    // after the existing ones. Example: with 4 entities already loaded, entities
                    // of saved group 3 at read positions 0 and 2 form the index list [4, 6].
                    if (entity.GroupIndex > -1) {
                        if (!entityGroups.TryGetValue(entity.GroupIndex, out entityGroupList)) {
                            entityGroupList = new List<int>();
                            entityGroups[entity.GroupIndex] = entityGroupList;
                        }
                        entityGroupList.Add(entityReadCount);
                        entity.GroupIndex = -1;
                    }
                    // OnReadEntity runs before the entity is added to Entities, so an override
                    // cannot find it there yet.
                    OnReadEntity(entity);
                    entsList.Add(entity);
                    entityReadCount++;
                }
            }

            if (entsList.Count > 0) {
                Entities.AddRange(entsList);
            }

            AddGroups(entityGroups);
        }

        /// <summary>
        /// Registers the named texture materials from resources; InitControl skips this call in the
        /// designer.
        /// </summary>
        private void AddDefaultMaterials() {
            devDept.Graphics.Material steel = new devDept.Graphics.Material("Alu", Properties.Resources.Alu);
            Materials.Add(steel);

            Materials.Add("Chrome", Properties.Resources.Chrome);
            Materials.Add("Copper", Properties.Resources.copper);
            Materials.Add("Gold", Properties.Resources.gold);
            Materials.Add("Steel", Properties.Resources.steel);
            Materials.Add("PolishSteel", Properties.Resources.PolishSteel);
            Materials.Add("Rubber", Properties.Resources.Rubber);
            Materials.Add("Carbon", Properties.Resources.Carbon);
            Materials.Add("Wood", Properties.Resources.Wood);
            Materials.Add("DarkWood", Properties.Resources.DarkWood);
            Materials.Add("WoodFloor", Properties.Resources.WoodFloor);
            Materials.Add("DarkWoodFloor", Properties.Resources.DarkWoodFloor);
            Materials.Add("ZENSADEX", Properties.Resources.ZENSADEX);
            Materials.Add("Brick", Properties.Resources.Brick);
            Materials.Add("Concrete", Properties.Resources.Concrete);
            Materials.Add("Stone", Properties.Resources.Stone);
            Materials.Add("Grass", Properties.Resources.Grass);
        }

        /// <summary>
        /// Collects the blocks reachable from non-temporary top-level block references, keyed by
        /// block name.
        /// </summary>
        private Dictionary<string, Block> GetAllUsedBlocks() {
            Dictionary<string, Block> usedBlocks = new Dictionary<string, Block>();

            foreach (Entity ent in Entities) {
                if (temporaryEntities.ContainsKey(ent)) {
                    continue;
                }
                if (ent is BlockReference) {
                    GetAllUsedBlocks(ent as BlockReference, usedBlocks);
                }
            }
            return usedBlocks;
        }

        /// <summary>
        /// Records the referenced block and recurses into the block references inside it. A
        /// reference whose name is not in Blocks contributes nothing, and content below it is not
        /// visited.
        /// </summary>
        private void GetAllUsedBlocks(BlockReference _blockRef, Dictionary<string, Block> _dicUsedBlocks) {
            if (_blockRef == null) {
                return;
            }
            Block blk = null;
            if (Blocks.TryGetValue(_blockRef.BlockName, out blk)) {
                _dicUsedBlocks[_blockRef.BlockName] = blk;
                if (blk.Entities.Count > 0) {
                    foreach (Entity ent in blk.Entities) {
                        if (ent is BlockReference) {
                            GetAllUsedBlocks(ent as BlockReference, _dicUsedBlocks);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides which visible entities a print view must hide and, with _useColorForAll,
        /// recolors the rest. A null view yields null everywhere. With _useFilter and filter
        /// components, only visible filter components and their visible children may print. Without
        /// _useFilter every visible entity is excluded, which the drill-hole path uses so that only
        /// added hole geometry is drawn. Original colors and color methods are returned in the two
        /// dictionaries, so the caller can restore them.
        /// </summary>
        private List<devDept.Eyeshot.Entities.IEntity> GetExcludedPrintEntities(SeePrintView _printView, bool _useFilter, bool _makeFiltetList, bool _useColorForAll,
            out List<Entity> _filterComponents,
            out Dictionary<devDept.Eyeshot.Entities.IEntity, Color> _dicEntitiesColor,
            out Dictionary<devDept.Eyeshot.Entities.IEntity, devDept.Eyeshot.Entities.colorMethodType> _dicEntitiesColorMethod) {
            _filterComponents = null;
            _dicEntitiesColor = null;
            _dicEntitiesColorMethod = null;

            if (_printView == null) {
                return null;
            }
            Dictionary<Entity, bool> filterListDic = null;
            bool allAttrList = false;
            if (_useFilter) {
                if (_printView.FilterComponents != null && _printView.FilterComponents.Count > 0) {
                    filterListDic = new Dictionary<Entity, bool>();
                    Entity entity = null;
                    List<Entity> lstChildrens = null;
                    // Components the manager cannot find, or that are hidden, are skipped together
                    // with their children; visible children are added one by one.
                    for (int j = 0; j < _printView.FilterComponents.Count; j++) {
                        entity = componentManager.FindComponent(_printView.FilterComponents[j], false);
                        if (entity != null) {
                            if (SeeBaseUtility.IsEntityVisible(entity, Layers)) {
                                filterListDic[entity] = true;

                                lstChildrens = componentManager.GetAllChildren(entity, true, false);
                                if (lstChildrens != null) {
                                    foreach (Entity chEnt in lstChildrens) {
                                        if (SeeBaseUtility.IsEntityVisible(chEnt, Layers)) {
                                            filterListDic[chEnt] = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                } else {
                    // With no filter components, every entity may print; if wires and component
                    // attributes are both shown, nothing needs hiding, and the pass below only
                    // matters for recoloring.
                    if (_printView.Settings.ShowWires && _printView.Settings.ShowComponentAttributes) {
                        allAttrList = true;
                    }
                }
            }
            // Nothing to hide and nothing to recolor, so the method returns before touching any
            // entity.
            if (allAttrList && !_useColorForAll) {
                return null;
            }

            // The filter list is handed out only on request, for label generation, and only when
            // it is non-empty.
            if (_makeFiltetList && filterListDic != null && filterListDic.Count > 0) {
                _filterComponents = filterListDic.Keys.ToList<Entity>();
            }

            List<devDept.Eyeshot.Entities.IEntity> excludedPrintEntities = null;
            bool excludedPrint = false;
            foreach (Entity ent in Entities) {
                if (SeeBaseUtility.IsEntityVisible(ent, Layers)) {
                    excludedPrint = false;

                    // Test order: a fully shown view only recolors. Otherwise an entity outside
                    // the filter, or any entity when no filter is used, is hidden. Inside the
                    // filter, wires and cables are hidden when wires are off, and a component
                    // keeps its body but loses its visible attributes when attributes are off.
                    if (allAttrList && _useColorForAll) {
                        excludedPrint = false;
                    } else if (!_useFilter || (filterListDic != null && !filterListDic.ContainsKey(ent))) {
                        if (excludedPrintEntities == null) {
                            excludedPrintEntities = new List<devDept.Eyeshot.Entities.IEntity>();
                        }
                        excludedPrintEntities.Add(ent);
                        excludedPrint = true;
                    } else {
                        if (!_printView.Settings.ShowWires && (SeeBaseUtility.IsEntityWire(ent) || SeeBaseUtility.IsEntityCable(ent))) {
                            if (excludedPrintEntities == null) {
                                excludedPrintEntities = new List<devDept.Eyeshot.Entities.IEntity>();
                            }
                            excludedPrintEntities.Add(ent);
                            excludedPrint = true;
                            // continue skips the recoloring below, because this entity will be
                            // hidden.
                            continue;
                        }
                        if (!_printView.Settings.ShowComponentAttributes && SeeBaseUtility.IsEntityComponent(ent)) {
                            var blkRef = ent as BlockReference;
                            if (blkRef != null && blkRef.Attributes != null && blkRef.Attributes.Count > 0) {
                                foreach (var attRef in blkRef.Attributes.Values) {
                                    if (attRef.Visible) {
                                        if (excludedPrintEntities == null) {
                                            excludedPrintEntities = new List<devDept.Eyeshot.Entities.IEntity>();
                                        }
                                        // Attributes are hidden one by one, so the component's
                                        // geometry still prints; they are not recolored since they
                                        // will not show.
                                        excludedPrintEntities.Add(attRef);
                                    }
                                }
                            }
                        }
                    }

                    // Each printed entity's color and color method are saved before it is forced
                    // to byEntity with ColorForAll, and PrintViewRegion restores them from these
                    // dictionaries after printing. Shown attributes of components are recolored
                    // the same way.
                    if (!excludedPrint && _useColorForAll) {
                        if (_dicEntitiesColor == null) {
                            _dicEntitiesColor = new Dictionary<devDept.Eyeshot.Entities.IEntity, Color>();
                            _dicEntitiesColorMethod = new Dictionary<devDept.Eyeshot.Entities.IEntity, devDept.Eyeshot.Entities.colorMethodType>();
                        }
                        _dicEntitiesColor[ent] = ent.Color;
                        _dicEntitiesColorMethod[ent] = ent.ColorMethod;
                        ent.ColorMethod = devDept.Eyeshot.Entities.colorMethodType.byEntity;
                        ent.Color = _printView.Settings.ColorForAll;
                        if (_printView.Settings.ShowComponentAttributes && SeeBaseUtility.IsEntityComponent(ent)) {
                            var blkRef = ent as BlockReference;
                            if (blkRef != null && blkRef.Attributes != null && blkRef.Attributes.Count > 0) {
                                foreach (var attRef in blkRef.Attributes.Values) {
                                    if (attRef.Visible) {
                                        _dicEntitiesColor[attRef] = attRef.Color;
                                        _dicEntitiesColorMethod[attRef] = attRef.ColorMethod;
                                        attRef.ColorMethod = devDept.Eyeshot.Entities.colorMethodType.byEntity;
                                        attRef.Color = _printView.Settings.ColorForAll;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return excludedPrintEntities;
        }

        /// <summary>
        /// Wraps the actual printing in a save and restore of the view state: camera, grid, origin
        /// symbol, coordinate icon and display-mode settings. The control's size, location and
        /// docking are restored only if the inner call resized it. The selection is cleared first,
        /// with an event, and is not restored afterwards.
        /// </summary>
        private void PrintPageEx(List<SeePrint2DView> _print2DViewList, SeePrintView _printView, SeeDisplayType _printStyle,
            bool _printFitToPage, bool _printActualSize, double _printScaleFactor, Size _printImageResolution,
            out Bitmap _printBitmap, out devDept.Eyeshot.HiddenLinesViewOnPaper _printHiddenLines, out double _printBoundWidth, out double _printBoundHeight, out List<See2DText> _labelsList) {
            _printBitmap = null;
            _printHiddenLines = null;
            _labelsList = null;

            devDept.Eyeshot.Camera oldCamera = this.Camera;
            bool oldGridVisible = this.Grid.Visible;
            bool oldOriginVisible = this.OriginSymbol.Visible;
            bool oldIconVisible = this.CoordinateSystemIcon.Visible;

            devDept.Eyeshot.displayType oldDisplayMode = devDept.Eyeshot.displayType.Rendered;

            bool oldShowEdges = false;
            bool oldShowInternalWires = false;
            devDept.Graphics.shadowType oldShadowMode = devDept.Graphics.shadowType.None;
            SaveDisplayMode(out oldDisplayMode, out oldShowEdges, out oldShowInternalWires, out oldShadowMode);

            Size oldPaperSize = this.Size;
            Point oldPaperLocation = this.Location;
            DockStyle oldPaperDock = this.Dock;
            bool oldResize = false;

            this.UnSelectAll(true, true);

            this.Grid.Visible = false;
            this.OriginSymbol.Visible = false;
            this.CoordinateSystemIcon.Visible = false;
            // Visible component connections are hidden while printing and shown again afterwards,
            // with a full regeneration on both sides whenever any were hidden.
            var allComponentConnections = componentManager.GetAllVisibleConnections();
            bool allConnectionVisibile = false;
            if (allComponentConnections != null && allComponentConnections.Count > 0) {
                allConnectionVisibile = true;
                for (int j = 0; j < allComponentConnections.Count; j++) {
                    allComponentConnections[j].Visible = false;
                }
            }
            if (allConnectionVisibile) {
                Entities.Regen();
            }
            PrintPageEx(_print2DViewList, _printView, _printStyle, _printFitToPage, _printActualSize, _printScaleFactor, _printImageResolution, out oldResize, out _printBitmap, out _printHiddenLines, out _printBoundWidth, out _printBoundHeight, out _labelsList);

            if (allComponentConnections != null && allComponentConnections.Count > 0) {
                for (int j = 0; j < allComponentConnections.Count; j++) {
                    allComponentConnections[j].Visible = true;
                }
            }

            this.Grid.Visible = oldGridVisible;
            this.OriginSymbol.Visible = oldOriginVisible;

            this.RestoreDisplayMode(oldDisplayMode, oldShowEdges, oldShowInternalWires, oldShadowMode);
            this.CoordinateSystemIcon.Visible = oldIconVisible;

            Camera = oldCamera;
            // Size, location and dock are restored only when the inner call changed them; that
            // call undocks the control to enlarge it.
            if (oldResize) {
                this.Location = oldPaperLocation;
                this.Size = oldPaperSize;
                this.Dock = oldPaperDock;
            }

            if (allConnectionVisibile) {
                Entities.Regen();
            }
            Refresh();
            // When vector output was produced, the stored active plane is put back if the grid no
            // longer holds a SeePlane.
            if (_printHiddenLines != null) {
                this.RestoreActivePlane();
            }
        }

        /// <summary>
        /// Works in two modes. With _print2DViewList, every view in PrintViewList becomes a
        /// SeePrint2DView sized by the distances between the view's corners; the view's own display
        /// style decides the output, and the style passed down is always Rendered. Without a list,
        /// only _printView, or the current screen, is printed and its raw outputs are returned. In
        /// list mode the bound outputs end up holding the last view's values.
        /// </summary>
        private void PrintPageEx(List<SeePrint2DView> _print2DViewList, SeePrintView _printView, SeeDisplayType _printStyle,
            bool _printFitToPage, bool _printActualSize, double _printScaleFactor, Size _printImageResolution,
            out bool _resize, out Bitmap _printBitmap, out devDept.Eyeshot.HiddenLinesViewOnPaper _printHiddenLines, out double _printBoundWidth, out double _printBoundHeight, out List<See2DText> _labelsList) {
            _printBoundWidth = 0;
            _printBoundHeight = 0;
            _resize = false;
            _printBitmap = null;
            _printHiddenLines = null;
            double scaleFactor = 1;
            Point2D refPoint = null;
            _labelsList = null;
            if (_print2DViewList != null) {
                bool resize = false;
                SeePrint2DView view2D = null;
                double width = 0;
                double height = 0;
                foreach (var v in PrintViewList) {
                    view2D = null;
                    Bitmap tempBitmap = null;
                    devDept.Eyeshot.HiddenLinesViewOnPaper tempHidden = null;
                    List<See2DEntity> entity2DList = null;
                    // Drill-hole views get an empty list, which PrintViewRegion fills with
                    // projected 2D contours instead of rendering.
                    if (v.PrintDisplayStyle == SeeDisplayType.DrillHoles)
                        entity2DList = new List<See2DEntity>();
                    PrintViewRegion(v, SeeDisplayType.Rendered, entity2DList, _printFitToPage, _printActualSize, _printScaleFactor, _printImageResolution, out resize, out tempBitmap, out tempHidden, out _printBoundWidth, out _printBoundHeight, out scaleFactor, out refPoint, out _labelsList);
                    if (resize) {
                        _resize = true;
                    }
                    width = v.TopLeftCorner.DistanceTo(v.TopRightCorner);
                    height = v.TopLeftCorner.DistanceTo(v.BottomLeftCorner);

                    // The output type follows what PrintViewRegion produced. Drill holes give
                    // vectors from the prepared list, and a bitmap is wrapped with any labels as
                    // overlay entities. A hidden-lines result is turned into 2D lines grouped by
                    // component, with the labels attached.
                    if (v.PrintDisplayStyle == SeeDisplayType.DrillHoles) {
                        view2D = new SeePrint2DView(v.Name, width, height, null, entity2DList, SeeOutputType.Vector);
                    } else if (tempBitmap != null) {
                        if (_labelsList != null && _labelsList.Count > 0) {
                            entity2DList = new List<See2DEntity>();
                            entity2DList.AddRange(_labelsList);
                        }
                        view2D = new SeePrint2DView(v.Name, width, height, tempBitmap, entity2DList, SeeOutputType.Bitmap);
                    } else if (tempHidden != null) {
                        entity2DList = new List<See2DEntity>();
                        this.GenerateHiddenLines(v, tempHidden, entity2DList, _labelsList, scaleFactor, refPoint);

                        view2D = new SeePrint2DView(v.Name, width, height, null, entity2DList, SeeOutputType.Vector);
                    }
                    if (view2D != null) {
                        _print2DViewList.Add(view2D);
                    }
                    // Labels belong to a single view, so they are cleared before the next view is
                    // processed.
                    if (_labelsList != null && _labelsList.Count > 0) {
                        _labelsList.Clear();
                        _labelsList = null;
                    }
                }
            } else {
                PrintViewRegion(_printView, _printStyle, null, _printFitToPage, _printActualSize, _printScaleFactor, _printImageResolution, out _resize, out _printBitmap, out _printHiddenLines, out _printBoundWidth, out _printBoundHeight, out scaleFactor, out refPoint, out _labelsList);
            }
        }

        /// <summary>
        /// Prepares the model for one print view, prints it, and undoes the preparation. Normal
        /// views hide excluded entities, recolor the rest if asked and build labels. Drill-hole
        /// views generate hole geometry for the single filtered component and hide every other
        /// visible entity. Afterwards, hidden entities are made visible again, generated holes
        /// removed, saved colors restored and the model regenerated; setting Visible back to true
        /// matches their earlier state because only visible entities were listed.
        /// </summary>
        private void PrintViewRegion(SeePrintView _printView, SeeDisplayType _printStyle, List<See2DEntity> _entity2DList, bool _printFitToPage,
            bool _printActualSize, double _printScaleFactor, Size _printImageResolution, out bool _resize, out Bitmap _printBitmap, out devDept.Eyeshot.HiddenLinesViewOnPaper _printHiddenLines, out double _printBoundWidth, out double _printBoundHeight, out double _scaleFactor, out Point2D _refPoint, out List<See2DText> _labelsList) {
            _printBoundWidth = 0;
            _printBoundHeight = 0;
            _resize = false;
            _printBitmap = null;
            _printHiddenLines = null;
            _scaleFactor = 1;
            _refPoint = null;
            _labelsList = null;

            List<devDept.Eyeshot.Entities.IEntity> excludedPrintEntities = null;
            List<Entity> drillHolesEntities = null;
            List<Entity> filterComponents = null;
            Dictionary<devDept.Eyeshot.Entities.IEntity, Color> dicModifidedEntitiesColor = null;
            Dictionary<devDept.Eyeshot.Entities.IEntity, devDept.Eyeshot.Entities.colorMethodType> dicModifidedEntitiesColorMethod = null;
            if (_printView != null) {
                if (_printView.PrintDisplayStyle != SeeDisplayType.DrillHoles) {
                    excludedPrintEntities = GetExcludedPrintEntities(_printView, true, _printView.Settings.GenerateLabels, _printView.Settings.UseColorForAll, out filterComponents, out dicModifidedEntitiesColor, out dicModifidedEntitiesColorMethod);

                    if (_printView.Settings.GenerateLabels) {
                        ComponentLabelManager labelManager = new ComponentLabelManager(this);
                        _labelsList = labelManager.GenerateLabels(_printView, filterComponents);
                    }
                } else {
                    // Drill holes need exactly one filtered component; with none or several no
                    // holes are generated, while the call below still hides every visible entity.
                    if (_printView.FilterComponents != null && _printView.FilterComponents.Count == 1) {
                        Entity comp = componentManager.FindComponent(_printView.FilterComponents[0], false);
                        if (comp != null) {
                            // A named drill plate selects that plate's machining data from the
                            // component, and an unknown name generates no holes; without a name,
                            // holes are generated with no plate data.
                            if (!string.IsNullOrWhiteSpace(_printView.DrillPlateName)) {
                                MachiningDefinitionData drillPlateData = SeeBaseUtility.GetComponentData(comp).MachiningList.FindData(_printView.DrillPlateName);
                                if (drillPlateData != null) {
                                    drillHolesEntities = new DrillHolesManager(this).GenerateDrillHoles(comp, false, true, true, drillPlateData, false);
                                }
                            } else {
                                drillHolesEntities = new DrillHolesManager(this).GenerateDrillHoles(comp, false, true, true, null, false);
                            }
                        }
                    }
                    excludedPrintEntities = GetExcludedPrintEntities(_printView, false, false, false, out filterComponents, out dicModifidedEntitiesColor, out dicModifidedEntitiesColorMethod);
                }
            }

            bool allPrintEntitiesModified = false;
            if (excludedPrintEntities != null && excludedPrintEntities.Count > 0) {
                allPrintEntitiesModified = true;
                for (int j = 0; j < excludedPrintEntities.Count; j++) {
                    excludedPrintEntities[j].Visible = false;
                }
            }
            if (drillHolesEntities != null && drillHolesEntities.Count > 0) {
                allPrintEntitiesModified = true;
                for (int j = 0; j < drillHolesEntities.Count; j++) {
                    // Holes take ColorForAll when the view asks for a single color. They are added
                    // to the real model so that rendering sees them, and are removed again below.
                    if (_printView != null && _printView.Settings.UseColorForAll) {
                        drillHolesEntities[j].Color = _printView.Settings.ColorForAll;
                    }
                    Entities.Add(drillHolesEntities[j]);
                }
            }
            if (allPrintEntitiesModified) {
                Entities.Regen();
            }

            // Forced retessellation is needed only when the holes are rendered; the 2D contour
            // path reads the geometry directly.
            if (drillHolesEntities != null && drillHolesEntities.Count > 0 && _entity2DList == null) {
                RegenAllCurved();
            }

            // A drill-hole view with a 2D list is turned into vector contours without rendering;
            // every other case renders through PrintViewRegionEx.
            if (_printView != null && _printView.PrintDisplayStyle == SeeDisplayType.DrillHoles && _entity2DList != null) {
                Generate2DVectorContour(_printView, drillHolesEntities, _entity2DList);
            } else {
                PrintViewRegionEx(_printView, _printStyle, _printFitToPage, _printActualSize, _printScaleFactor, _printImageResolution, out _resize, out _printBitmap, out _printHiddenLines, out _printBoundWidth, out _printBoundHeight, out _scaleFactor, out _refPoint);
            }

            if (excludedPrintEntities != null && excludedPrintEntities.Count > 0) {
                for (int j = 0; j < excludedPrintEntities.Count; j++) {
                    excludedPrintEntities[j].Visible = true;
                }
            }

            if (drillHolesEntities != null && drillHolesEntities.Count > 0) {
                for (int j = 0; j < drillHolesEntities.Count; j++) {
                    Entities.Remove(drillHolesEntities[j]);
                }
            }

            if (dicModifidedEntitiesColor != null && dicModifidedEntitiesColor.Count > 0) {
                foreach (devDept.Eyeshot.Entities.IEntity kSource in dicModifidedEntitiesColor.Keys) {
                    kSource.ColorMethod = dicModifidedEntitiesColorMethod[kSource];
                    kSource.Color = dicModifidedEntitiesColor[kSource];
                }
            }
            if (allPrintEntitiesModified) {
                Entities.Regen();
            }
        }

        /// <summary>
        /// Renders the model either as vectors, through a hidden-lines computation, or as a bitmap.
        /// With a view, the view's display style chooses between them and DrillHoles counts as
        /// vectors; without one, _printStyle chooses. With a view, its stored camera is applied and
        /// the view's rectangle in screen pixels becomes the print area; without one, the whole
        /// control is printed.
        /// </summary>
        private void PrintViewRegionEx(SeePrintView _printView, SeeDisplayType _printStyle, bool _printFitToPage,
            bool _printActualSize, double _printScaleFactor, Size _printImageResolution, out bool _resize,
            out Bitmap _printBitmap, out devDept.Eyeshot.HiddenLinesViewOnPaper _printHiddenLines, out double _printBoundWidth,
            out double _printBoundHeight, out double _scaleFactor, out Point2D _refPoint) {

            _printBoundWidth = 0;
            _printBoundHeight = 0;
            _resize = false;
            _printBitmap = null;
            _printHiddenLines = null;
            _scaleFactor = 1;
            _refPoint = null;

            bool printVectors = false;
            if (_printView != null) {
                if (_printView.PrintDisplayStyle == SeeDisplayType.Vectors || _printView.PrintDisplayStyle == SeeDisplayType.DrillHoles) {
                    printVectors = true;
                }
            } else {
                if (_printStyle == SeeDisplayType.Vectors) {
                    printVectors = true;
                }
            }
            RectangleF viewportRectangle;
            int oldWidth = 0;
            int oldHeight = 0;

            if (_printView != null) {
                Camera = (devDept.Eyeshot.Camera)_printView.PrintCamera.Clone();

                if (_printView.PrintDisplayStyle != SeeDisplayType.Vectors && _printView.PrintDisplayStyle != SeeDisplayType.DrillHoles) {
                    // The byte cast relies on SeeDisplayType sharing numeric values with Eyeshot's
                    // displayType for the non-vector styles.
                    SetPrintDisplayMode((devDept.Eyeshot.displayType)(byte)_printView.PrintDisplayStyle);
                }
                Point2D bottomLeft = WorldToScreen(_printView.BottomLeftCorner);
                Point2D topRight = WorldToScreen(_printView.TopRightCorner);
                // If the view rectangle is larger than the control in either direction, the
                // control is undocked, moved to the origin and enlarged to 1.5 times the
                // rectangle. Example: a 2000 x 900 pixel rectangle on a 1600 x 900 control exceeds
                // the width, so the control becomes 3000 x 1350. oldWidth and oldHeight briefly
                // hold this new size.
                if ((Math.Abs(topRight.X - bottomLeft.X) > Size.Width) || (Math.Abs(topRight.Y - bottomLeft.Y) > Size.Height)) {
                    oldWidth = SeeCoreMathUtility.Round(1.5 * Math.Abs(topRight.X - bottomLeft.X));
                    oldHeight = SeeCoreMathUtility.Round(1.5 * Math.Abs(topRight.Y - bottomLeft.Y));
                    if (oldWidth > 0 && oldHeight > 0) {
                        if (Size.Width != oldWidth || Size.Height != oldHeight) {
                            Dock = DockStyle.None;
                            Location = new Point(0, 0);
                            Size = new Size(oldWidth, oldHeight);
                            _resize = true;
                        }
                    }
                }
                // Zooming onto the corners changes the projection, so the corners are converted to
                // screen coordinates again afterwards.
                ZoomToRect(_printView.BottomLeftCorner, _printView.BottomRightCorner, _printView.TopRightCorner, _printView.TopLeftCorner);

                bottomLeft = WorldToScreen(_printView.BottomLeftCorner);
                topRight = WorldToScreen(_printView.TopRightCorner);

                // The view's bottom-left corner on screen becomes the origin that
                // GenerateHiddenLines subtracts from every segment.
                _refPoint = (Point2D)bottomLeft.Clone();
                // Here screen y grows upwards, so the rectangle's top is measured from the
                // control's bottom as Height - topRight.Y, with height topRight.Y - bottomLeft.Y;
                // it is then grown by 0.1 pixel on every side.
                viewportRectangle = new RectangleF((float)(bottomLeft.X), (float)(Size.Height - topRight.Y), (float)(topRight.X - bottomLeft.X), (float)(topRight.Y - bottomLeft.Y));
                viewportRectangle.Inflate(0.1f, 0.1f);
            } else {
                if (_printStyle != SeeDisplayType.Vectors && _printStyle != SeeDisplayType.DrillHoles) {
                    SetPrintDisplayMode((devDept.Eyeshot.displayType)(byte)_printStyle);
                }
                viewportRectangle = new RectangleF(0, 0, Size.Width, Size.Height);
            }

            // oldWidth and oldHeight are reused as the target size: the control size for vectors,
            // and for bitmaps the requested resolution, taken from the view's settings when there
            // is a view.
            if (printVectors) {
                oldWidth = Size.Width;
                oldHeight = Size.Height;
            } else {
                if (_printView != null) {
                    oldWidth = _printView.Settings.ImageResolution.Width;
                    oldHeight = _printView.Settings.ImageResolution.Height;
                } else {
                    oldWidth = _printImageResolution.Width;
                    oldHeight = _printImageResolution.Height;
                }
            }

            if (printVectors) {
                // Thin black pens with round caps and dash caps are used for boundary, visible and
                // hidden edges. Entity colors are kept but line weights are not, transparency is
                // ignored, texts are not filled, and white is drawn as black.
                Pen boundaryPen = new Pen(Color.Black, 0.0005F);

                Pen visiblePen = new Pen(Color.Black, 0.0005F);

                Pen hiddenPen = new Pen(Color.Black, 0.0005F);
                visiblePen.SetLineCap(System.Drawing.Drawing2D.LineCap.Round, System.Drawing.Drawing2D.LineCap.Round, System.Drawing.Drawing2D.DashCap.Round);
                boundaryPen.SetLineCap(System.Drawing.Drawing2D.LineCap.Round, System.Drawing.Drawing2D.LineCap.Round, System.Drawing.Drawing2D.DashCap.Round);
                hiddenPen.SetLineCap(System.Drawing.Drawing2D.LineCap.Round, System.Drawing.Drawing2D.LineCap.Round, System.Drawing.Drawing2D.DashCap.Round);
                devDept.Eyeshot.HiddenLinesViewSettings settings = new devDept.Eyeshot.HiddenLinesViewSettings(Viewports[0], this, 0.1, viewportRectangle, boundaryPen, visiblePen, hiddenPen, false);
                settings.KeepEntityColor = true;
                settings.KeepEntityLineWeight = false;
                settings.IgnoreTransparency = true;
                settings.FillTexts = false;
                settings.TreatWhiteAsBlack = true;

                _printHiddenLines = new SeeHiddenLinesViewPrint(settings);

                // Orthographic scale 0 is used for fit-to-page, 1 for actual size, and the
                // caller's factor otherwise.
                if (_printFitToPage) {
                    _printHiddenLines.OrthographicScale = 0;
                } else if (_printActualSize) {
                    _printHiddenLines.OrthographicScale = 1.0;
                } else {
                    _printHiddenLines.OrthographicScale = _printScaleFactor;
                }
                _printHiddenLines.LineWeightUnits = devDept.Geometry.lineWeightPrintingUnitsType.MillimetersOnPaper;

                // The hidden-line work runs through DoWork before the view-to-world factor is read
                // from the settings.
                DoWork(_printHiddenLines);

                // A zero or infinite factor falls back to 1, so the divisions below cannot produce
                // infinity or NaN.
                _scaleFactor = settings.ViewToWorldConversion();
                if (_scaleFactor == 0 || double.IsInfinity(_scaleFactor)) {
                    _scaleFactor = 1;
                }


                if (_printView != null) {
                    _printBoundWidth = _printView.TopLeftCorner.DistanceTo(_printView.TopRightCorner);
                    _printBoundHeight = _printView.TopLeftCorner.DistanceTo(_printView.BottomLeftCorner);
                } else {
                    // Without a view, the bounds come from unprojecting the control's bottom-left,
                    // bottom-right and top-right pixels onto the camera's near plane and measuring
                    // the bottom and right edges.
                    devDept.Geometry.Plane activePlane = Camera.NearPlane;
                    Point3D ptD = null;
                    Point3D ptP = null;
                    Point3D ptQ = null;

                    this.ScreenToPlane(new Point(0, Height), activePlane, out ptD);
                    this.ScreenToPlane(new Point(Width, Height), activePlane, out ptP);
                    this.ScreenToPlane(new Point(Width, 0), activePlane, out ptQ);
                    _printBoundWidth = ptD.DistanceTo(ptP);
                    _printBoundHeight = ptP.DistanceTo(ptQ);
                }

                // Bounds are divided by the factor; for example, a width of 420 with a factor of 2
                // is reported as 210.
                _printBoundWidth = _printBoundWidth / _scaleFactor;
                _printBoundHeight = _printBoundHeight / _scaleFactor;

                return;
            }

            // Bitmap path. The viewport is first scaled by the largest bitmap Eyeshot allows at
            // this print scale, using the smaller of the two ratios to keep the aspect, and that
            // size is reported as the bounds. It is then fitted into the target resolution, again
            // with the smaller ratio. Example: viewport 1000 x 500 with allowed ratios 2 and 2.5
            // gives 2000 x 1000; fitting into 1920 x 1080 uses min(0.96, 1.08) = 0.96, giving 1920
            // x 960.
            try {
                double scaleFactor = 1;
                if (!_printFitToPage && !_printActualSize) {
                    scaleFactor = _printScaleFactor;
                }
                Size maxSizeForBitmap = Viewports[0].GetBitmapSizeToPrintInWorldUnits(GraphicsUnit.Display,
                    devDept.Geometry.linearUnitsType.Millimeters, scaleFactor);
                double maxFactorX = 0.0;
                double maxFactorY = 0.0;
                maxFactorX = (double)maxSizeForBitmap.Width / Size.Width;
                maxFactorY = (double)maxSizeForBitmap.Height / Size.Height;
                if (maxFactorX > maxFactorY) {
                    maxFactorX = maxFactorY;
                }
                double bmpWidth = viewportRectangle.Width * maxFactorX;
                double bmpHeight = viewportRectangle.Height * maxFactorX;

                // A size that rounds to zero would divide by zero in the fit below, so it is
                // raised to 1.
                if (SeeCoreMathUtility.EqualsRound(bmpWidth, 0)) {
                    bmpWidth = 1;
                }
                if (SeeCoreMathUtility.EqualsRound(bmpHeight, 0)) {
                    bmpHeight = 1;
                }
                _printBoundWidth = bmpWidth;
                _printBoundHeight = bmpHeight;

                maxFactorX = oldWidth / (double)bmpWidth;
                maxFactorY = oldHeight / (double)bmpHeight;
                if (maxFactorX > maxFactorY) {
                    maxFactorX = maxFactorY;
                }
                bmpWidth = bmpWidth * maxFactorX;
                bmpHeight = bmpHeight * maxFactorX;
                Size maxSizeForBitmap2 = new Size(SeeCoreMathUtility.Round(bmpWidth), SeeCoreMathUtility.Round(bmpHeight));

                _printBitmap = RenderToBitmap(viewportRectangle, maxSizeForBitmap2, 3.5);
            } catch (Exception) {
                _printBitmap = null;
                System.Windows.Forms.MessageBox.Show(Properties.SRB_Strings_Resources.PrintImage_ResolutionError, Properties.SRB_Strings_Resources.Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Projects drill-hole curves onto the view plane and converts lines, arcs, elliptical
        /// arcs, circles and ellipses into 2D entities; other curve types and non-curves add
        /// nothing. Radii are copied without projection, so they equal the drawn radii when the
        /// curve lies parallel to the view plane. Curves tagged with the same non-zero integer
        /// EntityData share one symbol, which is added to the output when first used.
        /// </summary>
        private void Generate2DVectorContour(SeePrintView _printView, List<Entity> _entityList, List<See2DEntity> _entity2DList) {
            if (_printView == null) {
                return;
            }
            if (_entityList == null || _entityList.Count == 0) {
                return;
            }
            if (_entity2DList == null) {
                return;
            }

            // Moving the near plane's origin to the view's bottom-left corner makes every
            // projected coordinate relative to that corner.
            Plane tempPlane = (Plane)(_printView.PrintCamera.NearPlane.Clone());
            tempPlane.Origin = (Point3D)((Point2D)_printView.BottomLeftCorner).Clone();
            Entity ent = null;
            Point2D center = null;
            Point2D startPoint = null;
            Point2D endPoint = null;
            Vector2D startV = null;
            Vector2D endV = null;
            double rotationAngle = 0;
            double startAngle = 0;
            double endAngle = 0;
            Dictionary<int, See2DSymbol> dicSymbols = new Dictionary<int, See2DSymbol>();
            See2DEntity ent2D = null;
            See2DSymbol ent2DSymbol = null;
            int entityData = 0;
            SeeLineStyle lineStyle = SeeLineStyle.Continuous;
            for (int j = 0; j < _entityList.Count; j++) {
                ent = _entityList[j];
                ent2D = null;
                if (ent is devDept.Eyeshot.Entities.ICurve) {
                    lineStyle = LineTypes.GetLineStyleFromName(ent.LineTypeName);
                    if (ent is devDept.Eyeshot.Entities.Line) {
                        devDept.Eyeshot.Entities.Line line = (devDept.Eyeshot.Entities.Line)ent;
                        startPoint = tempPlane.Project(line.StartPoint);
                        endPoint = tempPlane.Project(line.EndPoint);
                        ent2D = new See2DLine(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y, line.LineWeight, line.Color, lineStyle);
                    } else if (ent is devDept.Eyeshot.Entities.EllipticalArc) {
                        devDept.Eyeshot.Entities.EllipticalArc arc = (devDept.Eyeshot.Entities.EllipticalArc)ent;
                        center = tempPlane.Project(arc.Center);
                        startAngle = 0;
                        endAngle = 2 * Math.PI;
                        startPoint = tempPlane.Project(arc.StartPoint);
                        endPoint = tempPlane.Project(arc.EndPoint);
                        // Angles are measured from the plane's +X axis and shifted into [0, 2π);
                        // coinciding end points mean a closed curve, drawn from 0 to 2π. Example:
                        // a start at (0, 1) and an end at (0, -1) relative to the centre give π/2
                        // and -π/2, the latter stored as 3π/2.
                        if(!SeeBaseMathUtility.Equals2DPoints(startPoint, endPoint))
                        {
                            startV = new Vector2D(center, startPoint);
                            startV.Normalize();
                            endV = new Vector2D(center, endPoint);
                            endV.Normalize();
                            Vector2D xAxis = new Vector2D(1, 0);
                            startAngle = Vector2D.SignedAngleBetween(xAxis, startV);
                            if (startAngle < 0) {
                                startAngle = Math.PI * 2 + startAngle;
                            }
                            endAngle = Vector2D.SignedAngleBetween(xAxis, endV);
                            if (endAngle < 0) {
                                endAngle = Math.PI * 2 + endAngle;
                            }
                        }
                        ent2D = new See2DArc(center.X, center.Y, arc.RadiusX, arc.RadiusY, 0, startAngle, endAngle, arc.LineWeight, arc.Color, lineStyle);
                    } else if (ent is devDept.Eyeshot.Entities.Arc) {
                        devDept.Eyeshot.Entities.Arc arc = (devDept.Eyeshot.Entities.Arc)ent;
                        center = tempPlane.Project(arc.Center);
                        startAngle = 0;
                        endAngle = 2 * Math.PI;
                        startPoint = tempPlane.Project(arc.StartPoint);
                        endPoint = tempPlane.Project(arc.EndPoint);
                        // Same angle rule as for the elliptical arc, with the single radius used
                        // for both axes.
                        if (!SeeBaseMathUtility.Equals2DPoints(startPoint, endPoint)) {
                            startV = new Vector2D(center, startPoint);
                            startV.Normalize();
                            endV = new Vector2D(center, endPoint);
                            endV.Normalize();
                            Vector2D xAxis = new Vector2D(1, 0);
                            startAngle = Vector2D.SignedAngleBetween(xAxis, startV);
                            if (startAngle < 0) {
                                startAngle = Math.PI * 2 + startAngle;
                            }
                            endAngle = Vector2D.SignedAngleBetween(xAxis, endV);
                            if (endAngle < 0) {
                                endAngle = Math.PI * 2 + endAngle;
                            }
                        }
                        ent2D = new See2DArc(center.X, center.Y, arc.Radius, arc.Radius, 0, startAngle, endAngle, arc.LineWeight, arc.Color, lineStyle);
                    } else if (ent is devDept.Eyeshot.Entities.Circle) {
                        devDept.Eyeshot.Entities.Circle circle = (devDept.Eyeshot.Entities.Circle)ent;
                        center = tempPlane.Project(circle.Center);
                        ent2D = new See2DCircle(center.X, center.Y, circle.Radius, circle.LineWeight, circle.Color, lineStyle);
                    } else if (ent is devDept.Eyeshot.Entities.Ellipse) {
                        devDept.Eyeshot.Entities.Ellipse ellipse = (devDept.Eyeshot.Entities.Ellipse)ent;
                        center = tempPlane.Project(ellipse.Center);
                        startPoint = tempPlane.Project(ellipse.StartPoint);
                        // The ellipse's rotation is the angle from +X to the direction from the
                        // centre to its start point, in [0, 2π).
                        startV = new Vector2D(center, startPoint);
                        startV.Normalize();
                        endV = new Vector2D(1, 0);
                        rotationAngle = Vector2D.SignedAngleBetween(endV, startV);
                        if (rotationAngle < 0) {
                            rotationAngle = Math.PI * 2 + rotationAngle;
                        }
                        ent2D = new See2DEllipse(center.X, center.Y, ellipse.RadiusX, ellipse.RadiusY, rotationAngle, ellipse.LineWeight, ellipse.Color, lineStyle);
                    }
                }

                if (ent2D != null) {
                    entityData = 0;
                    // Only an int EntityData groups curves; any other payload, or zero, leaves the
                    // curve ungrouped.
                    if (ent.EntityData != null && ent.EntityData is int) {
                        entityData = (int)ent.EntityData;
                    }
                    ent2DSymbol = null;
                    if (entityData != 0) {
                        if (!dicSymbols.TryGetValue(entityData, out ent2DSymbol)) {
                            ent2DSymbol = new See2DSymbol();
                            _entity2DList.Add(ent2DSymbol);
                            dicSymbols[entityData] = ent2DSymbol;
                        }
                    }

                    if (ent2DSymbol != null) {
                        ent2DSymbol.EntityList.Add(ent2D);
                    } else {
                        _entity2DList.Add(ent2D);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a hidden-lines result into 2D lines in view space. Every edge category, visible
        /// and hidden, is collected, and each segment is shifted by the reference point and
        /// multiplied by the scale factor. Segments whose source entity sits inside a block
        /// reference with component data are grouped under one See2DComponent per reference,
        /// carrying the equipment's external id when the equipment list knows it. Labels are then
        /// attached to the component named in their tag.
        /// </summary>
        private void GenerateHiddenLines(SeePrintView _printView, devDept.Eyeshot.HiddenLinesViewOnPaper
            _printHiddenLines, List<See2DEntity> _vectorLineList, List<See2DText> _labelsList, double _scaleFactor, Point2D _refPoint) {

            List<Segment2D> lines = new List<Segment2D>();
            IList<Segment2D> edges = _printHiddenLines.GetEdges();
            if (edges != null && edges.Count > 0) {
                lines.AddRange(edges);
            }
            edges = _printHiddenLines.GetHiddenEdges();
            if (edges != null && edges.Count > 0) {
                lines.AddRange(edges);
            }
            edges = _printHiddenLines.GetHiddenSilhouettes();
            if (edges != null && edges.Count > 0) {
                lines.AddRange(edges);
            }
            edges = _printHiddenLines.GetHiddenWires();
            if (edges != null && edges.Count > 0) {
                lines.AddRange(edges);
            }
            edges = _printHiddenLines.GetSilhouettes();
            if (edges != null && edges.Count > 0) {
                lines.AddRange(edges);
            }
            edges = _printHiddenLines.GetWires();
            if (edges != null && edges.Count > 0) {
                lines.AddRange(edges);
            }

            // A zero factor would collapse every line to a point, so 1 is used instead.
            if (SeeCoreMathUtility.EqualsRound(_scaleFactor, 0)) {
                _scaleFactor = 1.0;
            }

            Segment2D singleLine = null;
            devDept.Eyeshot.HiddenLinesView.Segment segment = null;
            See2DLine newLine = null;

            float lineWidth = 0;
            SeeLineStyle lineStyle = SeeLineStyle.Continuous;
            Color lineColor;
            Dictionary<Entity, See2DComponent> dicComponentModels = new Dictionary<Entity, See2DComponent>();
            Dictionary<long, See2DComponent> dicLabelModels = null;
            if (_labelsList != null && _labelsList.Count > 0) {
                dicLabelModels = new Dictionary<long, See2DComponent>();
            }
            See2DComponent refComponent = null;
            ComponentData compData = null;

            SeeDbEquipment equipment = null;
            double refPointX = 0;
            double refPointY = 0;
            if (_refPoint != null) {
                refPointX = _refPoint.X;
                refPointY = _refPoint.Y;
            }

            for (int j = 0; j < lines.Count; j++) {
                singleLine = lines[j];
                // Only hidden-lines segments are converted; other Segment2D items are not drawn.
                // Every line is drawn continuous.
                if (singleLine is devDept.Eyeshot.HiddenLinesView.Segment) {
                    refComponent = null;
                    segment = (devDept.Eyeshot.HiddenLinesView.Segment)singleLine;
                    lineWidth = 0;
                    lineStyle = SeeLineStyle.Continuous;
                    lineColor = Color.Black;
                    if (segment.Entity != null) {
                        // Only the first parent with component data counts; the loop stops there
                        // whether the group was created now or found in the cache. Segments
                        // without a source entity stay black with zero width.
                        if (segment.Parents != null && segment.Parents.Count > 0) {
                            foreach (BlockReference blkRef in segment.Parents) {
                                compData = SeeBaseUtility.GetComponentData(blkRef);
                                if (compData != null) {
                                    if (dicComponentModels.TryGetValue(blkRef, out refComponent)) {
                                        break;
                                    }
                                    equipment = equipmentList.FindEquipment(compData.Id);
                                    if (equipment != null) {
                                        refComponent = new See2DComponent(compData.Id, equipment.ExternalId);
                                    } else {
                                        refComponent = new See2DComponent(compData.Id, "");
                                    }
                                    dicComponentModels[blkRef] = refComponent;
                                    if (dicLabelModels != null) {
                                        // The same group is also indexed by component id, so
                                        // labels can be matched to it afterwards.
                                        dicLabelModels[compData.Id] = refComponent;
                                    }
                                    _vectorLineList.Add(refComponent);
                                    break;
                                }

                            }
                        }
                        lineWidth = segment.Entity.LineWeight;
                        if (_printView.Settings.UseColorForAll) {
                            lineColor = _printView.Settings.ColorForAll;
                        } else {
                            lineColor = segment.Entity.Color;
                        }

                    }
                    // Example: P0 = (150, 80) with reference point (100, 50) and factor 0.5
                    // becomes (25, 15).
                    newLine = new See2DLine((singleLine.P0.X - refPointX) * _scaleFactor, (singleLine.P0.Y - refPointY) * _scaleFactor,
                        (singleLine.P1.X - refPointX) * _scaleFactor, (singleLine.P1.Y - refPointY) * _scaleFactor, lineWidth, lineColor, lineStyle);
                    if (refComponent != null) {
                        refComponent.EntityList.Add(newLine);
                    } else {
                        _vectorLineList.Add(newLine);
                    }
                }
            }


            // Each label's Tag must parse as a component id, or long.Parse throws. Labels with an
            // empty Tag are dropped, and labels whose component drew no segment go to the top
            // level.
            if (_labelsList != null && _labelsList.Count > 0) {
                See2DText txtLabel = null;
                for (int j = 0; j < _labelsList.Count; j++) {
                    txtLabel = _labelsList[j];
                    if (!string.IsNullOrEmpty(txtLabel.Tag)) {
                        refComponent = null;
                        dicLabelModels.TryGetValue(long.Parse(txtLabel.Tag), out refComponent);
                        if (refComponent != null) {
                            refComponent.EntityList.Add(txtLabel);
                        } else {
                            _vectorLineList.Add(txtLabel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Switches the display mode for printing and tunes it. Flat and hidden-lines modes get
        /// edges and last-frame silhouettes; rendered and shaded modes lose edges, internal wires
        /// and shadows; other modes are set unchanged. SaveDisplayMode runs first so that
        /// RestoreDisplayMode can undo this.
        /// </summary>
        private void SetPrintDisplayMode(devDept.Eyeshot.displayType _displayType) {
            DisplayMode = _displayType;
            switch (_displayType) {
                case devDept.Eyeshot.displayType.Flat:
                    this.Flat.ShowEdges = true;
                    this.Flat.SilhouettesDrawingMode = devDept.Eyeshot.silhouettesDrawingType.LastFrame;
                    break;
                case devDept.Eyeshot.displayType.HiddenLines:
                    this.HiddenLines.ShowEdges = true;
                    this.HiddenLines.ShowInternalWires = false;
                    this.HiddenLines.SilhouettesDrawingMode = devDept.Eyeshot.silhouettesDrawingType.LastFrame;
                    break;
                case devDept.Eyeshot.displayType.Rendered:
                    this.Rendered.ShowEdges = false;
                    this.Rendered.ShowInternalWires = false;
                    this.Rendered.ShadowMode = devDept.Graphics.shadowType.None;
                    break;
                case devDept.Eyeshot.displayType.Shaded:
                    this.Shaded.ShowEdges = false;
                    this.Shaded.ShowInternalWires = false;
                    this.Shaded.ShadowMode = devDept.Graphics.shadowType.None;
                    break;
            }
        }

        /// <summary>
        /// Captures the display mode and only the settings SetPrintDisplayMode may change for that
        /// mode; values that do not apply stay false or None.
        /// </summary>
        private void SaveDisplayMode(out devDept.Eyeshot.displayType _displayStyle, out bool _showEdges, out bool _showInternalWires, out devDept.Graphics.shadowType _shadowMode) {
            _displayStyle = DisplayMode;
            _showEdges = false;
            _showInternalWires = false;
            _shadowMode = devDept.Graphics.shadowType.None;
            switch (_displayStyle) {
                case devDept.Eyeshot.displayType.Flat:
                    _showEdges = this.Flat.ShowEdges;
                    break;
                case devDept.Eyeshot.displayType.HiddenLines:
                    _showEdges = this.HiddenLines.ShowEdges;
                    _showInternalWires = this.HiddenLines.ShowInternalWires;
                    break;
                case devDept.Eyeshot.displayType.Rendered:
                    _showEdges = this.Rendered.ShowEdges;
                    _showInternalWires = this.Rendered.ShowInternalWires;
                    _shadowMode = this.Rendered.ShadowMode;
                    break;
                case devDept.Eyeshot.displayType.Shaded:
                    _showEdges = this.Shaded.ShowEdges;
                    _showInternalWires = this.Shaded.ShowInternalWires;
                    _shadowMode = this.Shaded.ShadowMode;
                    break;
            }
        }

        /// <summary>
        /// Puts the saved values back. Silhouette modes were not saved, so in the combinations
        /// shown they are set to last-frame rather than to their earlier value.
        /// </summary>
        private void RestoreDisplayMode(devDept.Eyeshot.displayType _displayStyle, bool _showEdges, bool _showInternalWires, devDept.Graphics.shadowType _shadowMode) {
            DisplayMode = _displayStyle;
            switch (_displayStyle) {
                case devDept.Eyeshot.displayType.Flat:
                    this.Flat.ShowEdges = _showEdges;
                    if (_showEdges) {
                        this.Flat.SilhouettesDrawingMode = devDept.Eyeshot.silhouettesDrawingType.LastFrame;
                    }
                    break;
                case devDept.Eyeshot.displayType.HiddenLines:
                    this.HiddenLines.ShowEdges = _showEdges;
                    this.HiddenLines.ShowInternalWires = _showInternalWires;
                    if (!_showInternalWires) {
                        this.HiddenLines.SilhouettesDrawingMode = devDept.Eyeshot.silhouettesDrawingType.LastFrame;
                    }
                    break;
                case devDept.Eyeshot.displayType.Rendered:
                    this.Rendered.ShowEdges = _showEdges;
                    this.Rendered.ShowInternalWires = _showInternalWires;
                    this.Rendered.ShadowMode = _shadowMode;
                    if (!_showInternalWires) {
                        if (_showEdges) {
                            this.Rendered.SilhouettesDrawingMode = devDept.Eyeshot.silhouettesDrawingType.LastFrame;
                        }
                    }
                    break;
                case devDept.Eyeshot.displayType.Shaded:
                    this.Shaded.ShowEdges = _showEdges;
                    this.Shaded.ShowInternalWires = _showInternalWires;
                    this.Shaded.ShadowMode = _shadowMode;
                    if (!_showInternalWires) {
                        if (_showEdges) {
                            this.Shaded.SilhouettesDrawingMode = devDept.Eyeshot.silhouettesDrawingType.LastFrame;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Flattens a block reference into world-space clones of its visible curves, faces and
        /// texts, recursing into nested references. The transform is parent × reference × a
        /// translation by minus the block's base point. Example: base point (10, 0, 0), an identity
        /// parent and a reference translating by (100, 0, 0) move block point (10, 5, 0) to (0, 5,
        /// 0) and then to (100, 5, 0). A reference to a missing block adds nothing.
        /// </summary>
        private void AddTemporaryBlockRef(BlockReference _blkRef, devDept.Geometry.Transformation _parentTransformation,
            List<Entity> _lstTempEntities, Dictionary<Entity, Entity> _dicBlockParents, bool _isSelectedParent) {
            Block blk = null;
            if (!Blocks.TryGetValue(_blkRef.BlockName, out blk)) {
                return;
            }
            devDept.Geometry.Transformation transf = _parentTransformation * _blkRef.Transformation * new devDept.Geometry.Translation(-blk.BasePoint.X, -blk.BasePoint.Y, -blk.BasePoint.Z);
            Entity ent = null;
            Entity tempEnt = null;
            Color tempColor = Color.Black;
            foreach (Entity e in blk.Entities) {
                if (!SeeBaseUtility.IsEntityVisible(e, Layers)) {
                    continue;
                }
                if (e is ICurve || e is IFace || e is IText) {
                    ent = (Entity)e.Clone();
                    if (!transf.IsIdentity()) {
                        ent.TransformBy(transf);
                    }
                    RegenEntity(ent);
                    // A selected root colors every clone with the selection color. Otherwise
                    // byBlock clones climb the reference chain through _dicBlockParents until a
                    // reference that is not byBlock, or the top, is reached, and take its color.
                    // Example: a byBlock entity inside byBlock reference R2, which sits inside red
                    // reference R1, ends up red. Other color methods keep the clone's own
                    // settings.
                    if (_isSelectedParent) {
                        ent.ColorMethod = devDept.Eyeshot.Entities.colorMethodType.byEntity;
                        ent.Color = SelectionColor;
                    } else if (ent.ColorMethod == devDept.Eyeshot.Entities.colorMethodType.byBlock) {
                        tempColor = SeeBaseUtility.GetEntityColor(_blkRef, Layers);
                        tempEnt = _blkRef;
                        while (tempEnt != null && tempEnt.ColorMethod == devDept.Eyeshot.Entities.colorMethodType.byBlock) {
                            _dicBlockParents.TryGetValue(tempEnt, out tempEnt);
                            if (tempEnt == null) {
                                break;
                            }
                            tempColor = SeeBaseUtility.GetEntityColor(tempEnt, Layers);
                        }
                        ent.ColorMethod = devDept.Eyeshot.Entities.colorMethodType.byEntity;
                        ent.Color = tempColor;
                    }
                    _lstTempEntities.Add(ent);
                } else if (e is BlockReference) {
                    // The key is the entity inside the block definition, which every reference to
                    // that block shares; each entry is overwritten just before the recursion that
                    // reads it.
                    _dicBlockParents[e] = _blkRef;

                    AddTemporaryBlockRef((BlockReference)e, transf, _lstTempEntities, _dicBlockParents, _isSelectedParent);
                }
            }
        }

        /// <summary>
        /// Forwards Eyeshot's selection event to the virtual OnSelectionChanged; null arguments are
        /// ignored.
        /// </summary>
        private void SeePaper_SelectionChanged(object sender, EventArgs e) {
            devDept.Eyeshot.Environment.SelectionChangedEventArgs eventArgs = (devDept.Eyeshot.Environment.SelectionChangedEventArgs)e;
            if (eventArgs == null) {
                return;
            }
            OnSelectionChanged(eventArgs);
        }

        private void InitializeComponent() {
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Virtual Methods
        /// <summary>
        /// Layout: version 52, settings, print views, layers, planes, equipment, wires, nets, text
        /// styles, line types, blocks, entities, then the next component and connection ids,
        /// cables, logical links, drawing id, external graphics, drawing infos, part numbers and
        /// filters. Read consumes the same order and uses the version to decide which tail sections
        /// exist, so a new section belongs at the end with a higher version and a matching check in
        /// Read. A null writer writes nothing.
        /// </summary>
        public virtual void Write(BinaryWriter writer) {
            if (writer == null) {
                return;
            }
            writer.Write(52);
            seeSettings.Write(writer);
            printViewList.Write(writer);
            Layers.Write(writer);
            seePlanes.Write(writer);
            equipmentList.Write(writer);
            wireList.Write(writer);
            netList.Write(writer);
            WriteTextStyles(writer);
            LineTypes.Write(writer);
            WriteBlocks(writer);
            WriteEntities(writer);

            writer.Write(componentManager.NextComponentId);
            writer.Write(componentManager.NextConnectionId);
            cableList.Write(writer);
            logicalLinkList.Write(writer);
            writer.Write(drawingIdentifier);
            externalGraphicList.Write(writer);
            drawingInfoesList.Write(writer);
            partNumberList.Write(writer);
            filterList.Write(writer);
        }

        /// <summary>
        /// Loads into this paper without clearing it: entities are appended and lookups extended,
        /// which is why CloneDataTo clears the target first. After OnAfterReadData, a paper with
        /// viewports reapplies the stored sheet size and active plane and the origin symbol
        /// setting, then zooms to fit.
        /// </summary>
        public virtual void Read(BinaryReader reader) {

            if (reader == null) {
                return;
            }
            // Version gates: below 19 line types are not stored and defaults are used, and below
            // 38 the old layer and naming schemes are mapped. Cables, logical links, the drawing
            // id, external graphics, drawing infos, part numbers and filters appear only above 5,
            // 7, 25, 39, 41, 42 and 48 respectively.
            int dataWriterVersion = reader.ReadInt32();
            if (dataWriterVersion < 19) {
                SeeEntityWriter.InitOldLineTypeList();
            }
            seeSettings.Read(reader, dataWriterVersion);
            printViewList.Read(reader, dataWriterVersion);
            Layers.Read(reader, dataWriterVersion, false);
            if (dataWriterVersion < 38) {
                SeeEntityWriter.InitOldLayerList(Layers);
            }
            seePlanes.Read(reader, dataWriterVersion);
            equipmentList.Read(reader, dataWriterVersion);
            wireList.Read(reader, dataWriterVersion);
            netList.Read(reader, dataWriterVersion);
            ReadTextStyles(reader, dataWriterVersion);
            if (dataWriterVersion < 19) {
                LineTypes.FillDefaultValues();
            } else {
                LineTypes.Read(reader, dataWriterVersion);
            }
            // Layers resolve their line type references only after the line type list has been
            // read or filled with defaults.
            Layers.ReadLineTypes();
            ReadBlocks(reader, dataWriterVersion);
            ReadEntities(reader, dataWriterVersion);
            // The component and connection counters are read back, so ids handed out after loading
            // continue from the saved values.
            componentManager.NextComponentId = reader.ReadInt64();
            componentManager.NextConnectionId = reader.ReadInt64();

            if (dataWriterVersion > 5) {
                cableList.Read(reader, dataWriterVersion);
            }
            if (dataWriterVersion > 7) {
                logicalLinkList.Read(reader, dataWriterVersion);
            }
            if (dataWriterVersion > 25) {
                drawingIdentifier = reader.ReadString();
            }
            if (dataWriterVersion > 39) {
                externalGraphicList.Read(reader, dataWriterVersion);
            }
            if (dataWriterVersion > 41) {
                drawingInfoesList.Read(reader, dataWriterVersion);
            }
            if (dataWriterVersion > 42) {
                partNumberList.Read(reader, dataWriterVersion);
            }
            if (dataWriterVersion > 48) {
                filterList.Read(reader, dataWriterVersion);
            }
            OnAfterReadData(dataWriterVersion);
            // Without viewports the view setup is skipped, but the data is still fully loaded.
            if (Viewports.Count > 0) {
                SeePlane activePlane = seePlanes.GetActivePlane();
                SetPageSize(seeSettings.GetPropertyDouble(SeeSettingsConstant.SheetSizeX),
                    seeSettings.GetPropertyDouble(SeeSettingsConstant.SheetSizeY),
                    seeSettings.GetPropertyDouble(SeeSettingsConstant.SheetSizeZ), activePlane);
                this.ShowOriginSymbol = this.SeeSettings.GetPropertyBoolean(SeeSettingsConstant.ShowOriginSymbol);
                this.ZoomFit();
            }
        }

        /// <summary>
        /// Sets up the view for first use: a fixed grid on the XY plane, so ActivePlane is null
        /// until a SeePlane is set, then an isometric view and a gradient background. Performance
        /// mode and depth writing for transparent objects are switched on, and default materials
        /// are added outside the designer. The coordinate icon takes the manipulator's axis colors.
        /// </summary>
        public virtual void InitControl() {
            Grid.AutoSize = false;

            Grid.Plane = devDept.Geometry.Plane.XY;


            this.SetView(devDept.Eyeshot.viewType.Isometric);
            Viewports[0].Background = new devDept.Graphics.BackgroundSettings(devDept.Graphics.backgroundStyleType.CubicGradient, Color.White, Color.White, Color.FromArgb(38, 100, 125), 0.75, null);
            // Goes through the property setter, so the effects are switched off and the flag is
            // stored in the settings.
            this.OptimizeForPerformance = true;
            this.WriteDepthForTransparents = true;

            // Addition of materials
            if (System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime) {
                AddDefaultMaterials();
            }

            CoordinateSystemIcon.ArrowColorX = ObjectManipulator.ArrowColorX;
            CoordinateSystemIcon.ArrowColorY = ObjectManipulator.ArrowColorY;
            CoordinateSystemIcon.ArrowColorZ = ObjectManipulator.ArrowColorZ;

        }

        /// <summary>
        /// Fills the default line styles, creates the three default planes for a 4200 x 2970 x 4200
        /// sheet and zooms to fit; existing entities are not removed.
        /// </summary>
        public virtual void NewFile() {
            InitLineStyles();
            this.SetPageSize(4200, 2970, 4200, null);
            this.ZoomFit();
        }

        /// <summary>
        /// Expects GZip-compressed native data. It is decompressed into a temporary file, read
        /// through Read, and the temporary file is deleted afterwards, with a failed delete
        /// ignored. A null array does nothing.
        /// </summary>
        public virtual void OpenFile(byte[] _fileContent) {
            if (_fileContent == null) {
                return;
            }
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            using (MemoryStream mStream = new MemoryStream(_fileContent)) {
                string tempFileName = Path.GetTempFileName();
                using (FileStream fileStream = File.Open(tempFileName, FileMode.Create, FileAccess.ReadWrite)) {

                    using (System.IO.Compression.GZipStream zipStream = new System.IO.Compression.GZipStream(mStream, System.IO.Compression.CompressionMode.Decompress)) {
                        zipStream.CopyTo(fileStream);
                        zipStream.Close();
                    }
                    // The stream is rewound after copying, so Read starts at the version number.
                    fileStream.Seek(0, SeekOrigin.Begin);
                    using (BinaryReader reader = new BinaryReader(fileStream)) {
                        this.Read(reader);
                        reader.Close();
                    }
                    fileStream.Close();
                }
                mStream.Close();
                try {
                    File.Delete(tempFileName);
                } catch (Exception) {
                }
            }

            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        public virtual void OnAfterLoadTemplate() {

        }

        /// <summary>
        /// Keeps selectedEntityList in step with Eyeshot's flags and, when UseRelationsForSelection
        /// is on, spreads each change to related entities. Tracked entries whose flag is off are
        /// dropped, new added entities are appended, and removed entities that were not also added
        /// count as deselections. Components are then selected or deselected through the component
        /// manager, identified entities through their child ids, and the list is pruned again after
        /// any deselection.
        /// </summary>
        public virtual void OnSelectionChanged(devDept.Eyeshot.Environment.SelectionChangedEventArgs eventArgs) {
            if (eventArgs.AddedItems == null || eventArgs.AddedItems.Count == 0) {
                if (eventArgs.RemovedItems == null || eventArgs.RemovedItems.Count == 0) {
                    return;
                }
            }
            List<Entity> filteredOutEntities = new List<Entity>();
            HashSet<Entity> addedEntities = new HashSet<Entity>();
            HashSet<Entity> tempList = new HashSet<Entity>();
            Entity tempEnt = null;
            // Walks backwards so RemoveAt skips nothing; tempList collects the remaining entries
            // as a fast duplicate check.
            for (int j = selectedEntityList.Count - 1; j >= 0; j--) {
                tempEnt = selectedEntityList[j];
                if (!SeeBaseUtility.IsEntitySelected(tempEnt)) {
                    selectedEntityList.RemoveAt(j);
                } else {
                    tempList.Add(tempEnt);
                }
            }
            if (eventArgs.AddedItems != null && eventArgs.AddedItems.Count > 0) {
                for (int j = 0; j < eventArgs.AddedItems.Count; j++) {
                    tempEnt = eventArgs.AddedItems[j].Item as Entity;
                    if (tempEnt != null) {
                        addedEntities.Add(tempEnt);
                        if (!tempList.Contains(tempEnt)) {
                            selectedEntityList.Add(tempEnt);
                            tempList.Add(tempEnt);
                        }
                    }
                }
            }
            if (eventArgs.RemovedItems != null && eventArgs.RemovedItems.Count > 0) {
                for (int j = 0; j < eventArgs.RemovedItems.Count; j++) {
                    tempEnt = eventArgs.RemovedItems[j].Item as Entity;
                    if (tempEnt != null) {
                        // An entity reported as both added and removed in one event counts as
                        // added.
                        if (!addedEntities.Contains(tempEnt)) {
                            filteredOutEntities.Add(tempEnt);
                        }
                    }
                }
            }
            // With nothing selected and nothing deselected, there is nothing to spread.
            if (selectedEntityList.Count == 0 && filteredOutEntities.Count == 0) {
                tempList.Clear();
                return;
            }

            // Entities are keyed by component id, or else by unique id. Deselected entities are
            // recorded first and current selections second, so for a shared id the selected entity
            // wins.
            if (seeSettings.GetPropertyBoolean(SeeSettingsConstant.UseRelationsForSelection)) {
                Dictionary<long, Entity> changedComponents = new Dictionary<long, Entity>();
                Dictionary<string, Entity> changedUniqueIdEntities = new Dictionary<string, Entity>();
                ComponentData compData = null;
                UniqueIdentifiedData uniqueIdData = null;
                bool removedComponents = false;
                bool removedUidEntities = false;

                for (int j = 0; j < filteredOutEntities.Count; j++) {
                    tempEnt = filteredOutEntities[j];
                    compData = SeeBaseUtility.GetComponentData(tempEnt);
                    if (compData != null) {
                        changedComponents[compData.Id] = tempEnt;
                    } else {
                        uniqueIdData = SeeBaseUtility.GetUniqueIdentifiedData(tempEnt);
                        if (uniqueIdData != null) {
                            changedUniqueIdEntities[uniqueIdData.Id] = tempEnt;
                        }
                    }
                }

                for (int j = 0; j < selectedEntityList.Count; j++) {
                    tempEnt = selectedEntityList[j];
                    compData = SeeBaseUtility.GetComponentData(tempEnt);
                    if (compData != null) {
                        changedComponents[compData.Id] = tempEnt;
                    } else {
                        uniqueIdData = SeeBaseUtility.GetUniqueIdentifiedData(tempEnt);
                        if (uniqueIdData != null) {
                            changedUniqueIdEntities[uniqueIdData.Id] = tempEnt;
                        }
                    }
                }
                foreach (Entity ent in changedComponents.Values) {
                    compData = SeeBaseUtility.GetComponentData(ent);
                    // A child component is handled only when its parent is not changing as well,
                    // since spreading from the parent already reaches it. Whether to select or
                    // deselect comes from the entity's current flag, not from the list it came
                    // from.
                    if (!compData.IsChild || !changedComponents.ContainsKey(compData.ParentId)) {
                        if (SeeBaseUtility.IsEntitySelected(ent)) {
                            componentManager.SelectComponent(ent, true, selectedEntityList, tempList);
                        } else {
                            removedComponents = true;
                            componentManager.SelectComponent(ent, false, null, null);
                        }
                    }
                }
                // Deselecting through the manager may clear flags on tracked entities, so the list
                // is pruned again.
                if (removedComponents) {
                    for (int j = selectedEntityList.Count - 1; j >= 0; j--) {
                        tempEnt = selectedEntityList[j];
                        if (!SeeBaseUtility.IsEntitySelected(tempEnt)) {
                            selectedEntityList.RemoveAt(j);
                        }
                    }
                }
                removedComponents = false;
                foreach (Entity ent in changedUniqueIdEntities.Values) {
                    uniqueIdData = SeeBaseUtility.GetUniqueIdentifiedData(ent);
                    bool keepGoing = false;
                    // An identified entity is skipped if any of its parent ids is also changing,
                    // because the parent's walk through child ids reaches it.
                    for (int j = 0; j < uniqueIdData.Parents.Count; j++) {
                        if (changedUniqueIdEntities.ContainsKey(uniqueIdData.Parents[j])) {
                            keepGoing = true;
                            break;
                        }
                    }
                    if (!keepGoing) {
                        if (SeeBaseUtility.IsEntitySelected(ent)) {
                            this.SelectUniqueIdentifiedEntity(ent, true, selectedEntityList, tempList);
                        } else {
                            removedUidEntities = true;
                            this.SelectUniqueIdentifiedEntity(ent, false, null, null);
                        }
                    }
                }
                if (removedUidEntities) {
                    for (int j = selectedEntityList.Count - 1; j >= 0; j--) {
                        tempEnt = selectedEntityList[j];
                        if (!SeeBaseUtility.IsEntitySelected(tempEnt)) {
                            selectedEntityList.RemoveAt(j);
                        }
                    }
                }
                changedComponents.Clear();
                changedUniqueIdEntities.Clear();
            }
            filteredOutEntities.Clear();
            addedEntities.Clear();
            tempList.Clear();
        }

        public virtual void SetDefaultProjectionMode() {
            Camera.ProjectionMode = devDept.Graphics.projectionType.Perspective;
        }

        /// <summary>
        /// For each loaded component, reports its function, location, product and number prefix
        /// attributes to the component manager, using U when the prefix attribute is empty or
        /// absent.
        /// </summary>
        public virtual void OnReadEntity(Entity entity) {
            if (SeeBaseUtility.IsEntityComponent(entity)) {
                string comNumberPrefix = SeeBaseUtility.GetAttributeValue(entity, "$NumberPrefix");
                if (string.IsNullOrEmpty(comNumberPrefix)) {
                    comNumberPrefix = "U";
                }
                string comFunction = SeeBaseUtility.GetAttributeValue(entity, "$Function");
                string comLocation = SeeBaseUtility.GetAttributeValue(entity, "$Location");
                string comProduct = SeeBaseUtility.GetAttributeValue(entity, "$Product");
                componentManager.UpdateLastNumberPrefix(comFunction, comLocation, comProduct, comNumberPrefix);
            }
        }

        public virtual void OnWriteEntity(Entity entity) {

        }

        /// <summary>
        /// Called by Read after every section present for the file's version has been loaded,
        /// before the view is reset.
        /// </summary>
        public virtual void OnAfterReadData(int _dataVersion) {

        }

        /// <summary>
        /// Only a changed size recompiles the user interface elements and repaints.
        /// </summary>
        public virtual void ChangeCoordinateAxisSize(int _newSize) {
            if (CoordinateSystemIcon.Size != _newSize) {
                CoordinateSystemIcon.Size = _newSize;
                CompileUserInterfaceElements();
                Invalidate();
            }
        }

        public virtual void OnDrawViewportOverlay(devDept.Eyeshot.Environment.DrawSceneParams myParams)
        {

        }

        #endregion

        #region Protected Methods



        /// <summary>
        /// Seeds the settings store with defaults, keyed partly by named constants and partly by
        /// plain numeric ids. The sheet size here matches the sheet NewFile creates; performance
        /// mode and relation-aware selection start on, and the origin symbol is shown. It is called
        /// from the constructor, before any file is read.
        /// </summary>
        protected virtual void InitializeSettings() {

            if (seeSettings == null) {
                return;
            }
            seeSettings.SetProperty(1u, "Arial");
            seeSettings.SetProperty(2u, 0);
            seeSettings.SetProperty(3u, 0);
            seeSettings.SetProperty(4u, 2.0);
            seeSettings.SetProperty(5u, 0.0);
            seeSettings.SetProperty(6u, 0.4);
            seeSettings.SetProperty(SeeSettingsConstant.SheetSizeX, 4200.0);
            seeSettings.SetProperty(SeeSettingsConstant.SheetSizeY, 2970.0);
            seeSettings.SetProperty(SeeSettingsConstant.SheetSizeZ, 4200.0);
            seeSettings.SetProperty(63u, 0);
            seeSettings.SetProperty(SeeSettingsConstant.OptimizeForPerformance, true);
            seeSettings.SetProperty(65u, true);
            seeSettings.SetProperty(66u, 0u);
            seeSettings.SetProperty(68u, true);
            seeSettings.SetProperty(SeeSettingsConstant.UseRelationsForSelection, true);
            seeSettings.SetProperty(SeeSettingsConstant.ShowOriginSymbol, true);
            seeSettings.SetProperty(75u, false);
            seeSettings.SetProperty(89u, false);
            seeSettings.SetProperty(102u, "");
            seeSettings.SetProperty(83u, false);
            seeSettings.SetProperty(26u, "Arial");
            seeSettings.SetProperty(27u, 0);
            seeSettings.SetProperty(28u, 0);
            seeSettings.SetProperty(29u, 2.0);
            seeSettings.SetProperty(30u, 0.0);
            seeSettings.SetProperty(31u, 0.4);
            seeSettings.SetProperty(32u, false);
            seeSettings.SetProperty(33u, false);
            seeSettings.SetProperty(34u, false);
            seeSettings.SetProperty(35u, false);
            seeSettings.SetProperty(36u, 2.0);
            seeSettings.SetProperty(37u, 2.0);
            seeSettings.SetProperty(76u, 100.0);
            seeSettings.SetProperty(12u, 25.0);
            seeSettings.SetProperty(13u, 50.0);
            seeSettings.SetProperty(23u, 2);
            seeSettings.SetProperty(14u, 0.0);
            seeSettings.SetProperty(8u, 0.0);
            seeSettings.SetProperty(7u, 10.0);
            seeSettings.SetProperty(10u, 2);
            seeSettings.SetProperty(11u, 2);
            seeSettings.SetProperty(15u, 1);
            seeSettings.SetProperty(16u, 1);
            seeSettings.SetProperty(17u, "Arial");
            seeSettings.SetProperty(18u, 0);
            seeSettings.SetProperty(20u, 50.0);
            seeSettings.SetProperty(9u, 1.0);
            seeSettings.SetProperty(21u, "");
            seeSettings.SetProperty(22u, 1.0);
            seeSettings.SetProperty(24u, "");
            seeSettings.SetProperty(97u, true);
            seeSettings.SetProperty(99u, false);
            seeSettings.SetProperty(100u, "");
            seeSettings.SetProperty(38u, 0);
            seeSettings.SetProperty(39u, System.Drawing.Color.RoyalBlue);
            seeSettings.SetProperty(40u, 0);
            seeSettings.SetProperty(41u, 0);
            seeSettings.SetProperty(42u, 0);
            seeSettings.SetProperty(43u, 1.0f);
            seeSettings.SetProperty(46u, false);
            seeSettings.SetProperty(47u, true);
            seeSettings.SetProperty(48u, false);
            seeSettings.SetProperty(49u, 50.0);
            seeSettings.SetProperty(50u, 50.0);
            seeSettings.SetProperty(51u, 50.0);
            seeSettings.SetProperty(52u, "");
            seeSettings.SetProperty(53u, "");
            seeSettings.SetProperty(54u, "");
            seeSettings.SetProperty(55u, "");
            seeSettings.SetProperty(56u, System.Drawing.Color.Blue);
            seeSettings.SetProperty(57u, System.Drawing.Color.Blue);
            seeSettings.SetProperty(58u, false);
            seeSettings.SetProperty(82u, false);
            seeSettings.SetProperty(84u, false);
            seeSettings.SetProperty(87u, false);
            seeSettings.SetProperty(88u, true);
            seeSettings.SetProperty(92u, 2);
            seeSettings.SetProperty(95u, false);
            seeSettings.SetProperty(96u, System.Drawing.Color.FromArgb(102, System.Drawing.Color.Brown));
        }

        /// <summary>
        /// Raised by SetPlane only when a plane is made active.
        /// </summary>
        protected virtual void OnActivePlaneChanged() {
        }

        /// <summary>
        /// Called from the base constructor, so an override runs before the derived class's
        /// constructor body and cannot rely on state that body sets up.
        /// </summary>
        protected virtual ComponentBaseManager CreateComponentManager() {
            return new ComponentBaseManager(this);
        }

        protected virtual void InitComponentManager(ComponentBaseManager _manager) {
            componentManager = _manager;
        }

        #endregion

        #region Eyeshot overrides
        /// <summary>
        /// Reads the native binary format from disk, uncompressed and not Eyeshot's format (see
        /// OpenFileEyeshotFormat). For the .tdw3d and .tcb3d extensions, in any letter case, it
        /// also calls OnAfterLoadTemplate. Missing files are ignored.
        /// </summary>
        public override void OpenFile(string fileName, devDept.Eyeshot.Drawings drawings = null, devDept.Serialization.FileSerializer fileSerializer = null) {
            if (!File.Exists(fileName)) {
                return;
            }
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            using (FileStream fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read)) {
                using (BinaryReader reader = new BinaryReader(fileStream)) {
                    this.Read(reader);
                    reader.Close();
                }
                fileStream.Close();
            }
            string fileExt = Path.GetExtension(fileName);
            if (!string.IsNullOrEmpty(fileExt)) {
                if (fileExt.Equals(".tdw3d", StringComparison.OrdinalIgnoreCase) || fileExt.Equals(".tcb3d", StringComparison.OrdinalIgnoreCase)) {
                    OnAfterLoadTemplate();
                }
            }

            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Copies the stream into memory and hands it to OpenFile(byte[]), so unlike the path
        /// overload the stream's content must be GZip-compressed.
        /// </summary>
        public override void OpenFile(Stream stream, devDept.Eyeshot.Drawings drawings = null, devDept.Serialization.FileSerializer fileSerializer = null) {
            using (MemoryStream mStream = new MemoryStream()) {
                stream.CopyTo(mStream);

                OpenFile(mStream.ToArray());
            }
        }

        #endregion

    }


}
