/*
 * SeePicture extends the Eyeshot Picture with an image display mode, aspect-ratio fitting when the
 * image changes, a versioned binary format and a selection look that outlines the image. Write and
 * Read form one stream layout: plane, size, tiling, length-prefixed image bytes, render settings,
 * vertices, then common entity data. Read gates fields on the data version so that older streams
 * still load. Clone makes its copy by writing to memory and reading back. While selected, drawing
 * wraps the base image draw between a shader push and a pop, then draws thick edges in the
 * selection color.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

using devDept.Geometry;
using devDept.Graphics;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;

namespace SolneVik
{
    public class SeePicture : Picture
    {
        /// <summary>
        /// Decides whether ChangeImage refits the size to the new image; Write stores it as one
        /// byte and Read restores it only for data versions above 24.
        /// </summary>
        private ImageDisplayMode imageDisplayMode;

        public SeePicture(Plane _plane, double _width, double _height, Image _image, bool _tiling) : base(_plane, _width, _height, _image, _tiling)
        {
            // Read builds pictures through this constructor, so Lighted stays false unless the
            // stream carries the later render settings.
            this.Lighted = false;
        }

        public SeePicture(Plane _plane, double _width, double _height, Image _image) : this(_plane, _width, _height, _image, false)
        {
        }

        public SeePicture(Picture _picture) : base(_picture)
        {
        }

        public ImageDisplayMode ImageDisplayMode
        {
            get
            {
                return imageDisplayMode;
            }
            set
            {
                imageDisplayMode = value;
            }
        }   

        public bool HasOriginalImageRatio
        {
            get
            {
                // Compares the entity's width/height ratio with the image's pixel ratio;
                // Double.Epsilon is the smallest positive double, so in practice only an exact
                // match counts as the original ratio.
                return ((Math.Abs(this.PictureRatio - this.ImageRatio) <= Double.Epsilon) ? true : false);
            }
        }
       
        private double ImageRatio
        {  
            get
            {
                // Needs a non-null Image, and integer pixel sizes are cast to double first so a
                // 3x2 image gives 1.5 rather than 1.
                return (double)this.Image.Width / (double)this.Image.Height;
            }
        }
        private double PictureRatio
        {
            get
            {
                // A zero Height gives infinity or NaN here, and that value then flows into the
                // fitting comparison.
                return this.Width / this.Height;
            }
        }

        public void ChangeImage(Image _image)
        {
            this.Image = _image;

            // Adapt aspect ratio
            if (this.imageDisplayMode == ImageDisplayMode.PreserveRatio)
            {
                double new_w, new_h;
                // Only in PreserveRatio mode: the picture shrinks inside its current width and
                // height to the new image's ratio. In other modes the new image takes the existing
                // size.
                SeePicture.FindBestRegionFitPreservingRatio(this.Width, this.Height, this.ImageRatio, out new_w, out new_h);
                this.Width = new_w;
                this.Height = new_h;
            }
        }       

        /// <summary>
        /// Fits the current width and height to the image ratio whatever the display mode is, so
        /// the result is never larger than the present size in either direction.
        /// </summary>
        public void RestoreInitialImageRatio()
        {
            double new_w, new_h;
            SeePicture.FindBestRegionFitPreservingRatio(this.Width, this.Height, this.ImageRatio, out new_w, out new_h);
            this.Width = new_w;
            this.Height = new_h;
        }

        /// <summary>
        /// Returns the largest width/height pair with the given ratio that fits inside the
        /// container. Container 4x3 with ratio 2: 4/3 is below 2, so width stays 4 and height
        /// becomes 2. Container 4x1 with ratio 2: 4 is at least 2, so height stays 1 and width
        /// becomes 2.
        /// </summary>
        public static void FindBestRegionFitPreservingRatio(double _containerWidth, double _containerHeight, double _ratio, out double _bestFitWidth, out double _bestFitHeight)
        {
            if ((_containerWidth / _containerHeight) >= _ratio)
            {
                _bestFitHeight = _containerHeight;
                _bestFitWidth = _containerHeight * _ratio;
            }
            else
            {
                _bestFitWidth = _containerWidth;
                _bestFitHeight = _containerWidth / _ratio;
            }
        }

        /// <summary>
        /// Read consumes fields in exactly this order, so any field added here needs a matching
        /// read behind a new version gate.
        /// </summary>
        public static void Write(SeePicture _picture, BinaryWriter _writer)
        {
            if (_writer == null)
            {
                return;
            }

            // 1. Write base class data
            SeeEntityWriter.WritePlane(_writer, _picture.Plane);
            _writer.Write(_picture.Width);
            _writer.Write(_picture.Height);
            _writer.Write(_picture.Tiling);
            using (MemoryStream stream = new MemoryStream())
            {
                if (_picture.Image != null)
                {
                    ImageFormat format = _picture.Image.RawFormat;
                    // Images built in memory report MemoryBmp as their raw format, which is then
                    // replaced by PNG when encoding.
                    if (_picture.Image.RawFormat.Guid == ImageFormat.MemoryBmp.Guid)
                        format = ImageFormat.Png;  // use Png as default when the original image format is ImageFormat.MemoryBmp
                    _picture.Image.Save(stream, format);
                }

                Byte[] imageBytes = stream.ToArray();

                int imageSize = 0;
                if (imageBytes != null)
                {
                    imageSize = imageBytes.Length;
                }
                // The byte count goes before the bytes so Read knows how many to take; zero means
                // no image, and Read then passes a null image.
                _writer.Write(imageSize);
                if (imageSize > 0)
                {
                    _writer.Write(imageBytes);
                }

                stream.Close();
            }

            // 2. Write special data
            _writer.Write(_picture.Accelerated);
            _writer.Write(_picture.AnisotropicFiltering);
            _writer.Write(_picture.DrawEdge);
            _writer.Write(_picture.Lighted);
            // Enum values are cast to a single byte here and read back through
            // SeeEntityWriter.ReadEnumValue.
            _writer.Write((byte)(int)_picture.MagnifyingFunction);
            _writer.Write((byte)(int)_picture.MinifyingFunction);
            _writer.Write(_picture.SymbolSize);
            _writer.Write((byte)(int)_picture.imageDisplayMode);

            // 3. Write vertices
            SeeEntityWriter.WriteVertices(_writer, _picture.Vertices);

            // 4. Write base class data
            SeeEntityWriter.WriteCommonData(_writer, _picture);           
        }

        public static SeePicture Read(BinaryReader _reader, int _dataVersion)
        {
            if (_reader == null)
            {
                return null;
            }

            // 1. Read base class data
            Plane plane = SeeEntityWriter.ReadPlane(_reader, _dataVersion);

            // Streams older than version 19 hold an extra point after the plane, which is read and
            // dropped, and they have no tiling flag, so tiling stays false.
            if (_dataVersion < 19)
            {
                SeeEntityWriter.ReadPoint3D(_reader, _dataVersion);     // skip
            }

            double width = _reader.ReadDouble();
            double height = _reader.ReadDouble();

            bool tiling = false;
            if (_dataVersion >= 19)
            {
                tiling = _reader.ReadBoolean();
            }

            Image image = null;
            int imageSize = _reader.ReadInt32();
            if (imageSize > 0)
            {
                // The memory stream is left open because an image from Image.FromStream keeps
                // reading its stream for as long as the image is used.
                MemoryStream imageStream = new MemoryStream(_reader.ReadBytes(imageSize));
                imageStream.Seek(0, SeekOrigin.Begin);
                image = Image.FromStream(imageStream);
            }

            SeePicture picture = new SeePicture(plane, width, height, image, tiling);

            // 2. Read special data
            if (_dataVersion > 24)
            {
                picture.Accelerated = _reader.ReadBoolean();
                picture.AnisotropicFiltering = _reader.ReadBoolean();
                picture.DrawEdge = _reader.ReadBoolean();
                picture.Lighted = _reader.ReadBoolean();
                picture.MagnifyingFunction = (textureFilteringFunctionType)SeeEntityWriter.ReadEnumValue(_reader, _dataVersion, true);
                picture.MinifyingFunction = (textureFilteringFunctionType)SeeEntityWriter.ReadEnumValue(_reader, _dataVersion, true);
                picture.SymbolSize = _reader.ReadSingle();
                picture.imageDisplayMode = (ImageDisplayMode)SeeEntityWriter.ReadEnumValue(_reader, _dataVersion, true);
            }

            // 3. read vertices
            if (_dataVersion > 40)
            {
                picture.Vertices = SeeEntityWriter.ReadVertices(_reader, _dataVersion);
            }

            // 4. Read base class data
            SeeEntityWriter.ReadCommonData(_reader, _dataVersion, picture);            

            return picture;
        }

        /// <summary>
        /// Copies the picture by running Write and then Read over one memory stream, so the clone
        /// holds exactly what the binary format stores.
        /// </summary>
        public override System.Object Clone()
        {
            SeePicture retVal = null;

            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    SeePicture.Write(this, writer);

                    writer.Flush();

                    stream.Seek(0, SeekOrigin.Begin);
                    using (BinaryReader reader = new BinaryReader(stream))
                    {
                        // 52 passes every version gate in Read, so all fields Write emits are read
                        // back.
                        retVal = SeePicture.Read(reader, 52);
                        reader.Close();
                    }
                    writer.Close();
                }
                stream.Close();
            }

            return retVal;
        }      

        protected override void DrawSelected(DrawParams drawParams)
        {
            DrawImageWithEdges(drawParams);                    
        }
 
        protected override void DrawFlatSelected(DrawParams data)
        {
            DrawImageWithEdges(data);            
        }

        /// <summary>
        /// Only a selected picture gets the edge outline; otherwise the base Picture draws
        /// unchanged.
        /// </summary>
        protected override void Draw(DrawParams data)
        {
            if (data.Selected)
            {
                PreDrawImageWithEdges(data);
                base.Draw(data);
                PostDrawImageWithEdges(data);
            }
            else
            {
                base.Draw(data);
            }
        }

        /// <summary>
        /// Must be paired with PostDrawImageWithEdges, which pops the shader pushed here. Lighted
        /// pictures use renderFlat and others use shadowVolume while the image is drawn.
        /// </summary>
        private void PreDrawImageWithEdges(DrawParams _drawParams)
        {
            _drawParams.RenderContext.PushShader();
            if (this.Lighted == true)
            {
                _drawParams.RenderContext.SetShader(shaderType.renderFlat, null, false);
            }
            else
            {
                _drawParams.RenderContext.SetShader(shaderType.shadowVolume, null, false);
            }           
        }

        private void PostDrawImageWithEdges(DrawParams _drawParams)
        {
            _drawParams.RenderContext.PopShader();

            // The current line width and wire color are saved first so they can be put back after
            // the thick selection outline.
            float lineWidth = _drawParams.RenderContext.CurrentLineWidth;
            System.Drawing.Color entityColor = _drawParams.RenderContext.CurrentWireColor;
            _drawParams.RenderContext.SetLineSize(3.5f, true, false);
            _drawParams.RenderContext.SetColorWireframe(_drawParams.SelectionColor, false);

            _drawParams.RenderContext.PushRasterizerState();
            // The rasterizer state is pushed before switching to double-sided and popped after the
            // edges are drawn.
            _drawParams.RenderContext.SetState(rasterizerStateType.doubleSided);

            bool savedDrawEdge = false;
            bool resetEdgeVisibility = false;
            // DrawEdge is switched on only for the base.DrawEdges call, so the outline appears
            // even on pictures whose edges are hidden, and the flag is restored right after.
            if (!this.DrawEdge)
            {
                savedDrawEdge = this.DrawEdge;
                this.DrawEdge = true;
                resetEdgeVisibility = true;
            }
            base.DrawEdges(_drawParams);
            if (resetEdgeVisibility)
            {
                this.DrawEdge = savedDrawEdge;
            }

            _drawParams.RenderContext.PopRasterizerState();
            _drawParams.RenderContext.SetLineSize(lineWidth, true, false);
            _drawParams.RenderContext.SetColorWireframe(entityColor, false);
        }

        /// <summary>
        /// Shared by DrawSelected and DrawFlatSelected and matches the selected branch of Draw:
        /// shader setup, image, then outline.
        /// </summary>
        private void DrawImageWithEdges(DrawParams _drawParams)
        {
            PreDrawImageWithEdges(_drawParams);
            base.Draw(_drawParams);                    
            PostDrawImageWithEdges(_drawParams);
        }
    }
}
