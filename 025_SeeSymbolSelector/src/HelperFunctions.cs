using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;

using SeeXControl;

namespace SeeSymbolSelector
{
    internal static class HelperFunctions
    {
        /// <summary>
        /// The folder for this user's settings of the assembly's product, under the application data
        /// folder (company, then product, else the assembly name). It is created when missing, and the
        /// path ends with a separator, so a file name can be appended directly.
        /// </summary>
        public static string GetUserSettingPath(Assembly _assembly)
        {
            string company = "";
            string product = _assembly.GetName().Name;
            AssemblyCompanyAttribute companyAttribute = _assembly.GetCustomAttribute<AssemblyCompanyAttribute>();
            if (companyAttribute != null && !String.IsNullOrEmpty(companyAttribute.Company))
                company = companyAttribute.Company;
            AssemblyProductAttribute productAttribute = _assembly.GetCustomAttribute<AssemblyProductAttribute>();
            if (productAttribute != null && !String.IsNullOrEmpty(productAttribute.Product))
                product = productAttribute.Product;

            string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), company, product);
            Directory.CreateDirectory(path);
            return path + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Adds the entity under a key made of its kind and world geometry, so the same line on two
        /// pages gets the same key whatever block it sits in. Block references are not added; the
        /// entities of their blocks are, placed by the reference. A key met again on the same page
        /// gets "#2", "#3" and so on, so repeated entities pair up one by one. Added entities are
        /// coloured by entity, so the comparison colours show.
        /// </summary>
        public static void ParseEntity(Entity _entity, Dictionary<string, Entity> _entities, SeeXCtrl _ctrl, Transformation _transformation)
        {
            if (_entity == null)
                return;
            BlockReference blockReference = _entity as BlockReference;
            if (blockReference != null)
            {
                Block block = null;
                _ctrl.DrawingObject.Blocks.TryGetValue(blockReference.BlockName, out block);
                if (block != null)
                {
                    Transformation transformation = _transformation * blockReference.Transformation * new Translation(-block.BasePoint.X, -block.BasePoint.Y, -block.BasePoint.Z);
                    foreach (Entity entity in block.Entities)
                        ParseEntity(entity, _entities, _ctrl, transformation);
                }
                return;
            }

            string key = EntityKey(_entity, _transformation);
            string uniqueKey = key;
            for (int count = 2; _entities.ContainsKey(uniqueKey); ++count)
                uniqueKey = key + "#" + count.ToString(CultureInfo.InvariantCulture);
            _entity.ColorMethod = colorMethodType.byEntity;
            _entities[uniqueKey] = _entity;
        }

        private static string EntityKey(Entity _entity, Transformation _transformation)
        {
            List<Point3D> points = new List<Point3D>();
            List<string> values = new List<string>();
            if (_entity is Text)
            {
                Text text = (Text)_entity;
                points.Add(text.InsertionPoint);
                values.Add(text.TextString);
                values.Add(Format(text.Height));
            }
            else if (_entity is Circle)
            {
                Circle circle = (Circle)_entity;
                points.Add(circle.Center);
                values.Add(Format(circle.Radius));
            }
            else if (_entity.Vertices != null && _entity.Vertices.Length > 0)
            {
                points.AddRange(_entity.Vertices);
            }
            else
            {
                _entity.Regen(0.01);
                points.Add(_entity.BoxMin);
                points.Add(_entity.BoxMax);
            }

            List<string> parts = new List<string> { _entity.GetType().Name };
            foreach (Point3D point in points.Where(p => p != null))
            {
                Point3D world = (Point3D)point.Clone();
                world.TransformBy(_transformation);
                parts.Add(Format(world.X) + "," + Format(world.Y) + "," + Format(world.Z));
            }
            parts.AddRange(values);
            return String.Join("|", parts);
        }

        private static string Format(double _value)
        {
            double rounded = Math.Round(_value, 3);
            if (rounded == 0)
                rounded = 0;	// no "-0"
            return rounded.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }
}
