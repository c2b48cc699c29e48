/*
 * Evaluates a numeric text expression by compiling it as Visual Basic at run time, after rewriting
 * unit names as multiplication factors. SolveValueUsingCodedom strips '=' signs and replaces each
 * unit name it finds with ' * factor', scaled relative to the property unit. It then calls
 * ProcessCommand on a fresh instance. ProcessCommand checks every identifier against a whitelist,
 * wraps the text in a one-function VB class, compiles it in memory and invokes it by reflection.
 * SolveValueUsingCodedom logs any failure and returns false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.VisualBasic;
using System.CodeDom.Compiler;

namespace VeldeVo.Compiling
{
    public class ExpressionEvaluator
    {
        VBCodeProvider MyProvider = new VBCodeProvider();
        CompilerParameters cp = new CompilerParameters();

        /// <summary>
        /// Allowed identifiers are each public static member name of System.Math plus System, Math
        /// and Mod, compared case-insensitively as VB compares identifiers.
        /// </summary>
        private static readonly HashSet<string> KnownNames = new HashSet<string>(
            typeof(Math).GetMembers(BindingFlags.Public | BindingFlags.Static)
                .Select(m => m.Name)
                .Concat(new[] { "System", "Math", "Mod" }),
            StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Rejects the text at the first identifier run not in KnownNames; a run is a letter or
        /// underscore followed by letters, digits or underscores. Other characters are skipped one
        /// at a time, so an empty string passes.
        /// </summary>
        private static bool UsesOnlyKnownNames(string expression)
        {
            int i = 0;
            while (i < expression.Length)
            {
                char ch = expression[i];
                if (char.IsLetter(ch) || ch == '_')
                {
                    int start = i;
                    while (i < expression.Length && (char.IsLetterOrDigit(expression[i]) || expression[i] == '_'))
                        i++;

                    string name = expression.Substring(start, i - start);
                    // E or e followed only by digits, right after a digit or '.', is a numeric
                    // exponent: '2.5e3' yields 'e3'. '1E-05', the form double.ToString gives small
                    // factors, yields 'E'.
                    bool isExponent = start > 0 && (char.IsDigit(expression[start - 1]) || expression[start - 1] == '.')
                                      && (name[0] == 'E' || name[0] == 'e')
                                      && name.Skip(1).All(char.IsDigit);

                    if (!isExponent && !KnownNames.Contains(name))
                        return false;
                }
                else
                {
                    i++;
                }
            }
            return true;
        }

        /// <summary>
        /// Without an access modifier this constructor is private, so only this class creates
        /// instances.
        /// </summary>
        ExpressionEvaluator()
        {
            cp.GenerateExecutable = false;
            cp.GenerateInMemory = true;
        }

        public object ProcessCommand(string sCommand)
        {
            if (sCommand == null || !UsesOnlyKnownNames(sCommand))
                throw new ArgumentOutOfRangeException("Invalid Expression - please use something VB could evaluate");

            // Imports System.Math lets the text call Sin or PI unqualified, and Shared allows
            // Invoke with a null target.
            string command = "Imports System\r\n" +
                             "Imports System.Math\r\n" +
                             "Namespace ns \r\n" +
                             "Public Class class1\r\n" +
                             "Public Shared Function Evaluate()\r\n" +
                             "Return " + sCommand + "\r\n" +
                             "End Function\r\n" +
                             "End Class\r\n" +
                             "End Namespace";

            CompilerResults cr = MyProvider.CompileAssemblyFromSource(cp, command);
            if (cr.Errors.Count > 0)
                throw new ArgumentOutOfRangeException("Invalid Expression - please use something VB could evaluate");

            return cr.CompiledAssembly.GetType("ns.class1").GetMethod("Evaluate").Invoke(null, null);
        }

        public static bool SolveValueUsingCodedom(string sExpression, clsUnit oPropertyUnit, ref object returnValue)
        {
            sExpression = sExpression.Replace("=", "");

            List<VeldeVo.clsUnit> aUnits = new List<VeldeVo.clsUnit>();
            // Units are collected only when oPropertyUnit is set; a null property unit leaves the
            // list empty, so no replacement or dereference below happens.
            foreach (var oUnit in clsUnit.Units.Values)
            {
                if (oPropertyUnit != null)
                {
                    aUnits.Add(oUnit);
                }
            }

            // Units are ordered by name length, longest first, then by name, which sets the order
            // of the replacements below.
            aUnits.Sort(new UnitnameComparer());
            aUnits.Reverse();

            foreach (var oUnit in aUnits)
            {
                string sUnit = oUnit.Name;

                if (sExpression.Contains(sUnit))
                {
                    // Same-type units convert relative to the property unit, others by their
                    // absolute factor. Example: factor 1000 over property factor 1 turns '2x' into
                    // '2 * 1000'. A property Offset of 3 then gives '2 * 1000 + 3', which
                    // evaluates to 2003.
                    double dExpressionFactor = 1;

                    if (oUnit.Type == oPropertyUnit.Type)
                        dExpressionFactor = oUnit.Factor / oPropertyUnit.Factor;
                    else
                        dExpressionFactor = oUnit.Factor;

                    // Invariant culture keeps a '.' decimal point, which VB numeric literals
                    // require.
                    string sFactor = dExpressionFactor.ToString(CultureInfo.InvariantCulture);
                    if (!double.IsNaN(oPropertyUnit.Offset))
                        sFactor = sFactor + " + " + oPropertyUnit.Offset.ToString(CultureInfo.InvariantCulture);

                    sExpression = sExpression.Replace(sUnit, " * " + sFactor);
                }
            }

            try
            {
                ExpressionEvaluator oMyCompiler = new ExpressionEvaluator();
                returnValue = oMyCompiler.ProcessCommand(sExpression);
                oMyCompiler = null;
                return true;
            }
            catch (Exception ex)
            {
                // Rejected names, compile errors and exceptions raised while evaluating all end
                // here, and returnValue is left unchanged.
                CommonHelpers.WriteLogLine(ex.Message, true);
                return false;
            }
        }
    }

    public class UnitnameComparer : IComparer<clsUnit>
    {
        public int Compare(clsUnit unit1, clsUnit unit2)
        {
            string s1 = unit1.Name;
            string s2 = unit2.Name;

            int result = s1.Length.CompareTo(s2.Length);
            if (result != 0)
            {
                return result;
            }
            else
            {
                return s1.CompareTo(s2);
            }
        }
    }

}
