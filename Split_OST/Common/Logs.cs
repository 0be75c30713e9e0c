using Logger;

namespace Split_OST.Common
{
    /// <summary>
    /// Holds the one ExceptionLogger shared by the whole program; the static readonly field builds
    /// it once, when the class is first used.
    /// </summary>
    internal sealed class Logs
    {
        private static readonly Logs logInstance = new Logs();
        /// <summary>
        /// Member to obtain the instance of ExceptionLogger Class
        /// </summary>
        public ExceptionLogger m_ExceptionLogger;
        /// <summary>
        /// Public static Member to obtain the actual instance using which the methods and variables of this instance could be accessed.
        /// </summary>
        public static Logs Instance
        {
            get
            {
                return logInstance;
            }
        }
        /// <summary>
        /// Initializes new instance of ExceptionLogger class
        /// </summary>
        private Logs()
        {
            // "Logs" is handed to the logger constructor and is shared by every call site through
            // Instance.
            m_ExceptionLogger = new ExceptionLogger("Logs");
        }
        
    }
}
