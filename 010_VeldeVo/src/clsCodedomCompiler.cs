/*
 * Compiles one .cs or .vb source file into an assembly through CodeDom and reports the outcome as
 * a string: empty means success, otherwise an extension message or the first compiler error with
 * its line. Every compile references a fixed set of framework assemblies, three libraries loaded
 * from the folder of the running assembly, and any extra references that can be found on disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Reflection;
using System.IO;
using System.CodeDom;
using System.Globalization;

namespace VeldeVo
{
    public class clsCodedomCompiler
    {

        public static String CompileSourceToDll(String sSourceFile,
            List<String> additionalReferencedAssemblies = null)
        {
            // The output path swaps the text after the last dot, so Tool.cs becomes Tool.dll; a
            // path with no dot makes LastIndexOf return -1 and Substring throw.
            String sOutputFile = sSourceFile.Substring( 0, sSourceFile.LastIndexOf( "." ) );
            sOutputFile += (".dll");

            return CompileSourceToDll(sSourceFile, sOutputFile, additionalReferencedAssemblies);
        }
        public static String CompileSourceToDll( String sSourceFile, String sOutputFile,
            List<String> additionalReferencedAssemblies = null )
        {
            System.CodeDom.Compiler.CodeDomProvider oProvider = null;

            FileInfo oFileInfo = new FileInfo( sSourceFile );

            // The extension check ignores case, so .CS and .Vb are accepted; anything else returns
            // a message instead of throwing.
            if ( oFileInfo.Extension.ToLower( CultureInfo.InvariantCulture ) == ".cs" )
            {
                oProvider = System.CodeDom.Compiler.CodeDomProvider.CreateProvider( "CSharp" );
            }
            else if ( oFileInfo.Extension.ToLower( CultureInfo.InvariantCulture ) == ".vb" )
            {
                oProvider = System.CodeDom.Compiler.CodeDomProvider.CreateProvider( "VisualBasic" );
            }
            else
            {
                return "Source file must have a .cs or .vb extension";
            }



            System.CodeDom.Compiler.CompilerParameters oCompilerParms = new System.CodeDom.Compiler.CompilerParameters();
            oCompilerParms.ReferencedAssemblies.Add( "System.dll" );
            oCompilerParms.ReferencedAssemblies.Add("System.Core.dll");
            oCompilerParms.ReferencedAssemblies.Add( "System.Xml.dll" );
            oCompilerParms.ReferencedAssemblies.Add("System.Drawing.dll");
            oCompilerParms.ReferencedAssemblies.Add( "System.Web.Extensions.dll" );
            oCompilerParms.ReferencedAssemblies.Add("System.Windows.Forms.dll");
            oCompilerParms.ReferencedAssemblies.Add("Microsoft.VisualBasic.dll");
            oCompilerParms.ReferencedAssemblies.Add("WPF\\PresentationCore.dll");

            System.UriBuilder uri = new System.UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            // CodeBase is a file URI; taking its path and unescaping it turns sequences such as
            // %20 back into spaces so the folder can be combined with file names.
            string loc = System.IO.Path.GetDirectoryName(System.Uri.UnescapeDataString(uri.Path));

            string comli = FileHelpers.PathCombine(loc, "VeldeVo.dll");
            oCompilerParms.ReferencedAssemblies.Add(comli);

            string regli = FileHelpers.PathCombine(loc, "ElreRia.dll");
            oCompilerParms.ReferencedAssemblies.Add(regli);

            string dxfli = FileHelpers.PathCombine(loc, "netDxf.dll");
            oCompilerParms.ReferencedAssemblies.Add(dxfli);

            if (additionalReferencedAssemblies != null)
            {
                foreach (String reference in additionalReferencedAssemblies)
                {
                    // An extra reference is used as given when that file exists, otherwise looked
                    // for beside the running assembly, and otherwise left out without notice.
                    if (System.IO.File.Exists(reference))
                        oCompilerParms.ReferencedAssemblies.Add(reference);
                    else 
                    {
                        string pr = FileHelpers.PathCombine(loc, reference);
                        if (System.IO.File.Exists(pr))
                            oCompilerParms.ReferencedAssemblies.Add(pr);
                    }
                }
            }

            // A null output path compiles in memory; the compiled assembly is not returned, so
            // only the error text comes back.
            if ( sOutputFile != null )
            {
                oCompilerParms.OutputAssembly = sOutputFile;
                oCompilerParms.GenerateInMemory = false;
            }
            else
            {
                oCompilerParms.GenerateInMemory = true;
            }

            String szSourceText = "";
            //Get Content from the specified SourceFile

            using ( StreamReader oStreamReader = new StreamReader( sSourceFile ) )
            {
                szSourceText = oStreamReader.ReadToEnd();
            }

            System.CodeDom.Compiler.CompilerResults oCompilerResults = oProvider.CompileAssemblyFromSource( oCompilerParms, szSourceText );
            oProvider.Dispose();

            if ( oCompilerResults.Errors.HasErrors )
            {
                // Only the first entry of the error collection is reported, for example ";
                // expected, Line: 12".
                return oCompilerResults.Errors[0].ErrorText + ", Line: " + oCompilerResults.Errors[0].Line.ToString(); ;
            }

            return "";
        }


    }
}
