// Host verbs for the dialogs the host's bridge (001_part) opens: thermal dissipation
// configurations (019), part-number configurator (020), PDF to pictures (021) and reports (024).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace HostStandIn
{
    public static partial class Verbs
    {
        /// <summary>
        /// thermal-configs [--active N] [record ...]: a record is one configuration,
        /// Name#Partnumber#Product#Function#Location#Description#Description1#Description2#Description3#Consumption#Filter.
        /// As the bridge: sets the active filter, shows the dialog, reads ListOfPowerDissipation
        /// and GetConfigurationInfo back.
        /// </summary>
        public static int thermal_configs(string[] args)
        {
            int active = -1;
            List<string> records = new List<string>();
            for (int i = 0; i < args.Length; ++i)
            {
                if (args[i] == "--active" && i + 1 < args.Length)
                {
                    active = int.Parse(args[++i]);
                }
                else
                {
                    records.Add(args[i]);
                }
            }

            using (SeePanelThermalDissipation.SeePanelThermalDissipationDialog dialog = new SeePanelThermalDissipation.SeePanelThermalDissipationDialog())
            {
                dialog.ListOfPowerDissipation = records;
                dialog.ActiveConfiguration = active;
                DialogResult result = dialog.ShowDialog();
                Console.WriteLine("result: " + result);
                Console.WriteLine("active: " + dialog.ActiveConfiguration);
                foreach (string record in dialog.ListOfPowerDissipation)
                {
                    Console.WriteLine("configuration: " + record);
                }
                Console.WriteLine("info: " + string.Join(" | ", dialog.GetConfigurationInfo()));
                return result == DialogResult.OK ? 0 : 1;
            }
        }

        /// <summary>
        /// partnumber-config [--selection N] [--editing 0|1] [--spreadsheet 0|1] [--caption column=text ...] header row ...:
        /// the rows are '#'-separated, the first one naming the columns. As the bridge: hands in the list and
        /// captions, sets SelectionId, switches editing off for a zero flag, shows the dialog and on OK reads
        /// SelectionId and ListOfConfiguration back.
        /// </summary>
        public static int partnumber_config(string[] args)
        {
            int selectionId = -1;
            bool editing = true;
            bool spreadsheet = true;
            List<KeyValuePair<string, string>> captions = new List<KeyValuePair<string, string>>();
            List<string> rows = new List<string>();
            for (int i = 0; i < args.Length; ++i)
            {
                if (args[i] == "--selection" && i + 1 < args.Length)
                {
                    selectionId = int.Parse(args[++i]);
                }
                else if (args[i] == "--editing" && i + 1 < args.Length)
                {
                    editing = args[++i] != "0";
                }
                else if (args[i] == "--spreadsheet" && i + 1 < args.Length)
                {
                    spreadsheet = args[++i] != "0";
                }
                else if (args[i] == "--caption" && i + 1 < args.Length && args[i + 1].Contains("="))
                {
                    string[] pair = args[++i].Split(new char[] { '=' }, 2);
                    captions.Add(new KeyValuePair<string, string>(pair[0], pair[1]));
                }
                else
                {
                    rows.Add(args[i]);
                }
            }

            using (SeePartnumberConfigurator.SeePartnumberConfiguratorDialog dialog = new SeePartnumberConfigurator.SeePartnumberConfiguratorDialog())
            {
                dialog.InitSkinStyles();
                dialog.ListOfConfiguration = rows;
                foreach (KeyValuePair<string, string> caption in captions)
                {
                    dialog.SetCaption(caption.Key, caption.Value);
                }
                dialog.SelectionId = selectionId;
                if (!editing)
                {
                    dialog.EnableEditing = false;
                }
                if (!spreadsheet)
                {
                    dialog.EnableSpreadsheetEditor = false;
                }
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    Console.WriteLine("result: Cancel");
                    return 1;
                }
                Console.WriteLine("result: OK");
                Console.WriteLine("selection: " + dialog.SelectionId);
                foreach (string row in dialog.ListOfConfiguration)
                {
                    Console.WriteLine("row: " + row);
                }
                return 0;
            }
        }

        /// <summary>
        /// pdf-to-pictures &lt;file.pdf&gt; &lt;outDir&gt; &lt;png|jpeg|bmp|emf&gt; &lt;dpi&gt; [page ...]: SeePdfTools.Export2Pictures
        /// of the listed one-based pages (none: every page); prints the files written.
        /// </summary>
        public static int pdf_to_pictures(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: pdf-to-pictures <file.pdf> <outDir> <png|jpeg|bmp|emf> <dpi> [page ...]");
                return 2;
            }
            SeePdfConverter.SeePdfTools tools = new SeePdfConverter.SeePdfTools();
            tools.InitSkinStyles();
            SeePdfConverter.SeePdfTools.PictureFormat format = (SeePdfConverter.SeePdfTools.PictureFormat)Enum.Parse(typeof(SeePdfConverter.SeePdfTools.PictureFormat), args[2]);
            List<int> pages = args.Skip(4).Select(int.Parse).ToList();
            DateTime start = DateTime.Now.AddSeconds(-1);
            bool done = tools.Export2Pictures(args[0], args[1], format, int.Parse(args[3]), pages);
            Console.WriteLine("result: " + done);
            if (System.IO.Directory.Exists(args[1]))
            {
                foreach (string file in System.IO.Directory.GetFiles(args[1]).Where(f => System.IO.File.GetLastWriteTime(f) >= start).OrderBy(f => f))
                {
                    Console.WriteLine("written: " + file);
                }
            }
            return done ? 0 : 1;
        }

        /// <summary>
        /// pdf-to-picture &lt;file.pdf&gt; [cultureId]: SeePdfTools.Export2Picture, the conversion dialog;
        /// prints the picture file chosen.
        /// </summary>
        public static int pdf_to_picture(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: pdf-to-picture <file.pdf> [cultureId]");
                return 2;
            }
            SeePdfConverter.SeePdfTools tools = new SeePdfConverter.SeePdfTools();
            tools.InitSkinStyles();
            string output = tools.Export2Picture(args[0], args.Length > 1 ? args[1] : "");
            Console.WriteLine("output: " + output);
            return output != "" ? 0 : 1;
        }

        /// <summary>
        /// report-new &lt;project.sep|.cpj|.mdb&gt; &lt;layout.repx&gt; &lt;sql&gt; [cultureId]: ReportGenerator.CreateNewReport;
        /// the layout is saved and the designer window shows the query's rows.
        /// </summary>
        public static int report_new(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: report-new <project.sep|.cpj|.mdb> <layout.repx> <sql> [cultureId]");
                return 2;
            }
            SEEReport.ReportGenerator generator = NewReportGenerator(args[0], args.Length > 3 ? args[3] : "");
            generator.CreateNewReport(args[2], args[1]);
            Console.WriteLine("layout: " + args[1] + (System.IO.File.Exists(args[1]) ? "" : " (not written)"));
            return 0;
        }

        /// <summary>
        /// report &lt;Preview|Xlsx|Xls|Pdf|Print|Design&gt; &lt;project.sep|.cpj|.mdb&gt; &lt;layout.repx&gt; [output] [cultureId]:
        /// ReportGenerator.ExecuteReportCommand with the layout's stored query on the project given.
        /// </summary>
        public static int report(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: report <Preview|Xlsx|Xls|Pdf|Print|Design> <project.sep|.cpj|.mdb> <layout.repx> [output] [cultureId]");
                return 2;
            }
            SEEReport.ReportCommands command = (SEEReport.ReportCommands)Enum.Parse(typeof(SEEReport.ReportCommands), args[0], true);
            SEEReport.ReportGenerator generator = NewReportGenerator(args[1], args.Length > 4 ? args[4] : "");
            string output = args.Length > 3 ? args[3] : "";
            generator.ExecuteReportCommand(command, args[2], output);
            if (output != "" && System.IO.File.Exists(output))
            {
                Console.WriteLine("output: " + output);
                Console.WriteLine(System.IO.File.ReadAllText(output));
            }
            return 0;
        }

        private static SEEReport.ReportGenerator NewReportGenerator(string project, string cultureId)
        {
            SEEReport.ReportGenerator generator = new SEEReport.ReportGenerator();
            generator.SetCultureId(cultureId);
            generator.InitStyles();
            generator.DataSourcePath = project;
            Console.WriteLine("connection: " + generator.ConnectionText);
            Console.WriteLine("see project: " + generator.IsSeeProject);
            return generator;
        }
    }
}
