/*
 * Extends the Eyeshot layer and layer collection with extra layer settings and a versioned binary
 * format. The extra settings are selectable, printable and a transparency that is kept in the
 * color's alpha. SeeLayer.Write emits a fixed field sequence that SeeLayer.Read consumes in the
 * same order, using the data version to decide which fields exist; Clone round-trips a layer
 * through that format in memory. SeeLayerList writes its active index, its layer-properties flag
 * and each layer. Its Read rebuilds the list, merging a stored "Default" layer into the existing
 * one. When Read is told not to apply line types, it parks each layer's line type name in a
 * dictionary, and ReadLineTypes must be called afterwards to restore them.
 */
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using PelvaVel;

namespace SolneVik
{
    public class SeeLayer : Layer
    {
        /// <summary>
        /// Alpha value from 0 to 255; 255 is opaque and is also what the Color setter uses until
        /// Transparency is set.
        /// </summary>
        private int _Transparency = 255;
        private bool _Printable = true;
        private bool _Selectable = true;

        /// <summary>
        /// The transparency is copied into the field without going through the setter, so the color
        /// the base constructor copied is not rewritten.
        /// </summary>
        public SeeLayer(SeeLayer another) : base(another)
        {
            this.Printable = another.Printable;
            this.Selectable = another.Selectable;
            this._Transparency = another.Transparency;
        }

        public SeeLayer(string name)
           : base(name)
        {
        }

        public SeeLayer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public SeeLayer(string name, Color color)
            : base(name, color)
        {
        }

        public SeeLayer(string name, Color color, bool visible)
            : base(name, color, visible)
        {
        }

        public SeeLayer(string name, Color color, string lineTypeName)
            : base(name, color, lineTypeName)
        {
        }

        /// <summary>
        /// The base constructor has no material argument, so the material name is assigned
        /// afterwards.
        /// </summary>
        public SeeLayer(string name, Color color, string materialName, string lineTypeName)
            : base(name, color, lineTypeName)
        {
            this.MaterialName = materialName;
        }


        public SeeLayer(string name, Color color, string lineTypeName, float lineWeight, bool visible, bool locked = false)
            : base(name, color, lineTypeName, lineWeight, visible, locked)
        {
        }

        /// <summary>
        /// Locked is always false here; Transparency is set last, so its setter rewrites the alpha
        /// of the color passed in.
        /// </summary>
        public SeeLayer(string name, Color color, string lineTypeName, float lineWeight, bool visible, bool selectable, bool printable, int transparency)
            : base(name, color, lineTypeName, lineWeight, visible, false)
        {
            this.Selectable = selectable;
            this.Printable = printable;
            this.Transparency = transparency;
        }

        public bool Selectable
        {
            get { return _Selectable; }
            set { _Selectable = value; }
        }

        public bool Printable
        {
            get { return _Printable; }
            set { _Printable = value; }
        }

        public new Color Color
        {
            get { return base.Color; }
            // The incoming color is passed with the current Transparency through
            // SeeCoreUtility.GetActiveColor before it reaches the base layer.
            set { base.Color = SeeCoreUtility.GetActiveColor(value, Transparency); }
        }

        public int Transparency
        {
            get { return _Transparency; }
            set
            {
                _Transparency = value;
                // Keeps the RGB of the current color and replaces only its alpha. For example, red
                // (255,0,0) with Transparency 128 becomes ARGB (128,255,0,0).
                base.Color = Color.FromArgb(_Transparency, Color.R, Color.G, Color.B);
            }
        }

        public int TransparencyAsPercent
        {
            get { return SeeCoreUtility.TransparencyToPercent(_Transparency); }
            // Converts between this percentage and the 0–255 alpha through SeeCoreUtility in both
            // directions.
            set { Transparency = SeeCoreUtility.PercentToTransparency(value); }
        }

        [TypeConverter(typeof(SeeLineWeightConverter))]
        public new float LineWeight
        {
            get { return base.LineWeight; }
            set { base.LineWeight = value; }
        }

        public new string LineTypeName
        {
            get { return base.LineTypeName; }
            set { base.LineTypeName = value; }
        }

        /// <summary>
        /// Field order here is the layout SeeLayer.Read expects: name, ARGB color, line type,
        /// weight, material, visible, selectable, printable, transparency, locked, exportable.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            if (writer == null)
                return;

            // BinaryWriter.Write(string) rejects null, so null strings are replaced: a missing
            // name becomes "Undefined", and a missing line type or material becomes an empty
            // string.
            if (this.Name == null)
                writer.Write("Undefined");
            else
                writer.Write(this.Name);

            // ToArgb includes the alpha, so the transparency is stored both here and in its own
            // field below.
            writer.Write(this.Color.ToArgb());

            if (this.LineTypeName == null)
                writer.Write("");
            else
                writer.Write(this.LineTypeName);

            writer.Write(this.LineWeight);

            if (this.MaterialName == null)
                writer.Write("");
            else
                writer.Write(this.MaterialName);

            writer.Write(this.Visible);

            writer.Write(this.Selectable);

            writer.Write(this.Printable);

            writer.Write(this.Transparency);

            writer.Write(Locked);

            writer.Write(Exportable);
        }

        public static SeeLayer Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            string layerName = reader.ReadString();

            SeeLayer l = new SeeLayer(layerName);
            // At this point Transparency is still 255; the stored transparency is applied later
            // and overrides the alpha.
            l.Color = Color.FromArgb(reader.ReadInt32());

            // Before version 19 the line type used an older encoding. Only its name is kept, and
            // the weight still comes from the field read below.
            if (dataVersion < 19)
            {
                float lw = 1f;
                string ln = "";
                SeeEntityWriter.ReadOldLineType(reader, out lw, out ln);

                l.LineTypeName = ln;
            }
            else
                l.LineTypeName = reader.ReadString();

            // A null or empty line type falls back to the solid style's name.
            if (string.IsNullOrEmpty(l.LineTypeName))
                l.LineTypeName = SeeLineTypeList.GetLineStyleName(SeeLineStyle.Solid);

            l.LineWeight = reader.ReadSingle();
            l.MaterialName = reader.ReadString();

            l.Visible = reader.ReadBoolean();
            l.Selectable = reader.ReadBoolean();
            l.Printable = reader.ReadBoolean();
            // This is read after Color, so the stored transparency, not the ARGB alpha, decides
            // the final alpha.
            l.Transparency = reader.ReadInt32();

            // Locked and Exportable exist only in streams after version 40; older layers keep the
            // constructor defaults.
            if (dataVersion > 40)
            {
                l.Locked = reader.ReadBoolean();
                l.Exportable = reader.ReadBoolean();
            }

            return l;
        }

        /// <summary>
        /// Compares Printable, Selectable and the base Layer equality. other is dereferenced
        /// directly, so a null argument throws.
        /// </summary>
        public virtual bool Equals(SeeLayer other)
        {
            return other.Printable == this.Printable &&
                   other.Selectable == this.Selectable &&
                   base.Equals(other);
        }

        /// <summary>
        /// Copies by writing this layer to a memory stream and reading it back with version 51.
        /// Because 51 is above 40, Locked and Exportable survive, and a null name comes back as
        /// "Undefined".
        /// </summary>
        public override object Clone()
        {
            SeeLayer _layer = null;
            using (MemoryStream str = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(str))
                {
                    this.Write(writer);
                    writer.Flush();
                    str.Seek(0, SeekOrigin.Begin);
                    using (BinaryReader reader = new BinaryReader(str))
                    {
                        _layer = SeeLayer.Read(reader, 51);
                        reader.Close();
                    }
                    writer.Close();
                }
                str.Close();
            }

            return _layer;
        }
    }

    public class SeeLayerList : LayerKeyedCollection
    {
        /// <summary>
        /// Index into the list, not a name; it is not checked when set.
        /// </summary>
        private int _ActiveLayer;
        private bool _UseLayerProperties;

        public const string DefaultLayerName = "Default";

        /// <summary>
        /// Filled by Read only when line types are deferred. It is keyed by layer instance and
        /// consumed by ReadLineTypes.
        /// </summary>
        private Dictionary<SeeLayer, string> layerLineTypeName;

        public SeeLayerList()
            : base(new SeeLayer("Default"))
        {
        }

        public bool UseLayerProperties
        {
            get { return _UseLayerProperties; }
            set
            {
                if (value == _UseLayerProperties)
                    return;

                _UseLayerProperties = value;
            }
        }

        public int ActiveLayer
        {
            get { return _ActiveLayer; }
            set { _ActiveLayer = value; }
        }

        public string ActiveLayerName
        {
            get
            {
                string res = DefaultLayerName;
                // Any index outside the list, such as -1 or Count, yields "Default".
                if (_ActiveLayer >= 0 && _ActiveLayer < this.Count)
                {
                    res = this[_ActiveLayer].Name;
                }

                return res;
            }
        }

        public new SeeLayer this[int index]
        {
            // The cast assumes stored items are SeeLayer instances; the Add overloads here keep
            // that by wrapping or checking their arguments.
            get { return (SeeLayer)base[index]; }
        }

        public new SeeLayer this[string name]
        {
            get { return (SeeLayer)base[name]; }
        }

        /// <summary>
        /// Marked obsolete as an error, so any call fails to compile; callers must use Clear() or
        /// Clear(bool).
        /// </summary>
        [Obsolete("Not support by See Libary", true)]
        public new void Clear(devDept.Eyeshot.Layer defaultLayer = null)
        {
        }

        public void Clear()
        {
            // Supplies a SeeLayer as the default so the list keeps holding SeeLayer items after
            // clearing.
            SeeLayer defLayer = new SeeLayer(SeeLayerList.DefaultLayerName);
            base.Clear(defaultLayer: defLayer);
        }

        public new void Clear(bool addDefaultLayer)
        {
            // Routing true through Clear() makes the added default a SeeLayer; false is passed on
            // to the base collection.
            if (addDefaultLayer)
            {
                Clear();
                return;
            }

            base.Clear(addDefaultLayer);
        }

        /// <summary>
        /// Returns the base result, so it can return true with a null value if the found layer is
        /// not a SeeLayer.
        /// </summary>
        public new bool TryGetValue(string key, out SeeLayer value)
        {
            value = null;
            Layer t = null;

            bool res = base.TryGetValue(key, out t);

            if (res)
            {
                value = t as SeeLayer;
            }

            return res;
        }

        public void Write(BinaryWriter writer)
        {
            if (writer == null)
                return;

            // Layout is active index, flag, count, then each layer's own record; Read consumes it
            // in this order.
            writer.Write(this.ActiveLayer);
            writer.Write(this.UseLayerProperties);

            writer.Write(this.Count);
            foreach (Layer layer in this.Items)
            {
                ((SeeLayer)layer).Write(writer);
            }
        }

        /// <summary>
        /// With readLineType false, line type names are held back and applied later by
        /// ReadLineTypes.
        /// </summary>
        public void Read(BinaryReader reader, int dataVersion, bool readLineType = true)
        {
            if (reader == null)
                return;

            if (!readLineType)
                layerLineTypeName = new Dictionary<SeeLayer, string>();

            // This is the parameterless Clear, which leaves a fresh SeeLayer default so a stored
            // "Default" layer can be merged into it.
            this.Clear();
            this.ActiveLayer = reader.ReadInt32();
            // Sets the backing field directly; the setter would only add a no-change check.
            this._UseLayerProperties = reader.ReadBoolean();

            int count = reader.ReadInt32();
            string ln = "";

            for (int i = 0; i < count; i++)
            {
                SeeLayer l = SeeLayer.Read(reader, dataVersion);
                // The name is removed from the layer and remembered under the layer instance.
                // Blank names are not deferred.
                if (!readLineType && !string.IsNullOrWhiteSpace(l.LineTypeName))
                {
                    layerLineTypeName[l] = l.LineTypeName;
                    l.LineTypeName = null;
                }

                // Merging keeps a single "Default" entry: the stored values are copied onto the
                // existing layer rather than adding a duplicate.
                if (l.Name == DefaultLayerName)
                {
                    if (TryGetValue(l.Name, out var defLayer))
                    {
                        defLayer.Name = l.Name;
                        defLayer.Color = l.Color;
                        defLayer.LineTypeName = l.LineTypeName;
                        defLayer.LineWeight = l.LineWeight;
                        defLayer.MaterialName = l.MaterialName;
                        defLayer.Printable = l.Printable;
                        defLayer.Selectable = l.Selectable;
                        // Transparency is copied after Color, so its alpha wins over the one set
                        // by the Color setter.
                        defLayer.Transparency = l.Transparency;
                        defLayer.Visible = l.Visible;
                        defLayer.Locked = l.Locked;
                        defLayer.Exportable = l.Exportable;

                        // l is discarded after the merge, so its deferred line type is re-keyed to
                        // the layer that stays in the list.
                        if (!readLineType && layerLineTypeName.TryGetValue(l, out ln))
                        {
                            layerLineTypeName[defLayer] = ln;
                        }

                        continue;
                    }
                    else
                        this.Add(l);
                    continue;
                }

                this.Add(l);
            }
        }

        /// <summary>
        /// Assigns each deferred name back to the same layer instance it was taken from. It does
        /// nothing when nothing was deferred, and the dictionary is not emptied.
        /// </summary>
        public void ReadLineTypes()
        {
            if (layerLineTypeName == null || layerLineTypeName.Count == 0)
                return;

            string ln = "";

            foreach (var l in this.Items)
            {
                if (layerLineTypeName.TryGetValue((SeeLayer)l, out ln))
                {
                    ((SeeLayer)l).LineTypeName = ln;
                }
            }
        }

        /// <summary>
        /// Adds a new SeeLayer built from the argument, not the argument itself. Material and other
        /// extra properties are not carried over, and the copy is unlocked. A SeeLayer passed as a
        /// Layer also lands here.
        /// </summary>
        public override int Add(Layer layer)
        {
            return base.Add(new SeeLayer(layer.Name, layer.Color, layer.LineTypeName, layer.LineWeight, layer.Visible, false));
        }

        public override int Add(string layerName)
        {
            return base.Add(new SeeLayer(layerName));
        }

        public override int Add(string layerName, Color color)
        {
            return base.Add(new SeeLayer(layerName, color));
        }

        public override int Add(string layerName, Color color, bool visible)
        {
            return base.Add(new SeeLayer(layerName, color, visible));
        }

        public override int Add(string layerName, Color color, string lineTypeName)
        {
            return base.Add(new SeeLayer(layerName, color, lineTypeName));
        }

        public override int Add(string layerName, Color color, string materialName, string lineTypeName)
        {
            return base.Add(new SeeLayer(layerName, color, materialName, lineTypeName));
        }

        public override void AddRange(IList<Layer> layerList)
        {
            // Layers before the first non-SeeLayer are already added when the exception is thrown.
            foreach (Layer layer in layerList)
            {
                if (!(layer is SeeLayer))
                    throw new Exception("ExpNotSeeLayer");

                base.Add(layer);
            }
        }

        /// <summary>
        /// Adds the instance itself, unlike Add(Layer); Read relies on this so its deferred
        /// dictionary keys match the stored layers.
        /// </summary>
        public int Add(SeeLayer layer)
        {
            return base.Add(layer);
        }

        public void AddRange(IList<SeeLayer> layerList)
        {
            foreach (SeeLayer layer in layerList)
                base.Add(layer);
        }

        public int Add(string name, Color color, string lineTypeName, float lineWeight, bool visible, bool selectable, bool printable, int transparency)
        {
            return base.Add(new SeeLayer(name, color, lineTypeName, lineWeight, visible, selectable, printable, transparency));
        }
    }
}
