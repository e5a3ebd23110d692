// Stand-in for the Boo runtime: only RuntimeServices.op_Addition, which src/ calls.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>Concatenation in the invariant culture: 30f and " sec" give "30 sec".</summary>
        public static string op_Addition(object lhs, string rhs) =>
            Convert.ToString(lhs, CultureInfo.InvariantCulture) + rhs;
    }
}
