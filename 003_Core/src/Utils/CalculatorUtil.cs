/*
 * Evaluates expressions to strings with a new Calculator per call. The first overload sets its
 * variable evaluator and arguments before evaluating.
 */
namespace Core.Utils
{
	internal static class CalculatorUtil
	{
		public static string Evaluate(string expression, VariableValueEvaluator Evaluator, object[] args)
		{
			Calculator calculator = new Calculator();
			calculator._VariableValueEvaluator = Evaluator;
			calculator._VariableValueEvaluatorArgs = args;
			return calculator.Evaluate(expression);
		}

		public static string Evaluate(string expression)
		{
			Calculator calculator = new Calculator();
			return calculator.Evaluate(expression);
		}
	}
}
