// Stand-in for the maker's reader loader (TORTEZA.ReaderManager.ReaderManager): creates the named
// reader class from the named assembly.
using System;
using System.Reflection;

namespace TORTEZA.ReaderManager
{
    public class ReaderManager
    {
        /// <summary>
        /// Returns the new reader, or null when the assembly or class can't be loaded or created.
        /// </summary>
        public object GetReader(string p_strDllPath, string p_strClassName, object[] p_objCtorArgs)
        {
            try
            {
                Type objType = Assembly.LoadFrom(p_strDllPath).GetType(p_strClassName);
                return objType == null ? null : Activator.CreateInstance(objType, p_objCtorArgs);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
