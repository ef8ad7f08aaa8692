/*
 * Bezier curves and splines reuse JsonPolyline's point list and constructors unchanged and differ
 * from it only in the entity kind their type property reports. Their separate element names in the
 * entity lists keep the curve kind through XML serialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Runtime = System.Runtime;
using Ser = System.Xml.Serialization;
using System.Web.Script.Serialization;

namespace SEE2DCommon
{
    public class JsonBezier : JsonPolyline
    {
        private EntityType _type = EntityType.Bezier;
        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }
        
        public JsonBezier() { }

        /// <summary>
        /// Hands the point list straight to JsonPolyline.
        /// </summary>
        public JsonBezier(List<JsonPoint> points) : base(points) { }
    }

    public class JsonSpline : JsonPolyline
    {
        private EntityType _type = EntityType.Spline;
        [Description("Type of Entity")]
        public override EntityType type { get { return _type; } }

        public JsonSpline() { }

        public JsonSpline(List<JsonPoint> points) : base(points) { }
    }
}
