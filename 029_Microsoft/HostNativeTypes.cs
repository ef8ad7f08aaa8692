// Stand-in for two of the host's native C++ types that the managed marker helpers name
// (SetComponentMarkerModel.Module1): the 2D point WPt and the 3D cabinet document. Members used there only.
internal struct WPt
{
    public double x;
    public double y;
}

internal struct CCAD3DCabinetDoc
{
}
