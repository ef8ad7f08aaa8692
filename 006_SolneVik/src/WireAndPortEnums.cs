namespace SolneVik
{
	/// <summary>
	/// Directly has value zero, so it is what a default or uninitialised field of this type holds.
	/// </summary>
	public enum SeeWireCreationType
	{
		Directly,
		OrthogonalUpComponent,
		OrthogonalAlongComponent
	}

	/// <summary>
	/// <para>Manage the way to calulate the length of a wire. </para>
	/// </summary>
	public enum SeeWireLengthType
	{
		/// <summary>
		/// <para>Is the length is calculated by percentage.</para>
		/// </summary>
		Percentage,
		/// <summary>
		/// <para>Is the length is fixed.</para>
		/// </summary>
		Fixed,

	};

	/// <summary>
	/// <para>Manage the port's nature.</para>
	/// </summary>
	public enum SeePortType
	{
		/// <summary>
		/// <para>Indicate this port has a subparts.</para>
		/// </summary>
		Port,
		/// <summary>
		/// <para>Only a classical port.</para>
		/// </summary>
		PortNode
	};
}
