using System;
using System.Reflection;

using ElreRia;
using VeldeVo;

namespace ElreRia
{
    public static class ExtensionsTools
    {
        public static string LaunchCADExtension(ExtensionCallData calldata)
        {
            string strMessage = ""; // Nothing to show
            Type[] types = Assembly.UnsafeLoadFrom(calldata.DllFilePath).GetExportedTypes();
            Type t = null;
            foreach (Type tt in types)
            {
                Type[] interfaces = tt.GetInterfaces();
                foreach (Type intrface in interfaces)
                {
                    if (intrface == typeof(ICADExtension))
                        t = tt;
                }
                if (t != null)
                    break;
            }
            MethodInfo method = null;
            if (t != null)
                method = t.GetMethod("Execute");

            if (method != null)
            {
                object[] args = { null, calldata.Parameters };
                try
                {
                    //Create an instance of the class
                    Object obj = Activator.CreateInstance(t);
                    strMessage = (string)method.Invoke(obj, args);
                }
                catch (Exception ex)
                {
                    string msg = "";
                    Exception curex = ex;
                    do
                    {
                        msg += curex.Message + "\n";
                        curex = curex.InnerException;
                    } while (curex != null);

                    return "Error in Execute()-method. File: " + calldata.DllFilePath + ", Message: \n" + msg;
                }
            }

            return strMessage;

        }



    }
}
