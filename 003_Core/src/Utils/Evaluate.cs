/*
 * Declares a delegate type that maps an expression string and arguments to an object.
 */
using System.CodeDom.Compiler;
using Microsoft.CSharp;

namespace Core.Utils
{
    internal delegate object VariableValueEvaluator(string expr, params object[] args);
}
