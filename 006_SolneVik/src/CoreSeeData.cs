/*
 * Customizes Eyeshot viewport components for the sheet views. A manipulator draws nothing and
 * forgets the picked entity on mouse down. A coordinate icon can be aligned to given axes and
 * drawn at a world origin. A viewport hands overlay drawing to its SeeBasePaper environment. A
 * paper control swallows every key except Ctrl and sets its button style and grid step.
 */
using System;
using System.Drawing;
using System.IO.Compression;
using System.Windows.Forms;
using System.ComponentModel;
using devDept.Eyeshot;
using devDept.Graphics;
using devDept.Geometry;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using PelvaVel;
namespace SolneVik{public class SeeObjectManipulator : ObjectManipulator{
#region Methods
/// <summary>
/// Empty override: the manipulator renders nothing itself.
/// </summary>
public override void Draw(RenderParams renderParams)
{
}
/// <summary>
/// Clears the picked entity before the base handler runs, so picking starts from nothing on every
/// press.
/// </summary>
protected override bool OnMouseDown(System.Windows.Forms.MouseEventArgs e, Viewport viewport){this.PickedEntity = null;
return base.OnMouseDown(e, viewport);
}                         
#endregion
#region Constructors
public SeeObjectManipulator(){}
#endregion
}
/// <summary>
/// currentModel comes from the constructor and is used in SetAxes and GetPosition, so it must not
/// be null.
/// </summary>
public class SeeCoordinateSystemIcon : CoordinateSystemIcon{private Model currentModel;
#region Properties
public Point3D Origin{get;
set;
}
#endregion
#region Methods
/// <summary>
/// Works on normalized copies, so the caller's vectors are not changed.
/// </summary>
public void SetAxes(Vector3D _axisX, Vector3D _axisY){Vector3D copyAxisX = (Vector3D)_axisX.Clone();
    SeeBaseMathUtility.NormalizeVector(copyAxisX);
Vector3D copyAxisY = (Vector3D)_axisY.Clone();
    SeeBaseMathUtility.NormalizeVector(copyAxisY);
// Aligns the world XY plane at the origin to the plane spanned by the two given axes, turning the
// icon to match them.
Transformation transformation = new Align3D(new Plane(new Point3D(0.0, 0.0, 0.0), Vector3D.AxisX, Vector3D.AxisY), new Plane(new Point3D(0.0, 0.0, 0.0), copyAxisX, copyAxisY));
this.Transformation = transformation;
    // Recompiles the model's interface elements so the new transformation is used.
    currentModel.CompileUserInterfaceElements();}
protected override void GetPosition(Size viewportSize, RectangleF zoomRect, out double x, out double y){base.GetPosition(viewportSize, zoomRect, out x, out y);
// When Origin is set and projects onto the screen, the icon is drawn there instead of at the base
// position.
if (this.Origin != null){Point3D pt_screen = currentModel.WorldToScreen(this.Origin);
    if (pt_screen != null){x = pt_screen.X;
        y = pt_screen.Y;}}}
#endregion
#region Constructors
public SeeCoordinateSystemIcon(CoordinateSystemIcon _another, Model _model) : base(_another){currentModel = _model;
// Copies colors only up to the smaller of the two entity counts, so entities of differing number
// cannot go out of range.
for (int i = 0; i < _another.Entities.Count && i < this.Entities.Count; i++){this.Entities[i].Color = _another.Entities[i].Color;}
this.Size = _another.Size;}
#endregion
}
public class SeeHiddenLinesViewPrint : HiddenLinesViewOnPaper{
#region Methods
/// <summary>
/// Empty override replaces the base completion step with nothing.
/// </summary>
protected override void WorkCompleted(devDept.Eyeshot.Environment environment){}
#endregion
#region Constructors
public SeeHiddenLinesViewPrint(HiddenLinesViewSettings data) : base(data){}
public SeeHiddenLinesViewPrint(HiddenLinesViewSettings data, double orthographicScale, RectangleF printRect) : base(data, orthographicScale, printRect){}
public SeeHiddenLinesViewPrint(HiddenLinesViewSettings data, double orthographicScale) : base(data, orthographicScale){}
#endregion
}
public class SeeViewport : Viewport{private SeeBasePaper seePaper;
private bool init = true;
#region Methods
/// <summary>
/// Uses an unlit shader, then takes the environment as a SeeBasePaper on the first draw where it is
/// not null; that check never runs again, so a non-paper environment leaves seePaper null for good.
/// </summary>
protected override void DrawOverlay(devDept.Eyeshot.Environment.DrawSceneParams myParams){var sh = myParams.RenderContext; sh.SetShader(shaderType.NoLights, null, false);if(init && myParams.Env!=null){seePaper = myParams.Env as SeeBasePaper;init=false;}if(seePaper != null){seePaper.OnDrawViewportOverlay(myParams);}base.DrawOverlay(myParams);
}
#endregion
#region Constructors
public SeeViewport(System.Drawing.Point location, Size size, BackgroundSettings background, Camera camera, devDept.Eyeshot.ToolBar[] toolBars, displayType displayMode, bool showLabels, bool autoHideLabels, bool showVertices, bool showVertexIndices, Grid[] grids, bool sortLabels, RotateSettings rotate, ZoomSettings zoom, PanSettings pan, NavigationSettings navigation, SavedViewsManager savedViews, viewType initialView) : base(location, size, background, camera, toolBars, displayMode, showLabels, autoHideLabels, showVertices, showVertexIndices, grids, sortLabels, rotate, zoom, pan, navigation, savedViews, initialView){}
#endregion
}
public class SeeBaseViewPaper : SeeBasePaper{
#region Constructors
public SeeBaseViewPaper(){}
#endregion
#region Methods
/// <summary>
/// Every key is marked handled and suppressed; only the Ctrl key itself reaches the base handler.
/// </summary>
protected override void OnKeyDown(KeyEventArgs e){
  e.SuppressKeyPress = true;
  e.Handled = true;
  if (e.Control && e.KeyCode == Keys.ControlKey)
  {
    base.OnKeyDown(e);    
  }
}
/// <summary>
/// This method is triggered whenever you select a new entity.
/// </summary>
public override void OnSelectionChanged(devDept.Eyeshot.Environment.SelectionChangedEventArgs eventArgs)
{
}
/// <summary>
/// Sets various environment parameters to match the way the Program environment works.
/// </summary>
public override void InitControl()
{
base.InitControl();
// Applies a steel-blue button style and a grid step of 25 after the base setup.
var bs = new ButtonSettings(32, 0, 20, System.Drawing.Color.SteelBlue);ButtonStyle = bs;
SetGridStep(25d);
}
/// <summary>
/// Only begins and ends initialization and layout, with nothing configured in between.
/// </summary>
private void InitializeComponent(){((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
this.SuspendLayout();
((System.ComponentModel.ISupportInitialize)(this)).EndInit();
this.ResumeLayout(false);}
#endregion
}
}
