// Stand-in for devDept.Graphics (Eyeshot's rendering layer): settings hold their values,
// the render context records state and draws nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using devDept.Geometry;

namespace devDept.Graphics
{
    public enum shadowType { None, Simple, SimpleAdvanced, Realistic }
    public enum backgroundStyleType { Solid, LinearGradient, CubicGradient, Image }
    public enum projectionType { Perspective, Orthographic }
    public enum orientationType { UpAxisY, UpAxisZ }
    public enum realisticShadowQualityType { Disabled, Low, Normal, High }
    public enum shaderType { NoLights, renderFlat, shadowVolume, Flat, Standard, Rendered }
    public enum textureFilteringFunctionType { Nearest, Linear, NearestMipmapNearest, LinearMipmapNearest, NearestMipmapLinear, LinearMipmapLinear }
    public enum rasterizerStateType { doubleSided, frontSided, polygonOffset }

    public class BackgroundSettings
    {
        public BackgroundSettings() { }
        /// <summary>
        /// This stub ignores intermediatePosition and stores no gradient position. In Eyeshot that
        /// value sets where the intermediate color sits in a gradient background.
        /// </summary>
        public BackgroundSettings(backgroundStyleType style, Color topColor, Color bottomColor, double intermediatePosition = 0.5) { StyleMode = style; TopColor = topColor; BottomColor = bottomColor; }
        public BackgroundSettings(backgroundStyleType style, Color topColor, Color intermediateColor, Color bottomColor, double intermediatePosition, Image image) { StyleMode = style; TopColor = topColor; IntermediateColor = intermediateColor; BottomColor = bottomColor; Image = image; }
        public BackgroundSettings(backgroundStyleType style, Color topColor, Color intermediateColor, Color bottomColor, double intermediatePosition, Image image, colorThemeTypeStub theme) : this(style, topColor, intermediateColor, bottomColor, intermediatePosition, image) { }
        public backgroundStyleType StyleMode { get; set; }
        public Color TopColor { get; set; } = Color.White;
        public Color IntermediateColor { get; set; } = Color.White;
        public Color BottomColor { get; set; } = Color.White;
        public Image Image { get; set; }
    }
    public enum colorThemeTypeStub { Auto }

    [Serializable]
    public class Material : ICloneable
    {
        public Material(string name) { Name = name; }
        public Material(string name, Image texture) : this(name) { TextureImage = texture; }
        public Material(string name, Color diffuse) : this(name) { Diffuse = diffuse; }
        public Material(string name, Color ambient, Color diffuse, Color specular, float shininess, float reflectivity) : this(name, diffuse) { Ambient = ambient; Specular = specular; Shininess = shininess; }
        public string Name { get; set; }
        public Image TextureImage { get; set; }
        public Color Ambient { get; set; }
        public Color Diffuse { get; set; }
        public Color Specular { get; set; }
        public float Shininess { get; set; }
        public float Environment { get; set; }
        public Image EnvironmentMappingImage { get; set; }
        public object Clone() => MemberwiseClone();
    }

    /// <summary>Records the state the code sets; draws nothing.</summary>
    public class RenderContextBase
    {
        private readonly Stack<shaderType> shaders = new Stack<shaderType>();
        public shaderType CurrentShader { get; private set; }
        public float CurrentLineWidth { get; private set; } = 1;
        public Color CurrentWireColor { get; private set; } = Color.Black;
        public Color CurrentColor { get; private set; } = Color.Black;
        public void SetShader(shaderType shader, object parameters = null, bool force = false) { CurrentShader = shader; }
        public void PushShader() { shaders.Push(CurrentShader); }
        public void PopShader() { if (shaders.Count > 0) CurrentShader = shaders.Pop(); }
        public void PushRasterizerState() { }
        public void PopRasterizerState() { }
        public void SetState(rasterizerStateType state) { }
        public void SetLineSize(float size, bool force = false, bool b = false) { CurrentLineWidth = size; }
        public void SetColorWireframe(Color c, bool force = false) { CurrentWireColor = c; }
        public void SetColorDiffuse(Color c, Color d, bool force = false) { CurrentColor = c; }
        public void DrawLines(IList<Point3D> points) { }
        public void DrawLineStrip(IList<Point3D> points) { }
        public void DrawLineLoop(IList<Point3D> points) { }
        public void DrawQuads(IList<Point3D> points, IList<Vector3D> normals) { }
        public void DrawTriangles(IList<Point3D> points, IList<Vector3D> normals) { }
        public void DrawPoints(IList<Point3D> points) { }
        public void DrawQuad(RectangleF rect) { }
        public void DrawBufferedLine(Point3D a, Point3D b) { }
        public void PushModelView() { }
        public void PopModelView() { }
        public void MultMatrixModelView(Transformation t) { }
        public void EnableXOR(bool b) { }
        public void SetTexture(object texture) { }
        public void DrawText(int x, int y, string text, Font font, Color color, ContentAlignment alignment) { }
    }
}
