/*
 * Empty common base from which 2D symbols and vector entities derive.
 */
namespace PelvaVel
{
    public class See2DEntity
    {
        #region Constructors

        public See2DEntity()
        {
        }

        #endregion
    }
}
