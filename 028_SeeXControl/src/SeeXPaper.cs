/*
 * A viewport control that hosts at most one FunctionTool and keeps rectangular mark regions by id.
 * While a tool is active, the built-in action mode is none. Mouse, key and overlay calls go to the
 * tool unless a built-in action runs or the pointer is over the toolbar. Mark regions sit in
 * Entities and in a dictionary keyed by id, which serves lookups. GetAsImage renders all entities
 * at a 1920 by 1080 layout, then restores the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using devDept.Eyeshot;
using devDept.Geometry;
using devDept.Graphics;
using devDept.Eyeshot.Entities;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using PelvaVel;

namespace SeeXControl
{
    public class SeeXPaper : SolneVik.SeeBaseViewPaper
    {

        private FunctionTool activeFunctionTool;
        /// <summary>
        /// Action mode in force before the first tool was set. initActionMode is true while no tool
        /// is active, so switching straight from one tool to another keeps the mode saved at the
        /// start.
        /// </summary>
        private devDept.Eyeshot.actionType prevActionMode;
        private bool initActionMode = true;

        public delegate void AfterMarkRegionDelegate(SeeRegionEventArgs e);

        private Dictionary<string, Entity> dicMarkRegions = new Dictionary<string, Entity>();

 
        public SeeXPaper() : base()
        {

        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public FunctionTool ActiveFunctionTool
        {
            get { return activeFunctionTool; }
            // The old tool's Exit runs before the field changes, and the new tool's Init runs
            // after. Clearing to null restores the saved action mode and arms saving again.
            set
            {
                if (initActionMode)
                {
                    prevActionMode = ActionMode;
                    initActionMode = false;
                }
                // Built-in mouse actions are turned off so they do not compete with the tool;
                // DrawOverlay also draws the tool only in this mode.
                this.ActionMode = actionType.None;
                if (activeFunctionTool != null)
                    activeFunctionTool.Exit();
                activeFunctionTool = value;
                if (activeFunctionTool != null)
                    activeFunctionTool.Init();
                else
                {
                    this.ActionMode = prevActionMode;
                    initActionMode = true;
                }
            }
        }

        [Category("See Event")]
        public event EventHandler<SeeRegionEventArgs> AfterMarkRegion;

        protected virtual void OnAfterMarkRegion(SeeRegionEventArgs e)
        {
            EventHandler<SeeRegionEventArgs> handler = AfterMarkRegion;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// BeginInvoke posts the call to the control's thread, so handlers run after the current
        /// call returns. When it is raised from a tool's Exit, the setter has already stored the
        /// next tool by then.
        /// </summary>
        public void FireOnAfterMarkRegion(SeeRegionEventArgs e)
        {
            Object[] _param = { e };
            BeginInvoke(new AfterMarkRegionDelegate(OnAfterMarkRegion), _param);
        }

        public Entity FindMarkRegion(string _id)
        {
            Entity result = null;
            this.dicMarkRegions.TryGetValue(_id, out result);
            return result;
        }

        public void DeleteMarkRegion(string _id)
        {
            Entity _foundProduct = this.FindMarkRegion(_id);
            if (_foundProduct != null)
            {
                this.Entities.Remove(_foundProduct);
                this.dicMarkRegions.Remove(_id);
            }
        }

        /// <summary>
        /// Overwrites the dictionary entry for an id but does not take an entity already stored
        /// under it out of Entities; CreateData calls DeleteMarkRegion first.
        /// </summary>
        public void AddMarkRegion(string _id, Entity _entity)
        {
            this.Entities.Add(_entity);
            this.dicMarkRegions[_id]= _entity;
        }

        public void ChangeMarkRegionColor(string _id, Color _color)
        {
            Entity _entity = this.FindMarkRegion(_id);
            if (_entity != null)
            {
                _entity.Color = _color;
                this.Invalidate();
            }
        }

        /// <summary>
        /// A zero width or height adds nothing. Corners go from x,y along the width and then the
        /// height: x 1, y 2, width 3, height 4 give (1,2), (4,2), (4,6) and (1,6).
        /// </summary>
        public void AddMarkRegion(double _x, double _y, double _width, double _height, string _id, Color _color)
        {
            if (_width == 0 || _height == 0)
                return;
            var pt1 = new devDept.Geometry.Point2D(_x, _y);
            var pt2 = new devDept.Geometry.Point2D(_x + _width, _y);
            var pt3 = new devDept.Geometry.Point2D(_x + _width, _y + _height);
            var pt4 = new devDept.Geometry.Point2D(_x, _y + _height);
            var pt31 = Plane.XY.PointAt(pt1);
            var pt32 = Plane.XY.PointAt(pt2);
            var pt33 = Plane.XY.PointAt(pt3);
            var pt34 = Plane.XY.PointAt(pt4);
            var markRegion = new Quad(pt31, pt32, pt33, pt34);
            markRegion.ColorMethod = colorMethodType.byEntity;
            markRegion.Color = _color;
            markRegion.EntityData = _id;
            this.AddMarkRegion(_id, markRegion);
            this.Invalidate();
        }

        /// <summary>
        /// Returns null when there are no entities; location, size and camera are saved before the
        /// render and restored after it.
        /// </summary>
        public Image GetAsImage()
        {
            Image image = null;

            if (this.Entities.Count > 0)
            {
                int width = 1920;
                int height = 1080;

                //原始尺寸
                System.Drawing.Point originalLocation = this.Location;
                System.Drawing.Size originalSize = this.Size;

                devDept.Eyeshot.Camera originalCamera = this.Camera.Clone() as devDept.Eyeshot.Camera;

                // The control is resized to the output size so that ZoomFit and WorldToScreen work
                // in that pixel space.
                this.Location = new System.Drawing.Point(0, 0);
                this.Size = new System.Drawing.Size(width, height);
                this.ZoomFit();
                this.Entities.Regen();

                devDept.Geometry.Point2D ssbbMin, ssbbMax;
                ssbbMin = this.WorldToScreen(this.Entities.BoxMin);
                ssbbMax = this.WorldToScreen(this.Entities.BoxMax);//For orthogonal cameras, the point with coordinates = 0 falls on the lower left side of the client window.

                double minX = ssbbMin.X;
                double minY = ssbbMin.Y;
                double maxX = ssbbMax.X;
                double maxY = ssbbMax.Y;


                // Corners are swapped per axis when the projection reverses them, so min is below
                // max on both axes.
                if (minX > maxX)
                {
                    maxX = minX;
                    minX = ssbbMax.X;
                }

                if (minY > maxY)
                {
                    maxY = minY;
                    minY = ssbbMax.Y;
                }

                ssbbMin.X = minX;
                ssbbMin.Y = minY;
                ssbbMax.X = maxX;
                ssbbMax.Y = maxY;
                
                //지정영역.
                var regionToCapture = new System.Drawing.RectangleF((float)ssbbMin.X, (float)(Size.Height - ssbbMax.Y), (float)(ssbbMax.X - ssbbMin.X), (float)(ssbbMax.Y - ssbbMin.Y));

                // Y was flipped above because screen Y counts from the bottom while the capture
                // rectangle counts from the top; Inflate adds 0.1 pixel on each side.
                regionToCapture.Inflate(0.1f, 0.1f);


                System.Drawing.Size maxSizeSupportedByThisGraphicsCard = this.Viewports[0].GetBitmapSizeToPrintInWorldUnits(System.Drawing.GraphicsUnit.Display, devDept.Geometry.linearUnitsType.Millimeters, 1);

                // calculate ratio between image region and world
                // take into account possibility the sizes will be different
                var ratioX = 0.0;
                var ratioY = 0.0;

                ratioX = (double)maxSizeSupportedByThisGraphicsCard.Width / width;
                ratioY = (double)maxSizeSupportedByThisGraphicsCard.Height / height;

                // ratio to make whole image to fit in dimensions of the output
                if (ratioX > ratioY)
                {
                    ratioX = ratioY;
                }

                var imageWidth = regionToCapture.Width * ratioX;
                var imageHeight = regionToCapture.Height * ratioX;

                // A zero extent becomes 1, so the division below never divides by zero.
                if (SeeCoreMathUtility.EqualsRound(imageWidth, 0.0, 1e-6))
                {
                    imageWidth = 1;
                }

                if (SeeCoreMathUtility.EqualsRound(imageHeight, 0.0, 1e-6))
                {
                    imageHeight = 1;
                }

                // recalculate ratio to full fill dimensions of the image
                ratioX = width / imageWidth;
                // The second fit scales the region to fill 1920 by 1080 without changing its
                // aspect. An 800 by 400 region gives ratios 2.4 and 2.7, the smaller wins, and the
                // image is 1920 by 960.
                ratioY = height / imageHeight;

                if (ratioX > ratioY)
                {
                    ratioX = ratioY;
                }

                imageWidth *= ratioX;
                imageHeight *= ratioX;

                var size = new System.Drawing.Size(SeeCoreMathUtility.Round(imageWidth), SeeCoreMathUtility.Round(imageHeight));

                // create bitmap of output dimensions with whole drawing area
                image = this.RenderToBitmap(regionToCapture, size, 0.5, false, true);

                this.Location = originalLocation;
                this.Size = originalSize;

                this.Camera = originalCamera;
            }


            return image;
        }

        /// <summary>
        /// True when a built-in action mode is on or the point is over the toolbar; the tool then
        /// gets no mouse events.
        /// </summary>
        private bool IsEyeShotToolActive(System.Drawing.Point _point)
        {
            return (this.ActionMode != actionType.None || this.ToolBar.Contains(_point));
        }


        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape clears the tool unless a handler already marked the key handled; other keys
            // go to the tool first, and the base class sees every key afterward.
            if (e.KeyCode == Keys.Escape)
            {
                if (!e.Handled)
                    this.ActiveFunctionTool = null;
                this.Invalidate();
            }
            else
            {
                if (this.ActiveFunctionTool != null)
                    this.ActiveFunctionTool.OnKeyDown(e);
            }
            base.OnKeyDown(e);
        }


        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (this.ActiveFunctionTool != null)
                this.ActiveFunctionTool.OnKeyUp(e);
            base.OnKeyUp(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Base handling runs before the tool, so built-in behavior sees the click first.
            base.OnMouseUp(e);
            if (this.ActiveFunctionTool != null && !IsEyeShotToolActive(e.Location))
                this.ActiveFunctionTool.OnMouseUp(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (this.ActiveFunctionTool != null && !IsEyeShotToolActive(e.Location))
                this.ActiveFunctionTool.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.ActiveFunctionTool != null && !IsEyeShotToolActive(e.Location))
            {
                this.ActiveFunctionTool.OnMouseMove(e);
                // Repaints and swaps at once so the tool's overlay follows the mouse without
                // waiting for a paint message.
                this.PaintBackBuffer();
                this.SwapBuffers();
            }
            base.OnMouseMove(e);
        }

        protected override void DrawOverlay(DrawSceneParams myParams)
        {
            // The tool overlay is drawn before the base overlay, and only while no built-in action
            // mode is on.
            if (this.ActiveFunctionTool != null && this.ActionMode == actionType.None)
                this.ActiveFunctionTool.DrawOverlay(myParams);
            base.DrawOverlay(myParams);
        }
    }
}
