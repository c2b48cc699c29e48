/*
 * Checks and applies code signatures on files by two routes. One runs the signtool executable at a
 * caller-given path and judges its exit code and text output. The other loads a certificate from a
 * file's bytes and compares it field by field with a reference certificate. The batch methods take
 * the .dll files directly in one folder, without subfolders and matched by case-sensitive name,
 * and print a line per file. SignUnsignedFiles first calls CheckUnsignedFiles, which runs
 * SimpleVerification in signed-only mode, then signs each file that failed. Command lines are
 * built by string concatenation, using directoryFix or QuoteArgument to wrap paths and the
 * password.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using System.IO;

namespace VeldeVo
{
    public class SignatureVerifier
    {
        /// <summary>
        /// <paramref name="filePath"/> is path to the file to be verified
        /// <paramref name="signtoolPath"/> is path to the signtool.exe file used for checking file signature
        /// <paramref name="onlyCheckIfSigned"/> is option to only check that the file is signed. Otherwise it is made sure that the file has SolriTia certificate. Note that this check is done by considering if the raw certificate data has fields that contain "Issued to: SolriTia Oy" and "DigiCert SHA2 Assured ID Code Signing CA"
        /// </summary>
        public static bool SimpleVerification(string filePath, string signtoolPath, bool onlyCheckIfSigned, bool noOutput)
        {
            Process checkSignature = new Process();
            ProcessStartInfo prosInfo = new ProcessStartInfo();
            // /v makes signtool print the certificate chain, which the full check searches. The
            // file path is quoted through QuoteArgument.
            prosInfo.Arguments = "verify /v /pa " + QuoteArgument(filePath);
            prosInfo.FileName = signtoolPath;
            prosInfo.RedirectStandardOutput = true;
            prosInfo.RedirectStandardError = true;
            prosInfo.UseShellExecute = false;
            prosInfo.CreateNoWindow = true;
            checkSignature.StartInfo = prosInfo;
            checkSignature.EnableRaisingEvents = true;
            checkSignature.Start();
            // stderr is read asynchronously while stdout is read to the end. Reading both
            // synchronously in turn could deadlock if the tool filled the stderr pipe while this
            // code waited on stdout. WaitForExit comes after both streams are drained, and
            // ExitCode is valid only after exit.
            var errorRead = checkSignature.StandardError.ReadToEndAsync();
            string verificationOutput = checkSignature.StandardOutput.ReadToEnd();
            string verificationErrorOutput = errorRead.Result;
            checkSignature.WaitForExit();

            // signtool exit codes: 0 = success, 1 = failure, 2 = completed with warnings
            bool toolSucceeded = checkSignature.ExitCode == 0 || checkSignature.ExitCode == 2;

            bool fileOK = false;

            // Exit codes other than 0 or 2 give false in both modes, before any output is
            // inspected.
            if (!toolSucceeded)
            {
                fileOK = false;
            }
            else if (!onlyCheckIfSigned)
            {
                //ei tarkasta expire aikoja!!!!
                bool staticMatch = HasCertificateField(verificationOutput, "Issued to", "SolriTia Oy");
                // Full mode needs an exact "Issued to" line for the expected subject. It also
                // needs the expected CA under either "Issued to" or "Issued by"; both conditions
                // must hold.
                bool approverMatch = HasCertificateField(verificationOutput, "Issued to", "DigiCert SHA2 Assured ID Code Signing CA") ||
                                     HasCertificateField(verificationOutput, "Issued by", "DigiCert SHA2 Assured ID Code Signing CA");

                if (staticMatch && approverMatch)
                    fileOK = true;

            }
            else
            {
                // Signed-only mode, reached only after the tool succeeded, also rejects the file
                // if stderr contains any of the three error phrases.
                bool staticMatch = verificationErrorOutput.Contains("No signature found");
                bool errorMatch = verificationErrorOutput.Contains("File not found");
                bool errorMatch2 = verificationErrorOutput.Contains("SignTool Error");
                if (!staticMatch && !errorMatch && !errorMatch2)
                {
                    fileOK = true;
                }


            }
            return fileOK;
        }

        /// <summary>
        /// A line matches only if, once trimmed, it equals "field: value" exactly and
        /// case-sensitively. Example: "    Issued to: X  " matches field "Issued to" and value "X",
        /// but "Issued to: X (1)" does not.
        /// </summary>
        private static bool HasCertificateField(string output, string field, string value)
        {
            string expected = field + ": " + value;
            return output.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                         .Any(line => line.Trim() == expected);
        }

        /// <summary>
        /// <paramref name="filePath"/> is path to the file where SolriTia certificate will be extracted from
        /// <paramref name="certificate"/> is SolriTia certificate that the <paramref name="filePath"/> will be compared to
        /// </summary>
        public static bool SimpleVerify(string filePath, X509Certificate2 certificate)
        {
            // Any exception, such as a missing file or bytes that cannot be imported, is caught
            // and gives false. The file is read whole into memory before Import.
            try
            {
                FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                int size = (int)fs.Length;
                byte[] data = new byte[size];
                size = fs.Read(data, 0, size);
                fs.Close();

                X509Certificate2 fileCert = new X509Certificate2();
                fileCert.Import(data);

                // flag starts true and each mismatch prints a message and clears it. All five
                // comparisons therefore run and report, rather than stopping at the first.
                bool flag = true;

                if (fileCert.SubjectName.Name != certificate.SubjectName.Name)
                {
                    Console.Write("file not signed by SolriTia\n");
                    flag = false;
                }
                if (fileCert.Issuer != certificate.Issuer)
                {
                    Console.Write("certificate not correctly issued\n");
                    flag = false;
                }
                if (fileCert.SerialNumber != certificate.SerialNumber)
                {
                    Console.Write("serial number incorrect\n");
                    flag = false;
                }
                if (fileCert.GetPublicKeyString() != certificate.GetPublicKeyString())
                {
                    Console.Write("public key incorrect\n");
                    flag = false;
                }
                if (fileCert.GetHashCode() != certificate.GetHashCode())
                {
                    Console.Write("hash incorrect\n");
                    flag = false;
                }
                // This extra warning fires when subject, issuer and serial agree only in part. It
                // only prints and does not change flag.
                if ((fileCert.SubjectName.Name == certificate.SubjectName.Name && fileCert.Issuer != certificate.Issuer) ||
                    ((fileCert.SubjectName.Name == certificate.SubjectName.Name && fileCert.SerialNumber != certificate.SerialNumber) ||
                     ((fileCert.Issuer == certificate.Issuer && fileCert.SerialNumber != certificate.SerialNumber) ||
                      (fileCert.Issuer != certificate.Issuer && fileCert.SerialNumber == certificate.SerialNumber))))
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.Write("\n!!!SOMETHING WRONG HERE!!!");
                    Console.ResetColor();
                }
                return flag;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// <paramref name="filePath"/> is path to the file where SolriTia certificate will be extracted from
        /// <paramref name="certificate"/> is SolriTia certificate that the <paramref name="filePath"/> will be compared to
        /// alternative to SimpleVerify
        /// </summary>
        public static bool AltSimpleVerify(string filePath, X509Certificate2 certificate)
        {
            // Runs the same comparisons as SimpleVerify. The empty certificate first put in
            // compareCert is replaced at once by the caller's object, so the checks run against
            // that object.
            try
            {
                FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                int size = (int)fs.Length;
                byte[] data = new byte[size];
                size = fs.Read(data, 0, size);
                fs.Close();

                X509Certificate2 fileCert = new X509Certificate2();
                fileCert.Import(data);

                X509Certificate2 compareCert = new X509Certificate2();
                compareCert = certificate;

                bool flag = true;

                if (fileCert.SubjectName.Name != compareCert.SubjectName.Name)
                {
                    Console.Write("file not signed by SolriTia\n");
                    flag = false;
                }
                if (fileCert.Issuer != compareCert.Issuer)
                {
                    Console.Write("certificate not correctly issued\n");
                    flag = false;
                }
                if (fileCert.SerialNumber != compareCert.SerialNumber)
                {
                    Console.Write("serial number incorrect\n");
                    flag = false;
                }
                if (fileCert.GetPublicKeyString() != compareCert.GetPublicKeyString())
                {
                    Console.Write("public key incorrect\n");
                    flag = false;
                }
                if (fileCert.GetHashCode() != compareCert.GetHashCode())
                {
                    Console.Write("hash incorrect\n");
                    flag = false;
                }
                if ((fileCert.SubjectName.Name == compareCert.SubjectName.Name && fileCert.Issuer != compareCert.Issuer) ||
                    ((fileCert.SubjectName.Name == compareCert.SubjectName.Name && fileCert.SerialNumber != compareCert.SerialNumber) ||
                     ((fileCert.Issuer == compareCert.Issuer && fileCert.SerialNumber != compareCert.SerialNumber) ||
                      (fileCert.Issuer != compareCert.Issuer && fileCert.SerialNumber == compareCert.SerialNumber))))
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.Write("\n!!!SOMETHING WRONG HERE!!!");
                    Console.ResetColor();
                }
                return flag;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The password is the whole text of passwordFile, any trailing newline included. Errors
        /// from reading it or loading the certificate are not caught here and reach the caller.
        /// Each .dll then goes through SimpleVerify.
        /// </summary>
        public static void VerifyFiles(string path, string passwordFile, string certificateFile)
        {
            List<string> files = Directory.GetFiles(path).Where(x => x.EndsWith(".dll")).ToList();
            string password = File.ReadAllText(passwordFile);

            X509Certificate2 cert = new X509Certificate2(certificateFile, password, X509KeyStorageFlags.Exportable);
            foreach (string file in files)
            {
                bool deduction = SimpleVerify(file, cert);
                Console.Write("fileOK " + deduction + " " + file + "\n");
                Console.WriteLine();
            }
        }

        /// <summary>
        /// The reference certificate comes from the raw bytes of certificateFile imported without a
        /// password. If that fails, a message is printed and no file is checked.
        /// </summary>
        public static void AltVerifyFiles(string path, string certificateFile)
        {
            List<string> files = Directory.GetFiles(path).Where(x => x.EndsWith(".dll")).ToList();
            X509Certificate2 cert = new X509Certificate2();
            bool certLoaded;
            try
            {
                FileStream fs = new FileStream(certificateFile, FileMode.Open, FileAccess.Read);
                int size = (int)fs.Length;
                byte[] data = new byte[size];
                size = fs.Read(data, 0, size);
                fs.Close();

                X509Certificate2 fileCert = new X509Certificate2();
                fileCert.Import(data);
                cert = fileCert;
                certLoaded = true;
            }
            catch
            {

                Console.WriteLine("Could not access certificate");
                certLoaded = false;
            }

            if (certLoaded)
            {
                foreach (string file in files)
                {
                    bool deduction = AltSimpleVerify(file, cert);
                    Console.Write("fileOK " + deduction + " " + file + "\n");
                    Console.WriteLine();
                }
            }
        }

        /// <summary>
        /// Collects every .dll for which the signed-only check returns false. That includes files
        /// where signtool itself fails, not only files without a signature.
        /// </summary>
        public static List<string> CheckUnsignedFiles(string path, string signtoolPath)
        {
            List<string> unsignedFiles = new List<string>();
            List<string> files = Directory.GetFiles(path).Where(x => x.EndsWith(".dll")).ToList();

            Console.WriteLine("Searching for unsigned files...");
            foreach (string file in files)
            {
                bool deduction = SimpleVerification(file, signtoolPath, true, true);
                if (!deduction)
                {
                    unsignedFiles.Add(file);
                }
            }
            Console.Write("\nSearch complete.\nSigning commencing...\n");
            return unsignedFiles;
        }

        public static void SignUnsignedFiles(string path, string password, string certificateFile, string signtoolPath)
        {
            // Adds quotes only when the path contains a space. Both paths are normalized before
            // CheckUnsignedFiles uses the same signtool path.
            certificateFile = directoryFix(certificateFile);
            signtoolPath = directoryFix(signtoolPath);

            List<string> unsignedfiles = CheckUnsignedFiles(path, signtoolPath);

            Console.Write("\n");
            bool allSigned = true;
            // Each failure, a non-zero signtool exit code thrown as an exception or any other
            // exception, is caught per file. It prints a message and clears allSigned, and the
            // loop continues with the next file.
            foreach (string item in unsignedfiles)
            {
                try
                {
                    string arguments = item;
                    arguments = directoryFix(arguments);
                    Process checkSignature = new Process();
                    ProcessStartInfo prosInfo = new ProcessStartInfo();
                    prosInfo.FileName = signtoolPath;
                    prosInfo.Arguments = "sign /f " + certificateFile + " /p " + QuoteArgument(password) + " " + arguments;
                    prosInfo.RedirectStandardOutput = true;
                    prosInfo.RedirectStandardError = true;
                    prosInfo.UseShellExecute = false;
                    checkSignature.StartInfo = prosInfo;
                    checkSignature.EnableRaisingEvents = true;
                    checkSignature.Start();
                    checkSignature.WaitForExit();
                    if (checkSignature.ExitCode != 0)
                        throw new Exception("signtool exit code " + checkSignature.ExitCode);
                    Console.Write("" + arguments + " was signed.\n");
                }
                catch
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    Console.Write("" + item + " could not be signed");
                    allSigned = false;
                    Console.ResetColor();
                }
            }
            if (allSigned)
                Console.Write("\nAll unsigned files of type \".dll\" have been signed");
            else
                Console.Write("\nSome unsigned files of type \".dll\" could not be signed");
        }
        /// <summary>
        /// Only names ending in ".dll" are checked; any other path returns false without running
        /// signtool.
        /// </summary>
        public static bool CheckIfSigned(string path, string signtoolPath)
        {
            if (path.EndsWith(".dll"))
            {
                if (SimpleVerification(path, signtoolPath, true, true))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Signs one file with the same command shape as SignUnsignedFiles. A non-zero exit code or
        /// an exception is logged and printed, not thrown. directoryFix runs before the try, so a
        /// null argument throws to the caller.
        /// </summary>
        public static void SignFile(string path, string password, string certificatePath, string signtoolPath)
        {
            path = directoryFix(path);
            certificatePath = directoryFix(certificatePath);
            signtoolPath = directoryFix(signtoolPath);
            try
            {

                Process checkSignature = new Process();
                ProcessStartInfo prosInfo = new ProcessStartInfo();
                prosInfo.FileName = signtoolPath;
                prosInfo.Arguments = "sign /f " + certificatePath + " /p " + QuoteArgument(password) + " " + path;
                prosInfo.RedirectStandardOutput = true;
                prosInfo.RedirectStandardError = true;
                prosInfo.UseShellExecute = false;
                prosInfo.CreateNoWindow = true;
                checkSignature.StartInfo = prosInfo;
                checkSignature.EnableRaisingEvents = true;
                checkSignature.Start();
                checkSignature.WaitForExit();
                if (checkSignature.ExitCode != 0)
                {
                    CommonHelpers.WriteLogLine("signtool exit code " + checkSignature.ExitCode, true, "", false);
                    Console.WriteLine("Could not sign file: " + path);
                }
            }
            catch (Exception eee)
            {
                CommonHelpers.WriteLogLine(eee.Message, true, "", false);
                Console.WriteLine("Could not sign file: " + path);
            }
        }

        /// <summary>
        /// Wraps the path in double quotes only when it contains a space; tabs and embedded quotes
        /// are left as they are. Example: C:\My Certs\a.pfx becomes "C:\My Certs\a.pfx".
        /// </summary>
        public static string directoryFix(string path)
        {
            string newDirPath = path;
            if (path.Contains(" "))
            {
                newDirPath = "\"" + path + "\"";
            }
            return newDirPath;
        }

        /// <summary>
        /// Quotes one argument so the standard Windows command-line parser reads it back unchanged.
        /// Backslashes before a quote are doubled plus one, trailing backslashes are doubled so the
        /// closing quote is not escaped, and other backslashes stay literal. Example: C:\x y\
        /// becomes "C:\x y\\", and a"b c becomes "a\"b c".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "\"\"";
            if (value.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
                return value;

            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (ch == '"')
                {
                    quoted.Append('\\', backslashes * 2 + 1);
                    quoted.Append('"');
                }
                else
                {
                    quoted.Append('\\', backslashes);
                    quoted.Append(ch);
                }
                backslashes = 0;
            }
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

        /// <summary>
        /// Swaps every backslash for a forward slash.
        /// </summary>
        public static string AltDirectoryFix(string path)
        {
            return path.Replace(@"\", "/");
        }
        /// <summary>
        /// Reads and imports the file the same way SimpleVerify does, but lets any exception reach
        /// the caller.
        /// </summary>
        public static X509Certificate2 GetCertFromSignedFile(String signedFile)
        {

            FileStream fs = new FileStream(signedFile, FileMode.Open, FileAccess.Read);
            int size = (int)fs.Length;
            byte[] data = new byte[size];
            size = fs.Read(data, 0, size);
            fs.Close();

            X509Certificate2 fileCert = new X509Certificate2();
            fileCert.Import(data);
            return fileCert;
        }

        /// <summary>
        /// Writes in colour c, then restores the console's default colours; this overload adds no
        /// line break.
        /// </summary>
        public static void Scribble(String scribble, ConsoleColor c)
        {
            Console.ForegroundColor = c;
            Console.Write(scribble);
            Console.ResetColor();
        }
        /// <summary>
        /// Same as the two-argument form, but writes through WriteLine.
        /// </summary>
        public static void Scribble(String scribble, ConsoleColor c, bool newLine)
        {
            Console.ForegroundColor = c;
            Console.WriteLine(scribble);
            Console.ResetColor();
        }
    }
}
