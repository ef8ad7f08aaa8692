/*
 * Declares license calls for info, list, take and release, each taking the A_bLocal flag, with
 * results passed out as XML strings; connection and performance tests sit beside them.
 * EWorkingMode fixes online at 0 and offline at 1.
 */
namespace SeeCommon.ProtectionConfigControl
{
    public enum EWorkingMode
    {
        eOnLine = 0, 
        eOffLine = 1
    }

    public interface IEvents
    {
        void GetSoftwareLicenseInfo(bool A_bLocal, out string xml);

        void GetSoftwareLicensesList(bool A_bLocal, string encripted_starting_param, out string xml);

        void TakeSoftwareLicenses(bool A_bLocal, string encripted_starting_param);

        void ReleaseSoftwareLicenses(bool A_bLocal, string encripted_starting_param);

        void TestConnection();

        void TestPerformance();
    }
}
