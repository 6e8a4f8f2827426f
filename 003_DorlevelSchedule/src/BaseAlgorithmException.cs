using System;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// An error of the algorithm, with the name of the method where it happened.
    /// </summary>
    public class BaseAlgorithmException : Exception
    {
        public string MethodName { get; private set; }

        public BaseAlgorithmException(string message, string methodName)
            : base(message)
        {
            MethodName = methodName;
        }

        public BaseAlgorithmException(string message, string methodName, Exception inner)
            : base(message, inner)
        {
            MethodName = methodName;
        }
    }

    /// <summary>
    /// A problem with one job or operation: it is recorded in BaseUtility.ErrorList and the other
    /// jobs go on.
    /// </summary>
    public class BaseAlgorithmWarnings : Exception
    {
        public string ProdOrdeNumber { get; private set; }
        public string OperationCode { get; private set; }
        public string MethodName { get; private set; }

        public BaseAlgorithmWarnings(string prodOrderNumber, string operationCode, string message, string methodName, Exception inner)
            : base(message, inner)
        {
            ProdOrdeNumber = prodOrderNumber;
            OperationCode = operationCode;
            MethodName = methodName;
        }

        public BaseAlgorithmWarnings(string prodOrderNumber, string message, string methodName, Exception inner)
            : this(prodOrderNumber, null, message, methodName, inner)
        {
        }

        public BaseAlgorithmWarnings(string message, string methodName, Exception inner)
            : this(null, null, message, methodName, inner)
        {
        }
    }

    /// <summary>
    /// Adding or reading a schedule option failed.
    /// </summary>
    public class ScheduleOptionAddGetException : Exception
    {
        public ScheduleOptionAddGetException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
