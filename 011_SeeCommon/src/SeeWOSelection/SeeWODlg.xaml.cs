/*
 * Holds a dialog's size, position and window state as nullable values plus two grid layout
 * strings, all starting null or empty.
 */
using System.Windows;
namespace SeeWOSelection
{
  public class TWODlgSettings
  {
    public Size? DialogSize;
    public Point? DialogPosition;
    public string WOGridLayout;
    public string RootGridLayout;
    public WindowState? DialogState;

    public TWODlgSettings()
    {
      DialogState = null;
      DialogSize = null;
      DialogPosition = null;
      RootGridLayout = "";
      WOGridLayout = "";
    }
  }
}
