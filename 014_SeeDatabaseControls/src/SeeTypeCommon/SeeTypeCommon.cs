// The namespace the equipment browser names; its shared types live in SeeTypeDbUtilities.
namespace SeeTypeCommon
{
}
