/*
 * Loads a writer implementation from a DLL chosen at run time. GetClassNameFromXMLFile decrypts a
 * reader or writer XML file and returns the class and DLL names registered under a given name.
 * CreateWriterObject packs the destination path and size limit into a CreateWriterParams object.
 * It then calls LoadDllFromPathUsingReflection, which scans the assembly for the first class whose
 * ancestry contains a type named IWriterFactory. That class is constructed and its CreateInstance
 * method is invoked with those parameters. Every step logs its exceptions and yields null or empty
 * strings instead of throwing.
 */
using System;
using System.Reflection;
using System.IO;
using TORTEZA.Writer.SysWriterCommon;

namespace Split_OST.Model
{
    class CommonMethods
    {
        private static string CLASS_NAME = "CommonMethods";
        internal static void GetClassNameFromXMLFile(string p_ReaderWriterName, string p_strXMLFilePath, string p_strTagName, out string p_FactoryClassName, out string p_DllName)
        {
            // Set first so callers receive empty strings when the file is missing, decrypts to
            // nothing, has no match or fails to parse.
            p_FactoryClassName = string.Empty;
            p_DllName = string.Empty;

            TORTEZA.MailExaminerCommon.FileProtection objFileProtection = null;
            System.Xml.XmlDocument objXMLDoc = null;
            System.Xml.XmlNodeList objXMLNodeList = null;

            try
            {
                if (File.Exists(p_strXMLFilePath))
                {
                    objFileProtection = new TORTEZA.MailExaminerCommon.FileProtection();
                    string strXMLData = objFileProtection.DecryptXMLFile(p_strXMLFilePath);

                    if (!string.IsNullOrEmpty(strXMLData))
                    {
                        objXMLDoc = new System.Xml.XmlDocument();
                        // With no resolver, LoadXml does not fetch any external DTDs or entities
                        // named in the decrypted text.
                        objXMLDoc.XmlResolver = null;
                        objXMLDoc.LoadXml(strXMLData);
                        objXMLNodeList = objXMLDoc.GetElementsByTagName(p_strTagName);

                        foreach (System.Xml.XmlNode objXMLNode in objXMLNodeList)
                        {
                            // Requires Name, Dll and ClassName attributes and matches Name
                            // case-insensitively, so a registered "pst" matches a request for
                            // "PST".
                            if (objXMLNode != null && objXMLNode.Name.ToLower() == p_strTagName.ToLower() &&
                                objXMLNode.Attributes[Split_OST.Common.Constants.ReaderWriterXmlAttributes.Name] != null &&
                                objXMLNode.Attributes[Split_OST.Common.Constants.ReaderWriterXmlAttributes.Dll] != null &&
                                objXMLNode.Attributes[Split_OST.Common.Constants.ReaderWriterXmlAttributes.ClassName] != null &&
                                objXMLNode.Attributes[Split_OST.Common.Constants.ReaderWriterXmlAttributes.Name].Value.ToLower() == p_ReaderWriterName.ToLower())
                            {
                                p_FactoryClassName = objXMLNode.Attributes[Split_OST.Common.Constants.ReaderWriterXmlAttributes.ClassName].Value;
                                p_DllName = objXMLNode.Attributes[Split_OST.Common.Constants.ReaderWriterXmlAttributes.Dll].Value;
                                // Only the first matching element is used, and later duplicates
                                // are ignored.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "GetClassNameFromXMLFile", ex);
            }
            finally
            {
                objFileProtection = null;
                objXMLDoc = null;
                objXMLNodeList = null;
            }
        }

        internal static object CreateWriterObject(Split_OST.Common.Constants.ExportType p_ExportType, string p_strDllFullPathToLoad, string p_strDestPath, long p_iSplitSizeLimit)
        {
            object[] objParams = null;
            object objDLLObject = null;

            try
            {
                objParams = new object[1];

                // Mode is fixed to CommandLine, and the size limit passes through unchanged for
                // the writer to use when splitting.
                TORTEZA.Writer.SysWriterCommon.CreateWriterParams objCreateWriterParams = new CreateWriterParams();
                objCreateWriterParams.objMode = TORTEZA.Writer.SysWriterCommon.Mode.CommandLine;
                objCreateWriterParams.p_strPath = p_strDestPath;
                objCreateWriterParams.SizeLimit = p_iSplitSizeLimit;

                objParams[0] = objCreateWriterParams;

                // Returns null if the DLL is missing or holds no matching factory class; otherwise
                // returns whatever the factory's CreateInstance returns.
                objDLLObject = LoadDllFromPathUsingReflection(p_strDllFullPathToLoad, objParams);

            }
            catch (Exception exp)
            {
                Common.Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "CreateWriterObject", exp);
            }

            return objDLLObject;
        }

        /// <summary>
        /// This method will load dll in application domain using assembly and call its method using reflection.
        /// </summary>
        /// <param name="p_strDLLFullPathToLoad">Full path of the DLL to load</param>
        /// <param name="p_objParams">The supplied parameters</param>
        private static object LoadDllFromPathUsingReflection(string p_strDLLFullPathToLoad, object[] p_objParams)
        {
            Assembly objAssembly = null;
            object objDLLObject = null;
            try
            {
                // A missing file returns null without logging.
                if (!File.Exists(p_strDLLFullPathToLoad))
                {
                    return null;
                }

                objAssembly = Assembly.LoadFrom(p_strDLLFullPathToLoad);
                Type[] objTypes = objAssembly.GetTypes();
                // The first type in the order GetTypes returns that passes both checks wins, and
                // the search stops there.
                foreach (Type type in objTypes)
                {
                    if (!type.IsInterface && type.IsClass)
                    {
                        // Requires IWriterFactory somewhere above the class and a direct base
                        // class that is abstract; a class deriving from a concrete intermediate is
                        // skipped.
                        if (checkBaseType(type) && null != type.BaseType && type.BaseType.IsAbstract)
                        {
                            objDLLObject = process(type, "CreateInstance", p_objParams);
                            return objDLLObject;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Common.Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "LoadDllFromPathUsingReflection", exp);
            }
            return objDLLObject;
        }

        /// <summary>
        /// This method will find generic method and invoke it.
        /// </summary>
        /// <param name="p_Type">Supplied type to load</param>
        /// <param name="p_MethodName">Supplied method in DLL which will be loaded</param>
        /// <param name="p_ParameterForMethod">supplied parameter template</param>
        private static object process(Type p_Type, string p_MethodName, object[] p_ParameterForMethod)
        {
            Type[] objtype = null;
            MethodInfo objMethodInfo = null;
            ConstructorInfo objConstructorInfo = null;
            object objInvokeResult = null;
            object objInvokedInstance = null;
            int i = 0;

            try
            {
                //pass the type of the objects to return null if ambiguity found for the name of the method
                objtype = new Type[p_ParameterForMethod.GetUpperBound(0) + 1];
                // Builds the argument type list from the runtime type of each argument, so
                // GetMethod picks the overload taking exactly those types. For the single
                // CreateWriterParams argument, this is an array of that one type.
                foreach (object obj in p_ParameterForMethod)
                {
                    try
                    {
                        if (obj != null)
                        {
                            objtype[i] = obj.GetType();
                        }
                        i++;
                    }
                    catch (Exception exp)
                    {
                        Common.Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "process", exp);
                    }
                }
                objMethodInfo = p_Type.GetMethod(p_MethodName, objtype);
                // The class needs a public parameterless constructor; without one this is null,
                // the Invoke below throws, and the error is logged with null returned.
                objConstructorInfo = p_Type.GetConstructor(Type.EmptyTypes);
                objInvokedInstance = objConstructorInfo.Invoke(null);
                // The return value of CreateInstance, not the constructed factory, is the result
                // handed back to CreateWriterObject.
                objInvokeResult = objMethodInfo.Invoke(objInvokedInstance, p_ParameterForMethod);
            }
            catch (Exception exp)
            {
                Common.Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "process", exp);
            }
            finally
            {
                objMethodInfo = null;
                objConstructorInfo = null;
                objInvokedInstance = null;
                objtype = null;
            }
            return objInvokeResult;
        }

        /// <summary>
        /// This method is used to check the base type of the supplied type.
        /// </summary>
        /// <param name="p_type">The supplied type to load</param>
        /// <returns>true if the base type is found</returns>
        private static bool checkBaseType(Type p_type)
        {
            try
            {


                // Walks up the inheritance chain one level per recursive call, comparing only
                // simple type names without namespaces.
                if (p_type != null && p_type.BaseType != null)
                {
                    // Reaching object, in any letter case, ends the walk with false.
                    if (p_type.BaseType.Name.ToLower().CompareTo("object") != 0)
                    {
                        // The name comparison is case-sensitive. For Foo : Bar : IWriterFactory,
                        // Bar is checked next and its base matches, so Foo returns true.
                        if (p_type.BaseType.Name.CompareTo("IWriterFactory") == 0)
                        {
                            return true;
                        }
                        else
                        {
                            return checkBaseType(p_type.BaseType);
                        }
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                Common.Logs.Instance.m_ExceptionLogger.LogError(CLASS_NAME, "checkBaseType", ex);
            }

            // Reached when the type or its base is null, or after an exception has been logged.
            return false;
        }
    }
}
