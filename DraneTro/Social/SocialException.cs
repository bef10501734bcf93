namespace DraneTro.Social {
    using System;

    /**
    <summary>
        A exception in Social Services
        </summary>
     */
    public class SocialException : Exception {

        /// <summary>
        /// The message is the error code's name only.
        /// </summary>
        public SocialException(SocialErrorCode error) : base(error.ToString()) {
            ErrorCode = error;
        }

        /**
        <summary>
            Create a Service exception
            </summary>
        <param name="error">The SocialError expected to be thrown or return</param>
        <param name="message">Cause of the exception being throw</param>
                */
        public SocialException(SocialErrorCode error, string message) : base(error.ToString() + ": " + message) {
            ErrorCode = error;
        }

        public SocialErrorCode ErrorCode {get; private set;}
    }
}
