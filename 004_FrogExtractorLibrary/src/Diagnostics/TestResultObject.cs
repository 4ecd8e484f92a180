using System;

namespace FrogExtractorLibrary.Diagnostics
{
    /// <summary>
    /// Object to represent an encapsulated test result
    /// </summary>
    public class TestResultObject
    {
        private TestResult result;
        private string message;
        private Exception exception;

        /// <summary>
        /// Store a test result
        /// </summary>
        /// <param name="result">The result of the test</param>
        /// <param name="message">The messages provided by the test</param>
        public TestResultObject(TestResult result, string message)
        {
            // The exception starts as null. It is set only through SetException.
            this.result = result;
            this.message = message;
        }

        /// <summary>
        /// Result of the test
        /// </summary>
        /// <value>
        /// Test result
        /// </value>
        public TestResult Result
        {
            get { return result; }
            // The result can be changed after construction, for example to downgrade it once more
            // is known. The message cannot be changed.
            set { result = value; }
        }

        /// <summary>
        /// Message for the test
        /// </summary>
        /// <value>
        /// Test message
        /// </value>
        public string Message
        {
            get { return message; }
        }

        /// <summary>
        /// Stored exception
        /// </summary>
        /// <value>
        /// Exception
        /// </value>
        public Exception Exception
        {
            get { return exception; }
        }

        /// <summary>
        /// Store the exception
        /// </summary>
        /// <param name="exception">Exception to store</param>
        public void SetException(Exception exception)
        {
            // Any earlier stored exception is replaced. Passing null clears it.
            this.exception = exception;
        }
    }
}
