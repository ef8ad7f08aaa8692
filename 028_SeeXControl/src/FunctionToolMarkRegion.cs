/*
 * Lets the user draw an axis-aligned rectangle on the XY plane with two left clicks and stores it
 * on the paper as a colored Quad under a region id. The first click fixes start, mouse moves keep
 * current in step with the base tool's currentPoint, and DrawOverlay rubber-bands the box between
 * them. The second click sets end and runs CreateData, which replaces any region with that id and
 * fills eventRegion. Exit shows the hidden old region again unless it was replaced, then posts
 * AfterMarkRegion.
 */
using System;
using System.Drawing;

using devDept.Geometry;
using devDept.Graphics;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;


using OpenGL;
using System.Windows.Forms;



using Point = System.Drawing.Point;

# pragma warning disable
namespace SeeXControl
{
    public class FunctionToolMarkRegion : FunctionTool
    {
        /// <summary>
        /// When nonzero, fixes the box's X extent: the opposite corner's X becomes start X plus
        /// this value. Mouse-downs that do not finish the box reset it to 0.
        /// </summary>
        private double width;

        protected Point3D start = new Point3D(0, 0, 0);
        protected Point3D end = new Point3D(0, 0, 0);
        protected Point3D current = new Point3D(0, 0, 0);

        private Color activeColor = Color.Red;
        private string regionId = "";

        /// <summary>
        /// Filled only by CreateData; if the tool ends before a second click, the event carries the
        /// zero rectangle from the constructor.
        /// </summary>
        private SeeRegionEventArgs eventRegion = new SeeRegionEventArgs();
        private bool fireEvent = true;


        protected bool firstClick;
        protected Point mouseLocation;

        private bool drawBackground;


        public bool FireEvent
        {
            get { return fireEvent; }
            set { fireEvent = value; }
        }


        /// <summary>
        /// Region with this id hidden by Init; set to null once CreateData replaces it, so Exit
        /// does not reveal the deleted entity.
        /// </summary>
        private Entity prevRegion;



        public FunctionToolMarkRegion() : base()
        {
        }


        public FunctionToolMarkRegion(SeeXPaper paper, string _regionId, Color _color) : base(paper)
        {
            activeColor = _color;
            regionId = _regionId;

        }

        public override void Init()
        {
            // A null or empty id looks nothing up, so no region is hidden.
            if (regionId != null && regionId != "")
            {

                prevRegion = seePaper.FindMarkRegion(regionId);
                if (prevRegion != null)
                {
                    prevRegion.Visible = false;
                    seePaper.Invalidate();
                }
            }


            base.Init();
        }

        public override void Exit()
        {
            if (prevRegion != null)
            {
                prevRegion.Visible = true;
            }

            seePaper.Invalidate();

            // Setting FireEvent to false lets a caller end the tool without raising
            // AfterMarkRegion.
            if(fireEvent)
                this.seePaper.FireOnAfterMarkRegion(eventRegion);

            base.Exit();
        }


        public override void DrawOverlay(devDept.Eyeshot.Environment.DrawSceneParams myParams)
        {
            if (this.killtool) return;

            DrawCursor(this.currentPoint);

            // No box is drawn while the mouse sits on the start point; before the first click,
            // start is the origin.
            if(Equals3DPoints(this.start, this.current))
                return;

            if (this.firstClick == true)
            {



                // Screen corners: S1 is start and S2 is the mouse. S3 takes the mouse X and start
                // Y, and S4 takes start X and mouse Y. For start (0,0) and mouse (4,3), the world
                // corners are (0,0), (4,3), (4,0) and (0,3).
                Point3D S1 = this.seePaper.WorldToScreen(this.start);
                Point3D S2 = this.seePaper.WorldToScreen(this.current);


                var startPt2D = Plane.XY.Project(this.start);
                var currentPt2D = Plane.XY.Project(this.current);


                //마우스로부터 유추한 end point
                var endPt2D_H = new Point2D(currentPt2D.X, startPt2D.Y);
                var endPt2D_V = new Point2D(startPt2D.X, currentPt2D.Y);

                var endPt3D_H = Plane.XY.PointAt(endPt2D_H);
                var endPt3D_V = Plane.XY.PointAt(endPt2D_V);

                var S3 = this.seePaper.WorldToScreen(endPt3D_H);
                var S4 = this.seePaper.WorldToScreen(endPt3D_V);



                // Set up line states and draw a rubber band box that 
                // encompasses the last mouse position and the mouse down 
                // position
                gl.Disable(gl.DEPTH_TEST);
                gl.Enable(gl.BLEND);


                // The fill is drawn only when drawBackground is true; the quad is issued in both
                // vertex orders, S4-S2-S3-S1 and then S1-S3-S2-S4.
                if (this.drawBackground == true)
                {
                    gl.Color4ub(this.activeColor.R, this.activeColor.G, this.activeColor.B, this.activeColor.A);
                    gl.PolygonMode(gl.FRONT_AND_BACK, gl.FILL);

                    gl.Begin(gl.QUADS);

                    gl.Vertex3d(S4.X, S4.Y, S4.Z);
                    gl.Vertex3d(S2.X, S2.Y, S2.Z);
                    gl.Vertex3d(S3.X, S3.Y, S3.Z);

                    gl.Vertex3d(S1.X, S1.Y, S1.Z);
                    gl.Vertex3d(S1.X, S1.Y, S1.Z);
                    gl.Vertex3d(S3.X, S3.Y, S3.Z);
                    gl.Vertex3d(S2.X, S2.Y, S2.Z);
                    gl.Vertex3d(S4.X, S4.Y, S4.Z);

                    gl.End();
                }


                gl.Color3ub(this.activeColor.R, this.activeColor.G, this.activeColor.B);
                gl.LineWidth(2.0f);
                // The outline runs S1, S3, S2, S4 and back to S1, with two vertices per segment.
                gl.Begin(gl.LINES);

                S1.DrawGL();
                S3.DrawGL();

                S3.DrawGL();
                S2.DrawGL();

                S2.DrawGL();
                S4.DrawGL();

                S4.DrawGL();
                S1.DrawGL();

                gl.End();
                gl.LineWidth(1.0f);
                gl.Disable(gl.BLEND);

            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            this.mouseLocation = e.Location;

            this.current.X = this.currentPoint.X;
            this.current.Y = this.currentPoint.Y;
            this.current.Z = this.currentPoint.Z;

            // With a fixed width, the corner ignores the mouse X: current is rebuilt at start X
            // plus width, and the mouse location is recomputed from it.
            if (this.width != 0)
            {
                var _startPt = Plane.XY.Project(this.start);
                var _currentPt = Plane.XY.Project(this.current);

                _currentPt.X = _startPt.X + this.width;
                this.current = Plane.XY.PointAt(_currentPt);

                var _Ps = this.seePaper.WorldToScreen(this.current);

                this.mouseLocation = new Point(Round(_Ps.X), Round(_Ps.Y));
                // WorldToScreen counts Y up from the bottom of the view, while mouse coordinates
                // count down from the top, so Y is flipped against the paper height.
                this.mouseLocation.Y = this.seePaper.Size.Height - this.mouseLocation.Y;
            }



        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (this.firstClick == false)
                {
                    this.start.X = this.currentPoint.X;
                    this.start.Y = this.currentPoint.Y;
                    this.start.Z = this.currentPoint.Z;
                    this.firstClick = true;
                }
                else
                {
                    this.end.X = this.currentPoint.X;
                    this.end.Y = this.currentPoint.Y;
                    this.end.Z = this.currentPoint.Z;


                    this.CreateData();
                    this.start.X = this.end.X;
                    this.start.Y = this.end.Y;
                    this.start.Z = this.end.Z;

                    // Ends the tool: DrawOverlay stops at once, and the next mouse-up clears the
                    // paper's active tool, which runs Exit. The return skips the width reset
                    // below, which CreateData already did.
                    this.killtool = true;
                    return;
                }

            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right-click before any box is started ends the tool through the base class.
                // Once a box is started, it only drops the start point and the tool stays active.
                if (!this.firstClick)
                {
                    base.OnMouseDown(e);
                    return;
                }
                else
                    this.firstClick = false;
            }

            this.width = 0;

        }

        #region 일반 private 메소드

        /// <summary>
        /// Builds the Quad from start, the two derived corners and end, then derives the event
        /// rectangle from the projected points.
        /// </summary>
        private void CreateData()
        {
            var pt1 = Plane.XY.Project(this.start);
            // 마우스로부터 유추한 end point
            var pt2 = Plane.XY.Project(this.end);

            if (this.width != 0)
            {
                pt2.X = this.start.X + this.width;
                this.end = Plane.XY.PointAt(pt2);
            }

            // Adds no region and leaves eventRegion as it was when both clicks land on the same
            // point; the caller still ends the tool.
            if (Equals3DPoints(this.start, this.end))
                return;

            //+++수평 방향의 x,y로 부터 구한 점
            var _pt2 = new Point2D(pt2.X, pt1.Y);
            //+++수직 방향의 x,y로 부터 구한 점
            var _pt4 = new Point2D(pt1.X, pt2.Y);

            var endPt3D_H = Plane.XY.PointAt(_pt2);
            var endPt3D_V = Plane.XY.PointAt(_pt4);

            // Create quad in plane.
            Quad markRegion = new Quad (	this.start.Clone() as Point3D,
                                            endPt3D_H,
                                            this.end.Clone() as Point3D,
                                            endPt3D_V
                                        );

            markRegion.ColorMethod = colorMethodType.byEntity;
            markRegion.Color = this.activeColor;
            // Colored by entity so the quad shows activeColor; EntityData carries the region id.
            markRegion.EntityData = this.regionId;

            //기존에 있던 동일 영역은 지우고
            this.seePaper.DeleteMarkRegion(this.regionId);

            //새로 그림
            this.seePaper.AddMarkRegion(this.regionId, markRegion);
            this.prevRegion = null;

            // The event rectangle takes the smallest X and Y, with absolute extents. Start (10,20)
            // and end (4,30) give X 4, Y 20, width 6 and height 10.
            double x = pt1.X;
            if (pt2.X < x)
                x = pt2.X;
            this.eventRegion.X = x;

            x = pt1.Y;
            if (pt2.Y < x)
                x = pt2.Y;
            this.eventRegion.Y = x;
            this.eventRegion.Width = Math.Abs(pt2.X - pt1.X);
            this.eventRegion.Height = Math.Abs(pt2.Y - pt1.Y);
            this.firstClick = false;
            this.width = 0;
        }

        #endregion


    }
}
