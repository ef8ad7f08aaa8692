/*
 * Event arguments that carry a PanelPartNumber value to subscribed handlers.
 */
namespace ElvoTor.PanelThermalDissipation.Controls
{
    public class PanelPartNumberEventArgs : System.EventArgs
    {
        public PanelPartNumber PanelPartNumber { get; set; }
    }
}
