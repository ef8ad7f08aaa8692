/*
 * Base behavior for tools that a SeeXPaper hosts one at a time; the paper forwards mouse, key and
 * overlay-draw calls to the active tool. By default a tool projects each mouse position onto the
 * XY plane into currentPoint and draws a white XOR crosshair there. Assigning the tool to
 * ActiveFunctionTool runs Init, which saves the paper's cursor before SetCursor runs. Clearing it
 * runs Exit, which puts that cursor back. A right-click, or a mouse-up after killtool is set,
 * clears the tool.
 */
using System;
using OpenGL;
using System.Windows.Forms;
using System.Drawing;

using devDept.Geometry;
using devDept.Graphics;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;

using Point = System.Drawing.Point;

# pragma warning disable
namespace SeeXControl
{
    public class FunctionTool
    {

        /// <summary>
        /// Set by a subclass once its work is done; the next mouse-up then clears the paper's
        /// active tool.
        /// </summary>
        protected bool killtool;
        protected SeeXPaper seePaper;
        protected const int drawSymbolSize = 5;
        /// <summary>
        /// Last mouse position on the XY plane, updated in place; it keeps its previous value when
        /// the projection fails.
        /// </summary>
        protected Point3D currentPoint = new Point3D(0, 0, 0);

        private Cursor oldcursor;
        private Cursor toolcursor;
        public FunctionTool()
        {

        }

        public FunctionTool(SeeXPaper _seePaper)
        {
            this.seePaper = _seePaper;
        }


        public Cursor ToolCursor
        {
            set
            {
                toolcursor = value;
                if (this.seePaper != null)
                    this.seePaper.Cursor = toolcursor;
            }
            get { return toolcursor; }
        }

        public void RemoveSelection()
        {
            this.seePaper.UnSelectAll(true, true);
        }

        /// <summary>
        /// Draws a crosshair reaching 15 pixels each side of the screen point. XOR inverts what
        /// lies beneath, so drawing the same lines twice erases them, and with the depth test off
        /// the scene cannot hide them.
        /// </summary>
        protected void DrawCursor(Point onScreen)
        {

            gl.LineWidth(1.0f);
            gl.Disable(gl.DEPTH_TEST);
            gl.Enable(gl.COLOR_LOGIC_OP);
            gl.LogicOp(gl.XOR);
            gl.Enable(gl.LINE_SMOOTH);

            gl.Color3ub(255, 255, 255);
            
            gl.Begin(gl.LINES);
            Point2D pt10, pt20;
            pt10 = new Point2D(onScreen.X - 15, onScreen.Y);
            pt20 = new Point2D(onScreen.X + 15, onScreen.Y);

            pt10.DrawGL();
            pt20.DrawGL();

            Point2D pt1, pt2;
            pt1 = new Point3D(onScreen.X, onScreen.Y - 15);
            pt2 = new Point3D(onScreen.X, onScreen.Y + 15);

            pt1.DrawGL();
            pt2.DrawGL();
            gl.End();

            gl.Disable(gl.COLOR_LOGIC_OP);
            gl.Disable(gl.LINE_SMOOTH);
        }

        /// <summary>
        /// Called on every mouse move, so the tool cursor comes back if something else changed the
        /// paper's cursor.
        /// </summary>
        protected void RefreshCursor()
        {
            if (!Cursor.Equals(this.toolcursor, null) && this.seePaper != null)
            {
                if (this.seePaper.Cursor != this.toolcursor)
                    ToolCursor = this.toolcursor;
            }
        }

        /// <summary>
        /// Rounds half up for positive values: 2.5 gives 3 and 2.4 gives 2. The cast truncates
        /// toward zero, so -2.7 gives -2.
        /// </summary>
        protected int Round(double dblValue)
        {
            return (int)(dblValue + 0.5);
        }

        /// <summary>
        /// Points match when each coordinate differs by less than 0.000001; a null point never
        /// matches.
        /// </summary>
        protected bool Equals3DPoints(Point3D pt1, Point3D pt2)
        {

            if (pt1 != null && pt2 != null && EqualsRound(pt1.X, pt2.X) == true && EqualsRound(pt1.Y, pt2.Y) == true && EqualsRound(pt1.Z, pt2.Z) == true)
                return true;
            else
                return false;
        }

        private bool EqualsRound(double d1, double d2, double epsilon = 0.000001)
        {
            return Math.Abs(d2 - d1) < epsilon;
        }


        /// <summary>
        /// Removing the active tool calls its Exit, so a finished tool's cleanup runs on the
        /// mouse-up after killtool is set.
        /// </summary>
        public virtual void OnMouseUp(MouseEventArgs e)
        {
            if (this.killtool == true && this.seePaper.ActiveFunctionTool != null)
            {
                this.seePaper.ActiveFunctionTool = null;
            }
        }

        public virtual void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (this.seePaper.ActiveFunctionTool != null)
                    this.seePaper.ActiveFunctionTool = null;
            }
        }

        public virtual void OnMouseMove(MouseEventArgs e)
        {
            RefreshCursor();

            Point3D intPt;
            // Copying coordinates keeps the same Point3D instance that subclasses read.
            if (this.seePaper.ScreenToPlane(e.Location, Plane.XY, out intPt) && intPt != null)
            {
                this.currentPoint.X = intPt.X;
                this.currentPoint.Y = intPt.Y;
                this.currentPoint.Z = intPt.Z;
            }
        }

        public virtual void OnKeyDown(KeyEventArgs e)
        {


        }

        public virtual void OnKeyUp(KeyEventArgs e)
        {


        }

        public virtual void DrawOverlay(devDept.Eyeshot.Environment.DrawSceneParams myParams)
        {

            DrawCursor(this.currentPoint);

        }


        /// <summary>
        /// Maps the world point to screen pixels and rounds each axis before drawing.
        /// </summary>
        public virtual void DrawCursor(Point3D _point)
        {
            Point2D onScreen = this.seePaper.WorldToScreen(_point);
            DrawCursor(new Point(Round(onScreen.X), Round(onScreen.Y)));

        }

        public virtual void SetCursor()
        {
        }

        /// <summary>
        /// The cursor is saved before SetCursor so that Exit restores the cursor that was in place
        /// before the tool.
        /// </summary>
        public virtual void Init()
        {
            if (this.seePaper != null)
                this.oldcursor = this.seePaper.Cursor;
            SetCursor();
        }

        public virtual void Exit()
        {
            if (this.seePaper != null && !Cursor.Equals(this.oldcursor, null))
                this.seePaper.Cursor = this.oldcursor;
        }
    }
}
