/*
 * Internal contract that writes string content to a file path.
 */
namespace SeeCommon.Infrastructure.Abstract
{
    internal interface IStreamWriterDecorator
    {
        void Write(string path, string content);
    }
}
