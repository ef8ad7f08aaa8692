/*
 * A quad entity that sets up its shader with lighting turned off and sets the wireframe color from
 * the entity's own Color before drawing.
 */
using System;
using devDept.Geometry;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using devDept.Serialization;
using devDept.Graphics;

namespace SolneVik
{
    [Serializable]
    public class SeeQuad : Quad
    {
        #region "constructor"
        public SeeQuad(Point3D v1, Point3D v2, Point3D v3, Point3D v4) : base(v1, v2, v3, v4)
        {
        }
        #endregion

        protected override void SetShader(DrawParams data)
        {
            if(data.ShaderParams != null)
            {
                // Lighting is turned off only for the base setup and then restored, so the shared
                // shader parameters are unchanged afterwards; when ShaderParams is null the base
                // setup is skipped entirely.
                bool old = data.ShaderParams.Lighting;
                data.ShaderParams.Lighting = false;
                base.SetShader(data);
                data.ShaderParams.Lighting = old;
            }
        }

        protected override void Render(RenderParams data)
        {
            data.RenderContext.SetColorWireframe(Color, false);
            base.Render(data);
        }
    }
}
