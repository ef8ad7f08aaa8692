/*
 * A Windows Forms user control that reads symbols, project pages and page templates from files and
 * shows them on an embedded Eyeshot paper. For 2D sources, it walks the entities from
 * SEEPrjInterfaceLib and builds Eyeshot blocks, lines, curves, texts, pictures and fills inside a
 * SeeSymbol. For 3D sources, the paper opens the file itself and the result is wrapped in a
 * SeeSymbol. Each loaded SeeSymbol can be kept in a dictionary keyed by the request arguments, and
 * SelectSymbol copies the chosen one onto the paper. Hatch fills come from sweeping parallel test
 * lines across the entity's bounding rectangle and keeping the pieces whose midpoints lie inside
 * the outline. Mark-region calls are passed to the paper, and its AfterMarkRegion event is raised
 * again from this control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using devDept.Graphics;
using SEEPrjInterfaceLib;
using PelvaVel;
using SolneVik;
using Region = devDept.Eyeshot.Entities.Region;
using Image = System.Drawing.Image;
using Utility = devDept.Geometry.Utility;

namespace SeeXControl
{
	public partial class SeeXCtrl : UserControl
	{
		#region Private types

		/// <summary>
		/// Fill class that GetBrushStyles derives from the raw brush code: None builds no fill,
		/// Solid builds a Region and Hatch builds a list of clipped lines.
		/// </summary>
		private enum BrushStyleType
		{
			None = 0,
			Solid,
			Hatch
		}

		#endregion

		#region Public events

		/// <summary>
		/// Raised with the paper's own event arguments each time the paper reports a marked region;
		/// SeeBasePaper_AfterMarkRegion forwards it through OnAfterMarkRegion.
		/// </summary>
		[Category("See Event")]
		public event EventHandler<SeeRegionEventArgs> AfterMarkRegion;

		#endregion

		#region Private fields

		/// <summary>
		/// Multiplies every text height in CreateText, so with 0.7 a height of 5 becomes 3.5; a
		/// value of 0 turns the scaling off.
		/// </summary>
		private double				textScaleFactor = 0.7;
		/// <summary>
		/// Switches the usedSymbols lookup and store in ShowSymbol, LoadPage and LoadPageTemplate
		/// on or off.
		/// </summary>
		private bool				useCache = true;
		/// <summary>
		/// The SeeSymbol now on the paper. SelectSymbol compares against this reference to skip a
		/// redraw, and GetActiveSymbolInfo and GetConnectionCount read from it.
		/// </summary>
		private SolneVik.SeeSymbol curSelected;
		/// <summary>
		/// One symbol-database reader, reused by every Load2DSymbol call.
		/// </summary>
		private SEEPrjInterfaceLib.SEESymbolDb	seeCADSymbolDb = new SEEPrjInterfaceLib.SEESymbolDb();
		/// <summary>
		/// One project reader, reused for 2D pages and 2D page templates.
		/// </summary>
		private SEEPrjInterfaceLib.SEEProject	seeCADProject = new SEEPrjInterfaceLib.SEEProject();
		/// <summary>
		/// Cache of loaded SeeSymbols. Keys are built from the arguments joined with "?":
		/// database?folder?name for symbols, path?counter or path?type?folder?number?index for 2D
		/// pages, and the bare path for 3D projects and templates.
		/// </summary>
		private Dictionary<String, SolneVik.SeeSymbol>	usedSymbols = new Dictionary<string, SolneVik.SeeSymbol>();
		/// <summary>
		/// Tolerance given to Regen for circles and ellipses before they are shown or used as hatch
		/// outlines.
		/// </summary>
		private const double regenFactor = 0.01;
		/// <summary>
		/// Distance under which two points count as equal when closing paths and finding loops in
		/// point lists.
		/// </summary>
		private const double epsilon = 1e-6;
		/// <summary>
		/// Set only through Enable2DView; while true, a right click no longer toggles the toolbar.
		/// </summary>
		private bool view2DMode = false;

		#endregion

		#region Constructors

		/// <summary>
		/// InitializeComponent must run first because it creates seeBasePaper. The paper is then
		/// set up with line styles, projection and a top view, and its mark-region event is hooked
		/// to this control.
		/// </summary>
		public SeeXCtrl()
		{
			InitializeComponent();

			this.seeBasePaper.InitControl();
			this.seeBasePaper.InitLineStyles();
			this.seeBasePaper.SetDefaultProjectionMode();
			this.seeBasePaper.SetView(viewType.Top);
			this.seeBasePaper.AfterMarkRegion += new EventHandler<SeeRegionEventArgs>(SeeBasePaper_AfterMarkRegion);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Read by CreateText only while a 2D entity is converted. Symbols already cached keep the
		/// text heights they were built with until ClearCache drops them.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double TextScaleFactor
		{
			get { return textScaleFactor; }
			set { textScaleFactor = value; }
		}

		/// <summary>
		/// Turning this off does not empty usedSymbols. Entries stored earlier are found again once
		/// it is switched back on.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool UseCache
		{
			get { return useCache; }
			set { useCache = value; }
		}

		/// <summary>
		/// Passes through to the paper's origin symbol. Enable2DView also writes this flag.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool ShowOriginSymbol
		{
			get { return this.seeBasePaper.OriginSymbol.Visible; }
			set { this.seeBasePaper.OriginSymbol.Visible = value; }
		}

		/// <summary>
		/// The same flag is toggled by a right click on the paper and is cleared or set by
		/// Enable2DView, so the last writer wins.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool ShowToolBar
		{
			get { return this.seeBasePaper.ToolBar.Visible; }
			set{ this.seeBasePaper.ToolBar.Visible = value; }
		}

		/// <summary>
		/// Passes through to the paper's view cube; Enable2DView also writes it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool ShowCubeView
		{
			get { return this.seeBasePaper.ViewCubeIcon.Visible; }
			set { this.seeBasePaper.ViewCubeIcon.Visible = value; }
		}

		/// <summary>
		/// Passes straight to the paper's background settings.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Color BackgroundBottomColor
		{
			get { return this.seeBasePaper.Background.BottomColor; }
			set { this.seeBasePaper.Background.BottomColor = value; }
		}

		/// <summary>
		/// Passes straight to the paper's background settings.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Color BackgroundTopColor
		{
			get { return this.seeBasePaper.Background.TopColor; }
			set{ this.seeBasePaper.Background.TopColor = value; }
		}

		/// <summary>
		/// Gives callers the embedded paper itself, so they can change settings that the properties
		/// of this control do not cover.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public SolneVik.SeeBasePaper DrawingObject
		{
			get { return this.seeBasePaper; }
		}

		/// <summary>
		/// Enable2DView overwrites this with the opposite of its own value.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool EnableRotation
		{
			get { return this.seeBasePaper.Rotate.Enabled; }
			set { this.seeBasePaper.Rotate.Enabled = value; }
		}
		/// <summary>
		/// Setting true turns off rotation, the view cube, the toolbar and the origin symbol
		/// together; setting false turns all four back on. Individual properties set afterwards
		/// override this.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool Enable2DView
		{
			get { return this.view2DMode; }
			set 
			{
				this.view2DMode = value;
				this.seeBasePaper.Rotate.Enabled = !value;
				this.seeBasePaper.ViewCubeIcon.Visible = !value;
				this.seeBasePaper.ToolBar.Visible = !value;
				this.seeBasePaper.OriginSymbol.Visible = !value;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Checks the arguments, looks up the cache, loads by file extension and caches any
		/// success, then shows the result with SelectSymbol. Returns true only when a symbol was
		/// obtained. An unknown extension leaves the symbol null, so the paper is cleared and false
		/// is returned.
		/// </summary>
		public bool ShowSymbol(String _symbolDbPath, String _folder, String _symbolName, bool _allowEmptyFolder = false)
		{
			// An empty folder is rejected unless the caller allows it with the last argument.
			if (!_allowEmptyFolder && String.IsNullOrEmpty(_folder))
				return false;

			if (String.IsNullOrEmpty(_symbolDbPath) || String.IsNullOrEmpty(_symbolName))
				return false;

			// A missing file returns false without touching the paper, whereas a failed load
			// further on clears it.
			if (!File.Exists(_symbolDbPath))
				return false;

			bool result = false;
			SeeSymbol usedSymbol = null;
			String key = "";
			if (this.useCache)
			{
				// For example, lib.ses, folder Motors and name M1 give the key
				// "lib.ses?Motors?M1".
				key = _symbolDbPath + "?" + _folder + "?" + _symbolName;
				usedSymbols.TryGetValue(key, out usedSymbol);
			}

			if (usedSymbol == null)
			{
				// The extension includes its dot and is compared without regard to case. .ses and
				// .cps go through the 2D reader and .ses3d through the 3D reader.
				String symbolDbExt = Path.GetExtension(_symbolDbPath);
				if (symbolDbExt.Equals(".ses", StringComparison.OrdinalIgnoreCase) ||
					 symbolDbExt.Equals(".cps", StringComparison.OrdinalIgnoreCase))
				{
					usedSymbol = Load2DSymbol(_symbolDbPath, _folder, _symbolName);
				}
				else if (symbolDbExt.Equals(".ses3d", StringComparison.OrdinalIgnoreCase))
				{
					usedSymbol = Load3DSymbol(_symbolDbPath, _folder, _symbolName);
				}
				if (this.useCache && usedSymbol != null)
					usedSymbols[key] = usedSymbol;
			}

			// Called even when nothing was loaded, so a failed request removes whatever the
			// previous one showed.
			SelectSymbol(usedSymbol);
			if (usedSymbol != null)
				result = true;
			return result;
		}

		/// <summary>
		/// Shows a 2D page chosen by drawing type, folder, page number and page index. Drawing type
		/// and page number must both be nonzero.
		/// </summary>
		public bool ShowPage(String _projectPath, int _drawingType, String _folder, int _pageNumber, String _pageIndex)
		{
			return LoadPage(_projectPath, _drawingType, _folder, _pageNumber, _pageIndex, false, 0, true);
		}
		
		/// <summary>
		/// Shows a 2D page chosen by its page counter, which must be nonzero.
		/// </summary>
		public bool ShowPage(String _projectPath, int _pageCounter)
		{
			return LoadPage(_projectPath, 0, "", 0, "", true, _pageCounter, true);
		}

		/// <summary>
		/// Shows a 3D project. The path must end in .see3d and no page arguments are used.
		/// </summary>
		public bool ShowPage(String _projectPath)
		{
			return LoadPage(_projectPath, 0, "", 0, "", false, 0, false);
		}
		/// <summary>
		/// Accepts .tdw files for 2D templates and .tdw3d files for 3D templates.
		/// </summary>
		public bool ShowPageTemplate(String _templatePath)
		{
			return this.LoadPageTemplate(_templatePath);
		}

		/// <summary>
		/// Returns false only when nothing is selected. A symbol with a single entity that carries
		/// component data reports that data's connection count. Otherwise, connections are counted
		/// inside the blocks referenced by the top-level entities.
		/// </summary>
		public bool GetActiveSymbolInfo(out long _symbolId, out int _connectionsCount)
		{
			_symbolId = 0;
			_connectionsCount = 0;
			if (this.curSelected != null)
			{
				_symbolId = this.curSelected.Id;
				if (this.curSelected.Entities.Count == 1)
				{
					Entity entity = this.curSelected.Entities[0];
					ComponentData compData = SolneVik.SeeBaseUtility.GetComponentData(entity);
					if (compData != null)
					{
						// When the symbol has no Id, the $ComponentType attribute text is turned
						// into a number by TextToComponentType; unknown text gives 0.
						if (_symbolId == 0)
						{
							String compType = SolneVik.SeeBaseUtility.GetAttributeValue(entity, "$ComponentType");
							_symbolId = this.TextToComponentType(compType);
						}
						_connectionsCount = compData.Connections.Count;
						return true;
					}
				}

				// Reached for symbols with several entities, or with one entity that has no
				// component data. Entities that are not block references add nothing.
				foreach (Entity entity in this.curSelected.Entities)
					this.GetConnectionCount(entity, ref _connectionsCount);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Also forgets the selection, so the next SelectSymbol redraws even an instance it showed
		/// before. The paper's current content stays on screen.
		/// </summary>
		public void ClearCache()
		{
			curSelected = null;
			usedSymbols.Clear();
		}

		/// <summary>
		/// Leaves the cache untouched; the selection is reset.
		/// </summary>
		public void ClearContent()
		{
			// Without this reset, a later ShowSymbol of the same cached instance would hit the
			// identity check in SelectSymbol and leave the paper empty.
			curSelected = null;
			this.seeBasePaper.Blocks.Clear();
			this.seeBasePaper.Entities.Clear();
			this.seeBasePaper.TextStyles.Clear();
		}

		/// <summary>
		/// Puts a new marking tool on the paper with the given id and color, replacing any active
		/// tool.
		/// </summary>
		public void StartMarkRegion(string _regionId, Color _color)
		{
			this.seeBasePaper.ActiveFunctionTool = new FunctionToolMarkRegion(this.seeBasePaper, _regionId, _color);
		}
		/// <summary>
		/// If the active tool is a marking tool, its FireEvent flag is switched off before the
		/// paper's tool is set to null. Other tool types are simply removed.
		/// </summary>
		public void EndMarkRegion()
		{
			if (this.seeBasePaper.ActiveFunctionTool != null)
			{
				FunctionToolMarkRegion funcTool = this.seeBasePaper.ActiveFunctionTool as FunctionToolMarkRegion;
				if (funcTool != null)
					funcTool.FireEvent = false;
			}
			this.seeBasePaper.ActiveFunctionTool = null;
		}

		public void DeleteMarkRegion(String _id)
		{
			// Passed unchanged to the paper, which owns the marked regions.
			this.seeBasePaper.DeleteMarkRegion(_id);
		}

		public void ChangeMarkRegionColor(String _id, Color _color)
		{
			// Passed unchanged to the paper.
			this.seeBasePaper.ChangeMarkRegionColor(_id, _color);
		}

		public void AddMarkRegion(double _x, double _y, double _width, double _height, String _id, Color _color)
		{
			// The rectangle is passed to the paper in the same coordinates it was given.
			this.seeBasePaper.AddMarkRegion(_x, _y, _width, _height, _id, _color);
		}

		public Image GetDrawingAsImage()
		{
			// Returns whatever the paper currently renders, including marked regions.
			return this.seeBasePaper.GetAsImage();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Showing the instance already shown returns at once, without zooming again. Text styles
		/// and blocks are copied before the entities, because text and block references name them.
		/// Copies of the symbol's entity objects are put onto the paper and translated by
		/// minus the reference point. Null clears blocks and entities but keeps text styles.
		/// </summary>
		private void SelectSymbol(SolneVik.SeeSymbol _seeSymbol)
		{
			if (_seeSymbol != null)
			{
				if (_seeSymbol == curSelected)
					return;

				curSelected = _seeSymbol;
				// All three collections are emptied so no block or text-style name from the
				// previous symbol is left behind.
				this.seeBasePaper.Blocks.Clear();
				this.seeBasePaper.Entities.Clear();
				this.seeBasePaper.TextStyles.Clear();
				SolneVik.SeeBaseUtility.CopyTextStyles(_seeSymbol.TextStyles, this.seeBasePaper.TextStyles, false, true);
				SolneVik.SeeBaseUtility.CopyBlocks(_seeSymbol.Blocks, this.seeBasePaper.Blocks, false, true, false);
				foreach (Entity entity in _seeSymbol.Entities)
				{
					// Because the cached symbol's entities are cloned, they keep their original
					// coordinates, and every later selection translates from the same place.
					Entity shownEntity = (Entity) entity.Clone();
					shownEntity.Translate(-_seeSymbol.ReferencePoint.X, -_seeSymbol.ReferencePoint.Y, -_seeSymbol.ReferencePoint.Z);
					this.seeBasePaper.Entities.Add(shownEntity);
				}
				// The view is set back to top before ZoomFit, so the fit is computed for that
				// projection.
				this.seeBasePaper.SetView(viewType.Top);
				this.seeBasePaper.ZoomFit();
				this.seeBasePaper.Invalidate();
			}
			else
			{
				curSelected = null;
				// When the paper is already empty, no repaint is requested.
				if (this.seeBasePaper.Entities.Count > 0)
				{
					this.seeBasePaper.Blocks.Clear();
					this.seeBasePaper.Entities.Clear();

					this.seeBasePaper.Invalidate();
				}
			}
		}

		/// <summary>
		/// Puts an entity on the "Default" layer and sets its group index to -1; Load3DSymbol
		/// applies this to every entity.
		/// </summary>
		private void ResetCommonProperties(Entity _entity)
		{
			if (_entity != null)
			{
				_entity.LayerName = "Default";
				_entity.GroupIndex = -1;
			}
		}

		/// <summary>
		/// Creates a SeeSymbol with the reference point at the origin and passes each top-level
		/// entity to ReadEntities. No parent block is set, so those entities land in the symbol's
		/// Entities. Any exception in reading or converting makes the result null.
		/// </summary>
		private SolneVik.SeeSymbol Load2DSymbol(String _symbolDbPath, String _folder, String _symbolName)
		{
			SeeSymbol seeSymbol = null;
			SEEPrjInterfaceLib.SEESymbol seeCADSymbol = null;
			try
			{
				seeCADSymbol = seeCADSymbolDb.LoadSymbol(_symbolDbPath, _folder, _symbolName);
				if (seeCADSymbol != null)
				{
					seeSymbol = new SeeSymbol(seeCADSymbol.Name, seeCADSymbol.description, new Point3D(0, 0, 0), 0);
					devDept.Eyeshot.Block currentBlock = null;

					// Shared across the whole symbol by reference; ReadEntities sets it back to 0
					// at each Symbol entity and raises it after each Connection.
					int connIndex = 0;
					// The symbol takes an entity's ID only when the source holds exactly one
					// entity.
					for (int counter = 0; counter < seeCADSymbol.EntitiesCount; ++counter)
					{
						SEEPrjInterfaceLib.SEEEntity seeEntity = seeCADSymbol.GetEntity(counter);
						if (seeEntity != null)
						{
							//single symbol
							if (seeCADSymbol.EntitiesCount == 1)
								seeSymbol.Id = seeEntity.ID;
						}
						this.ReadEntities(seeSymbol, seeEntity, currentBlock, ref connIndex);
					}
				}
			}
			catch
			{
				// Every exception is swallowed here; ShowSymbol then sees null and reports false.
				seeSymbol = null;
			}
			return seeSymbol;
		}

		private SolneVik.SeeSymbol Load3DSymbol(String _symbolDbPath, String _folder, string _symbolName)
		{
			// Unlike the 2D path, this call has no try block, so its exceptions reach the caller
			// of ShowSymbol.
			SeeSymbol seeSymbol = new SolneVik.SeeSymbolDb().LoadSymbol(_symbolDbPath, _folder, _symbolName, true);
			if (seeSymbol != null)
			{
				//layer is ignored for symbols and page
				foreach (Block block in seeSymbol.Blocks)
				{
					// Both the entities inside the blocks and the top-level entities are reset, so
					// no layer or group from the file survives.
					foreach (Entity entity in block.Entities)
						this.ResetCommonProperties(entity);
				}
				foreach (Entity entity in seeSymbol.Entities)
					this.ResetCommonProperties(entity);
			}
			return seeSymbol;
		}

		/// <summary>
		/// Shared by the three ShowPage overloads. _page2D selects the .sep reader or the .see3d
		/// path, and _usePageCounter selects which 2D page arguments identify the page and form the
		/// cache key.
		/// </summary>
		private bool LoadPage(String _projectPath, 
																int _drawingType, String _folder, int _pageNumber, String _pageIndex,
																bool _usePageCounter, int _pageCounter,
																bool _page2D)
		{
			if (String.IsNullOrEmpty(_projectPath))
				return false;
			if (!File.Exists(_projectPath))
				return false;

			// For 2D pages, a zero counter, drawing type or page number is rejected before any
			// file is read.
			if (_page2D)
			{
				if (_usePageCounter && _pageCounter == 0)
					return false;
				if (!_usePageCounter)
				{
					if (_drawingType == 0 || _pageNumber == 0)
						return false;
				}
			}

			bool result = false;
			// Load3DPage already fills the paper and sets curSelected, so a fresh 3D load clears
			// this flag to skip SelectSymbol. A cached 3D page keeps the flag and is shown through
			// SelectSymbol.
			bool symbolFetched = true;
			SeeSymbol usedSymbol = null;
			String projectExt = Path.GetExtension(_projectPath);
			if (_page2D)
			{
				if (!projectExt.Equals(".sep", StringComparison.OrdinalIgnoreCase))
					return false;
			}
			else
			{
				if (!projectExt.Equals(".see3d", StringComparison.OrdinalIgnoreCase))
					return false;
			}

			String key = "";
			if (this.useCache)
			{
				if (_page2D)
				{
					// Example keys: "proj.sep?12" for page counter 12, and "proj.sep?1?F?3?a" for
					// drawing type 1, folder F, page number 3 and index a.
					if (_usePageCounter)
						key = _projectPath + "?" + _pageCounter.ToString();
					else
						key = _projectPath + "?" + _drawingType.ToString() + "?" + _folder + "?" + _pageNumber.ToString() + "?" + _pageIndex;
				}
				else
					key = _projectPath;
				usedSymbols.TryGetValue(key, out usedSymbol);
			}

			if (usedSymbol == null)
			{
				if (_page2D)
				{
					usedSymbol = Load2DPage(_projectPath, _drawingType, _folder, _pageNumber, _pageIndex, _usePageCounter, _pageCounter);
				}
				else
				{
					usedSymbol = this.Load3DPage(_projectPath);
					if (usedSymbol != null)
						symbolFetched = false;
				}
				if (this.useCache && usedSymbol != null)
					usedSymbols[key] = usedSymbol;
			}

			// On a cache hit for the symbol that is already shown, SelectSymbol returns at once
			// and the view is not zoomed again.
			if (symbolFetched)
				SelectSymbol(usedSymbol);
			if (usedSymbol != null)
				result = true;
			return result;
		}

		/// <summary>
		/// Loads the page by counter or by its identifying arguments. It then builds a SeeSymbol
		/// named after the page label and converts every top-level entity with ReadEntities. Any
		/// exception makes the result null.
		/// </summary>
		private SolneVik.SeeSymbol Load2DPage(String _projectPath,
																									int _drawingType, String _folder, int _pageNumber, String _pageIndex,
																									bool _usePageCounter, int _pageCounter)
		{
			SeeSymbol seeSymbol = null;
			SEEPrjInterfaceLib.SEEPage seeCADPage = null;
			try
			{
				if (_usePageCounter)
					seeCADPage = seeCADProject.LoadPageByCounter(_projectPath, _pageCounter);
				else
					seeCADPage = seeCADProject.LoadPage(_projectPath, _drawingType, _folder, _pageNumber, _pageIndex);

				if (seeCADPage != null)
				{
					seeSymbol = new SeeSymbol(seeCADPage.Label, "", new Point3D(0, 0, 0), 0);
					devDept.Eyeshot.Block currentBlock = null;

					int connIndex = 0;
					for (int counter = 0; counter < seeCADPage.EntitiesCount; ++counter)
					{
						SEEPrjInterfaceLib.SEEEntity seeEntity = seeCADPage.GetEntity(counter);
						this.ReadEntities(seeSymbol, seeEntity, currentBlock, ref connIndex);
					}
				}
			}
			catch
			{
				seeSymbol = null;
			}
			return seeSymbol;
		}

		/// <summary>
		/// Empties the paper and lets it open the file itself. It then wraps the loaded content in
		/// a SeeSymbol: text styles and blocks are copied, and the paper's own entity objects are
		/// added without cloning. Used for both .see3d projects and .tdw3d templates.
		/// </summary>
		private SeeSymbol Load3DPage(String _projectPath)
		{
			this.seeBasePaper.Blocks.Clear();
			this.seeBasePaper.Entities.Clear();
			this.seeBasePaper.TextStyles.Clear();
			this.seeBasePaper.OpenFile(_projectPath);

			SeeSymbol result = new SeeSymbol("", "", new Point3D(0, 0, 0), 0);

			SolneVik.SeeBaseUtility.CopyTextStyles(this.seeBasePaper.TextStyles, result.TextStyles, false, true);
			SolneVik.SeeBaseUtility.CopyBlocks(this.seeBasePaper.Blocks, result.Blocks, false, true, false);

			foreach (Entity entity in this.seeBasePaper.Entities)
				result.Entities.Add(entity);
			// Setting the selection here makes a later SelectSymbol with this same instance return
			// at once. A different instance would clone these shared entities back onto the paper.
			curSelected = result;
			this.seeBasePaper.ZoomFit();
			this.seeBasePaper.Invalidate();

			return result;
		}

		/// <summary>
		/// Same flow as LoadPage, with the template path alone as the cache key. .tdw goes through
		/// the 2D project reader and .tdw3d through Load3DPage; any other extension returns false
		/// without touching the paper.
		/// </summary>
		private bool LoadPageTemplate(String _templatePath)
		{
			if (String.IsNullOrEmpty(_templatePath))
				return false;
			if (!File.Exists(_templatePath))
				return false;

			bool result = false;
			bool symbolFetched = true;
			bool page2D;
			SeeSymbol usedSymbol = null;
			String templateExt = Path.GetExtension(_templatePath);
			if (templateExt.Equals(".tdw", StringComparison.OrdinalIgnoreCase))
				page2D = true;
			else if (templateExt.Equals(".tdw3d", StringComparison.OrdinalIgnoreCase))
				page2D = false;
			else
				return false;

			if (this.useCache)
				usedSymbols.TryGetValue(_templatePath, out usedSymbol);
			if (usedSymbol == null)
			{
				if (page2D)
				{
					usedSymbol = Load2DPageTemplate(_templatePath);
				}
				else
				{
					usedSymbol = this.Load3DPage(_templatePath);
					if (usedSymbol != null)
						symbolFetched = false;
				}
				if (this.useCache && usedSymbol != null)
					usedSymbols[_templatePath] = usedSymbol;
			}

			if (symbolFetched)
				SelectSymbol(usedSymbol);
			if (usedSymbol != null)
				result = true;
			return result;
		}

		/// <summary>
		/// Converts a 2D template with the same entity loop as Load2DPage. Only the loading call
		/// differs, and any exception gives null.
		/// </summary>
		private SolneVik.SeeSymbol Load2DPageTemplate(String _templatePath)
		{
			SeeSymbol seeSymbol = null;
			SEEPrjInterfaceLib.SEEPage seeCADPage = null;
			try
			{
				seeCADPage = seeCADProject.LoadPageTemplate(_templatePath);

				if (seeCADPage != null)
				{
					seeSymbol = new SeeSymbol(seeCADPage.Label, "", new Point3D(0, 0, 0), 0);
					devDept.Eyeshot.Block currentBlock = null;
					int connIndex = 0;
					for (int counter = 0; counter < seeCADPage.EntitiesCount; ++counter)
					{
						SEEPrjInterfaceLib.SEEEntity seeEntity = seeCADPage.GetEntity(counter);
						this.ReadEntities(seeSymbol, seeEntity, currentBlock, ref connIndex);
					}
				}
			}
			catch
			{
				seeSymbol = null;
			}
			return seeSymbol;
		}

		/// <summary>
		/// Converts one source entity and then its children recursively. _parentBlock is a value
		/// parameter, so a new block made for a Symbol entity becomes the parent only for that
		/// entity's children, not for its siblings. Entity types not listed add nothing, but their
		/// children are still visited.
		/// </summary>
		private void ReadEntities(SolneVik.SeeSymbol _seeSymbol, SEEPrjInterfaceLib.SEEEntity _seeEntity, Block _parentBlock, ref int _connIndex)
		{
			if (_seeEntity != null)
			{
				switch (_seeEntity.Type)
				{
					case SEEPrjInterfaceLib.EntityType.Symbol:
						// From here on, this entity's children are placed in the new block instead
						// of the caller's parent.
						_parentBlock = this.CreateBlock(_seeSymbol, _seeEntity, _parentBlock, null);
						_connIndex = 0;
						break;
					case SEEPrjInterfaceLib.EntityType.Circle:
						this.CreateCircle(_seeSymbol, _seeEntity, _parentBlock);
						break;
					case SEEPrjInterfaceLib.EntityType.EllipseObject:
						this.CreateEllipse(_seeSymbol, _seeEntity, _parentBlock);
						break;
					case SEEPrjInterfaceLib.EntityType.Line:
					// Guide lines are drawn the same way as ordinary lines.
					case SEEPrjInterfaceLib.EntityType.GuideLine:
						this.CreateLine(_seeSymbol, _seeEntity, _parentBlock);
						break;
					// Hatch and polygon objects share CreatePolygon; the flag makes only hatch
					// objects use the hatch-region path and skip drawing their outline.
					case SEEPrjInterfaceLib.EntityType.HatchObject:
						this.CreatePolygon(_seeSymbol, _seeEntity, _parentBlock, true);
						break;
					case SEEPrjInterfaceLib.EntityType.PolygonObject:
						this.CreatePolygon(_seeSymbol, _seeEntity, _parentBlock, false);
						break;
					case SEEPrjInterfaceLib.EntityType.PolylineObject:
						this.CreatePolyline(_seeSymbol, _seeEntity, _parentBlock);
						break;
					case SEEPrjInterfaceLib.EntityType.Spline:
						this.CreateSpline(_seeSymbol, _seeEntity, _parentBlock);
						break;
					case SEEPrjInterfaceLib.EntityType.Bezier:
						this.CreateBezier(_seeSymbol, _seeEntity, _parentBlock);
						break;
					case SEEPrjInterfaceLib.EntityType.Text:
						this.CreateText(_seeSymbol, _seeEntity, _parentBlock);
						break;
					case SEEPrjInterfaceLib.EntityType.Connection:
						// The reference to the connection's block carries its running index, so
						// the third connection under a symbol gets index 2.
						Block tmpBlock = this.CreateBlock(_seeSymbol, _seeEntity, _parentBlock, new ConnectionPresentationData(_connIndex));

						//add connection number
						for (int c = 0; c < _seeEntity.ChildEntitiesCount; ++c)
						{
							SEEPrjInterfaceLib.SEEEntity childEntity = _seeEntity.GetChildEntity(c);
							// Only the first text child with ID 175000 is converted, into the
							// connection's own block. The return below means no other child is
							// visited.
							if (childEntity.Type == SEEPrjInterfaceLib.EntityType.Text &&
								childEntity.ID == 175000)
							{
								this.CreateText(_seeSymbol, childEntity, tmpBlock);
								break;
							}
						}
						++_connIndex;
						return;   //child entities were already added, no need to recurse
					// Bitmaps are decoded by CreateImage; a missing image buffer adds nothing.
					case SEEPrjInterfaceLib.EntityType.CXBitmapObject:
						CreateImage(_seeSymbol, _seeEntity, _parentBlock);
						break;
				}

				//children
				for (int childIndex = 0; childIndex < _seeEntity.ChildEntitiesCount; ++childIndex)
				{
					// Children go into the current parent, which is the new block when this entity
					// was a Symbol.
					SEEPrjInterfaceLib.SEEEntity childEntity = _seeEntity.GetChildEntity(childIndex);
					this.ReadEntities(_seeSymbol, childEntity, _parentBlock, ref _connIndex);
				}
			}
		}

		/// <summary>
		/// Creates a block with a fresh GUID name and a base point at the entity's X1 and Y1, and
		/// registers it in the symbol's Blocks. A reference at that same point goes into the parent
		/// block or the top level. The reference sits at the block's own base point, so entities
		/// added to the returned block keep their page coordinates.
		/// </summary>
		private Block CreateBlock(SolneVik.SeeSymbol _seeSymbol,
														SEEPrjInterfaceLib.SEEEntity _seeEntity, Block _parentBlock, Object _entityData)
		{
			if (_seeSymbol == null || _seeEntity == null)
				return null;
			// GUID names keep every block distinct within a symbol, even when the same source
			// symbol appears several times.
			string name = System.Guid.NewGuid().ToString();
			Point3D basePoint = new Point3D(_seeEntity.X1, _seeEntity.Y1, 0);

			Block result = new Block(name, basePoint, linearUnitsType.Millimeters);
			_seeSymbol.Blocks.Add(result);

			BlockReference newRef = new BlockReference(((Point2D)basePoint).Clone() as Point3D, name, 0);
			this.SetCommonProperties(newRef, _seeEntity);
			if (_entityData != null)
				newRef.EntityData = _entityData;
			if (_parentBlock != null)
				_parentBlock.Entities.Add(newRef);
			else
				_seeSymbol.Entities.Add(newRef);
			return result;
		}

		private void CreateLine(SolneVik.SeeSymbol _seeSymbol,
															SEEPrjInterfaceLib.SEEEntity _seeEntity, Block _parentBlock)
		{
			if (_seeSymbol == null || _seeEntity == null)
				return;

			// Takes both end points from the entity's X1/Y1 and X2/Y2 coordinates with z set to 0.
			Line seeLine = new Line(_seeEntity.X1, _seeEntity.Y1, _seeEntity.X2, _seeEntity.Y2);
			this.SetCommonProperties(seeLine, _seeEntity);
			if (_parentBlock != null)
				_parentBlock.Entities.Add(seeLine);
			else
				_seeSymbol.Entities.Add(seeLine);
		}

		/// <summary>
		/// Builds a circle centered at X1,Y1 with radius A. When CreateHatch returns a block, the
		/// circle is added inside that block with its fill. Otherwise it goes directly into the
		/// parent, which also covers the transparent case.
		/// </summary>
		private void CreateCircle(SolneVik.SeeSymbol _seeSymbol,
															SEEPrjInterfaceLib.SEEEntity _seeEntity, Block _parentBlock)
		{
			if (_seeSymbol == null || _seeEntity == null)
				return;

			Circle seeCircle = new Circle(_seeEntity.X1, _seeEntity.Y1, 0, _seeEntity.A);
			this.SetCommonProperties(seeCircle, _seeEntity);
			seeCircle.Regen(regenFactor);

			Block hatchBlock = this.CreateHatch(_seeSymbol, _seeEntity, seeCircle, _parentBlock);
			if (hatchBlock == null)
			{
				if (_parentBlock != null)
					_parentBlock.Entities.Add(seeCircle);
				else
					_seeSymbol.Entities.Add(seeCircle);
			}
		}

		/// <summary>
		/// Turns the entity into a full ellipse or an elliptical arc centered at X1,Y1 with radii A
		/// and B, rotated by Angle degrees about its center. Only the full-ellipse branch is
		/// offered a fill.
		/// </summary>
		private void CreateEllipse(SolneVik.SeeSymbol _seeSymbol,
															SEEPrjInterfaceLib.SEEEntity _seeEntity, Block _parentBlock)
		{
			if (_seeSymbol == null || _seeEntity == null)
				return;

			//normalize angles
			double startAngle = _seeEntity.Angle1;
			double endAngle = _seeEntity.Angle2;
			int rotations = 0;
			// Whole turns are removed from angles above 360, so an end of 720 becomes 0 (two turns
			// taken off).
			if (endAngle > 360)
			{
				rotations = (int) endAngle / 360;
				endAngle -= rotations * 360;
			}
			if (startAngle > 360)
			{
				rotations = (int) startAngle / 360;
				startAngle -= rotations * 360;
			}
			// An end at or before the start gets 360 added, so start 90 and end 45 give an arc
			// from 90 to 405 degrees.
			if (endAngle <= startAngle)
				endAngle = 360 + endAngle;

			Block hatchBlock = null;
			Entity originEntity = null;
			// Start 0 with end 720 normalises to 0 and then 360, so it is drawn as a full ellipse,
			// as is any case where start and end are equal.
			if ((Math.Abs(startAngle) == 0 && endAngle == 360) || Math.Abs(startAngle) == endAngle)
			{
				originEntity = new Ellipse(_seeEntity.X1, _seeEntity.Y1, 0, _seeEntity.A, _seeEntity.B); //the first radius must be perpendicular on the 2nd
				hatchBlock = this.CreateHatch(_seeSymbol, _seeEntity, originEntity, _parentBlock);
			}
			else
			{
				originEntity = new EllipticalArc(_seeEntity.X1, _seeEntity.Y1, 0, _seeEntity.A, _seeEntity.B,
																Utility.DegToRad(startAngle), Utility.DegToRad(endAngle), true);
			}

			if (_seeEntity.Angle != 0)
				originEntity.Rotate(Utility.DegToRad(_seeEntity.Angle), Vector3D.AxisZ, new Point3D(_seeEntity.X1, _seeEntity.Y1, 0));
			this.SetCommonProperties(originEntity, _seeEntity);
			// Regen runs after the rotation and the common properties, so the display data matches
			// the final placement.
			originEntity.Regen(regenFactor);
			if (hatchBlock == null)
			{
				if (_parentBlock != null)
					_parentBlock.Entities.Add(originEntity);
				else
					_seeSymbol.Entities.Add(originEntity);
			}
		}

		/// <summary>
		/// Needs at least 3 points; a transparent brush draws only the closed outline. The ring is
		/// closed, then a hatch object split into loops by IsComplexHatch takes its first loop as
		/// outline and the rest as holes. Otherwise ExplodeToOuterPaths splits the outline into
		/// loops, and each loop is filled or drawn separately.
		/// </summary>
		private void CreatePolygon(SolneVik.SeeSymbol _seeSymbol,
																SEEPrjInterfaceLib.SEEEntity _seeEntity, Block _parentBlock, bool _hatchObject)
		{
			if (_seeSymbol == null || _seeEntity == null)
				return;

			if (_seeEntity.Points.Count < 3)
				return;

			if (_seeEntity.BrushStyle == 1)	//transparent
			{
				//just create path
				this.CreatePolyline(_seeSymbol, _seeEntity, _parentBlock, true);
				return;
			}
			List<Point3D> pointsList = new List<Point3D>();
			for (int index = 0; index < _seeEntity.Points.Count; ++index)
			{
				SEEPrjInterfaceLib.SEEPt pt = _seeEntity.Points.GetPt(index);
				pointsList.Add(new Point3D(pt.X, pt.Y, 0));
			}
			// A square given by its 4 corners becomes 5 points, with the first corner repeated at
			// the end.
			if (pointsList.Count > 1 && !SeeBaseMathUtility.Equals3DPoints(pointsList[0], pointsList[pointsList.Count - 1], epsilon))
				pointsList.Add((Point3D) pointsList[0].Clone());

			List<LinearPath> outerPaths = null;
			if (_hatchObject && this.IsComplexHatch(pointsList, out outerPaths))	//regions and complex (with holes) hatches are composite curves of lines, circles or splines
			{
				if (outerPaths != null && outerPaths.Count > 0)
				{
					// Brush codes other than 0 and 2 build nothing in this branch, so the paths
					// are disposed below.
					Region solidRegion = null;
					if (_seeEntity.BrushStyle == 2)	//hatch
					{
						List<Line> hatchLines = null;
						if (CreateHatchRegion(_seeEntity.BrushStyle, _seeEntity.BrushHatch, outerPaths[0], _seeEntity, out hatchLines, out solidRegion))
						{
							// The hatch lines come from the first loop only, and each further loop
							// then cuts away the line parts that lie inside it.
							if (hatchLines != null && hatchLines.Count > 0)
							{
								//in order to trim hatch lines we also need to add trim curves (holes)
								for (int i = 1; i < outerPaths.Count; ++i)
									TrimHatchWithCurve(hatchLines, outerPaths[i]);
							}
							// With style 2, GetBrushStyles picks Hatch, so no region is returned
							// and the lines are grouped into a new block.
							this.CreateHatch(_seeSymbol, _seeEntity, _parentBlock, hatchLines, solidRegion, false);
						}
					}
					else if (_seeEntity.BrushStyle == 0)	//solid
					{
						ICurve[] regionCurves = outerPaths.ToArray();
						solidRegion = new Region(regionCurves);
						this.SetCommonProperties(solidRegion, _seeEntity, true);
						if (_parentBlock != null)
							_parentBlock.Entities.Add(solidRegion);
						else
							_seeSymbol.Entities.Add(solidRegion);
					}
					//if region or hatch were not created dispose paths to free memory, otherwise we can use them directly
					if (solidRegion == null)
					{
						for (int i = 0; i < outerPaths.Count; ++i)
							outerPaths[i].Dispose();
					}
				}
				return;
			}

			// This call also inserts the intersection points into pointsList, so the list is
			// changed after it returns.
			this.ExplodeToOuterPaths(pointsList, out outerPaths);
			for (int i = 0; i < outerPaths.Count; ++i)
			{
				LinearPath seePath = outerPaths[i];
				// For hatch objects, only the fill is added and the outline path itself is not
				// drawn.
				if (_hatchObject)
				{
					List<Line> hatchLines = null;
					Region customRegion = null;
					if (CreateHatchRegion(_seeEntity.BrushStyle, _seeEntity.BrushHatch, seePath, _seeEntity, out hatchLines, out customRegion))
						this.CreateHatch(_seeSymbol, _seeEntity, _parentBlock, hatchLines, customRegion, false);
				}
				else
				{
					// With the default block creation, a fill and its outline go into one new
					// block. When no fill is produced, the plain path is added below.
					Block hatchBlock = this.CreateHatch(_seeSymbol, _seeEntity, seePath, _parentBlock);
					if (hatchBlock == null)
					{
						if (_parentBlock != null)
						{
							this.SetCommonProperties(seePath, _seeEntity);
							_parentBlock.Entities.Add(seePath);
						}
						else
						{
							this.SetCommonProperties(seePath, _seeEntity);
							_seeSymbol.Entities.Add(seePath);
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds a linear path through the entity's points and skips null points. With
		/// _createAsClosed, the first point is repeated at the end unless the path already ends
		/// there.
		/// </summary>
		private void CreatePolyline(SolneVik.SeeSymbol _seeSymbol,
																SEEPrjInterfaceLib.SEEEntity _seeEntity, Block _parentBlock,
																bool _createAsClosed = false)
		{
			if (_seeSymbol == null || _seeEntity == null)
				return;

			if (_seeEntity.Points.Count == 0)
				return;

			SEEPrjInterfaceLib.SEEPt curSEEPoint = null;
			List<Point3D> pointsList = new List<Point3D>();
			for (int index = 0; index < _seeEntity.Points.Count; ++index)
			{
				curSEEPoint = _seeEntity.Points.GetPt(index);
				if (curSEEPoint != null)
					pointsList.Add(new Point3D(curSEEPoint.X, curSEEPoint.Y, 0));
			}
			if (_createAsClosed && pointsList.Count > 1 &&
							!SeeBaseMathUtility.Equals3DPoints(pointsList[0], pointsList[pointsList.Count - 1], epsilon))
				pointsList.Add((Point3D) pointsList[0].Clone());
			LinearPath newLinearPath = new LinearPath(pointsList);

			this.SetCommonProperties(newLinearPath, _seeEntity);
			if (_parentBlock != null)
				_parentBlock.Entities.Add(newLinearPath);
			else
				_seeSymbol.Entities.Add(newLinearPath);
		}

		/// <summary>
		/// Needs at least 2 points. Eyeshot's cubic spline interpolation makes a curve that passes
		/// through every point, and the curve is placed and returned.
		/// </summary>
		private Curve CreateSpline(SolneVik.SeeSymbol _seeSymbol,
																SEEPrjInterfaceLib.SEEEntity _seeEntity, Block _parentBlock)
		{
			if (_seeSymbol == null || _seeEntity == null)
				return null;

			if (_seeEntity.Points.Count < 2)
				return null;

			List<Point3D> crvPoints = new List<Point3D>();
			for (int index = 0; index < _seeEntity.Points.Count; ++index)
			{
				SEEPrjInterfaceLib.SEEPt curSEEPoint = _seeEntity.Points.GetPt(index);
				crvPoints.Add(new Point3D(curSEEPoint.X, curSEEPoint.Y, 0));
			}
			Curve seeCurve = Curve.CubicSplineInterpolation(crvPoints, false);

			this.SetCommonProperties(seeCurve, _seeEntity);
			if (_parentBlock != null)
				_parentBlock.Entities.Add(seeCurve);
			else
				_seeSymbol.Entities.Add(seeCurve);
			return seeCurve;
		}

		/// <summary>
		/// Needs at least 4 points and uses the first 4 plus whole groups of 3 after them.
		/// </summary>
		private Curve CreateBezier(SolneVik.SeeSymbol _seeSymbol,
														 SEEPrjInterfaceLib.SEEEntity _seeEntity, Block _parentBlock)
		{
			if (_seeSymbol == null || _seeEntity == null)
				return null;

			if (_seeEntity.Points.Count < 4)
				return null;
			List<Point3D> crvPoints = new List<Point3D>();
			// With 9 points, (9 - 4) / 3 * 3 + 4 gives 7, so the last 2 points are dropped; with
			// 10 points, all 10 are kept.
			int pointsCount = (_seeEntity.Points.Count - 4) / 3 * 3 + 4;	//4 for first point and each 3 for next point
			for (int index = 0; index < pointsCount; ++index)
			{
				SEEPrjInterfaceLib.SEEPt curSEEPoint = _seeEntity.Points.GetPt(index);
				crvPoints.Add(new Point3D(curSEEPoint.X, curSEEPoint.Y, 0));
			}
			Curve seeCurve = new Curve(4, crvPoints);

			this.SetCommonProperties(seeCurve, _seeEntity);
			if (_parentBlock != null)
				_parentBlock.Entities.Add(seeCurve);
			else
				_seeSymbol.Entities.Add(seeCurve);
			return seeCurve;
		}

		/// <summary>
		/// Builds a text at X1,Y1 from the entity's string and scaled height, using the Windows
		/// font face or Arial. Style and alignment are read from the entity's attributes. The
		/// matching text style is registered in the symbol under the name CreateTextStyle returns,
		/// and the text is rotated by Angle degrees about its insertion point.
		/// </summary>
		private Text CreateText(SolneVik.SeeSymbol _seeSymbol,
														SEEPrjInterfaceLib.SEEEntity _seeEntity, Block _parentBlock)
		{
			if (_seeSymbol == null || _seeEntity == null)
				return null;

			double fontHeight = _seeEntity.TextHeight;
			String fontName = "Arial";
			if (_seeEntity.WinFont != null)
				fontName = _seeEntity.WinFont.FaceName;

			// For example, a text height of 5 with the default factor 0.7 gives 3.5.
			if (textScaleFactor != 0)
				fontHeight *= textScaleFactor;

			Text seeText = new Text(new Point3D(_seeEntity.X1, _seeEntity.Y1, 0), _seeEntity.Text, fontHeight);
			FontStyle style = PelvaVel.SeeCoreUtility.GetDefaultFontStyle(fontName);
			Text.alignmentType alignment = devDept.Eyeshot.Entities.Text.alignmentType.TopLeft;
			// The style is passed by reference so the attributes can change it; alignment is an
			// out value and replaces the TopLeft default.
			GetTextAttributes(_seeEntity.Attributes, ref style, out alignment);
			String styleName = SolneVik.SeeBaseUtility.CreateTextStyle(_seeSymbol.TextStyles, fontName, style);
			seeText.StyleName = styleName;
			seeText.Alignment = alignment;
			if (_seeEntity.Angle != 0)
				seeText.Rotate(Utility.DegToRad(_seeEntity.Angle), Vector3D.AxisZ, new Point3D(_seeEntity.X1, _seeEntity.Y1, 0));
			this.SetCommonProperties(seeText, _seeEntity);
			if (_parentBlock != null)
				_parentBlock.Entities.Add(seeText);
			else
				_seeSymbol.Entities.Add(seeText);
			return seeText;
		}

		/// <summary>
		/// Decodes the entity's image buffer and places it on a picture whose corner is X1,Y1, with
		/// size |X2-X1| by |Y2-Y1|. For example, X1 10 and X2 40 give a width of 30.
		/// </summary>
		private SolneVik.SeePicture CreateImage(SolneVik.SeeSymbol _seeSymbol,
																			 SEEPrjInterfaceLib.SEEEntity _seeEntity, Block _parentBlock)
		{
			if (_seeSymbol == null || _seeEntity == null)
				return null;

			if (_seeEntity.ImageBuffer == null)
				return null;

			byte[] imageBuffArray = _seeEntity.ImageBuffer;
			Image image = null;
			using (MemoryStream ms = new MemoryStream(imageBuffArray))
			{
				ms.Seek(0, SeekOrigin.Begin);
				// Copying into a new Bitmap matters because an image from Image.FromStream needs
				// its stream to stay open, and this stream is disposed at the end of the block.
				using (Image streamImage = Image.FromStream(ms))
					image = new Bitmap(streamImage);
				ms.Close();
			}
			SeePicture result = new SeePicture(new Plane(new Point3D(_seeEntity.X1, _seeEntity.Y1, 0),
																		Vector3D.AxisX, Vector3D.AxisY),
																		Math.Abs(_seeEntity.X2 - _seeEntity.X1),
																		Math.Abs(_seeEntity.Y2 - _seeEntity.Y1),
																		image);
			this.SetCommonProperties(result, _seeEntity);
			if (_parentBlock != null)
				_parentBlock.Entities.Add(result);
			else
				_seeSymbol.Entities.Add(result);
			return result;
		}

		/// <summary>
		/// Sets color, line weight and line type per entity and puts the entity on the "Default"
		/// layer. Source layers of 1000 or more make it invisible. With _useBrush, the brush color
		/// and a solid line type are used; otherwise the pen color and a line type taken from the
		/// pen style are used.
		/// </summary>
		private void SetCommonProperties(Entity _entity, SEEPrjInterfaceLib.SEEEntity _seeEntity, bool _useBrush = false)
		{
			if (_entity == null || _seeEntity == null)
				return;
			_entity.ColorMethod = colorMethodType.byEntity;
			_entity.LineWeightMethod = colorMethodType.byEntity;
			_entity.LineTypeMethod = colorMethodType.byEntity;
			_entity.LayerName = "Default";
			if (_seeEntity.Layer >= 1000)
				_entity.Visible = false;
			// A pen width of 0 leaves the entity's current line weight as it is.
			if (_seeEntity.PenWidth != 0)
				_entity.LineWeight = _seeEntity.PenWidth;

			if (_useBrush)
			{
				_entity.LineTypeName = this.GetLineTypeName(System.Drawing.Drawing2D.DashStyle.Solid);
				// FromWin32 reads a Windows color value in 0x00BBGGRR order, so 255 becomes red.
				_entity.Color = ColorTranslator.FromWin32((int) _seeEntity.BrushColor);
			}
			else
			{
				// The pen style is cast to DashStyle, so 1 becomes Dash, whose name is then looked
				// up among the paper's line types.
				_entity.LineTypeName = this.GetLineTypeName((System.Drawing.Drawing2D.DashStyle) _seeEntity.PenStyle);
				Color penColor = ColorTranslator.FromWin32((int) _seeEntity.PenColor);
				// Pen style 5 keeps the pen's RGB values but sets alpha to 0.
				if (_seeEntity.PenStyle == 5)
					_entity.Color = Color.FromArgb(0, penColor.R, penColor.G, penColor.B);
				else
					_entity.Color = penColor;
			}
		}

		/// <summary>
		/// Uses the DashStyle name as the line type name. It returns an empty string when the paper
		/// has no line type of that name.
		/// </summary>
		private string GetLineTypeName(System.Drawing.Drawing2D.DashStyle _dashStyle)
		{
			String result = _dashStyle.ToString();
			if (!this.seeBasePaper.LineTypes.Contains(result))
				result = String.Empty;
			return result;
		}
		/// <summary>
		/// Builds a fill for an outline entity. When a block is returned, the outline is added to
		/// that block so the fill and outline stay together. With _createBlock false, a solid
		/// region goes straight to the parent, the result is null and the caller adds the outline
		/// itself.
		/// </summary>
		private Block CreateHatch(SolneVik.SeeSymbol _seeSymbol,
														SEEPrjInterfaceLib.SEEEntity _seeEntity, Entity _entity, 
														Block _parentBlock, bool _createBlock = true)
		{
			List<Line> hatchLines = null;
			Region regionEntity = null;
			if (this.CreateHatchRegion(_seeEntity.BrushStyle, _seeEntity.BrushHatch, (ICurve) _entity, _seeEntity, out hatchLines, out regionEntity))
			{
				Block result = CreateHatch(_seeSymbol, _seeEntity, _parentBlock, hatchLines, regionEntity, _createBlock);
				if (result != null && _entity != null)
					result.Entities.Add(_entity);
				return result;
			}
			return null;
		}

		/// <summary>
		/// Does nothing and returns null unless lines or a region exist. A region takes priority
		/// over lines when both are given.
		/// </summary>
		private Block CreateHatch(SolneVik.SeeSymbol _seeSymbol,
														SEEPrjInterfaceLib.SEEEntity _seeEntity, Block _parentBlock,
														List<Line> _lineList, Region _solidRegion, bool _createBlock = true)
		{
			if ((_lineList != null && _lineList.Count > 0) || _solidRegion != null)
			{
				if (!_createBlock && _solidRegion != null)
				{
					if (_parentBlock != null)
						_parentBlock.Entities.Add(_solidRegion);
					else
						_seeSymbol.Entities.Add(_solidRegion);
					// Returns null even though the region was added, so callers treat this case as
					// "no block" and add the outline on their own.
					return null;
				}
				// CreateBlock puts the block's reference at the entity's X1,Y1, which also serves
				// as the block's base point.
				Block result = CreateBlock(_seeSymbol, _seeEntity, _parentBlock, null);
				if (_solidRegion != null)
					result.Entities.Add(_solidRegion);
				else
				{
					for (int index = 0; index < _lineList.Count; ++index)
						result.Entities.Add(_lineList[index]);
				}
				
				return result;
			}
			return null;
		}

		/// <summary>
		/// Turns the raw brush codes into a fill. Hatch succeeds only when at least one clipped
		/// line results, Solid always yields a region in the brush color, and None returns false
		/// with both outputs null.
		/// </summary>
		private bool CreateHatchRegion(uint _seeBrushStyle, int _seeBrushHatch, ICurve _outer, SEEPrjInterfaceLib.SEEEntity _seeEntity,
																		out List<Line> _lineList, out Region _solidRegion)
		{
			bool result = false;
			_lineList = null;
			_solidRegion = null;
			if (_outer == null || _seeEntity == null)
				return false;

			BrushStyleType brushStyle = BrushStyleType.None;
			System.Drawing.Drawing2D.HatchStyle hatchStyle = System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal;
			this.GetBrushStyles(_seeBrushStyle, _seeBrushHatch, out brushStyle, out hatchStyle);
			if (brushStyle == BrushStyleType.Hatch)
			{
				_lineList = CreateHatchRegion(hatchStyle, _outer, _seeEntity);
				if (_lineList != null && _lineList.Count > 0)
					result = true;
			}
			else if (brushStyle == BrushStyleType.Solid)
			{
				_solidRegion = new Region(_outer);
				this.SetCommonProperties(_solidRegion, _seeEntity, true);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Spaces the lines at 10% of the shorter side of the entity's bounding rectangle, so a 40
		/// by 20 rectangle gives a gap of 2. A zero width or height returns an empty list, not
		/// null. Hatch styles outside the six handled ones also leave the list empty.
		/// </summary>
		private List<Line> CreateHatchRegion(System.Drawing.Drawing2D.HatchStyle _hatchStyle,
																	ICurve _outer, SEEPrjInterfaceLib.SEEEntity _seeEntity)
		{
			if (_outer == null || _seeEntity == null)
				return null;

			List<Line> ls = new List<Line>();

			SEEPrjInterfaceLib.SEERect boundRect = _seeEntity.BoundRect;
			if (boundRect != null && boundRect.Width != 0 && boundRect.Height != 0)
			{
				double lineGap = 3;
				if (boundRect.Width < boundRect.Height)
					lineGap = boundRect.Width * 0.1;
				else
					lineGap = boundRect.Height * 0.1;

				// The region is used only for inside tests on segment midpoints and is disposed
				// once every line has been tested.
				Region rg = new Region(_outer);
				switch (_hatchStyle)
				{
					case System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal:
						CreateHatchBackwardDiagonal(_seeEntity, boundRect, _outer, rg, lineGap, ls);
						break;
					case System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal:
						CreateHatchForwardDiagonal(_seeEntity, boundRect, _outer, rg, lineGap, ls);
						break;
					case System.Drawing.Drawing2D.HatchStyle.DiagonalCross:
						CreateHatchBackwardDiagonal(_seeEntity, boundRect, _outer, rg, lineGap, ls);
						CreateHatchForwardDiagonal(_seeEntity, boundRect, _outer, rg, lineGap, ls);
						break;
					case System.Drawing.Drawing2D.HatchStyle.Horizontal:
						CreateHatchHorizontal(_seeEntity, boundRect, _outer, rg, lineGap, ls);
						break;
					case System.Drawing.Drawing2D.HatchStyle.Vertical:
						CreateHatchVertical(_seeEntity, boundRect, _outer, rg, lineGap, ls);
						break;
					case System.Drawing.Drawing2D.HatchStyle.Cross:
						CreateHatchHorizontal(_seeEntity, boundRect, _outer, rg, lineGap, ls);
						CreateHatchVertical(_seeEntity, boundRect, _outer, rg, lineGap, ls);
						break;
				}
				rg.Dispose();
			}
			return ls;
		}

		/// <summary>
		/// Sweeps lines from (Left+g, Top) to (Left, Top-g) for g = gap, 2·gap and so on up to
		/// width plus height. For 40 by 20 with gap 2, that is 30 lines. Lines reaching past the
		/// rectangle are clipped by AddHatchLine.
		/// </summary>
		private void CreateHatchBackwardDiagonal(SEEPrjInterfaceLib.SEEEntity _seeEntity, SEEPrjInterfaceLib.SEERect _boundRect,
																ICurve _outer, Region _region, double _lineGap,
																List<Line> _linesList)
		{
			double x = _boundRect.Left;
			double y = _boundRect.Top;
			double lineGap = _lineGap;
			double lineLimit = _boundRect.Width + _boundRect.Height;
			Line testLine = null;
			for (; lineGap <= lineLimit; lineGap += _lineGap)
			{
				testLine = new Line(x + lineGap, y, 0, x, y - lineGap, 0);
				AddHatchLine(_seeEntity, testLine, _outer, _region, _linesList);
				testLine.Dispose();
			}
		}

		/// <summary>
		/// Mirror of the backward sweep starting from the right edge: lines run from (Right-g, Top)
		/// to (Right, Top-g), up to width plus height.
		/// </summary>
		private void CreateHatchForwardDiagonal(SEEPrjInterfaceLib.SEEEntity _seeEntity, SEEPrjInterfaceLib.SEERect _boundRect,
																		ICurve _outer, Region _region, double _lineGap,
																		List<Line> _linesList)
		{
			double x = _boundRect.Right;
			double y = _boundRect.Top;
			double lineGap = _lineGap;
			double lineLimit = _boundRect.Width + _boundRect.Height;
			Line testLine = null;
			for (; lineGap <= lineLimit; lineGap += _lineGap)
			{
				testLine = new Line(x - lineGap, y, 0, x, y - lineGap, 0);
				AddHatchLine(_seeEntity, testLine, _outer, _region, _linesList);
				testLine.Dispose();
			}
		}

		/// <summary>
		/// Lines span the full width at Top-g for g up to the height, so a height of 20 with gap 2
		/// gives 10 lines, the last one on the bottom edge.
		/// </summary>
		private void CreateHatchHorizontal(SEEPrjInterfaceLib.SEEEntity _seeEntity, SEEPrjInterfaceLib.SEERect _boundRect,
																		ICurve _outer, Region _region, double _lineGap, List<Line> _linesList)
		{
			double y = _boundRect.Top;
			double lineGap = _lineGap;
			double lineLimit = _boundRect.Height;
			Line testLine = null;
			for (; lineGap <= lineLimit; lineGap += _lineGap)
			{
				testLine = new Line(_boundRect.Left, y - lineGap, 0, _boundRect.Right, y - lineGap, 0);
				AddHatchLine(_seeEntity, testLine, _outer, _region, _linesList);
				testLine.Dispose();
			}
		}

		/// <summary>
		/// Lines run from Top to Bottom at Left+g for g up to the width; no line is placed on the
		/// left edge itself.
		/// </summary>
		private void CreateHatchVertical(SEEPrjInterfaceLib.SEEEntity _seeEntity, SEEPrjInterfaceLib.SEERect _boundRect,
																ICurve _outer, Region _region, double _lineGap, List<Line> _linesList)
		{
			double x = _boundRect.Left;
			double lineGap = _lineGap;
			double lineLimit = _boundRect.Width;
			Line testLine = null;
			for (; lineGap <= lineLimit; lineGap += _lineGap)
			{
				testLine = new Line(x + lineGap, _boundRect.Top, 0, x + lineGap, _boundRect.Bottom, 0);
				AddHatchLine(_seeEntity, testLine, _outer, _region, _linesList);
				testLine.Dispose();
			}
		}

		/// <summary>
		/// Intersects a test line with the outline and sorts the hits along the line. Each pair of
		/// neighbouring hits is kept as a line when its midpoint is inside the region. For a line
		/// crossing a U shape at 4 points, the two pieces inside the arms are kept and the gap
		/// between them is dropped. Fewer than 2 hits add nothing.
		/// </summary>
		private void AddHatchLine(SEEPrjInterfaceLib.SEEEntity _seeEntity, Line _line, ICurve _outerCurve, Region _region, List<Line> _linesList)
		{
			Point3D[] pts = Curve.Intersection(_line, _outerCurve);
			if (pts != null && pts.Length >= 2)
			{
				SortIntersectionPoints(_line.StartPoint, pts);
				Segment3D seg = new Segment3D();
				for (int ptIndex = 0; ptIndex < pts.Length - 1; ++ptIndex)
				{
					seg.P0 = pts[ptIndex];
					seg.P1 = pts[ptIndex + 1];

					if (_region.IsPointInside(seg.MidPoint))
					{
						Line testLine = new Line(seg.P0, seg.P1);
						// Kept pieces take the brush color and a solid line type, not the pen
						// settings.
						this.SetCommonProperties(testLine, _seeEntity, true);
						_linesList.Add(testLine);
					}
				}
			}
		}

		/// <summary>
		/// Cuts each hatch line by a hole curve. A line with at least 2 hits is split at them, and
		/// only pieces whose midpoints lie outside the hole stay. For a line from x 0 to 10
		/// crossing the hole at 3 and 6, the piece 0–3 reuses the original line, 3–6 is dropped and
		/// 6–10 is added as a clone right after it.
		/// </summary>
		private void TrimHatchWithCurve(List<Line> _linesList,  ICurve _curve)
		{
			if (_linesList == null || _linesList.Count == 0 || _curve == null)
				return;
			Line testLine = null;
			Line trimLine = null;
			Point3D[] pts = null;
			Point3D ptStart = null;
			Point3D ptEnd = null;
			bool firstPass = true;
			Region curveRegion = new Region(_curve);
			Segment3D seg = new Segment3D();
			for (int i = 0; i < _linesList.Count; ++i)
			{
				testLine = _linesList[i];

				firstPass = true;
				pts = Curve.Intersection(testLine, _curve);
				if (pts != null && pts.Length >= 2)
				{
					ptStart = testLine.StartPoint;
					ptEnd = testLine.EndPoint;
					SortIntersectionPoints(testLine.StartPoint, pts);
				
					// Index -1 stands for the piece from the line's start to the first hit; the
					// last index covers the piece from the last hit to the line's end.
					for (int ptIndex = -1; ptIndex < pts.Length; ++ptIndex)
					{
						if (ptIndex == -1)
							seg.P0 = ptStart;
						else
							seg.P0 = pts[ptIndex];
						if (ptIndex < pts.Length - 1)
							seg.P1 = pts[ptIndex + 1];
						else
							seg.P1 = ptEnd;

						//compare middle point
						if (!curveRegion.IsPointInside(seg.MidPoint))
						{
							// The first kept piece shortens the original line object in place. Any
							// further kept piece is a clone.
							if (firstPass)
								trimLine = testLine;
							else
								trimLine = testLine.Clone() as Line;

							//trim line
							trimLine.StartPoint = seg.P0.Clone() as Point3D;
							trimLine.EndPoint = seg.P1.Clone() as Point3D;

							//if multiple trims then add next segment at next index and skip it
							if (!firstPass)
							{
								if (i + 1 < _linesList.Count)
									_linesList.Insert(i + 1, trimLine);
								else
									_linesList.Add(trimLine);
								// Moving past the inserted clone stops it from being tested again
								// against this same curve.
								++i;
							}

							firstPass = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// Sorts the points in place by distance from the start point, nearest first, so distances
		/// 5, 2, 8 become 2, 5, 8. Each point's distance is computed once and stored in a
		/// dictionary keyed by the point.
		/// </summary>
		private void SortIntersectionPoints(Point3D _startPt, Point3D[] _intersectPts)
		{
			if (_intersectPts == null || _intersectPts.Length <= 1)
				return;
			Dictionary<Point3D, double> distCache = new Dictionary<Point3D, double>();
			double curDist = 0;
			double nextDist = 0;
			Point3D ptI = null;
			Point3D ptJ = null;
			Point3D tmpPt = null;
			for (int i = 0; i < _intersectPts.Length; ++i)
			{
				curDist = 0;
				ptI = _intersectPts[i];
				if (!distCache.TryGetValue(ptI, out curDist))
				{
					curDist = _startPt.DistanceTo(ptI);
					distCache[ptI] = curDist;
				}
				for (int j = i + 1; j < _intersectPts.Length; ++j)
				{
					ptJ = _intersectPts[j];
					nextDist = 0;
					if (!distCache.TryGetValue(ptJ, out nextDist))
					{
						nextDist = (_startPt.DistanceTo(ptJ));
						distCache[ptJ] = nextDist;
					}
					// After a swap, curDist takes the new occupant's distance so later comparisons
					// in this pass use the current minimum.
					if (nextDist < curDist)
					{
						double tmpDist = curDist;
						curDist = nextDist;
						nextDist = tmpDist;
						tmpPt = _intersectPts[i];
						_intersectPts[i] = _intersectPts[j];
						_intersectPts[j] = tmpPt;
					}
				}
			}
		}

		private void GetBrushStyles(uint seeBrushStyle, int seeBrushHatch,
																out BrushStyleType brushStyle, out System.Drawing.Drawing2D.HatchStyle brushHatchStyle)
		{
			brushStyle = BrushStyleType.None;
			brushHatchStyle = System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal;
			// Code 1 gives no fill, code 2 gives a hatch, and every other code, including 0, gives
			// a solid fill.
			switch (seeBrushStyle)
			{
				case 1://transparent
					brushStyle = BrushStyleType.None;
					break;
				case 2://hatch
					brushStyle = BrushStyleType.Hatch;
					break;
				default:
					brushStyle = BrushStyleType.Solid;
					break;
			}
			// Hatch codes not listed keep the BackwardDiagonal default set above.
			switch (seeBrushHatch)
			{
				case 3://SEE_BRUSH_BDIAGONAL:	
					brushHatchStyle = System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal;
					break;
				case 4://SEE_BRUSH_CROSS:		
					brushHatchStyle = System.Drawing.Drawing2D.HatchStyle.Cross;
					break;
				case 5://SEE_BRUSH_DIAGCROSS:	
					brushHatchStyle = System.Drawing.Drawing2D.HatchStyle.DiagonalCross;
					break;
				case 2://SEE_BRUSH_FDIAGONAL:	
					brushHatchStyle = System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal;
					break;
				case 0://SEE_BRUSH_HORIZONTAL:	
					brushHatchStyle = System.Drawing.Drawing2D.HatchStyle.Horizontal;
					break;
				case 1://SEE_BRUSH_VERTICAL:		
					brushHatchStyle = System.Drawing.Drawing2D.HatchStyle.Vertical;
					break;
			}
		}

		/// <summary>
		/// Compares the component type text without regard to case against a fixed set of names and
		/// returns the paired number. Empty or unknown text gives 0.
		/// </summary>
		private long TextToComponentType(String _compType)
		{
			long compId = 0;
			if (String.IsNullOrEmpty(_compType))
				return compId;

			if (_compType.Equals("$Component", StringComparison.OrdinalIgnoreCase))
				compId = 19000;
			else if (_compType.Equals("$Rail", StringComparison.OrdinalIgnoreCase))
				compId = 19101;
			else if (_compType.Equals("$Cabinet", StringComparison.OrdinalIgnoreCase))
				compId = 19100;
			else if (_compType.Equals("$Cable channel", StringComparison.OrdinalIgnoreCase))
				compId = 19102;
			else if (_compType.Equals("$Terminal", StringComparison.OrdinalIgnoreCase))
				compId = 16000;
			else if (_compType.Equals("$PLC Main", StringComparison.OrdinalIgnoreCase))
				compId = 11510;
			else if (_compType.Equals("$Relay Coil", StringComparison.OrdinalIgnoreCase))
				compId = 11100;
			else if (_compType.Equals("$BusBar", StringComparison.OrdinalIgnoreCase))
				compId = 19105;
			else if (_compType.Equals("$Mechanical", StringComparison.OrdinalIgnoreCase))
				compId = 19104;
			else if (_compType.Equals("$Mounting Plate", StringComparison.OrdinalIgnoreCase))
				compId = 19106;
			return compId;
		}

		/// <summary>
		/// Only block references count. Their block is found by name in the selected symbol, and
		/// only its direct entities marked as connections are added to the running total; nested
		/// references are not followed.
		/// </summary>
		private void GetConnectionCount(Entity _entity, ref int _connCount)
		{
			if (_entity == null)
				return;
			Block curBlock = null;
			if (_entity is BlockReference)
			{
				this.curSelected.Blocks.TryGetValue(((BlockReference) _entity).BlockName, out curBlock);
				if (curBlock != null)
				{
					foreach (Entity entity in curBlock.Entities)
					{
						if (SolneVik.SeeBaseUtility.IsEntityConnection(entity))
							++_connCount;
					}
				}
			}
		}

		/// <summary>
		/// Splits a closed point list that returns to its first point several times. The first loop
		/// runs up to the first repeat of that point. Each later loop is the run between two
		/// returns, accepted only when the point after one return equals the point before the next.
		/// It succeeds only when the last accepted return is the final point.
		/// </summary>
		private bool IsComplexHatch(List<Point3D> _listPoints, out List<LinearPath> _outerPaths)
		{
			_outerPaths = null;
			bool result = false;
			if (_listPoints.Count < 4)	//at least 4 points for a region
				return false;
			_outerPaths = new List<LinearPath>();
			LinearPath cmpPath = null;
			int startCmpIndex = 0;
			Point3D cmpPt = _listPoints[0];
			for (int cmpSpan = 1; cmpSpan < _listPoints.Count; ++cmpSpan)
			{
				if (SeeBaseMathUtility.Equals3DPoints(cmpPt, _listPoints[cmpSpan], epsilon))
				{
					startCmpIndex = cmpSpan;
					cmpPath = new LinearPath(_listPoints.GetRange(0, startCmpIndex + 1));
					_outerPaths.Add(cmpPath);
					break;
				}
			}

			// For A B C A D E F D A, the first loop is A B C A. Then index 8 returns to A with D
			// on both sides, so D E F D is added, and since index 8 is the last one, the result is
			// true. A plain ring returns to A only at its end and yields false.
			for (int cmpSpan = startCmpIndex + 1; cmpSpan < _listPoints.Count; ++cmpSpan)
			{
				if (SeeBaseMathUtility.Equals3DPoints(cmpPt, _listPoints[cmpSpan], epsilon) &&
					 ((startCmpIndex + 1) < _listPoints.Count) && ((cmpSpan - 1) >= 0) &&
					 SeeBaseMathUtility.Equals3DPoints(_listPoints[startCmpIndex + 1], _listPoints[cmpSpan - 1], epsilon))
				{
					cmpPath = new LinearPath(_listPoints.GetRange(startCmpIndex + 1, (cmpSpan - startCmpIndex - 1)));
					startCmpIndex = cmpSpan;
					_outerPaths.Add(cmpPath);
					if (startCmpIndex == _listPoints.Count - 1)
					{
						result = true;
						break;
					}
				}
			}
			if (!result)	//invalid splinned path - these paths cannot be hatched and should be filled with solid color
				_outerPaths = null;
			return result;
		}

		/// <summary>
		/// Splits a possibly self-crossing ring into closed loops and inserts the found crossing
		/// points into the caller's list. It uses segments from the original points, so insertions
		/// do not affect the crossing tests. Fewer than 4 points, or no crossings, give the
		/// unchanged path as the single loop.
		/// </summary>
		private void ExplodeToOuterPaths(List<Point3D> _listPoints, out List<LinearPath> _outerPaths)
		{
			_outerPaths = new List<LinearPath>();
			LinearPath basePath = new LinearPath(_listPoints);
			if (_listPoints.Count < 4)
			{
				_outerPaths.Add(basePath);
				return;
			}

			Segment3D seg = null;
			List<Segment3D> segments = new List<Segment3D>();
			int minIntersectIndex = -1;
			int maxIntersectIndex = -1;
			Point3D interPoint = null;
			for (int i = 0; i < _listPoints.Count - 1; ++i)
			{
				seg = new Segment3D(_listPoints[i], _listPoints[i + 1]);
				segments.Add(seg);
			}

			Dictionary<Point3D, short> intersections = new Dictionary<Point3D, short>();
			List<Point3D> intersectList = new List<Point3D>();
			int curMaxIndex = 0;
			int minIndex = -1;
			int maxIndex = -1;
			int insertOffset = 1;
			int entrances = 0;
			double dist = 0;
			int pos = 0;
			Point3D lastInter = null;
			for (int curSegIndex = 0; curSegIndex < segments.Count; ++curSegIndex)
			{
				seg = segments[curSegIndex];
				entrances = 0;
				intersectList.Clear();
				for (int i = 0; i < segments.Count; ++i)
				{
					if (seg != segments[i])
					{
						if (SeeBaseMathUtility.GetIntersectionPoint(seg, segments[i], true, out minIntersectIndex, out maxIntersectIndex, out interPoint) &&
								interPoint != null)
						{
							// Crossing points reported with both indices equal to 2 are added to
							// this segment's list in order of distance from the segment start.
							if (minIntersectIndex == 2 && maxIntersectIndex == 2)
							{
								//sorted insert
								dist = interPoint.DistanceTo(seg.P0);
								pos = -1;
								for (int k = 0; k < intersectList.Count; ++k)
								{
									if (seg.P0.DistanceTo(intersectList[k]) > dist)
									{
										pos = k;
										break;
									}
								}
								if (pos == -1)
									intersectList.Add(interPoint);
								else
									intersectList.Insert(pos, interPoint);
							}
							else if (minIntersectIndex == 1)
							{
								if (maxIntersectIndex == 0 || maxIntersectIndex == 1)
								{
									// For hits reported with index pairs 1/0 or 1/1, only the
									// third such hit on this segment adds the list point after the
									// segment, remembered as lastInter.
									if (entrances == 2)
									{
										//add relevant point after segment P1
										curMaxIndex = curSegIndex + insertOffset;
										if (curMaxIndex < _listPoints.Count)
										{
											interPoint = _listPoints[curMaxIndex];
											//sorted insert
											dist = interPoint.DistanceTo(seg.P0);
											pos = -1;
											for (int k = 0; k < intersectList.Count; ++k)
											{
												if (seg.P0.DistanceTo(intersectList[k]) > dist)
												{
													pos = k;
													break;
												}
											}
											if (pos == -1)
												intersectList.Add(interPoint);
											else
												intersectList.Insert(pos, interPoint);
											lastInter = interPoint;
										}
									}
									++entrances;
								}
							}
						}
					}
				}
				//add intersections in list and mark indexes: min index and max index
				for (int i = 0; i < intersectList.Count; ++i)
				{
					interPoint = intersectList[i];
					// insertOffset counts points already inserted. Each crossing on segment k goes
					// after the ones inserted before it, so they stay in order between the
					// segment's two ends.
					curMaxIndex = curSegIndex + insertOffset;
					if (curMaxIndex < _listPoints.Count)
					{
						maxIndex = curMaxIndex;
						//avoid adding twice
						if (lastInter != interPoint)
						{
							_listPoints.Insert(curMaxIndex, interPoint);
							++insertOffset;
						}
					}
					else
					{
						if (lastInter != interPoint)
						{
							_listPoints.Add(interPoint);
							maxIndex = _listPoints.Count - 1;
							++insertOffset;
						}
					}
					// minIndex is set only for the first crossing ever recorded. maxIndex moves
					// with each later one.
					if (intersections.Count == 0)
						minIndex = maxIndex;
					intersections[interPoint] = (short) 0;
				}
			}

			if (intersections.Count > 0 && minIndex > -1 && maxIndex > -1)
			{
				// The first loop joins the points up to the first crossing with the points from
				// the last crossing to the end, and is then closed.
				List<Point3D> tmpList = new List<Point3D>();
				for (int i = 0; i <= minIndex; ++i)
					tmpList.Add(_listPoints[i]);
				for (int i = maxIndex; i < _listPoints.Count; ++i)
				{
					if (!(i == maxIndex && SeeBaseMathUtility.Equals3DPoints(_listPoints[maxIndex], _listPoints[minIndex], epsilon)))	//avoid duplicate points
						tmpList.Add(_listPoints[i]);
				}
				if (tmpList.Count > 1 && !SeeBaseMathUtility.Equals3DPoints(tmpList[0], tmpList[tmpList.Count - 1], epsilon))
					tmpList.Add(tmpList[0].Clone() as Point3D);
				_outerPaths.Add(new LinearPath(tmpList));

				tmpList.Clear();
				curMaxIndex = 0;
				insertOffset = 0;
				// The stretch between the first and last crossing is cut into loops. A run is
				// closed at the second crossing point it meets, and the next run starts from that
				// crossing when the following point is not a crossing itself.
				for (int i = minIndex; i <= maxIndex; ++i)
				{
					if (insertOffset == 0 &&
							i + 1 < maxIndex && intersections.ContainsKey(_listPoints[i]) && intersections.ContainsKey(_listPoints[i + 1]))	//skip first intersect because it's doubled later
					{
						insertOffset = 1;
						continue;
					}

					insertOffset = 1;
					tmpList.Add(_listPoints[i]);
					if (intersections.ContainsKey(_listPoints[i]))
					{
						if (curMaxIndex == 1)
						{
							if (tmpList.Count > 1 && !SeeBaseMathUtility.Equals3DPoints(tmpList[0], tmpList[tmpList.Count - 1], epsilon))
								tmpList.Add(tmpList[0].Clone() as Point3D);
							_outerPaths.Add(new LinearPath(tmpList));
							insertOffset = 0;
							curMaxIndex = 0;
							tmpList.Clear();
							if (i + 1 < maxIndex && !intersections.ContainsKey(_listPoints[i + 1]))
							{
								tmpList.Add(_listPoints[i]);
								++curMaxIndex;
							}
						}
						else
							++curMaxIndex;
					}
				}
			}
			else
				_outerPaths.Add(basePath);
		}

		#endregion

		#region Private events

		/// <summary>
		/// The delegate is copied to a local first, so the null check and the call use the same set
		/// of handlers.
		/// </summary>
		protected virtual void OnAfterMarkRegion(SeeRegionEventArgs e)
		{
			EventHandler<SeeRegionEventArgs> handler = AfterMarkRegion;
			if (handler != null)
				handler(this, e);
		}
		
		#endregion

		#region Private event handlers

		private void seeBasePaper_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// In 2D mode the right click is ignored, so the toolbar hidden by Enable2DView stays
			// hidden.
			if (view2DMode)
				return;
			// A right click flips the paper's toolbar between shown and hidden.
			if (e.Button == MouseButtons.Right)
				this.seeBasePaper.ToolBar.Visible = !this.seeBasePaper.ToolBar.Visible;
		}

		private void SeeBasePaper_AfterMarkRegion(object sender, SeeRegionEventArgs e)
		{
			// Re-raises the paper's mark-region event from this control with the same arguments.
			this.OnAfterMarkRegion(e);
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// The designer container stays null here, so Dispose calls base.Dispose only. The paper is
		/// among Controls and is disposed together with them.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private SeeXPaper seeBasePaper;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the paper with one orthographic viewport: a toolbar with zoom window, zoom, pan,
		/// rotate and zoom fit buttons, plus a grid, origin symbol, coordinate icon and view cube.
		/// The middle button rotates, shift with middle zooms, ctrl with middle pans, and the left
		/// button drives examine navigation. The paper fills the control and its mouse clicks go to
		/// seeBasePaper_MouseClick.
		/// </summary>
		private void InitializeComponent()
		{
			devDept.Eyeshot.ButtonSettings buttonSettings1 = new devDept.Eyeshot.ButtonSettings(32, 0, 4, System.Drawing.Color.OrangeRed);
			devDept.Graphics.BackgroundSettings backgroundSettings1 = new devDept.Graphics.BackgroundSettings(devDept.Graphics.backgroundStyleType.CubicGradient, System.Drawing.Color.FromArgb(46, 82, 103), System.Drawing.Color.White, System.Drawing.Color.FromArgb(18, 32, 41), 0.75D, null);
			devDept.Eyeshot.Camera camera1 = new devDept.Eyeshot.Camera(new devDept.Geometry.Point3D(0D, -5.684341886080802E-14D, 50D), 600D, new devDept.Geometry.Quaternion(0.6830127018922192D, 0.49999999999999994D, 0.18301270189221933D, 0.5000000000000001D), devDept.Graphics.projectionType.Orthographic, 50D, 3.3499999046325684D, false);
			devDept.Eyeshot.ZoomWindowToolBarButton zoomWindowToolBarButton1 = new devDept.Eyeshot.ZoomWindowToolBarButton("Zoom Window", devDept.Eyeshot.ToolBarButton.styleType.ToggleButton, true, true);
			devDept.Eyeshot.ZoomToolBarButton zoomToolBarButton1 = new devDept.Eyeshot.ZoomToolBarButton("Zoom", devDept.Eyeshot.ToolBarButton.styleType.ToggleButton, true, true);
			devDept.Eyeshot.PanToolBarButton panToolBarButton1 = new devDept.Eyeshot.PanToolBarButton("Pan", devDept.Eyeshot.ToolBarButton.styleType.ToggleButton, true, true);
			devDept.Eyeshot.RotateToolBarButton rotateToolBarButton1 = new devDept.Eyeshot.RotateToolBarButton("Rotate", devDept.Eyeshot.ToolBarButton.styleType.ToggleButton, true, true);
			devDept.Eyeshot.ZoomFitToolBarButton zoomFitToolBarButton1 = new devDept.Eyeshot.ZoomFitToolBarButton("Zoom Fit", devDept.Eyeshot.ToolBarButton.styleType.PushButton, true, true);
			devDept.Eyeshot.ToolBar toolBar1 = new devDept.Eyeshot.ToolBar(devDept.Eyeshot.ToolBar.positionType.HorizontalTopCenter, false, new devDept.Eyeshot.ToolBarButton[] {
				zoomWindowToolBarButton1,
				zoomToolBarButton1,
				panToolBarButton1,
				rotateToolBarButton1,
				zoomFitToolBarButton1});
			devDept.Eyeshot.Grid grid1 = new devDept.Eyeshot.Grid(new devDept.Geometry.Point2D(-180D, -180D), new devDept.Geometry.Point2D(180D, 180D), 10D, new devDept.Geometry.Plane(new devDept.Geometry.Point3D(0D, 0D, 0D), new devDept.Geometry.Vector3D(0D, 0D, 1D)), System.Drawing.Color.FromArgb(127, 128, 128, 128), System.Drawing.Color.FromArgb(127, 255, 255, 255), System.Drawing.Color.FromArgb(127, 255, 255, 255), false, false, false, false, 10, 100, 5, System.Drawing.Color.FromArgb(127, 180, 180, 180));
			devDept.Eyeshot.OriginSymbol originSymbol1 = new devDept.Eyeshot.OriginSymbol(10, devDept.Eyeshot.originSymbolStyleType.Ball, System.Drawing.Color.Black, System.Drawing.Color.Red, System.Drawing.Color.Green, System.Drawing.Color.Blue, "Origin", "X", "Y", "Z", false);
			devDept.Eyeshot.RotateSettings rotateSettings1 = new devDept.Eyeshot.RotateSettings(new devDept.Eyeshot.MouseButton(devDept.Eyeshot.mouseButtonsZPR.Middle, devDept.Eyeshot.modifierKeys.None), 10D, true, 1D, devDept.Eyeshot.rotationType.Trackball, devDept.Eyeshot.rotationCenterType.CursorLocation, new devDept.Geometry.Point3D(0D, 0D, 0D));
			devDept.Eyeshot.ZoomSettings zoomSettings1 = new devDept.Eyeshot.ZoomSettings(new devDept.Eyeshot.MouseButton(devDept.Eyeshot.mouseButtonsZPR.Middle, devDept.Eyeshot.modifierKeys.Shift), 25, true, devDept.Eyeshot.zoomStyleType.AtCursorLocation, false, 1D, System.Drawing.Color.DeepSkyBlue, devDept.Eyeshot.Camera.perspectiveFitType.Accurate, false);
			devDept.Eyeshot.PanSettings panSettings1 = new devDept.Eyeshot.PanSettings(new devDept.Eyeshot.MouseButton(devDept.Eyeshot.mouseButtonsZPR.Middle, devDept.Eyeshot.modifierKeys.Ctrl), 25, true);
			devDept.Eyeshot.NavigationSettings navigationSettings1 = new devDept.Eyeshot.NavigationSettings(devDept.Eyeshot.Camera.navigationType.Examine, new devDept.Eyeshot.MouseButton(devDept.Eyeshot.mouseButtonsZPR.Left, devDept.Eyeshot.modifierKeys.None), new devDept.Geometry.Point3D(-1000D, -1000D, -1000D), new devDept.Geometry.Point3D(1000D, 1000D, 1000D), 8D, 50D, 50D);
			devDept.Eyeshot.CoordinateSystemIcon coordinateSystemIcon1 = new devDept.Eyeshot.CoordinateSystemIcon(System.Drawing.Color.Black, System.Drawing.Color.FromArgb(80, 80, 80), System.Drawing.Color.FromArgb(80, 80, 80), System.Drawing.Color.OrangeRed, "Origin", "X", "Y", "Z", false, devDept.Eyeshot.coordinateSystemPositionType.BottomLeft, 37);
			devDept.Eyeshot.ViewCubeIcon viewCubeIcon1 = new devDept.Eyeshot.ViewCubeIcon(devDept.Eyeshot.coordinateSystemPositionType.TopRight, true, System.Drawing.Color.FromArgb(138, 43, 226), true, "FRONT", "BACK", "LEFT", "RIGHT", "TOP", "BOTTOM", System.Drawing.Color.FromArgb(240, 77, 77, 77), System.Drawing.Color.FromArgb(240, 77, 77, 77), System.Drawing.Color.FromArgb(240, 77, 77, 77), System.Drawing.Color.FromArgb(240, 77, 77, 77), System.Drawing.Color.FromArgb(240, 77, 77, 77), System.Drawing.Color.FromArgb(240, 77, 77, 77), 'S', 'N', 'W', 'E', true, System.Drawing.Color.White, System.Drawing.Color.Black, 120, true, true, null, null, null, null, null, null, false);
			devDept.Eyeshot.Viewport.SavedViewsManager savedViewsManager1 = new devDept.Eyeshot.Viewport.SavedViewsManager(8);
			devDept.Eyeshot.Viewport viewport1 = new devDept.Eyeshot.Viewport(new System.Drawing.Point(0, 0), new System.Drawing.Size(336, 335), backgroundSettings1, camera1, new devDept.Eyeshot.ToolBar[] {
				toolBar1}, new devDept.Eyeshot.Legend[0], devDept.Eyeshot.displayType.Rendered, true, false, false, false, new devDept.Eyeshot.Grid[] {
				grid1}, originSymbol1, false, rotateSettings1, zoomSettings1, panSettings1, navigationSettings1, coordinateSystemIcon1, viewCubeIcon1, savedViewsManager1);
			this.seeBasePaper = new SeeXPaper();
			((System.ComponentModel.ISupportInitialize)(this.seeBasePaper)).BeginInit();
			this.SuspendLayout();
			// 
			// seeBasePaper
			// 
			this.seeBasePaper.ButtonStyle = buttonSettings1;
			this.seeBasePaper.Cursor = System.Windows.Forms.Cursors.Default;
			this.seeBasePaper.Dock = System.Windows.Forms.DockStyle.Fill;
			this.seeBasePaper.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.seeBasePaper.ForeColor = System.Drawing.SystemColors.ControlText;
			this.seeBasePaper.Location = new System.Drawing.Point(0, 0);
			this.seeBasePaper.Name = "seeBasePaper";
			this.seeBasePaper.OrientationMode = devDept.Graphics.orientationType.UpAxisZ;
			this.seeBasePaper.Size = new System.Drawing.Size(336, 335);
			this.seeBasePaper.TabIndex = 0;
			this.seeBasePaper.Text = "seeBasePaper";
			viewport1.CoordinateSystemIcon = coordinateSystemIcon1;
			viewport1.ViewCubeIcon = viewCubeIcon1;
			this.seeBasePaper.Viewports.Add(viewport1);
			this.seeBasePaper.MouseClick += new System.Windows.Forms.MouseEventHandler(this.seeBasePaper_MouseClick);
			// 
			// SeeXCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.seeBasePaper);
			this.Name = "SeeXCtrl";
			this.Size = new System.Drawing.Size(336, 335);
			((System.ComponentModel.ISupportInitialize)(this.seeBasePaper)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
