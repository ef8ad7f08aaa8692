/*
 * Shows two drawing pages side by side in SeeXCtrl viewers and dims the entities found on both
 * pages. It also lets the user attach remarks, each with a rectangle marked on one of the two
 * pages. The caller sets the page paths, page ids and the remarks list, then shows the form.
 * OnLoad reads the saved display settings and draws both pages through OnReLoadDrawings, which the
 * settings dialog runs again after saving. A remark's grid button starts marking on both viewers;
 * whichever viewer reports the finished rectangle owns the region, and the other is cleared. On
 * closing, both drawings are rendered to images the caller can read.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using devDept.Eyeshot.Entities;
using SeeXControl;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace SeeSymbolSelector
{
  public partial class SeeComparePagesDialog : DevExpress.XtraEditors.XtraForm
  {
    #region constructor
    public SeeComparePagesDialog()
    {
      InitializeComponent();

      // Both viewers get the same 2D flat setup without edges, so colors set on entities later are
      // what the user sees.
      seeXCtrl1.Enable2DView = true;
      seeXCtrl1.ShowToolBar = true;
      seeXCtrl1.DrawingObject.DisplayMode = devDept.Eyeshot.displayType.Flat;
      seeXCtrl1.DrawingObject.Flat.ShowEdges = false;

      seeXCtrl2.Enable2DView = true;
      seeXCtrl2.ShowToolBar = true;
      seeXCtrl2.DrawingObject.DisplayMode = devDept.Eyeshot.displayType.Flat;
      seeXCtrl2.DrawingObject.Flat.ShowEdges = false;

      // These handlers let a region drawn in one viewer cancel the pending marking in the other.
      seeXCtrl1.AfterMarkRegion += SeeXCtrl1_AfterMarkRegion;
      seeXCtrl2.AfterMarkRegion += SeeXCtrl2_AfterMarkRegion;
    }
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // Escape closes the form without setting DialogResult here; OnClosing still runs and renders
      // both page images.
      if (keyData == Keys.Escape)
      {
        Close();
        return true;
      }
      return base.ProcessCmdKey(ref msg, keyData);
    }
    #endregion

    #region interface
    // Root path for settings
    public string CommonPath { get { return commonPath; } set { commonPath = value; } }

    // File with drawing No 1
    public string ProjectDbPath1 { get { return projectDbPath1; } set { projectDbPath1 = value; } }
    /// <summary>
    /// Page id for the first drawing, passed with ProjectDbPath1 to ShowPage on each reload.
    /// </summary>
    public int ProjectPageId1 { get { return projectPageId1; } set { projectPageId1 = value; } }

    // File with drawing No 2
    public string ProjectDbPath2 { get { return projectDbPath2; } set { projectDbPath2 = value; } }
    /// <summary>
    /// Page id for the second drawing, passed with ProjectDbPath2 to ShowPage on each reload.
    /// </summary>
    public int ProjectPageId2 { get { return projectPageId2; } set { projectPageId2 = value; } }

    // First remark
    public string FirstRemark
    {
      get
      {
        // Returns an empty string when no list is set or the list is empty, so callers need no
        // null check.
        string returnValue = "";
        if (seeRemarksList != null && seeRemarksList.Count > 0)
        {
          return seeRemarksList[0].Text;
        }
        return returnValue;
      }
    }

    // Generated image for the first drawing
    public Image FirstPageImage { get { return firstPageImage; } set { firstPageImage = value; } }

    // Generated image for the second drawing
    public Image SecondPageImage { get { return secondPageImage; } set { secondPageImage = value; } }

    // List with remarks. These can be modified.
    public List<SeeRemarkInfo> RemarksList { get { return seeRemarksList; } set { seeRemarksList = value; } }
    #endregion

    #region private variables
    // Common path to the application settings
    string commonPath = "";

    // For exporting settings
    string prefix = "_";
    /// <summary>
    /// Together with prefix and the form's Name this builds the settings file name read by
    /// ImportSettings and written by ExportSettings.
    /// </summary>
    string postfix = ".xmld";

    // Display settings
    private string projectDbPath1 = "";
    private int projectPageId1;
    private string projectDbPath2 = "";
    private int projectPageId2;
    /// <summary>
    /// These display defaults stay in effect until ImportSettings finds a saved value or the
    /// settings dialog changes them.
    /// </summary>
    private Color dimmingColor = Color.Gray;
    private Color differenceColor = Color.Firebrick;
    private bool useDifferenceColor = false;
    private Color backgroundTopColor = SystemColors.InactiveCaption;
    private Color backgroundBottomColor = Color.White;
    private Image firstPageImage = null;
    private Image secondPageImage = null;

    // remarks to display
    private List<SeeRemarkInfo> seeRemarksList;

    // marking regions
    private bool startMarkRegion = false;
    /// <summary>
    /// The remark whose region is being marked, and its grid row handle; the AfterMarkRegion
    /// handlers write into it and then clear both, and -1 means no row.
    /// </summary>
    private SeeRemarkInfo currentRemarkInfo = null;
    private int currentRow = -1;

    #endregion

    #region private functions
    /// <summary>
    /// The same id and color go to both viewers, so the user may draw the region on either page.
    /// </summary>
    private void StartMarkRegion(string _regionId, Color _color)
    {
      seeXCtrl1.StartMarkRegion(_regionId, _color);
      seeXCtrl2.StartMarkRegion(_regionId, _color);
    }
    private void EndMarkRegion()
    {
      // Does nothing until a region button has started marking at least once; after that it ends
      // marking on both viewers and drops the pending remark.
      if (!startMarkRegion)
      {
        return;
      }
      seeXCtrl1.EndMarkRegion();
      seeXCtrl2.EndMarkRegion();

      currentRemarkInfo = null;
      currentRow = -1;
    }
    private void OnLoad(object sender, EventArgs e)
    {
      // RemarksList must be assigned before the form loads, because the grid binds to it here and
      // OnReLoadDrawings enumerates it.
      gridRemarks.DataSource = seeRemarksList;
      Assembly entryAssembly = typeof(SeeComparePagesDialog).Assembly;
      commonPath = HelperFunctions.GetUserSettingPath(entryAssembly);

      OnReLoadDrawings();
    }

    /// <summary>
    /// Loads both pages fresh and recolors their entities. Called on load and again after new
    /// settings are saved.
    /// </summary>
    private void OnReLoadDrawings()
    {
      // Runs first so the colors applied below come from the saved file when one exists.
      ImportSettings();
      seeXCtrl1.BackgroundTopColor = backgroundTopColor;
      seeXCtrl1.BackgroundBottomColor = backgroundBottomColor;
      seeXCtrl2.BackgroundTopColor = backgroundTopColor;
      seeXCtrl2.BackgroundBottomColor = backgroundBottomColor;

      seeXCtrl1.UseCache = false;
      seeXCtrl2.UseCache = false;
      seeXCtrl1.ShowPage(projectDbPath1, projectPageId1);
      seeXCtrl2.ShowPage(projectDbPath2, projectPageId2);

      // dictionaries for entities as string / for comparing entities
      Dictionary<string, Entity> eDict1 = new Dictionary<string, Entity>();
      Dictionary<string, Entity> eDict2 = new Dictionary<string, Entity>();
      foreach (Entity e in seeXCtrl1.DrawingObject.Entities)
      {
        // ParseEntity fills a dictionary keyed by string per viewer; two entities count as common
        // when their keys match across the dictionaries.
        ParseEntity(e, eDict1, seeXCtrl1);
      }
      foreach (Entity e in seeXCtrl2.DrawingObject.Entities)
      {
        ParseEntity(e, eDict2, seeXCtrl2);
      }

      // difference color option
      if (useDifferenceColor)
      {
        // color all entities
        foreach (KeyValuePair<String, Entity> entry in eDict1)
        {
          // Difference coloring runs before dimming, so only entities missing from the other page
          // keep differenceColor. For example, a key present in both ends up dimmingColor, and a
          // key present only in eDict1 stays Firebrick.
          entry.Value.Color = differenceColor;
        }
        foreach (KeyValuePair<String, Entity> entry in eDict2)
        {
          entry.Value.Color = differenceColor;
        }
      }

      // dim common entities
      foreach (KeyValuePair<String, Entity> entry in eDict1)
      {
        // Only keys found in both dictionaries are dimmed; entities unique to one page keep their
        // loaded color unless difference coloring is on.
        if (eDict2.ContainsKey(entry.Key))
        {
          entry.Value.Color = dimmingColor;
          eDict2[entry.Key].Color = dimmingColor;
        }
      }

      // re-show remarks
      foreach (var r in seeRemarksList)
      {
        // The mark is drawn only on the page named by RegionIndex, so a remark with no region yet
        // (any other index) shows on neither page.
        if (r.RegionIndex == 1)
        {
          seeXCtrl1.AddMarkRegion(r.RegionX, r.RegionY, r.RegionWidth, r.RegionHeight, r.Id, r.RegionColor);
        }
        else if (r.RegionIndex == 2)
        {
          seeXCtrl2.AddMarkRegion(r.RegionX, r.RegionY, r.RegionWidth, r.RegionHeight, r.Id, r.RegionColor);
        }
      }

      // Zooming to fit comes after the marks are added, so the view covers the whole page.
      seeXCtrl1.DrawingObject.ZoomFit();
      seeXCtrl2.DrawingObject.ZoomFit();
    }
    private void OnClosing(object sender, FormClosingEventArgs e)
    {
      // end mark region
      EndMarkRegion();
      // create images
      this.Cursor = Cursors.WaitCursor;
      // The images are captured on every close, including Escape and the Close button, so
      // FirstPageImage and SecondPageImage always reflect the final view.
      firstPageImage = seeXCtrl1.GetDrawingAsImage();
      secondPageImage = seeXCtrl2.GetDrawingAsImage();
      this.Cursor = Cursors.Default;
    }

    private void OnClose(object sender, EventArgs e)
    {
      // Cancel is the only result this dialog sets, so callers read the remarks and images rather
      // than the result.
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void ExportSettings()
    {
      // commonPath is concatenated directly with the file name, so it must end with a directory
      // separator for the file to land inside that directory.
      string fileName = prefix + this.Name + postfix;
      if (Directory.Exists(commonPath) && fileName != "")
      {
        // open a file and write xml
        using (XmlWriter writer = XmlWriter.Create(commonPath + fileName))
        {
          writer.WriteStartDocument();
          writer.WriteStartElement("Settings");
          writer.WriteStartElement("Properties");
          // useDifferenceColor
          writer.WriteStartElement("Property");
          writer.WriteAttributeString("name", "useDifferenceColor");
          // Colors are written with Color.ToString, giving forms such as "Color [Gray]" or "Color
          // [A=255, R=178, G=34, B=34]", which ParseXmlColor reads back.
          writer.WriteAttributeString("value", useDifferenceColor.ToString());
          writer.WriteEndElement();
          // dimmingColor
          writer.WriteStartElement("Property");
          writer.WriteAttributeString("name", "dimmingColor");
          writer.WriteAttributeString("value", dimmingColor.ToString());
          writer.WriteEndElement();
          // differenceColor
          writer.WriteStartElement("Property");
          writer.WriteAttributeString("name", "differenceColor");
          writer.WriteAttributeString("value", differenceColor.ToString());
          writer.WriteEndElement();
          // backgroundTopColor
          writer.WriteStartElement("Property");
          writer.WriteAttributeString("name", "backgroundTopColor");
          writer.WriteAttributeString("value", backgroundTopColor.ToString());
          writer.WriteEndElement();
          // backgroundBottomColor
          writer.WriteStartElement("Property");
          writer.WriteAttributeString("name", "backgroundBottomColor");
          writer.WriteAttributeString("value", backgroundBottomColor.ToString());
          writer.WriteEndElement();
          writer.WriteEndElement();
          writer.WriteEndElement();
          writer.WriteEndDocument();
        }
      }
    }

    private void ImportSettings()
    {
      string fileName = prefix + this.Name + postfix;
      // If the directory or file is missing, the current field values are kept unchanged.
      if (Directory.Exists(commonPath) && fileName != "" && File.Exists(commonPath + fileName))
      {
        try
        {
          using (XmlReader reader = XmlReader.Create(commonPath + fileName))
          {
            reader.MoveToContent();
            while (reader.Read())
            {
              // Only detect start elements.
              if (reader.NodeType == XmlNodeType.Element)
              {
                // Get element name and switch on it.
                if (reader.Name == "Property")
                {
                  // Elements other than Property are skipped, as are properties with an empty
                  // value or an unknown name.
                  string propName = reader.GetAttribute("name");
                  string propValue = reader.GetAttribute("value");
                  if (propName == "useDifferenceColor" && propValue != "")
                  {
                    useDifferenceColor = Boolean.Parse(propValue);
                  }
                  else if (propName == "dimmingColor" && propValue != "")
                  {
                    // Each color falls back to its current value when the text has neither one nor
                    // four comma-separated parts.
                    dimmingColor = ParseXmlColor(propValue, dimmingColor);
                  }
                  else if (propName == "differenceColor" && propValue != "")
                  {
                    differenceColor = ParseXmlColor(propValue, differenceColor);
                  }
                  else if (propName == "backgroundTopColor" && propValue != "")
                  {
                    backgroundTopColor = ParseXmlColor(propValue, backgroundTopColor);
                  }
                  else if (propName == "backgroundBottomColor" && propValue != "")
                  {
                    backgroundBottomColor = ParseXmlColor(propValue, backgroundBottomColor);
                  }
                }
              }
            }
          }
        }
        catch (Exception)
        {
        }
      }
    }
    /// <summary>
    /// Turns Color.ToString text back into a Color, or returns the given fallback. "Color
    /// [Firebrick]" becomes "Firebrick", one part, so Color.FromName is used. "Color [A=255, R=178,
    /// G=34, B=34]" becomes "255, 178, 34, 34", four parts, so FromArgb(255, 178, 34, 34) is used.
    /// Two or three parts return the fallback.
    /// </summary>
    private Color ParseXmlColor(string value, Color color)
    {
      value = value.Replace("Color ", "");
      value = value.Replace("[", "");
      value = value.Replace("]", "");
      value = value.Replace("A=", "");
      value = value.Replace("R=", "");
      value = value.Replace("G=", "");
      value = value.Replace("B=", "");

      List<string> colorList = new List<string>();

      colorList = value.Split(',').ToList();
      if (colorList.Count == 1)
      {
        // known color
        return Color.FromName(value.Trim());
      }
      else if (colorList.Count == 4)
      {
        // argb
        return Color.FromArgb(int.Parse(colorList[0].Trim()), int.Parse(colorList[1].Trim()), int.Parse(colorList[2].Trim()), int.Parse(colorList[3].Trim()));
      }
      return color;
    }
    #endregion

    #region button events
    /// <summary>
    /// Any pending region marking is ended first, so the viewers are not reloaded mid-mark.
    /// </summary>
    private void OnSettings(object sender, EventArgs e)
    {
      // end mark region
      EndMarkRegion();
      using (var dlg = new SeeCompareSettingsDialog())
      {
        dlg.UseDifferenceColor = useDifferenceColor;
        dlg.DimmingColor = dimmingColor;
        dlg.DifferenceColor = differenceColor;
        dlg.BackgroundTopColor = backgroundTopColor;
        dlg.BackgroundBottomColor = backgroundBottomColor;
        // If the dialog is cancelled, settings and drawings stay as they were.
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          // get new settings
          useDifferenceColor = dlg.UseDifferenceColor;
          dimmingColor = dlg.DimmingColor;
          differenceColor = dlg.DifferenceColor;
          backgroundTopColor = dlg.BackgroundTopColor;
          backgroundBottomColor = dlg.BackgroundBottomColor;

          // ExportSettings must run before OnReLoadDrawings, because the reload imports the
          // settings file again; in the other order older saved values would overwrite the new
          // choices.
          ExportSettings();
          OnReLoadDrawings();
        }
      }
      // Focus returns to the first viewer whether or not the settings changed.
      seeXCtrl1.Focus();
    }

    #endregion

    #region region functions
    private void btnAddRemark_Click(object sender, EventArgs e)
    {
      // end mark region
      EndMarkRegion();

      gridViewRemarks.BeginUpdate();

      SeeRemarkInfo info = new SeeRemarkInfo();
      // The new remark starts with no region; the user marks one later through the row's region
      // button.
      seeRemarksList.Add(info);

      // finished adding label
      gridViewRemarks.EndUpdate();
      gridViewRemarks.RefreshData();
    }

    private void btnDeleteRemark_Click(object sender, EventArgs e)
    {
      // end mark region
      EndMarkRegion();

      // Row handles point to positions in the bound list, so the rows are turned into remark
      // objects before any removal shifts them.
      int[] selectedRows = gridViewRemarks.GetSelectedRows();
      if (selectedRows == null || selectedRows.Length == 0)
      {
        return;
      }

      // verify delete
      if (MessageBox.Show(string.Format(Properties.Resources.Delete_remark), Properties.Resources.Delete_remark_caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
      {
        return;
      }

      gridViewRemarks.BeginUpdate();

      // resolve the selected remarks before removing any of them
      List<SeeRemarkInfo> selectedRemarks = new List<SeeRemarkInfo>();
      for (int i = 0; i < selectedRows.Length; i++)
      {
        // Null results from GetRow are skipped, so only real remarks are deleted.
        SeeRemarkInfo r = (SeeRemarkInfo)gridViewRemarks.GetRow(selectedRows[i]);
        if (r != null)
        {
          selectedRemarks.Add(r);
        }
      }

      foreach (SeeRemarkInfo r in selectedRemarks)
      {
        // delete selected remarks
        if (r.RegionIndex == 1)
        {
          seeXCtrl1.DeleteMarkRegion(r.Id);
          seeXCtrl1.DrawingObject.Invalidate();
        }
        else if (r.RegionIndex == 2)
        {
          seeXCtrl2.DeleteMarkRegion(r.Id);
          seeXCtrl2.DrawingObject.Invalidate();
        }
        seeRemarksList.Remove(r);
      }

      // finished deleting label
      gridViewRemarks.EndUpdate();
      gridViewRemarks.RefreshData();
    }
    #endregion

    #region Repository events
    /// <summary>
    /// Supplies the text of the unbound region column; a row that is not a SeeRemarkInfo shows
    /// zeros for position and size.
    /// </summary>
    private void gridViewRemarks_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
    {
      if (e.Column.FieldName == columnRegion.FieldName)
      {
        if (e.IsGetData)
        {
          double minX = 0;
          double minY = 0;
          double width = 0;
          double height = 0;

          SeeRemarkInfo r = e.Row as SeeRemarkInfo;
          if (r != null)
          {
            minX = r.RegionX;
            minY = r.RegionY;
            width = r.RegionWidth;
            height = r.RegionHeight;
          }
          // The Region_text resource receives X, Y, width and height in that order.
          e.Value = string.Format(Properties.Resources.Region_text, minX, minY, width, height);
        }
      }
    }
    /// <summary>
    /// Starts marking for the focused remark on both viewers and records it so that the
    /// AfterMarkRegion handler knows where to store the result.
    /// </summary>
    private void repositoryItemButtonRegion_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      if (gridViewRemarks.FocusedRowHandle != -1)
      {
        SeeRemarkInfo r;

        r = (SeeRemarkInfo)gridViewRemarks.GetRow(gridViewRemarks.FocusedRowHandle);
        if (r != null)
        {
          startMarkRegion = true;
          currentRemarkInfo = r;
          currentRow = gridViewRemarks.FocusedRowHandle;

          StartMarkRegion(r.Id, r.RegionColor);
        }
      }
    }
    /// <summary>
    /// Opening any cell editor cancels a pending region marking.
    /// </summary>
    private void gridViewRemarks_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // end mark region
      EndMarkRegion();
    }

    #endregion

    #region SeeXCtrl event
    /// <summary>
    /// A region finished on the second page ends marking on the first. If the rectangle has
    /// positive width and height, the remark's old mark on the first page is removed and the remark
    /// moves to page 2; a zero-size rectangle leaves the remark unchanged.
    /// </summary>
    private void SeeXCtrl2_AfterMarkRegion(object sender, SeeRegionEventArgs e)
    {
      seeXCtrl1.EndMarkRegion();
      if (currentRemarkInfo != null)
      {
        if (e.Width > 0 && e.Height > 0)
        {
          seeXCtrl1.DeleteMarkRegion(currentRemarkInfo.Id);
          currentRemarkInfo.RegionX = e.X;
          currentRemarkInfo.RegionY = e.Y;
          currentRemarkInfo.RegionWidth = e.Width;
          currentRemarkInfo.RegionHeight = e.Height;
          currentRemarkInfo.RegionIndex = 2;

          // Refreshing the row makes the region column show the new coordinates.
          gridViewRemarks.RefreshRow(currentRow);
        }

        // The pending remark is cleared even when the rectangle was empty, so another marking
        // needs a new button press.
        currentRemarkInfo = null;
        currentRow = -1;
      }
    }

    /// <summary>
    /// The same as the handler for the second page, with the pages swapped: the rectangle is stored
    /// with RegionIndex 1.
    /// </summary>
    private void SeeXCtrl1_AfterMarkRegion(object sender, SeeRegionEventArgs e)
    {
      seeXCtrl2.EndMarkRegion();
      if (currentRemarkInfo != null)
      {
        if (e.Width > 0 && e.Height > 0)
        {
          seeXCtrl2.DeleteMarkRegion(currentRemarkInfo.Id);
          currentRemarkInfo.RegionX = e.X;
          currentRemarkInfo.RegionY = e.Y;
          currentRemarkInfo.RegionWidth = e.Width;
          currentRemarkInfo.RegionHeight = e.Height;
          currentRemarkInfo.RegionIndex = 1;
          gridViewRemarks.RefreshRow(currentRow);
        }

        currentRemarkInfo = null;
        currentRow = -1;
      }
    }
    #endregion

    #region Grid events
    /// <summary>
    /// Moving to another row cancels the pending region marking, so a region cannot be stored on
    /// the wrong remark.
    /// </summary>
    private void gridViewRemarks_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
    {
      // end mark region
      EndMarkRegion();
    }
    #endregion

    #region color picker events
    /// <summary>
    /// Recolors the focused remark's mark on the page that holds it; a remark without region index
    /// 1 or 2 has no mark to change.
    /// </summary>
    private void repositoryItemColorRemark_ColorChanged(object sender, EventArgs e)
    {
      if (gridViewRemarks.FocusedRowHandle != -1)
      {
        SeeRemarkInfo r = (SeeRemarkInfo)gridViewRemarks.GetRow(gridViewRemarks.FocusedRowHandle);
        if (r != null)
        {
          if (sender is ColorPickEdit l)
          {
            if (r.RegionIndex == 1)
            {
              seeXCtrl1.ChangeMarkRegionColor(r.Id, l.Color);
            }
            else if (r.RegionIndex == 2)
            {
              seeXCtrl2.ChangeMarkRegionColor(r.Id, l.Color);
            }
          }
        }
      }
    }
    #endregion
  }
}
