/*
 * Works as a recursive-descent parser. ParseSum handles + and -, calls ParseProduct for * and /,
 * and that calls ParseFactor for signs, parentheses, numbers and names, which gives the usual
 * precedence. All three methods read the shared _expression and advance the shared _position
 * through Peek and Take. One instance therefore evaluates one expression at a time, and each
 * Evaluate call starts the position over.
 */
using System;
using System.Globalization;

namespace Core.Utils
{
    /// <summary>
    /// Evaluates arithmetic on decimals: + - * / with parentheses and signs. A name in the expression
    /// is asked of _VariableValueEvaluator with _VariableValueEvaluatorArgs. The result is written in
    /// the invariant culture.
    /// </summary>
    internal class Calculator
    {
        /// <summary>
        /// The evaluator is called with the variable's name and these arguments, and its result is
        /// converted to decimal.
        /// </summary>
        internal VariableValueEvaluator _VariableValueEvaluator;
        internal object[] _VariableValueEvaluatorArgs;

        private string _expression;
        private int _position;

        public string Evaluate(string expression)
        {
            _expression = expression;
            _position = 0;
            decimal value = ParseSum();
            // Input left over after a complete expression is an error. For "1 2", parsing stops
            // after 1, Peek returns '2', and the call throws.
            if (Peek() != '\0')
            {
                throw new FormatException("表达式有多余内容：" + _expression.Substring(_position));
            }
            // Decimal keeps its scale, so "3*0.5" returns "1.5" and "1.50+1" returns "2.50".
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private char Peek()
        {
            // Peek skips whitespace by advancing _position, so every caller sees the next real
            // character. It returns '\0' at the end of the input.
            while (_position < _expression.Length && char.IsWhiteSpace(_expression[_position]))
            {
                _position++;
            }
            return _position < _expression.Length ? _expression[_position] : '\0';
        }

        /// <summary>
        /// Take consumes the character only when it matches, so a failed Take leaves the position
        /// where it was.
        /// </summary>
        private bool Take(char c)
        {
            if (Peek() != c)
            {
                return false;
            }
            _position++;
            return true;
        }

        private decimal ParseSum()
        {
            // The loop folds from the left, so "8-3-2" gives (8-3)-2 = 3, not 8-(3-2).
            decimal value = ParseProduct();
            while (true)
            {
                if (Take('+'))
                {
                    value += ParseProduct();
                }
                else if (Take('-'))
                {
                    value -= ParseProduct();
                }
                else
                {
                    return value;
                }
            }
        }

        private decimal ParseProduct()
        {
            // "8/4/2" gives 1, again from the left. A zero divisor throws DivideByZeroException.
            decimal value = ParseFactor();
            while (true)
            {
                if (Take('*'))
                {
                    value *= ParseFactor();
                }
                else if (Take('/'))
                {
                    value /= ParseFactor();
                }
                else
                {
                    return value;
                }
            }
        }

        private decimal ParseFactor()
        {
            // A sign applies to a single factor, so "-2*3" is (-2)*3. Repeated signs stack, so
            // "--2" gives 2.
            if (Take('-'))
            {
                return -ParseFactor();
            }
            if (Take('+'))
            {
                return ParseFactor();
            }
            // The inner ParseSum starts precedence over inside the brackets, so "(1+2)*3" gives 9.
            if (Take('('))
            {
                decimal value = ParseSum();
                if (!Take(')'))
                {
                    throw new FormatException("表达式缺少右括号：" + _expression);
                }
                return value;
            }
            char c = Peek();
            int start = _position;
            // Digits and dots are gathered without checking their order. "1.2.3" is accepted here,
            // and decimal.Parse then throws FormatException. Exponents such as "1e3" are not read.
            if (char.IsDigit(c) || c == '.')
            {
                while (_position < _expression.Length && (char.IsDigit(_expression[_position]) || _expression[_position] == '.'))
                {
                    _position++;
                }
                return decimal.Parse(_expression.Substring(start, _position - start), CultureInfo.InvariantCulture);
            }
            // A name starts with a letter or '_' and continues with letters, digits or '_', so
            // "a1" is a variable and "1a" is a number followed by leftover input.
            if (char.IsLetter(c) || c == '_')
            {
                while (_position < _expression.Length && (char.IsLetterOrDigit(_expression[_position]) || _expression[_position] == '_'))
                {
                    _position++;
                }
                string name = _expression.Substring(start, _position - start);
                if (_VariableValueEvaluator == null)
                {
                    throw new FormatException("无法取得变量的值：" + name);
                }
                // The value is converted in the invariant culture, so a string "2.5" becomes 2.5
                // whatever the machine's locale.
                return Convert.ToDecimal(_VariableValueEvaluator(name, _VariableValueEvaluatorArgs), CultureInfo.InvariantCulture);
            }
            // Reached at the end of the input or on an unexpected character, so "" and "*3" both
            // throw.
            throw new FormatException("无法解析的表达式：" + _expression);
        }
    }
}
