// Stand-in for the host's COM library SEEPrjInterfaceLib (SEEProject, SEESymbolDb, SEESymbol, SEEPage,
// SEEEntity, SEEPt, SEEPts, SEERect, SEEFont, EntityType): the members SeeXControl calls. The host CAD
// program can't be had; this plain stand-in answers from the host stand-in's own small data, kept in
// the databases the OleDb stand-in makes (SQLite files from stubs/OleDb/*.sql), read with Mono.Data.Sqlite:
//  - a symbol database (.ses, .cps): the symbol is the [Group] row of that GroupName in the Folder of that
//    name; its drawing, Group.NewDebugger, holds the stand-in's symbol XML <Symbol>entities</Symbol>;
//  - a project database (.sep): the page is the Content row; Content.DrawingObject holds <Page Label=>entities</Page>;
//  - a page template (.tdw) is a file holding <Page Label=>entities</Page>.
// An entity is <Entity Type= ID= X1= Y1= X2= Y2= A= B= Angle= Angle1= Angle2= Layer= PenWidth= PenColor=
// PenStyle= BrushColor= BrushStyle= BrushHatch= TextHeight= Font= Text= Attributes= Points="x,y x,y"
// Image="base64">child entities</Entity>; colours are Win32 COLORREF values, pen and brush styles and
// hatches Win32 GDI codes (brush style 0 solid, 1 hollow (the default here), 2 hatched), text
// attributes the Win32 text-align flags plus 0x1000 bold, 0x2000 italic, 0x4000 underline, 0x8000 strikeout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Mono.Data.Sqlite;

namespace SEEPrjInterfaceLib
{
    public enum EntityType
    {
        Undefined = 0,
        Line,
        GuideLine,
        Circle,
        EllipseObject,
        PolygonObject,
        PolylineObject,
        HatchObject,
        Spline,
        Bezier,
        Text,
        Symbol,
        Connection,
        CXBitmapObject
    }

    public class SEEPt
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class SEEPts
    {
        private readonly List<SEEPt> points = new List<SEEPt>();
        public int Count { get { return points.Count; } }
        public SEEPt GetPt(int index) { return index >= 0 && index < points.Count ? points[index] : null; }
        internal void Add(SEEPt pt) { points.Add(pt); }
    }

    public class SEERect
    {
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public double Width { get { return Math.Abs(Right - Left); } }
        public double Height { get { return Math.Abs(Top - Bottom); } }
    }

    public class SEEFont
    {
        public string FaceName { get; set; }
    }

    public class SEEEntity
    {
        private readonly List<SEEEntity> children = new List<SEEEntity>();

        public EntityType Type { get; set; }
        public int ID { get; set; }
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
        public double A { get; set; }
        public double B { get; set; }
        public double Angle { get; set; }
        public double Angle1 { get; set; }
        public double Angle2 { get; set; }
        public int Layer { get; set; }
        public int PenWidth { get; set; }
        public uint PenColor { get; set; }
        public int PenStyle { get; set; }
        public uint BrushColor { get; set; }
        public uint BrushStyle { get; set; }
        public int BrushHatch { get; set; }
        public double TextHeight { get; set; }
        public SEEFont WinFont { get; set; }
        public string Text { get; set; }
        public int Attributes { get; set; }
        public byte[] ImageBuffer { get; set; }
        public SEEPts Points { get; } = new SEEPts();

        public int ChildEntitiesCount { get { return children.Count; } }
        public SEEEntity GetChildEntity(int index) { return index >= 0 && index < children.Count ? children[index] : null; }

        /// <summary>
        /// The rectangle around the entity's points, its circle or ellipse radii, or its two corners;
        /// Top is the larger y.
        /// </summary>
        public SEERect BoundRect
        {
            get
            {
                var xs = new List<double>();
                var ys = new List<double>();
                if (Points.Count > 0)
                {
                    for (int i = 0; i < Points.Count; ++i) { xs.Add(Points.GetPt(i).X); ys.Add(Points.GetPt(i).Y); }
                }
                else if (Type == EntityType.Circle || Type == EntityType.EllipseObject)
                {
                    double rx = Type == EntityType.Circle ? A : Math.Max(A, B);
                    double ry = Type == EntityType.Circle ? A : Math.Max(A, B);
                    xs.Add(X1 - rx); xs.Add(X1 + rx); ys.Add(Y1 - ry); ys.Add(Y1 + ry);
                }
                else
                {
                    xs.Add(X1); xs.Add(X2); ys.Add(Y1); ys.Add(Y2);
                }
                return new SEERect { Left = xs.Min(), Right = xs.Max(), Bottom = ys.Min(), Top = ys.Max() };
            }
        }

        internal static SEEEntity FromXml(XElement element)
        {
            EntityType type;
            Enum.TryParse((string)element.Attribute("Type") ?? "", out type);
            var entity = new SEEEntity
            {
                Type = type,
                ID = (int)Number(element, "ID"),
                X1 = Number(element, "X1"), Y1 = Number(element, "Y1"),
                X2 = Number(element, "X2"), Y2 = Number(element, "Y2"),
                A = Number(element, "A"), B = Number(element, "B"),
                Angle = Number(element, "Angle"), Angle1 = Number(element, "Angle1"), Angle2 = Number(element, "Angle2"),
                Layer = (int)Number(element, "Layer"),
                PenWidth = (int)Number(element, "PenWidth"),
                PenColor = (uint)Number(element, "PenColor"),
                PenStyle = (int)Number(element, "PenStyle"),
                BrushColor = (uint)Number(element, "BrushColor"),
                BrushStyle = (uint)Number(element, "BrushStyle", 1),
                BrushHatch = (int)Number(element, "BrushHatch"),
                TextHeight = Number(element, "TextHeight"),
                Text = (string)element.Attribute("Text") ?? "",
                Attributes = (int)Number(element, "Attributes"),
            };
            string font = (string)element.Attribute("Font");
            if (!string.IsNullOrEmpty(font))
                entity.WinFont = new SEEFont { FaceName = font };
            string image = (string)element.Attribute("Image");
            if (!string.IsNullOrEmpty(image))
                entity.ImageBuffer = Convert.FromBase64String(image);
            string points = (string)element.Attribute("Points");
            if (!string.IsNullOrEmpty(points))
            {
                foreach (string pair in points.Split(new[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] xy = pair.Split(',');
                    entity.Points.Add(new SEEPt { X = double.Parse(xy[0], CultureInfo.InvariantCulture), Y = double.Parse(xy[1], CultureInfo.InvariantCulture) });
                }
            }
            foreach (XElement child in element.Elements("Entity"))
                entity.children.Add(FromXml(child));
            return entity;
        }

        private static double Number(XElement element, string name, double fallback = 0)
        {
            string value = (string)element.Attribute(name);
            return string.IsNullOrEmpty(value) ? fallback : double.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The entities of a symbol or page, read from its XML element.
    /// </summary>
    public abstract class SEEEntityContainer
    {
        private readonly List<SEEEntity> entities = new List<SEEEntity>();
        public int EntitiesCount { get { return entities.Count; } }
        public SEEEntity GetEntity(int index) { return index >= 0 && index < entities.Count ? entities[index] : null; }

        internal void ReadEntities(XElement element)
        {
            foreach (XElement child in element.Elements("Entity"))
                entities.Add(SEEEntity.FromXml(child));
        }
    }

    public class SEESymbol : SEEEntityContainer
    {
        public string Name { get; set; }
        public string description { get; set; }
    }

    public class SEEPage : SEEEntityContainer
    {
        public string Label { get; set; }

        internal static SEEPage FromXml(XElement element)
        {
            var page = new SEEPage { Label = (string)element.Attribute("Label") ?? "" };
            page.ReadEntities(element);
            return page;
        }
    }

    public class SEESymbolDb
    {
        /// <summary>
        /// The symbol of that name in the folder of that name, or null. A null or empty folder takes
        /// the name from any folder (the first folder by name).
        /// </summary>
        public SEESymbol LoadSymbol(string symbolDbPath, string folder, string symbolName)
        {
            string sql = "SELECT [Group].GroupName, [Group].GroupDescription, [Group].NewDebugger FROM Folder INNER JOIN [Group] ON Folder.Counter = [Group].FolderCounter WHERE [Group].GroupName = @name";
            if (!string.IsNullOrEmpty(folder))
                sql += " AND Folder.Folder = @folder";
            sql += " ORDER BY Folder.Folder";
            using (var connection = Database.Open(symbolDbPath))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.Parameters.AddWithValue("@name", symbolName ?? "");
                if (!string.IsNullOrEmpty(folder))
                    command.Parameters.AddWithValue("@folder", folder);
                using (var reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        return null;
                    var symbol = new SEESymbol { Name = reader.GetValue(0).ToString(), description = reader.GetValue(1).ToString() };
                    XElement drawing = Database.Xml(reader.GetValue(2));
                    if (drawing != null)
                        symbol.ReadEntities(drawing);
                    return symbol;
                }
            }
        }
    }

    internal static class Database
    {
        public static SqliteConnection Open(string path)
        {
            var connection = new SqliteConnection("Data Source=" + path + ";Read Only=True");
            connection.Open();
            return connection;
        }

        /// <summary>The stand-in's drawing XML kept in a blob (or text) field; null when empty.</summary>
        public static XElement Xml(object value)
        {
            if (value == null || value is DBNull)
                return null;
            string xml = value is byte[] bytes ? Encoding.UTF8.GetString(bytes) : value.ToString();
            return xml.Trim().Length == 0 ? null : XElement.Parse(xml);
        }
    }

    public class SEEProject
    {
        public SEEPage LoadPageByCounter(string projectPath, int pageCounter)
        {
            return ReadPage(projectPath, "SELECT DrawingObject FROM Content WHERE Counter = @counter",
                new Dictionary<string, object> { { "@counter", pageCounter } });
        }

        /// <summary>
        /// The page of that drawing type, page number and page index; the folder, when given, is the
        /// Content.FolderID.
        /// </summary>
        public SEEPage LoadPage(string projectPath, int drawingType, string folder, int pageNumber, string pageIndex)
        {
            string sql = "SELECT DrawingObject FROM Content WHERE DrawingType = @type AND Page = @page AND PageIndex = @index";
            var parameters = new Dictionary<string, object> { { "@type", drawingType }, { "@page", pageNumber }, { "@index", pageIndex ?? "" } };
            if (!string.IsNullOrEmpty(folder))
            {
                sql += " AND FolderID = @folder";
                parameters["@folder"] = folder;
            }
            return ReadPage(projectPath, sql, parameters);
        }

        public SEEPage LoadPageTemplate(string templatePath)
        {
            return SEEPage.FromXml(XElement.Load(templatePath));
        }

        private static SEEPage ReadPage(string projectPath, string sql, Dictionary<string, object> parameters)
        {
            using (var connection = Database.Open(projectPath))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                foreach (var p in parameters)
                    command.Parameters.AddWithValue(p.Key, p.Value);
                XElement drawing = Database.Xml(command.ExecuteScalar());
                return drawing == null ? null : SEEPage.FromXml(drawing);
            }
        }
    }
}
