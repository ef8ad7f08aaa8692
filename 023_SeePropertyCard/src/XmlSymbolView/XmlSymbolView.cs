/*
 * Renders a symbol described in XML as WPF shapes inside a Grid. Setting ContentXml runs
 * OnShapeChanged, which clears the grid and gives the string to a ShapeContentGenerator. That
 * parser picks the SymbolVariant (or the document root), reads its attributes, turns each child of
 * Graphics into a Rectangle, Ellipse, Line, Polygon, arc Path or TextBlock, and turns each
 * Attributes/Attribute into a TextBlock, adding all of them to the grid. While building, the
 * loaders lower a shared toMove point to the smallest X and Y they meet, and afterwards every
 * child's margin is shifted by that point so that negative coordinates are pulled back into view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;
using System.Globalization;

namespace XmlSymbolView
{
    /// <summary>
    /// A FV60 rajzolatok symbol alakjainak definiálásai alapján előállítja a halmazt.
    /// Csak elem megjelenítésre alkalmazható, csak a megjelenítésehez tartozó diaméter, hossz, razmr állapot értékeket veszi figyelemeb.
    /// Bekötési pontjai, megekötések, regen buborék nem jelennek meg.
    /// </summary>
    public class XmlSymbolView : Grid
    {

        /// <summary>
        /// Symbol.xml altípusai XML formátumban
        /// </summary>
        public static readonly DependencyProperty ContentXmlProperty = DependencyProperty.Register (
            "ContentXml", typeof (string), typeof (XmlSymbolView),
            new FrameworkPropertyMetadata (null,
                                           FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
                                                new PropertyChangedCallback (OnShapeChanged)
                                          )
                                            );
        /// <summary>
        /// A ContentXy getter/setter-je.
        /// </summary>
        public string ContentXml
        {
            get { return (string) GetValue (ContentXmlProperty); }
            // Only a value that differs from the current one raises the change callback, which
            // then rebuilds all children.
            set { SetValue (ContentXmlProperty, value); }
        }

        //Ez a kontrol sablonját kéri le
        //itt kéri be a megjelenítendő tulajdonságot is
        static XmlSymbolView ()
        {
            // Makes the type its own default style key, so a style keyed on XmlSymbolView in the
            // theme resources is picked up.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata (
                typeof (XmlSymbolView),
                new FrameworkPropertyMetadata (typeof (XmlSymbolView)));
        }
       
       /// <summary>
       /// Symbol.xml szerkezetének  fa szerkezetes legenerálása a kontrol gyermekeihez
       /// </summary>
       /// <param name="A_object"> Ehhez a kontrolhoz</param>
       /// <param name="e">Ezeket a Symbol.xml  szerkezeti rész XML formátumban</param>
        private static void OnShapeChanged (DependencyObject A_object,
                                                            DependencyPropertyChangedEventArgs e)
        {
            // The target is cast to Grid and every existing child is removed, so each change
            // replaces the drawing instead of adding to it.
            Grid myCanvas = (Grid)A_object;
            myCanvas.Children.RemoveRange (0, myCanvas.Children.Count);

            // Fix gridcellatávolság-mérés miatt!!!
            // Left-Top NE VÁLTOZZON, annak ékeben jön a Margin written!
            myCanvas.HorizontalAlignment = HorizontalAlignment.Left;
            myCanvas.VerticalAlignment = VerticalAlignment.Top;
            // toMove starts at (0,0) and the loaders only ever lower it. It ends as the most
            // negative X and Y found, or stays at zero when all coordinates are non-negative.
            Point toMove = new Point ();
            
            /**
             * Ez fogja visszaadni a layout belelegenrálásának összes alkatrészét!
             **/
            ShapeContentGenerator generator = new ShapeContentGenerator (e.NewValue != null ? (string) e.NewValue : (string) e.OldValue);
            // When the new value is null the old XML is parsed again, so clearing ContentXml
            // redraws the previous symbol. If both values are null, parsing fails inside the
            // generator's catch and the grid stays empty.
            generator.AddElementToParent (myCanvas, ref toMove);

            //bongyolult, mert nem tudjuk yankor lesz valaki lefoglalva ezzel...
            foreach (FrameworkElement fe in myCanvas.Children)
            {
                // Example: with a lowest point of (-5, -2), an element with margin (3, 4) moves to
                // (8, 6). Right and bottom margins are reset to 0, and lines and polygons move too
                // because their geometry sits inside the margin.
                fe.Margin = new Thickness (fe.Margin.Left - toMove.X, fe.Margin.Top - toMove.Y, 0, 0);
            }
        }
    }

    /// <summary>
    /// A Symbol.xml parszerolását végzo osztály.
    /// </summary>
    class ShapeContentGenerator
    {
        /// <summary>
        /// Pen settings made of a colour string and a stroke width, read from a Pen child element
        /// or given directly; the parameterless form uses Black and 0.1.
        /// </summary>
        internal class TPen
        {
            /// <summary>
            /// Accepts either a packed integer or any name or hex form the WPF colour converter
            /// understands. When the converter throws, the result is Transparent.
            /// </summary>
            internal static System.Windows.Media.Color GetCoorFromString (string A_color)
            {
                // A leading digit or minus means the numeric form, and the whole string must then
                // parse as an int; that parse is outside the try, so a failure there propagates.
                // An empty string fails already at the first-character check.
                if (A_color[0] >= '0' && A_color[0] <= '9' || A_color[0] == '-')
                {
                    //az szb formatuma
                    int color = int.Parse (A_color);
                    // The int holds alpha, red, green and blue from the high byte down. Example:
                    // -16777216 is 0xFF000000, so alpha is 255 and red, green and blue are 0,
                    // giving opaque black. The sign-extended high bits are dropped by the mask.
                    return System.Windows.Media.Color.FromArgb ((byte) ((color & unchecked ((uint) 0xfF000000)) >>  24),
                                                                                 (byte) ((color & 0x00FF0000) >> 16),
                                                                                 (byte) ((color & 0x0000FF00) >> 8),
                                                                                 (byte) ((color & 0x000000FF)));
                }
                try
                {
                    return (System.Windows.Media.Color) System.Windows.Media.ColorConverter.ConvertFromString (A_color);
                }
                catch (Exception)
                {
                }
                return System.Windows.Media.Colors.Transparent;
            }
            string m_strColor;
            internal string Col { get { return m_strColor; } }


            float m_fWidth;
            /// <summary>
            /// The value is stored as float and widened on read, so 0.1 comes back as roughly
            /// 0.100000001490116.
            /// </summary>
            internal double  Width
            {
                get { return m_fWidth;   }
            }
            internal System.Windows.Media.Color GetColor ()
            {
                return GetCoorFromString (m_strColor);
            }
            /// <summary>
            /// Reads the Pen child of the given node. A missing Pen element, or a missing Color or
            /// Width attribute, throws a NullReferenceException. Width is parsed with the invariant
            /// culture, so its decimal separator is always a dot.
            /// </summary>
            internal TPen (XmlNode A_parentNode)
            {
                XmlNode pen = A_parentNode.SelectSingleNode("Pen");
                m_strColor = pen.Attributes.GetNamedItem ("Color").Value;
                m_fWidth = float.Parse (pen.Attributes.GetNamedItem ("Width").Value, NumberFormatInfo.InvariantInfo);
            }
            internal TPen ()
            {
                m_strColor = "Black";
                m_fWidth = 0.1f;
            }
            internal TPen (string A_strColor,
                                                float A_dWidth)
            {
                m_strColor = A_strColor;
                m_fWidth = A_dWidth;
            }
        }
        /// <summary>
        /// Fill read from a Brush child that holds a LinearGradientBrush, SolidBrush or
        /// TextureBrush element, looked up in that order so the first one found wins.
        /// </summary>
        internal class TBrush
        {
            private enum EType
            {
                eSolid,
                eGradient,
                eTexture
            };
            string m_strColor;
            EType m_eType;

           

            internal TBrush (XmlNode A_parentNode)
            {
                XmlNode brush = A_parentNode.SelectSingleNode("Brush");

                XmlNode sel = null;

                sel = brush.SelectSingleNode ("LinearGradientBrush");
                if (sel != null)
                {
                    m_eType = EType.eGradient;
                }
                else
                {
                    sel = brush.SelectSingleNode ("SolidBrush");

                    if (sel != null)
                    {
                        m_eType = EType.eSolid;
                    }
                    else
                    {
                        sel = brush.SelectSingleNode ("TextureBrush");

                        if (sel != null)
                        {
                            m_eType = EType.eTexture;
                        }
                    }
                }

                // If none of the three elements exists, sel is still null and this line throws.
                // Every shape that gets a fill therefore needs a Brush element with one of them.
                m_strColor = sel.Attributes.GetNamedItem ("Color").Value;
            }
            /// <summary>
            /// Only the solid kind produces a coloured brush. Gradient and texture entries keep
            /// just their Color attribute and render as Transparent.
            /// </summary>
            internal System.Windows.Media.Brush GetBrush ()
            {
                switch (m_eType)
                {
                    case EType.eSolid:
                        return new System.Windows.Media.SolidColorBrush (TPen.GetCoorFromString (m_strColor));
                    case EType.eGradient:
                    case EType.eTexture:
                        break;

                }
                return System.Windows.Media.Brushes.Transparent;
            }

        }
        /// <summary>
        /// Font settings read from a Font child element. The style flags are stored as integers in
        /// the XML, and any non-zero value means true.
        /// </summary>
        internal class TFont
        {
            internal bool Bold
            {
                get;
                set;
            }
            internal bool Italic
            {
                get;
                set;
            }
            internal bool Strikeout
            {
                get;
                set;
            }
            internal bool Underline
            {
                get;
                set;
            }

            string FamilyName
            {
                get;
                set;
            }

            string m_strUnits;
            internal string Units
            {
                get
                {
                    return m_strUnits;
                }
                set
                {
                    m_strUnits = value;
                }
            }
            private float Size
            {
                get;
                set;
            }
            /// <summary>
            /// All of FamilyName, Size, GraphicsUnit, Bold, Italic, Strikeout and Underline must be
            /// present, or this throws. The flags go through int.Parse, so "1" is accepted but
            /// "true" throws.
            /// </summary>
            internal TFont (XmlNode A_parentNode)
            {
                XmlNode font = A_parentNode.SelectSingleNode("Font");

                FamilyName = font.Attributes.GetNamedItem ("FamilyName").Value;
                Size = float.Parse (font.Attributes.GetNamedItem ("Size").Value, NumberFormatInfo.InvariantInfo);

                Units = font.Attributes.GetNamedItem ("GraphicsUnit").Value;
                Bold = int.Parse (font.Attributes.GetNamedItem ("Bold").Value) != 0;
                Italic = int.Parse (font.Attributes.GetNamedItem ("Italic").Value) != 0;
                Strikeout = int.Parse (font.Attributes.GetNamedItem ("Strikeout").Value) != 0;
                Underline = int.Parse (font.Attributes.GetNamedItem ("Underline").Value) != 0;
            }


           /// <summary>
           /// Copies the family, size, italic and bold settings onto the TextBlock. Size becomes
           /// the WPF FontSize as is, in device-independent units.
           /// </summary>
           internal void SetProperties (TextBlock text)
            {

                text.FontFamily = new System.Windows.Media.FontFamily (FamilyName);
                text.FontSize = Size;
                text.FontStyle = Italic ? FontStyles.Italic : FontStyles.Normal;
                text.FontWeight = Bold ? FontWeights.Bold : FontWeights.Normal;
                text.FontStretch = FontStretches.Normal;

            }

        }


        /// <summary>
        /// The raw XML kept from construction; it is parsed only when AddElementToParent runs.
        /// </summary>
        private string strXml;

        internal ShapeContentGenerator (string A_xml)
        {
            strXml = A_xml;
        }

        
        /// <summary>
        /// With a SymbolDefinition root, the first SymbolVariant beneath it is drawn; otherwise the
        /// document element itself is treated as the variant. Any exception, from malformed XML to
        /// a missing attribute, is caught and dropped, so shapes added before the failure stay in
        /// the parent and the rest are skipped.
        /// </summary>
        internal void AddElementToParent (IAddChild A_parent, ref Point toMove)
        {
            try
            {
                XmlDocument doc = new XmlDocument ();
                doc.LoadXml (strXml);

                //ez a szimbólum file-ja
                XmlNode shapeDef = doc.SelectSingleNode ("SymbolDefinition");

                if (shapeDef != null)
                {
                    XmlNode variant = shapeDef.SelectSingleNode ("SymbolVariant");
                    LoadFormXml (variant, A_parent, ref toMove);
                }
                //meghívva variant alapján
                else
                {
                    //Ez meg sajat magat rajzolatot visza
                    LoadFormXml (doc.DocumentElement, A_parent, ref toMove);
                }


            }
            catch (Exception)
            {
            }

        }

       string m_strSolution;
       string m_strOrientation;
       System.Windows.Point m_insertionPoint;

       /// <summary>
       /// A rajzolat betöltése
       /// </summary>
       /// <param name="A_variant">Pixelatszámítás miatt variant node</param>
       /// <param name="A_parent">Kontrol rajzolat szűlő kontrolja, ebbe kind-ként belopjuk a generált objktekt.</param>
       private void LoadFormXml (  XmlNode  A_variant,
                                                                  IAddChild A_parent, ref Point toMove )
        {

            // The variant must carry Orientation, Solution, X and Y attributes. A missing one
            // throws before any shape is drawn, and the invariant culture keeps a dot as the
            // decimal separator.
            m_strOrientation = A_variant.Attributes.GetNamedItem ("Orientation").Value;
            m_strSolution = A_variant.Attributes.GetNamedItem ("Solution").Value;
            m_insertionPoint.X = double.Parse (A_variant.Attributes.GetNamedItem ("X").Value, NumberFormatInfo.InvariantInfo);
            m_insertionPoint.Y = double.Parse (A_variant.Attributes.GetNamedItem ("Y").Value, NumberFormatInfo.InvariantInfo);

            LoadGraphics (A_variant, A_parent, ref toMove);
        }

       /// <summary>
       /// Egyesével a Graphics legbelsö componensnek a parser legenerálása
       /// </summary>
       /// <param name="A_variant"></param>
       /// <param name="A_parent"></param>
       private void LoadGraphics (XmlNode A_variant, IAddChild A_parent, ref Point toMove)
       {
           //var/graphics/*
            XmlNodeList nodes = A_variant.SelectNodes ("Graphics/*");
  

            // Shapes are added in document order, so in the grid later elements draw over earlier
            // ones. Element names outside the switch fall to the default case and produce nothing.
            foreach (XmlNode node in nodes)
            {
                if (node is XmlElement)
                {

                    switch (node.Name)
                    {
                        case "Rectangle":
                            LoadRect (node, A_parent, ref toMove);

                            break;
                        case "Arc":
                            LoadArc (node, A_parent, ref toMove);
                            break;
                        case "Ellipse":
                            LoadElipse (node, A_parent, ref toMove);
                            break;
                        case "LineSegment":
                            LoadLineSegment (node, A_parent, ref toMove);
                            break;
                        case "Polygon":
                            LoadPolygon (node, A_parent, ref toMove);
                            break;

                        case "Text":
                            LoadText (node, A_parent, ref toMove);
                            break;
                        default:
                            break;
                    }

                }
                
            }

            //NA, erre nem jutottam eszembe koncentralombe, hogy a magic-okban és a text-kben van vegukbe mág state-eket definialni!!!!
            XmlNodeList subNodes = A_variant.SelectNodes ("Attributes/Attribute");

            // Attribute texts are added after all graphics, so they sit above the shapes.
            foreach (XmlNode node in subNodes)
            {
                if (node is XmlElement)
                {
                    LoadAttribute (node, A_parent, ref toMove);
                }
            }

        }

       /// <summary>
       /// Lowers toMove to the margin's left and top where those are smaller. It is used by
       /// elements placed through their margin, while lines, polygons and arcs compare their own
       /// coordinates instead.
       /// </summary>
       private void UpdateMinPos (Thickness margin, ref Point toMove)
       {
           if (margin.Left < toMove.X)
               toMove.X = margin.Left;

           if (margin.Top < toMove.Y)
               toMove.Y = margin.Top;

       }
       /// <summary>
       /// Builds a TextBlock for an Attribute element that shows its Name attribute at X,Y, with
       /// its colour from the Pen child and its font from the Font child. Unlike LoadText, it also
       /// maps the alignment values.
       /// </summary>
       private void LoadAttribute (XmlNode A_node, IAddChild A_parent, ref Point toMove)
       {
      

           TextBlock text = new TextBlock ();
            TPen pen = new TPen (A_node);
            text.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            text.VerticalAlignment = System.Windows.VerticalAlignment.Top;

            ShapeContentGenerator.TFont fnt =
                new ShapeContentGenerator.TFont (A_node);

           fnt.SetProperties (text);





            string strIn = A_node.Attributes.GetNamedItem ("AlignmentX").Value;
            string strInY = A_node.Attributes.GetNamedItem ("AlignmentY").Value;
            // AlignmentX maps Near, Far and Center to left, right and centred text; any other
            // value keeps the default.
            switch (strIn)
            {
                case "Near":
                    text.TextAlignment = System.Windows.TextAlignment.Left;
                    break;
                case "Far":
                    text.TextAlignment = System.Windows.TextAlignment.Right;
                    break;
                case "Center":
                    text.TextAlignment = System.Windows.TextAlignment.Center;
                    break;
                default:
                    break;
            }
            // AlignmentY is expressed as one font size of padding: below the text for Near and
            // above it for Far, with none for any other value. Example: at size 10, Far pushes the
            // text 10 units down.
            switch (strInY)
            {
                case "Near":
                    text.Padding = new Thickness (0, 0, 0, text.FontSize);
                    break;
                case "Far":
                    text.Padding = new Thickness (0, text.FontSize, 0, 0);
                    break;
                default:
                    break;
            }

            text.Foreground = new System.Windows.Media.SolidColorBrush (pen.GetColor ());

            text.Margin = new Thickness (double.Parse (A_node.Attributes.GetNamedItem ("X").Value, NumberFormatInfo.InvariantInfo),
                                                          double.Parse (A_node.Attributes.GetNamedItem ("Y").Value, NumberFormatInfo.InvariantInfo),
                                                          0, 0);


            text.Text = A_node.Attributes.GetNamedItem ("Name").Value;
            // Here toMove is updated before the child is added, unlike in the shape loaders. The
            // order has no effect, because the shift is applied only after every element is
            // loaded.
            UpdateMinPos (text.Margin, ref toMove);
            A_parent.AddChild (text);
        }

       /// <summary>
       /// A rajzolat šzöveg elem lmarserolásához.
       /// </summary>
       /// <param name="A_node"></param>
       /// <param name="A_parent"></param>
       private void LoadText (XmlNode A_node, IAddChild A_parent, ref Point toMove)
        {
            // Requires AlignmentX, AlignmentY, X, Y and Value attributes plus Pen and Font
            // children. Any missing one throws and ends the whole drawing, because the error is
            // caught in AddElementToParent.
            string strIn = A_node.Attributes.GetNamedItem ("AlignmentX").Value;
            string strInY = A_node.Attributes.GetNamedItem ("AlignmentY").Value;
            TPen pen = new TPen (A_node);


            TextBlock text = new TextBlock ();
            text.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            text.VerticalAlignment = System.Windows.VerticalAlignment.Top;

            ShapeContentGenerator.TFont fnt =
                new ShapeContentGenerator.TFont (A_node);


            fnt.SetProperties (text);
            text.Foreground = new System.Windows.Media.SolidColorBrush (pen.GetColor ());

            text.Margin = new Thickness (double.Parse (A_node.Attributes.GetNamedItem ("X").Value, NumberFormatInfo.InvariantInfo),
                                                          double.Parse (A_node.Attributes.GetNamedItem ("Y").Value, NumberFormatInfo.InvariantInfo),
                                                          0, 0);


            text.Text = A_node.Attributes.GetNamedItem ("Value").Value;
            UpdateMinPos (text.Margin, ref toMove);
            A_parent.AddChild (text);
        }

       /// <summary>
       /// A rajzolat soksögű elem parszerolása
       /// </summary>
       /// <param name="A_node"></param>
       /// <param name="A_parent"></param>
       private void LoadPolygon (XmlNode A_node, IAddChild A_parent, ref Point toMove)
        {
            // The polygon gets no margin and keeps its points as given. Each point updates toMove
            // directly, so the final margin shift moves the whole polygon.
            Polygon newE = new Polygon ();
            XmlNodeList points = A_node.SelectNodes ("Point");

            System.Windows.Media.PointCollection pointcol = new System.Windows.Media.PointCollection ();

            // Points come from the Point children in document order, and each one needs X and Y
            // attributes.
            foreach (XmlNode node in points)
            {
                if (node is XmlElement)
                {
                    Point newP = new Point ();
                    newP.X = double.Parse (node.Attributes.GetNamedItem ("X").Value, NumberFormatInfo.InvariantInfo);
                    newP.Y = double.Parse (node.Attributes.GetNamedItem ("Y").Value, NumberFormatInfo.InvariantInfo);
                    if (newP.X < toMove.X)
                        toMove.X = newP.X;
                    if (newP.Y < toMove.Y)
                        toMove.Y = newP.Y;

                    pointcol.Add (newP);
                }
            }
            newE.Points = pointcol;
            TPen pen = new TPen (A_node);

            newE.Stroke = new System.Windows.Media.SolidColorBrush (pen.GetColor ());
            newE.StrokeThickness = pen.Width;


            // The Brush child is required here; without it the TBrush constructor throws.
            newE.Fill = new TBrush (A_node).GetBrush ();

            A_parent.AddChild (newE);
        }

       /// <summary>
       /// A rajzolat linesegment elem parszerolása
       /// </summary>
       /// <param name="A_node"></param>
       /// <param name="A_parent"></param>
       private void LoadLineSegment (XmlNode A_node, IAddChild A_parent, ref Point toMove)
        {
            Line line = new Line ();
            line.X1 = double.Parse (A_node.Attributes.GetNamedItem ("X1").Value, NumberFormatInfo.InvariantInfo);
            line.Y1 = double.Parse (A_node.Attributes.GetNamedItem ("Y1").Value, NumberFormatInfo.InvariantInfo);
            line.X2 = double.Parse (A_node.Attributes.GetNamedItem ("X2").Value, NumberFormatInfo.InvariantInfo);
            line.Y2 = double.Parse (A_node.Attributes.GetNamedItem ("Y2").Value, NumberFormatInfo.InvariantInfo);
            TPen pen = new TPen (A_node);
            line.Stroke = new System.Windows.Media.SolidColorBrush (pen.GetColor ());
            // Lines always use a 0.3 stroke, not the pen's width.
            line.StrokeThickness = 0.3;

            // Both endpoints update toMove. The line is positioned only by its coordinates, so the
            // later margin shift is what moves it.
            A_parent.AddChild (line);

            if (line.X1 < toMove.X)
                toMove.X = line.X1;
            if (line.Y1 < toMove.Y)
                toMove.Y = line.Y1;
            if (line.X2 < toMove.X)
                toMove.X = line.X2;
            if (line.Y2 < toMove.Y)
                toMove.Y = line.Y2;

        }
        /// <summary>
        /// Places an ellipse with X,Y as the top-left margin of its bounding box and Width and
        /// Height as its size. Only that top-left corner updates toMove.
        /// </summary>
        private void LoadElipse (XmlNode A_node, IAddChild A_parent, ref Point toMove)
        {

            Ellipse elipse = new Ellipse ();

            elipse.HorizontalAlignment = HorizontalAlignment.Left;
            elipse.VerticalAlignment = VerticalAlignment.Top;

            elipse.Margin = new Thickness (double.Parse (A_node.Attributes.GetNamedItem ("X").Value, NumberFormatInfo.InvariantInfo),
                  double.Parse (A_node.Attributes.GetNamedItem ("Y").Value, NumberFormatInfo.InvariantInfo),
                   0, 0);

            //Ez a szélesség itt mondja meg
            elipse.Width = double.Parse (A_node.Attributes.GetNamedItem ("Width").Value, NumberFormatInfo.InvariantInfo);
            elipse.Height = double.Parse (A_node.Attributes.GetNamedItem ("Height").Value, NumberFormatInfo.InvariantInfo);

            TPen pen = new TPen (A_node);
            elipse.Stroke = new System.Windows.Media.SolidColorBrush (pen.GetColor ());
            elipse.StrokeThickness = pen.Width;

            elipse.Fill = new TBrush (A_node).GetBrush ();


             A_parent.AddChild (elipse);

             UpdateMinPos (elipse.Margin, ref toMove);

        }


        /// <param name="A_node"></param>
        /// <param name="A_parent"></param>
        private void LoadRect (XmlNode A_node, IAddChild A_parent, ref Point toMove)
        {

            // Uses the same placement as the ellipse: X,Y as the top-left margin, Width and Height
            // as the size, with the pen for the stroke and the brush for the fill.
            Rectangle rect = new Rectangle ();

            rect.HorizontalAlignment = HorizontalAlignment.Left;
            rect.VerticalAlignment = VerticalAlignment.Top;

            rect.Margin = new Thickness (double.Parse (A_node.Attributes.GetNamedItem ("X").Value, NumberFormatInfo.InvariantInfo),
                  double.Parse (A_node.Attributes.GetNamedItem ("Y").Value, NumberFormatInfo.InvariantInfo),
                   0, 0);

            //Ez a szélesség itt mondja meg
            rect.Width = double.Parse (A_node.Attributes.GetNamedItem ("Width").Value, NumberFormatInfo.InvariantInfo);
            rect.Height = double.Parse (A_node.Attributes.GetNamedItem ("Height").Value, NumberFormatInfo.InvariantInfo);

            TPen pen = new TPen (A_node);
            rect.Stroke = new System.Windows.Media.SolidColorBrush (pen.GetColor ());
            rect.StrokeThickness = pen.Width;

            rect.Fill = new TBrush (A_node).GetBrush ();
            A_parent.AddChild (rect);

            UpdateMinPos (rect.Margin, ref toMove);
        }





        /// <summary>
        /// Draws an arc of the ellipse whose bounding box is X, Y, Width, Height. The centre is the
        /// box centre, the radii are half the width and height, and the angles arrive in degrees.
        /// Example: X=0, Y=0, Width=10, Height=10, StartAngle=0, SweepAngle=90 gives centre (5,5),
        /// start (10,5) and end (5,10), drawn clockwise as a small arc.
        /// </summary>
        private void LoadArc (XmlNode A_node, IAddChild A_parent, ref Point toMove)
        {
            System.Windows.Shapes.Path myPath = new System.Windows.Shapes.Path ();
            TPen pen = new TPen (A_node);
            myPath.Stroke = new System.Windows.Media.SolidColorBrush (pen.GetColor());
            myPath.StrokeThickness = pen.Width;

            ArcSegment myArcSegment = new ArcSegment ();
            System.Collections.Generic.List<System.Windows.Media.PathSegment> segments = new System.Collections.Generic.List<System.Windows.Media.PathSegment> ();
            double  startAngle, sweepAngle;
             double width, height;
             startAngle = double.Parse(A_node.Attributes.GetNamedItem("StartAngle").Value, NumberFormatInfo.InvariantInfo) * coefRad;
             sweepAngle = double.Parse(A_node.Attributes.GetNamedItem("SweepAngle").Value, NumberFormatInfo.InvariantInfo) * coefRad;
             width = double.Parse(A_node.Attributes.GetNamedItem("Width").Value, NumberFormatInfo.InvariantInfo) / 2;
             height = double.Parse(A_node.Attributes.GetNamedItem("Height").Value, NumberFormatInfo.InvariantInfo) / 2;
            Point origin = new Point();


            origin.X = double.Parse (A_node.Attributes.GetNamedItem ("X").Value, NumberFormatInfo.InvariantInfo) + width;
            origin.Y = double.Parse (A_node.Attributes.GetNamedItem ("Y").Value, NumberFormatInfo.InvariantInfo) + height;

      
  
             //kiszámoltuk a kezdő és végponjáit

            System.Windows.Point startPoint = new System.Windows.Point(origin.X + width * Math.Cos (startAngle), 
                origin.Y + height * Math.Sin (startAngle));
            System.Windows.Point endPoint = new System.Windows.Point (origin.X + width * Math.Cos (startAngle + sweepAngle), 
                origin.Y + height * Math.Sin (startAngle + sweepAngle));

            myArcSegment.Point = endPoint;
            // Two endpoints on an ellipse fit two arcs, so sweeps of 180 degrees or more set the
            // large-arc flag. Positive sweeps run clockwise in screen coordinates, where y grows
            // downward, and others run counterclockwise.
            myArcSegment.IsLargeArc = sweepAngle >= Math.PI;
            myArcSegment.SweepDirection = sweepAngle > 0 ? System.Windows.Media.SweepDirection.Clockwise : System.Windows.Media.SweepDirection.Counterclockwise;
            myArcSegment.Size = new System.Windows.Size (width, height);


            segments.Add (myArcSegment);

            // The figure starts at the start point and is left open, so no chord is drawn back to
            // it.
            PathFigure myPathFigure = new PathFigure (startPoint, segments, false);
            PathGeometry myPathGeometry = new PathGeometry ();
            myPathGeometry.Figures.Add (myPathFigure);
            myPath.Data = myPathGeometry;


          
            //Ez csak arcoknál kell mert azok jobbra-balra szét tertjednek
            if (origin.X - width < toMove.X)
                toMove.X = (origin.X - width);
            if (origin.Y - height < toMove.Y)
                toMove.Y = (origin.Y - height);

            A_parent.AddChild (myPath);



        }
        /// <summary>
        /// Degrees-to-radians factor: 90 times coefRad gives π/2.
        /// </summary>
        private const double coefRad = Math.PI / 180.0;
    }



}
