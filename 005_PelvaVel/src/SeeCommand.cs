using System.Windows.Forms;

namespace PelvaVel
{
  /// <summary>
  /// This class contains settings to create a SeeCommandUI command.
  /// </summary>
  public class SeeCommand
  {
    /// <summary>
    /// The command call name.
    /// </summary>
    private string commandName = "";

    /// <summary>
    /// The dlld name where the command include.
    /// </summary>
    private string dlldName = "";

    /// <summary>
    /// The command display name for the menu in the plot editor.
    /// </summary>
    private string commandDisplayName = "";

    /// <summary>
    /// The command folder for the menu in the plot editor.
    /// </summary>
    private string folderName = "";

    #region Constructor (2)

    /// <summary>
    /// Initializes a new instance of the <see cref="SeeCommand" /> class.
    /// </summary>
    public SeeCommand()
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SeeCommand" /> class.
    /// </summary>
    /// <param name="_commandName">Name of the command.</param>
    /// <param name="_dllName">Name of the DLL.</param>
    /// <param name="_folderName">Name of the folder.</param>
    /// <param name="_commandDisplayName">Display name of the command.</param>
    public SeeCommand(string _commandName, string _dllName, string _folderName, string _commandDisplayName)
    {
      // Values are stored as passed, without checks. A null argument stays null, unlike the
      // empty-string defaults left by the parameterless constructor.
      commandName = _commandName;
      // The parameter order (command, dll, folder, display name) differs from the field order, so
      // callers must follow the signature; _dllName backs DlldName.
      dlldName = _dllName;
      folderName = _folderName;
      commandDisplayName = _commandDisplayName;
    }

    #endregion

    #region Properties public (4)

    /// <summary>
    /// Get or set the command call name.
    /// </summary>
    /// <value>The name of the command.</value>
    public string CommandName
    {
      get { return commandName; }
      set { commandName = value; }
    }

    /// <summary>
    /// Get  or set the dlld name where the command include.
    /// </summary>
    public string DlldName
    {
      get { return dlldName; }
      set { dlldName = value; }
    }

    /// <summary>
    /// Get or set the command folder name for the menu in the plot editor.
    /// </summary>
    public string FolderName
    {
      get { return folderName; }
      set { folderName = value; }
    }

    /// <summary>
    /// Get or set the command display name for the menu in the plot editor.
    /// </summary>
    public string CommandDisplayName
    {
      get { return commandDisplayName; }
      set { commandDisplayName = value; }
    }

    #endregion
  }
}
