using System.Collections.Generic;
using System.Windows.Forms;

namespace PelvaVel
{
  /// <summary>
  /// This is a SeeCommand list class.
  /// </summary>
  public class SeeCommands : List<SeeCommand>
  {
    #region Constructor (1)

    /// <summary>
    /// Initializes a new instance of the <see cref="SeeCommands" /> class.
    /// </summary>
    public SeeCommands()
    {

    }

    #endregion
  }
}
