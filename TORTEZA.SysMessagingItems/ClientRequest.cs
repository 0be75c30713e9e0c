namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Holds the fixed command words a client sends to the search server; each begins with a colon,
    /// so both sides must use these exact, case-sensitive strings.
    /// </summary>
    public class ClientRequest
    {
        public const string INDEX = ":INDEX";
        public const string RESET = ":ResetVariables";
        public const string LOAD_DLL = ":LoadDll";
        public const string SEARCH = ":Search";
        public const string CREATE = ":CreateInstance";
        public const string IS_INSTANTIATED = ":IsSearchObjectInstantiated";
        public const string GETLIST_OF_FIELDS = ":GetListOfFieldsForIndexing";
        /// <summary>
        /// Retrieves DLL and associated category from the XML found on the server.
        /// </summary>
        public const string GETLIST_FROM_XML = ":GetDllNameAndCategoryFromXmlFile";
        /// <summary>
        /// Marks parameters passed with a request.
        /// </summary>
        public const string PARAMS = ":PARAMS";

    }
    
}
