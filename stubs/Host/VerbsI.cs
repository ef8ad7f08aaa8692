// Host verbs of parts 028 (SeeXControl) and 025 (SeeSymbolSelector). The host embeds the viewer
// control in its own window and hands it its symbol libraries, project databases and templates;
// here the control sits in a plain form, is loaded as the host asks, and its answer is printed.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using devDept.Eyeshot.Entities;
using SeeXControl;

namespace HostStandIn
{
    public static partial class Verbs
    {
        /// <summary>
        /// xctrl symbol &lt;library.ses|.ses3d&gt; &lt;folder&gt; &lt;name&gt; | page &lt;project.sep&gt; &lt;counter&gt; |
        /// page &lt;project.sep&gt; &lt;drawingType&gt; &lt;folder&gt; &lt;page&gt; &lt;index&gt; | template &lt;file.tdw&gt;
        /// [--show]: loads into SeeXCtrl, prints what the paper holds and GetActiveSymbolInfo; --show
        /// shows the control until its window is closed.
        /// </summary>
        public static int xctrl(string[] a)
        {
            bool show = a.Contains("--show");
            a = a.Where(s => s != "--show").ToArray();
            string kind = a.Length > 0 ? a[0] : "";
            using (var form = new Form { Text = "SeeXCtrl", Size = new Size(640, 480) })
            {
                var ctrl = new SeeXCtrl { Dock = DockStyle.Fill };
                form.Controls.Add(ctrl);
                form.Show();
                bool loaded;
                if (kind == "symbol" && a.Length == 4)
                    loaded = ctrl.ShowSymbol(a[1], a[2], a[3]);
                else if (kind == "page" && a.Length == 3)
                    loaded = ctrl.ShowPage(a[1], int.Parse(a[2]));
                else if (kind == "page" && a.Length == 6)
                    loaded = ctrl.ShowPage(a[1], int.Parse(a[2]), a[3], int.Parse(a[4]), a[5]);
                else if (kind == "template" && a.Length == 2)
                    loaded = ctrl.ShowPageTemplate(a[1]);
                else
                {
                    Console.Error.WriteLine("usage: xctrl symbol <library> <folder> <name> | page <project.sep> <counter> | page <project.sep> <drawingType> <folder> <page> <index> | template <file.tdw> [--show]");
                    return 2;
                }
                Console.WriteLine("loaded: " + loaded);
                foreach (Entity entity in ctrl.DrawingObject.Entities)
                    PrintEntity(ctrl, entity, "  ");
                long id;
                int connections;
                if (ctrl.GetActiveSymbolInfo(out id, out connections))
                    Console.WriteLine("symbol id: " + id + ", connections: " + connections);
                if (show)
                {
                    form.Hide();
                    form.ShowDialog();
                }
                return loaded ? 0 : 1;
            }
        }

        private static void PrintEntity(SeeXCtrl ctrl, Entity entity, string indent)
        {
            string text = entity is Text ? " \"" + ((Text)entity).TextString + "\"" : "";
            Console.WriteLine(indent + entity.GetType().Name + text + (entity.BoxMin == null ? "" : " " + entity.BoxMin + " - " + entity.BoxMax)
                + (entity.ColorMethod == colorMethodType.byEntity ? " colour " + entity.Color.Name : ""));
            BlockReference reference = entity as BlockReference;
            devDept.Eyeshot.Block block;
            if (reference != null && ctrl.DrawingObject.Blocks.TryGetValue(reference.BlockName, out block))
                foreach (Entity child in block.Entities)
                    PrintEntity(ctrl, child, indent + "  ");
        }

        /// <summary>
        /// compare-symbols &lt;lib1.ses&gt; &lt;folder1&gt; &lt;name1&gt; &lt;lib2.ses&gt; &lt;folder2&gt; &lt;name2&gt; [--auto], or
        /// compare-symbols --templates &lt;t1.tdw&gt; &lt;t2.tdw&gt; [--auto]: the symbol (or page template) compare
        /// dialog, shown modally; --auto closes it once it has loaded. Prints the entities of both sides.
        /// </summary>
        public static int compare_symbols(string[] a)
        {
            bool auto = a.Contains("--auto");
            bool templates = a.Contains("--templates");
            a = a.Where(s => s != "--auto" && s != "--templates").ToArray();
            var dialog = new SeeSymbolSelector.SeeCompareSymbolsDialog();
            if (templates && a.Length == 2)
            {
                dialog.TemplateViewMode = true;
                dialog.SymbolDbPath1 = a[0];
                dialog.SymbolDbPath2 = a[1];
            }
            else if (!templates && a.Length == 6)
            {
                dialog.SymbolDbPath1 = a[0]; dialog.SymbolFolder1 = a[1]; dialog.SymbolName1 = a[2];
                dialog.SymbolDbPath2 = a[3]; dialog.SymbolFolder2 = a[4]; dialog.SymbolName2 = a[5];
            }
            else
            {
                Console.Error.WriteLine("usage: compare-symbols <lib1> <folder1> <name1> <lib2> <folder2> <name2> [--auto] | --templates <t1.tdw> <t2.tdw> [--auto]");
                return 2;
            }
            using (dialog)
            {
                if (auto)
                    dialog.Shown += (s, e) => dialog.BeginInvoke(new Action(() => { PrintSides(dialog); dialog.Close(); }));
                else
                    dialog.FormClosing += (s, e) => PrintSides(dialog);
                dialog.ShowDialog();
            }
            return 0;
        }

        /// <summary>
        /// compare-pages &lt;project1.sep&gt; &lt;pageCounter1&gt; &lt;project2.sep&gt; &lt;pageCounter2&gt; [remark] [--auto]: the
        /// page compare dialog, shown modally (--auto closes it once loaded), with one remark when given; on
        /// close prints the remarks list and the sizes of the two page images the dialog hands back.
        /// </summary>
        public static int compare_pages(string[] a)
        {
            bool auto = a.Contains("--auto");
            a = a.Where(s => s != "--auto").ToArray();
            if (a.Length < 4)
            {
                Console.Error.WriteLine("usage: compare-pages <project1.sep> <pageCounter1> <project2.sep> <pageCounter2> [remark] [--auto]");
                return 2;
            }
            var remarks = new System.Collections.Generic.List<SeeSymbolSelector.SeeRemarkInfo>();
            if (a.Length > 4)
                remarks.Add(new SeeSymbolSelector.SeeRemarkInfo { Text = a[4] });
            using (var dialog = new SeeSymbolSelector.SeeComparePagesDialog
            {
                ProjectDbPath1 = a[0], ProjectPageId1 = int.Parse(a[1]), ProjectDbPath2 = a[2], ProjectPageId2 = int.Parse(a[3]), RemarksList = remarks
            })
            {
                if (auto)
                    dialog.Shown += (s, e) => dialog.BeginInvoke(new Action(() => { PrintSides(dialog); dialog.Close(); }));
                dialog.ShowDialog();
                foreach (var r in dialog.RemarksList)
                    Console.WriteLine("remark \"" + r.Text + "\" page " + r.RegionIndex + " region " + r.RegionX + ", " + r.RegionY + ", " + r.RegionWidth + " x " + r.RegionHeight);
                Console.WriteLine("first page image: " + (dialog.FirstPageImage == null ? "none" : dialog.FirstPageImage.Width + " x " + dialog.FirstPageImage.Height));
                Console.WriteLine("second page image: " + (dialog.SecondPageImage == null ? "none" : dialog.SecondPageImage.Width + " x " + dialog.SecondPageImage.Height));
            }
            return 0;
        }

        /// <summary>
        /// symbol-preview &lt;symbolPath&gt; &lt;Library\Folder\Name&gt; [connection index] [connection texts...] [--show]:
        /// SeeSymbolPreview shows the 2D symbol of the library &lt;symbolPath&gt;/&lt;Library&gt;.ses, marks the chosen
        /// connection and names the connections; prints what the paper holds.
        /// </summary>
        public static int symbol_preview(string[] a)
        {
            bool show = a.Contains("--show");
            a = a.Where(s => s != "--show").ToArray();
            if (a.Length < 2)
            {
                Console.Error.WriteLine("usage: symbol-preview <symbolPath> <Library\\Folder\\Name> [connection index] [connection texts...] [--show]");
                return 2;
            }
            using (var form = new Form { Text = "Symbol preview", Size = new Size(640, 480) })
            {
                var preview = new SeeSymbolSelector.SeeSymbolPreview { Dock = DockStyle.Fill, SymbolPath = a[0], SymbolFullName = a[1] };
                form.Controls.Add(preview);
                form.Show();
                preview.ShowSymbol();
                if (a.Length > 2)
                    preview.SelectSymbolConnection(int.Parse(a[2]));
                if (a.Length > 3)
                    preview.UpdateSymbolConnections(a.Skip(3).ToList());
                SeeXCtrl ctrl = preview.Controls.OfType<SeeXCtrl>().Single();
                foreach (Entity entity in ctrl.DrawingObject.Entities)
                    PrintEntity(ctrl, entity, "  ");
                if (show)
                {
                    form.Hide();
                    form.ShowDialog();
                }
            }
            return 0;
        }

        private static void PrintSides(Form dialog)
        {
            foreach (SeeXCtrl ctrl in AllControls(dialog).OfType<SeeXCtrl>())
            {
                Console.WriteLine(ctrl.Name + ":");
                foreach (Entity entity in ctrl.DrawingObject.Entities)
                    PrintEntity(ctrl, entity, "  ");
            }
        }

        private static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c))
                    yield return child;
            }
        }
    }
}
