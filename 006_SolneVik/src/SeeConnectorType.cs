using System.Xml.Serialization;
using System.Drawing.Design;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using System.Runtime.CompilerServices;


namespace SolneVik
{
	/// <summary>
	/// <para>Manage the connector type, see <see cref="SolneVik.SeeConnectorBase.ConnectorType"/>.</para>
	/// </summary>
    public enum SeeConnectorType
    {
        /// <summary>
        /// <para>Throughput Connection</para>
        /// </summary>
        Throughput_Connection,

        /// <summary>
        /// <para>Welding Connection</para>
        /// </summary>
        Welding_Connection,

        /// <summary>
        /// <para>Push_In Connection</para>
        /// </summary>
        Push_In_Connection,

        /// <summary>
        /// <para>Print Connection</para>
        /// </summary>
        Print_Connection,

        /// <summary>
        /// <para>Bolt Connection</para>
        /// </summary>
        Bolt_Connection,

        /// <summary>
        /// <para>Spring Cage Connection</para>
        /// </summary>
        Spring_Cage_Connection,

        /// <summary>
        /// <para>Screw Spring Connection</para>
        /// </summary>
        Screw_Spring_Connection,

        /// <summary>
        /// <para>Clamp Connection </para>
        /// </summary>
        Clamp_Connection,

        /// <summary>
        /// <para>Winder Connection</para>
        /// </summary>
        Winder_Connection,

		/// <summary>
		/// <para>Plugin Connection</para>
		/// </summary>
		Plugin_Connection,

        /// <summary>
        /// <para>Soldering Lug Connection</para>
        /// </summary>
        Soldering_Lug_Connection,

        /// <summary>
        /// <para>IDC Method of Termination</para>
        /// </summary>
        IDC_MethodofTermination,

		/// <summary>
		/// <para>Flat Plugin Connector</para>
		/// </summary>
		Flat_Plugin_Connector,

        /// <summary>
        /// <para>No connection</para>
        /// </summary>
        None,

        /// <summary>
        /// <para>Screw Connection</para>
        /// </summary>
        Screw_Connection,

        /// <summary>
        /// <para>Plug Terminal Connection</para>
        /// </summary>
        Plug_Terminal_Connection,

        /// <summary>
        /// <para>Insulation Displacement Termination</para>
        /// </summary>
        Insulation_Displacement_Termination
    }
}
