/*
 * Stateless arithmetic for int, long, float, double and decimal behind the generic IFmNumeric<T>
 * interface. Generic code can add, subtract, multiply and divide values of T and get its zero and
 * one through the shared instance. Each type has its own set of overloads, and the zero and one
 * members are explicit implementations.
 */
namespace LorroMex.Helper
{
    public class FmNumeric : IFmNumeric<int>, IFmNumeric<long>, IFmNumeric<float>,
        IFmNumeric<double>, IFmNumeric<decimal>
    {
        /// <summary>
        /// The class holds no state, so this one object serves every caller.
        /// </summary>
        public static FmNumeric Instance = new FmNumeric();

        /// <summary>
        /// Explicit implementations, reachable only through an interface reference, e.g.
        /// ((IFmNumeric&lt;int&gt;)Instance)._1.
        /// </summary>
        int IFmNumeric<int>._0 => 0;
        int IFmNumeric<int>._1 => 1;

        public int Add(int a, int b)
        {
            // int and long results wrap on overflow unless the build uses checked arithmetic, e.g.
            // int.MaxValue + 1 gives int.MinValue.
            return a + b;
        }

        public int Substract(int a, int b)
        {
            return a - b;
        }

        public int Multiply(int a, int b)
        {
            return a * b;
        }

        public int Divide(int a, int b)
        {
            // Integer division truncates toward zero: 7 / 2 is 3 and -7 / 2 is -3. A zero divisor
            // throws DivideByZeroException.
            return a / b;
        }

        long IFmNumeric<long>._0 => 0;
        long IFmNumeric<long>._1 => 1;

        public long Add(long a, long b)
        {
            return a + b;
        }

        public long Substract(long a, long b)
        {
            return a - b;
        }

        public long Multiply(long a, long b)
        {
            return a * b;
        }

        public long Divide(long a, long b)
        {
            return a / b;
        }

        float IFmNumeric<float>._0 => 0f;
        float IFmNumeric<float>._1 => 1;

        public float Add(float a, float b)
        {
            return a + b;
        }

        public float Substract(float a, float b)
        {
            return a - b;
        }

        public float Multiply(float a, float b)
        {
            return a * b;
        }

        public float Divide(float a, float b)
        {
            // Floating-point division does not throw: 1f / 0 gives infinity and 0f / 0 gives NaN.
            return a / b;
        }

        double IFmNumeric<double>._0 => 0d;
        double IFmNumeric<double>._1 => 1d;

        public double Add(double a, double b)
        {
            return a + b;
        }

        public double Substract(double a, double b)
        {
            return a - b;
        }

        public double Multiply(double a, double b)
        {
            return a * b;
        }

        public double Divide(double a, double b)
        {
            return a / b;
        }

        decimal IFmNumeric<decimal>._0 => decimal.Zero;
        decimal IFmNumeric<decimal>._1 => decimal.One;

        public decimal Add(decimal a, decimal b)
        {
            return a + b;
        }

        public decimal Substract(decimal a, decimal b)
        {
            return a - b;
        }

        public decimal Multiply(decimal a, decimal b)
        {
            return a * b;
        }

        public decimal Divide(decimal a, decimal b)
        {
            // Decimal division by zero throws DivideByZeroException, and a result out of decimal
            // range throws OverflowException.
            return a / b;
        }
    }
}
