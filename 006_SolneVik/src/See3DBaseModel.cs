// Namespace named by using directives of the writers; it holds no types.
namespace See3DBaseModel
{
}
