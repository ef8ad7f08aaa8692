/*
 * Carries one named 2D view to print: its width and height, a bitmap, the list of See2DEntity
 * objects to draw and the output type, all as settable properties with no logic.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace PelvaVel {
    public class SeePrint2DView
    {
        #region  Class  private  Vars

        private string name = "";
        private double width;
        private double height;
        private Bitmap image;
        private SeeOutputType outputType;
        private List<See2DEntity> entity2DList;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves Image and Entity2DList null, Width and Height zero and OutputType at its default
        /// value until the properties are set.
        /// </summary>
        public SeePrint2DView() { }

        /// <summary>
        /// Stores the bitmap and list references as given, so later changes the caller makes to
        /// them show through here.
        /// </summary>
        public SeePrint2DView(string _name, double _width, double _height, Bitmap _image, List<See2DEntity> _entity2DList, SeeOutputType _outputType) {
            name = _name;
            width = _width;
            height = _height;
            image = _image;
            outputType = _outputType;
            entity2DList = _entity2DList;
        }

        #endregion

        #region  Properties

        public string Name { get { return name; } set { name = value; } }

        public double Width { get { return width; } set { width = value; } }

        public double Height { get { return height; } set { height = value; } }

        public Bitmap Image { get { return image; } set { image = value; } }

        public SeeOutputType OutputType { get { return outputType; } set { outputType = value; } }

        public List<See2DEntity> Entity2DList { get { return entity2DList; } set { entity2DList = value; } }

        #endregion
    }
}
