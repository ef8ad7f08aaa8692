/*
 * Internal logging contract that accepts an exception, a message, or both together.
 */
using System;
namespace SeeCommon.Infrastructure.Abstract
{
    internal interface ILogger
    {
        void Log(Exception ex);
        void Log(string message, Exception ex);
        void Log(string message);
    }
}
