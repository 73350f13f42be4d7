using System;

namespace Talvodor.Converter
{
    /// <summary>
    /// Structure for transporting an error code and the corresponding error message.
    /// </summary>
    [Serializable]
    public struct ErrorInfo
    {
        /// <summary>
        /// Numeric code of an error.
        /// </summary>
        public uint ErrorCode;

        /// <summary>
        /// The corresponding error text.
        /// </summary>
        public string ErrorText;

        /// <summary>
        /// Initializes the struct with an error code and the corresponding error text.
        /// </summary>
        /// <param name="c">The error code.</param>
        /// <param name="s">A error text.</param>
        public ErrorInfo(uint c, string s)
        {
            // Serializable, so it crosses the remoting boundary by value. The constructor stores
            // code and text without any checking.
            ErrorCode = c;
            ErrorText = s;
        }
    }
}
